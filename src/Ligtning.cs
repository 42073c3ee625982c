/*
 * Drives lightning flashes and thunder from a self-restarting coroutine that ticks about once per
 * second. CountStrike counts ticks in lastStrike. When lastStrike reaches nextStrike and
 * rainIntensity is over 0.5, it aims the bolt objects near the camera's heading, saves the sky
 * brightness and sets striking. While striking, Update randomly flickers the light, the sky
 * brightness and the two bolt objects each frame. When striking clears, Update restores the saved
 * brightness once. OnEnable starts the tick chain, and OnDisable stops it and resets the effects.
 */
using UnityEngine;
using System.Collections;
public class Ligtning : MonoBehaviour
{

    public bool striking;

    /// <summary>
    /// Whether the last due strike came (rain over 0.5), so its thunder follows.
    /// </summary>
    private bool struck;

    /// <summary>
    /// True when the sky and bolts are already at rest, so Update restores them only once after a
    /// strike.
    /// </summary>
    private bool isSetFalse = true;

    private Light myLight;
    private TOD_Sky sky;
    private GameObject Lightning;
    private GameObject Lightning2;

    /// <summary>
    /// Starting at 6 with nextStrike 15 puts the first possible strike about 9 ticks after
    /// enabling.
    /// </summary>
    public float lastStrike = 6;
    public float nextStrike = 15;
    public AudioClip[] strikeSound;
    private AudioSource audio1;
    public float rainIntensity;

    private WaitForSeconds shortWait = new WaitForSeconds(1);

    private VehicleCameraController cc;
    void Start()
    {

        myLight = GetComponent<Light>();
        Lightning = GameObject.Find("Assets/Sky Dome/Lightning/1");
        Lightning2 = GameObject.Find("Assets/Sky Dome/Lightning/2");
        sky = (TOD_Sky)FindObjectOfType(typeof(TOD_Sky));
        audio1 = gameObject.AddComponent<AudioSource>();
        cc = Camera.main.GetComponent<VehicleCameraController>();
    }

    /// <summary>
    /// Sky brightness saved at strike time and put back when the flicker ends.
    /// </summary>
    private float brightness;

    void Update()
    {
        if (striking)
        {
            // Each frame the light is on with probability about 0.9, the first bolt about 0.4 and
            // the second about 0.3, which produces the flicker.
            if (Random.value > 0.1)
            {
                myLight.enabled = true;

                sky.Atmosphere.Brightness = 2f;
            }
            else
            {
                myLight.enabled = false;
                sky.Atmosphere.Brightness = brightness;
            }

            if (Random.value > 0.6)
            {
                Lightning.SetActive(true);
            }
            else
            {
                Lightning.SetActive(false);
            }

            if (Random.value > 0.7)
            {
                Lightning2.SetActive(true);
            }
            else
            {
                Lightning2.SetActive(false);
            }
        }
        else
        {
            if (!isSetFalse)
            {
                isSetFalse = true;
                sky.Atmosphere.Brightness = brightness;
                Lightning.SetActive(false);
                Lightning2.SetActive(false);
                myLight.enabled = false;
            }
        }
    }

    IEnumerator CountStrike()
    {
        yield return shortWait;
        lastStrike++;
        // striking is set only on the tick where lastStrike equals nextStrike, and the next tick
        // clears it, so a flash lasts about one second.
        if (lastStrike == nextStrike)
        {
            struck = rainIntensity > 0.5;
            if (struck)
            {
                // Yawing the bolts' parent to the camera's heading plus up to 50 degrees either
                // way places the strike roughly ahead of the viewer.
                Lightning.transform.parent.rotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y + Random.Range(-50f, 50f), 0);
                striking = true;
                brightness = sky.Atmosphere.Brightness;
                isSetFalse = false;
            }
        }
        else
        {
            striking = false;
        }
        
        // The reset comes two ticks after nextStrike, and lastStrike reaches 1 one tick later. The
        // thunder therefore starts about 3 s after the flash, and only after one.
        // Random.Range(15, 25) yields 15 to 24.
        if (lastStrike > nextStrike + 1)
        {
            lastStrike = 0;
            nextStrike = Random.Range(15, 25);
        }

        if (lastStrike == 1 && struck && !audio1.isPlaying)
        {
            if (Random.value > 0.5)
            {
                audio1.clip = strikeSound[0];
            }
            else
            {
                audio1.clip = strikeSound[1];
            }

            // Thunder plays at 0.2 volume in first-person camera mode and at full volume
            // otherwise.
            if (cc.mode == VehicleCameraController.CameraMode.FirstPerson)
            {
                audio1.volume = 0.2f;
            }
            else
            {
                audio1.volume = 1f;
            }

            audio1.Play();
        }

        // Each run schedules the next one, forming a one-second loop until StopAllCoroutines in
        // OnDisable.
        StartCoroutine(CountStrike());
    }
     

    void OnEnable()
    {
        StartCoroutine(CountStrike());
    }

    void OnDisable()
    {
        isSetFalse = true;

        // On disable the brightness is set to a fixed 1.5 rather than to the saved value.
        sky.Atmosphere.Brightness = 1.5f;
        Lightning.SetActive(false);
        Lightning2.SetActive(false);
        myLight.enabled = false;
        striking = false;
        this.StopAllCoroutines();
    }
    
}
