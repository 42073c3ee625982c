/*
 * Finishes a delivery job. AutoPark pays money and experience, fills the JobDone panel and saves.
 * It then starts TimeStop, which slows time to 2% and sets startAnimate so that Update animates
 * the level ring. Update measures real time, because scaled time is nearly frozen while the panel
 * is open. Continue closes the panel and gives time back either directly or through the
 * interstitial, and DoubleReward adds the same payout a second time. AutoPark must run first,
 * since it finds ring and xpText and sets the level and experience state that the animation reads.
 */
using static Custom;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JobFunctions : MonoBehaviour
{
    private Image ring;
    private Text xpText;
    /// <summary>
    /// Experience left over after the job, which the ring's final fill aims at.
    /// </summary>
    private float xp;

    /// <summary>
    /// Experience needed at the final level. It is read after Prefs.Level has been raised.
    /// </summary>
    private float xp2lvl;

    /// <summary>
    /// lastRealTime and time give the real seconds between frames, so the ring still moves at
    /// timeScale 0.02.
    /// </summary>
    private float lastRealTime;
    private float time;

    [HideInInspector] public bool startAnimate = false;

    /// <summary>
    /// Level-ups still to animate. Update counts it down to 0.
    /// </summary>
    private int lvlRaised;
    private int xpToLevelUp;
    private int lvlBefore;
    /// <summary>
    /// lvlBefore, xpBefore and xpToLevelUp are the values on screen, which Update moves toward the
    /// stored ones.
    /// </summary>
    private int xpBefore;

    private bool isProfileImgSet = false;

    /// <summary>
    /// Payout of this job, kept so that DoubleReward can add it again.
    /// </summary>
    private float totalRew;
    private bool doubled = false;

    public void AutoPark(bool isAutoPark)
    {
        ring = transform.Find("Panel/Top/Logo/Ring").GetComponent<Image>();
        // Both values are ints, so the cast avoids integer division: 300 / 1000 gives 0.3 rather
        // than 0.
        ring.fillAmount = (float)Prefs.Xp / Prefs.XpToLevelUp;

        Camera.main.GetComponent<Init>().FinishJob();
        // The park spot under the destination area is removed, so it can't be used for this job
        // again.
        Destroy(GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To + "/ParkSpot(Clone)").gameObject);

        Prefs.IsTrailerContacted = false;
        Prefs.Job.JobID = 0;

        xpText = transform.Find("Panel/Top/经验").GetComponent<Text>();

        GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);

        GameObject Panel = GameObject.Find("UI").transform.Find("JobDone").gameObject;

        // Example: reward 6000 gives rewardXp 1000. With TrailerDamage 0.5, damage is -(0.5 ×
        // 1200) = -600 and damageXp is -200. Without autopark the total is 5500 money and 900
        // experience.
        float reward = Prefs.Job.Reward;
        float park = 100;

        float damage = 0;
        float rewardXp = reward / 6;
        float parking = 100;
        float damageXp = 0;

        // Autopark forfeits both the 100 money and the 100 experience parking bonus, and the panel
        // shows "-" for them.
        if (isAutoPark)
        {
            parking = 0;
            park = 0;
        }

        if (Prefs.TrailerDamage < 1f)
        {
            float trailerDamage = Prefs.TrailerDamage;
            // A negative damage value is treated as 0, so the penalty never goes beyond the full
            // reward / 5.
            if (trailerDamage <= 0f) trailerDamage = 0f;
            damage -= (1f - trailerDamage) * (reward / 5);
            damageXp = damage / 3;
        }

        Panel.transform.Find("Panel/Content/Reward").GetComponent<Text>().text = TsTools.MoneyStr(reward);
        Panel.transform.Find("Panel/Content/Park").GetComponent<Text>().text = park == 0 ? "-" : TsTools.MoneyStr(park);
        Panel.transform.Find("Panel/Content/Damage").GetComponent<Text>().text = TsTools.MoneyStr(damage);
        Panel.transform.Find("Panel/Content/Total").GetComponent<Text>().text = TsTools.MoneyStr(reward + park + damage);

        Panel.transform.Find("Panel/Content/Reward经验").GetComponent<Text>().text = TsTools.NumberStr(rewardXp) + " 经验";
        Panel.transform.Find("Panel/Content/Park经验").GetComponent<Text>().text = parking == 0 ? "-" : TsTools.NumberStr(parking) + " 经验";
        Panel.transform.Find("Panel/Content/Damage经验").GetComponent<Text>().text = TsTools.NumberStr(damageXp) + " 经验";
        Panel.transform.Find("Panel/Content/Total经验").GetComponent<Text>().text = TsTools.NumberStr(rewardXp + parking + damageXp) + " 经验";

        // The integer Random.Range excludes its upper bound, so the shown distance is off by -10
        // to +9 km.
        int Km = Prefs.Job.Km + UnityEngine.Random.Range(-10, 10);
        Panel.transform.Find("Panel/Top/Dist/Text").GetComponent<Text>().text = Km + " KM";

        // Elapsed game time is the sky cycle's ticks now minus the ticks stored when the job
        // started.
        long finalTime = FindObjectOfType<TOD_Sky>().Cycle.Ticks - Prefs.Job.Time;
        TimeSpan t = new TimeSpan(finalTime);
        Panel.transform.Find("Panel/Top/Time/Text").GetComponent<Text>().text = t.Days + "d " + t.Hours + "h " + t.Minutes + "m";

        GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "";

        Prefs.Money += reward + park + damage;

        totalRew = reward + park + damage;

        lvlBefore = Prefs.Level;
        xpBefore = Prefs.Xp;
        xpToLevelUp = Prefs.XpToLevelUp;

        Panel.transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "等级 " + lvlBefore;
        xpText.text = xpBefore + " / " + xpToLevelUp;
        // Truncated to int. For example, 1000 + 100 - 200.5 gives 899.
        int gainedXp = (int)(rewardXp + parking + damageXp);
        // Integer division: with xpBefore 800, gained 900 and xpToLevelUp 1000, 1700 / 1000 = 1
        // level is raised and 700 experience is kept. Every level-up in this calculation uses the
        // same xpToLevelUp.
        if ((xpBefore + gainedXp) / xpToLevelUp >= 1)
        {
            lvlRaised = Mathf.FloorToInt((xpBefore + gainedXp) / xpToLevelUp);
            Prefs.Level = lvlBefore + lvlRaised;
            Prefs.Xp = (xpBefore + gainedXp) % xpToLevelUp;
        }
        else
        {
            lvlRaised = 0;
            Prefs.Xp = xpBefore + gainedXp;
        }
        xp = Prefs.Xp;
        xp2lvl = Prefs.XpToLevelUp;

        Prefs.CompletedJobs++;
        Prefs.DistanceDriven += Km;
        Prefs.MoneyEarnt += reward + park + damage;
        // The trailer is reset to undamaged for the next job.
        Prefs.TrailerDamage = 1f;

        Panel.SetActive(true);

        FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive(true);

        // The save runs after every Prefs update above, so it includes the payout, the level and
        // the statistics.
        Camera.main.GetComponent<Init>().SaveGame();

        // An empty CurrentCity skips the job board.
        if (Prefs.CurrentCity != "")
        {
            GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(true);
        }

        StartCoroutine(TimeStop());

        // Restores the double button, which DoubleReward disables.
        GameObject.Find("JobDone/Panel/Double/Text").GetComponent<Text>().text = "双倍奖励";
        GameObject.Find("JobDone/Panel/Double").GetComponent<Button>().interactable = true;

        try
        {
            SocialTs();
            Resources.UnloadUnusedAssets();
        }
        catch { }
    }

    void SocialTs()
    {
    }

    void Update()
    {
        // Real time is used because TimeStop sets timeScale to 0.02, which would make
        // Time.deltaTime nearly zero.
        time = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;

        if (startAnimate)
        {
            // Each raised level fills the ring, bumps the shown level and empties it with its
            // counter, until lvlRaised is 0. After that the ring fills to the final fraction.
            if (lvlRaised != 0)
            {
                ring.fillAmount = Mathf.Lerp(ring.fillAmount, 1, time * 3);

                // Past 0.93 the counter snaps to full, because the lerp would approach it only
                // slowly.
                if (ring.fillAmount >= 0.93f)
                {
                    xpBefore = xpToLevelUp;
                }
                else
                {
                    xpBefore = (int)Mathf.Lerp(xpBefore, xpToLevelUp, time * 4);
                }

                xpText.text = xpBefore + " / " + xpToLevelUp;

                // Lerping toward 1 never reaches 1, so 0.99 counts as full. The next level's
                // requirement then comes from TsTools.XpToLevelUp.
                if (ring.fillAmount >= 0.99f)
                {
                    lvlBefore++;
                    xpToLevelUp = TsTools.XpToLevelUp(lvlBefore);
                    transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "等级 " + lvlBefore;

                    ring.fillAmount = 0;
                    xpBefore = 0;
                    lvlRaised--;
                }
            }
            else
            {
                // The ring eases toward xp / xp2lvl. The counter uses a slower rate, time / 1.5.
                ring.fillAmount = Mathf.Lerp(ring.fillAmount, xp / xp2lvl, time);
                xpBefore = (int)Mathf.Lerp(xpBefore, xp, time / 1.5f);
                xpText.text = xpBefore + " / " + xp2lvl;

                // Stops within 0.01 of the target and writes the exact numbers, because the lerp
                // never lands on the target itself.
                if (ring.fillAmount >= (xp / xp2lvl) - 0.01f)
                {
                    xpText.text = xp + " / " + xp2lvl;
                    startAnimate = false;
                }
            }
        }
    }

    public IEnumerator TimeStop()
    {
        // WaitForSeconds uses scaled time. It runs before timeScale is lowered below, so this is
        // about 0.35 real seconds.
        yield return new WaitForSeconds(.35f);

        // Every audio source is muted before the new source is added below, so only the menu song
        // keeps playing.
        foreach (AudioSource audios in FindObjectsOfType(typeof(AudioSource)) as AudioSource[])
        {
            audios.mute = true;
        }

        if (gameObject.GetComponent<AudioSource>())
        {
            Destroy(gameObject.GetComponent<AudioSource>());
        }

        AudioSource audio = gameObject.AddComponent<AudioSource>();
        audio.clip = GameObject.Find("UI/Pause").GetComponent<MenuEnable>().song;
        audio.volume = 0.5f;
        audio.loop = true;
        audio.Play();

        // 0.0004 is 0.02 × 0.02, which keeps the physics step in the same proportion to the slowed
        // time.
        Time.timeScale = .02f;
        Time.fixedDeltaTime = 0.0004f;

        startAnimate = true;
    }

    /// <summary>
    /// "slider" and "wrong" show their own element. Any other value shows the button.
    /// </summary>
    public void ShowParkUi(string item)
    {
        GameObject Panel = GameObject.Find("UI").transform.Find("Autopark").gameObject;
        Panel.SetActive(true);
        if (item == "slider")
        {
            Panel.transform.Find("Bg/Wrong").gameObject.SetActive(false);
            Panel.transform.Find("Bg/Button").gameObject.SetActive(false);
            Panel.transform.Find("Bg/Slider").gameObject.SetActive(true);
        }
        else if (item == "wrong")
        {
            Panel.transform.Find("Bg/Wrong").gameObject.SetActive(true);
            Panel.transform.Find("Bg/Button").gameObject.SetActive(false);
            Panel.transform.Find("Bg/Slider").gameObject.SetActive(false);
        }
        else
        {
            Panel.transform.Find("Bg/Wrong").gameObject.SetActive(false);
            Panel.transform.Find("Bg/Button").gameObject.SetActive(true);
            Panel.transform.Find("Bg/Slider").gameObject.SetActive(false);
        }
    }

    public void Continue()
    {
        // The delivered trailer is removed before the camera and dashboard update, which run
        // without a trailer.
        Destroy(GameObject.FindWithTag("Trailer"));
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
        GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
        Resources.UnloadUnusedAssets();
        gameObject.SetActive(false);

        // The interstitial shows only when the reward wasn't doubled and Prefs.member is set; its
        // close brings time back. Without it, time comes back here from TimeStop's 2%.
        if (!doubled && Prefs.member)
        {
            GameObject.Find("Assets/Ads").transform.Find("Interstitial").GetComponent<InterstitialAdManager>().ShowAd(false);
        }
        else
        {
            Time.timeScale = 1;
            Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
        }

        // Cleared so that the next job's Continue can show the interstitial again.
        doubled = false;
    }

    public void Double()
    {
        RewardedAdsManager ad = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        ad.type = "Double";
        ad.ShowAd();
    }

    public void DoubleReward()
    {
        // Adds the same total a second time. The button is then disabled, and only AutoPark
        // enables it again.
        Prefs.Money += totalRew;
        doubled = true;

        GameObject.Find("JobDone/Panel/Double/Text").GetComponent<Text>().text = "加倍";
        GameObject.Find("JobDone/Panel/Double").GetComponent<Button>().interactable = false;
        GameObject.Find("JobDone/Panel/Content/Total").GetComponent<Text>().text = TsTools.MoneyStr(totalRew * 2);
    }
}
