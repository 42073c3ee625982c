/*
 * Drives random rain cycles. A once-per-second coroutine counts minutes, starts rain after a
 * random wait, stops it after a random duration, and then rolls new values. Update eases the
 * current intensity toward the target or toward zero, and SetRain pushes each value into the sky,
 * fog, particles, lightning, windscreen drops and road materials as offsets from what Awake
 * captured. The coroutine also applies changes to the public wiperSpeed. SetWipers, run from
 * Start, must find the wiper rig before rain starts or any wiper speed is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherTs : MonoBehaviour
{
    public Material[] RoadMaterials = new Material[0];

    /// <summary>
    /// The wait before each rain, in minutes, is rolled between these bounds.
    /// </summary>
    [Range(0, 10)]
    public float rainMinuteMin = 2;
    [Range(0, 10)]
    public float rainMinuteMax = 4;

    TOD_Sky sky;
    Ligtning ligtning;
    DigitalRuby.RainMaker.RainScript rainParticle;
    /// <summary>
    /// Minutes of dry weather to wait; the coroutine compares its running minutes against this.
    /// </summary>
    public float rainMinute;
    float duration;
    float intensity;
    float currentIntensity;

    /// <summary>
    /// Sky and fog values captured in Awake. SetRain offsets from these, so intensity 0 gives them
    /// back.
    /// </summary>
    float orjCoverage;
    float orjAttenuation;
    float orjBrightness;
    float orjFog;
    float orjCloudBrightness;

    /// <summary>
    /// One instance is reused for every tick, so the loop doesn't allocate a new wait each second.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(1);

    Transform wipers;
    Material rainDrops;

    WiperAnim wiper1Anim;
    WiperAnim wiper2Anim;
    Animator wiper1Animator;
    Animator wiper2Animator;

    [HideInInspector]
    public int wiperSpeed;

    bool isWiperSpeed1Set;
    bool isWiperSpeed2Set;

    /// <summary>
    /// Rain length in minutes, rolled between these bounds.
    /// </summary>
    [Range(1, 10)]
    public float durationMin = 2;
    [Range(1, 10)]
    public float durationMax = 5;

    private void Awake()
{
        sky = GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        rainParticle = GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>();
        ligtning = rainParticle.transform.Find("Ligtning").GetComponent<Ligtning>();

        orjCoverage = sky.Clouds.Coverage;
        orjAttenuation = sky.Clouds.Attenuation;
        orjBrightness = sky.Atmosphere.Brightness;
        orjCloudBrightness = sky.Clouds.Brightness;
        orjFog = RenderSettings.fogEndDistance;
        foreach(Material m in RoadMaterials)
        {
            // The dry road look, the same values SetRain sets at intensity 0.
            m.SetFloat("_GlossMapScale", 0.7f);
            m.SetFloat("_OcclusionStrength", 0.5f);
        }

        rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
        duration = Random.Range(durationMin, durationMax);
        // The target is at least 0.6, so each rain reaches at least 60% of SetRain's full offsets.
        intensity = Random.Range(0.6f, 1f);

        StartCoroutine(UpdateEverySecond());
    }

    private void Start()
    {
        SetWipers();
    }

    public void SetWipers()
    {
        // Uses whichever RCC_CarControllerV3 FindObjectOfType returns. That truck needs
        // Chassis/Head/Interior/Wiper with Rain, Wiper1 and Wiper2 children.
        wipers = FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head/Interior/Wiper");

        // Because this is the shared material, alpha changes in SetRain reach every renderer that
        // uses it.
        rainDrops = wipers.Find("Rain").GetComponent<MeshRenderer>().sharedMaterial;

        wiper1Anim = wipers.Find("Wiper1").GetComponent<WiperAnim>();
        wiper2Anim = wipers.Find("Wiper2").GetComponent<WiperAnim>();

        wiper1Animator = wipers.Find("Wiper1").GetComponent<Animator>();
        wiper2Animator = wipers.Find("Wiper2").GetComponent<Animator>();
    }

    bool startRain = false;
    bool stopRain = false;
    private void Update()
    {
        if (startRain)
        {
            if (currentIntensity != intensity)
            {
                // Each frame closes the fraction deltaTime × 0.1 of the gap, roughly 10% per
                // second. Example: rising from 0 toward 0.8 reaches about 0.5 after 10 seconds.
                currentIntensity = Mathf.Lerp(currentIntensity, intensity, Time.deltaTime * 0.1f);
                SetRain(currentIntensity);

                if (currentIntensity == intensity)
                {
                    startRain = false;
                }
            }
        }
        if (stopRain)
        {
            if (currentIntensity != 0)
            {
                currentIntensity = Mathf.Lerp(currentIntensity, 0, Time.deltaTime * 0.1f);
                SetRain(currentIntensity);

                // The lerp only approaches zero, so fading stops at 0.05 and snaps to 0.
                // SetRain(0) then hides the rain objects.
                if (currentIntensity <= 0.05f)
                {
                    currentIntensity = 0;
                    SetRain(0);
                    stopRain = false;
                }
            }
        }
    }

    public float timer = 0;
    float minutes = 0;
    /// <summary>
    /// One tick per second: timer counts the seconds since the last phase change, and minutes =
    /// timer / 60, so 150 ticks give 2.5 minutes.
    /// </summary>
    IEnumerator UpdateEverySecond()
    {
        while (true)
        {
            timer++;
            minutes = timer / 60;

            if (!startRain)
            {
                // Rain starts once the waited minutes reach rainMinute. The timer resets so the
                // same count then measures the rain's duration.
                if (rainMinute <= minutes)
                {
                    startRain = true;
                    stopRain = false;
                    timer = 0;
                    minutes = 0;

                    rainParticle.gameObject.SetActive(true);
                    ligtning.gameObject.SetActive(true);

                    sky.transform.Find("Lightning").gameObject.SetActive(true);
                    wipers.transform.Find("Rain").gameObject.SetActive(true);
                    wipers.transform.Find("Rain2").gameObject.SetActive(true);
                }
            }

            if (startRain && !stopRain)
            {
                // Stopping rolls the next wait, duration and intensity, and the timer restarts to
                // measure the next dry spell while Update fades the rain out.
                if (duration <= minutes)
                {
                    stopRain = true;
                    startRain = false;
                    timer = 0;
                    minutes = 0;

                    rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
                    duration = Random.Range(durationMin, durationMax);
                    intensity = Random.Range(0.6f, 1f);
                }
            }


            // wiperSpeed 1 runs the animators and sound pitch at 0.7, and 2 runs them at 1. Each
            // flag makes its speed apply only once per change, and setting one clears the other.
            if (!isWiperSpeed1Set)
            {
                if (wiperSpeed == 1)
                {
                    wipers.transform.Find("Wiper1").gameObject.SetActive(true);
                    wipers.transform.Find("Wiper2").gameObject.SetActive(true);
                    isWiperSpeed1Set = true;
                    isWiperSpeed2Set = false;

                    wiper1Animator.speed = 0.7f;
                    wiper2Animator.speed = 0.7f;
                    GetComponent<AudioSource>().pitch = 0.7f;

                    if (!GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                }
            }

            if (!isWiperSpeed2Set)
            {
                if (wiperSpeed == 2)
                {
                    wipers.transform.Find("Wiper1").gameObject.SetActive(true);
                    wipers.transform.Find("Wiper2").gameObject.SetActive(true);
                    isWiperSpeed2Set = true;
                    isWiperSpeed1Set = false;

                    wiper1Animator.speed = 1;
                    wiper2Animator.speed = 1;
                    GetComponent<AudioSource>().pitch = 1;

                    if (!GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                }
            }

            // Speed 0 after either speed turns both wipers off through WiperAnim.off and stops the
            // sound. Clearing both flags lets a later 1 or 2 apply again.
            if (isWiperSpeed1Set || isWiperSpeed2Set)
            {
                if (wiperSpeed == 0)
                {
                    isWiperSpeed1Set = false;
                    isWiperSpeed2Set = false;

                    wiper2Anim.off();
                    wiper1Anim.off();

                    GetComponent<AudioSource>().Stop();
                }
            }

            yield return shortWait;
        }
    }

    /// <summary>
    /// Maps an intensity from 0 to 1 onto the rain visuals. Example at 0.8: cloud coverage rises by
    /// 0.4, atmosphere brightness falls by 0.4, the fog end distance drops by 480, and the road
    /// gloss scale is 0.86.
    /// </summary>
    public void SetRain(float value)
    {
        ligtning.rainIntensity = value;
        rainParticle.RainIntensity = value;

        sky.Atmosphere.Fogginess = value;
        sky.Clouds.Coverage = orjCoverage + (value * 0.5f);
        sky.Clouds.Attenuation = orjAttenuation - (value * 0.1f);
        sky.Clouds.Sharpness = value;
        sky.Clouds.Brightness = orjCloudBrightness - (value * 0.3f);
        sky.Atmosphere.Brightness = orjBrightness - (value * 0.5f);
        RenderSettings.fogEndDistance = orjFog - (value * 600f);

        rainDrops.color = new Color(1, 1, 1, value);

        foreach (Material m in RoadMaterials)
        {
            m.SetFloat("_GlossMapScale", 0.7f + (value * 0.2f));
            m.SetFloat("_OcclusionStrength", 0.5f - (value * 0.3f));
        }

        // At 0 the rain objects are deactivated; the coroutine turns them back on at the next rain
        // start.
        if (value == 0)
        {
            rainDrops.color = new Color(1, 1, 1, 0);

            rainParticle.gameObject.SetActive(false);            
            sky.transform.Find("Lightning").gameObject.SetActive(false);
            ligtning.gameObject.SetActive(false);

            wipers.transform.Find("Rain").gameObject.SetActive(false);
            wipers.transform.Find("Rain2").gameObject.SetActive(false);
        }
    }
}
