/*
 * Fills the pause menu's panels from stored preferences whenever this object is enabled, and uses
 * MenuEnable on UI/Pause to enter and leave the menu state. OnEnable turns off the change triggers
 * on the panels' setting buttons, loads toggles, sliders, job list, truck list and profile fields
 * from Prefs, freezes time, and then turns the triggers back on. OnDisable calls
 * MenuEnable.Disabled on the object found during OnEnable, which brings back audio, camera orbit
 * and time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class OnSettingsEnable : MonoBehaviour
{
    public GameObject settings;
    public GameObject nav;
    public GameObject controls;
    public GameObject garage;

    GameObject pause;
    GameObject bannerAd;

    bool isProfileImgSet;
    bool isStoreSet;

    public bool showAd = true;

    void OnEnable()
    {
        // Disable triggers from components so they do not update any preferences
        SetTrigger(false, settings);
        SetTrigger(false, nav);
        SetTrigger(false, controls);
        SetTrigger(false, garage);

        // Kept in a field so OnDisable reaches the same MenuEnable. Enabled mutes the other audio
        // and starts the menu song.
        pause = GameObject.Find("UI/Pause");
        pause.GetComponent<MenuEnable>().Enabled();

        // Settings page
        switch (Prefs.Controller)
        {
            // Controller 0 selects Button, 1 selects Tilt, and every other value selects Steering.
            case 0: controls.transform.Find("Controllers/Button").GetComponent<Toggle>().isOn = true; break;
            case 1: controls.transform.Find("Controllers/Tilt").GetComponent<Toggle>().isOn = true; break;
            default: controls.transform.Find("Controllers/Steering").GetComponent<Toggle>().isOn = true; break;
        }

        controls.transform.Find("Gear/" + (Prefs.Gear == "Auto" ? "Auto" : "Manual")).GetComponent<Toggle>().isOn = true;
        controls.transform.Find("Sensitivity/Slider").GetComponent<Slider>().value = Prefs.Sensitivity;

        float res = Prefs.Resolution;
        // Resolution maps exactly 1 to the "100" toggle and 1.5 to "75". Any other value, such as
        // 2, selects "50".
        settings.transform.Find("Resolution/" + ((res == 1f) ? "100" : (res == 1.5f) ? "75" : "50")).GetComponent<Toggle>().isOn = true;
        settings.transform.Find("Graphics/" + (Prefs.Quality == "High" ? "High" : (Prefs.Quality == "Medium") ? "Medium" : "Low")).GetComponent<Toggle>().isOn = true;
        settings.transform.Find("Shadows/" + ((Prefs.Shadows == "On") ? "On" : "Off")).GetComponent<Toggle>().isOn = true;
        settings.transform.Find("Sound/Slider").GetComponent<Slider>().value = Prefs.Audio;
        settings.transform.Find("Grass/" + ((Prefs.Grass == "On") ? "On" : "Off")).GetComponent<Toggle>().isOn = true;
        settings.transform.Find("ImageEffects/" + ((Prefs.ColorGrading) ? "On" : "Off")).GetComponent<Toggle>().isOn = true;
        settings.transform.Find("Bloom/" + ((Prefs.Bloom) ? "On" : "Off")).GetComponent<Toggle>().isOn = true;

        // Navigation
        nav.GetComponent<JobList>().SetCurrentJobMenu();

        // Garage
        garage.transform.Find("Garage").GetComponent<TruckList>().SetNavTruck(Prefs.CurrentTruck);

        // Profile
        Time.timeScale = 0.0f;
        // Zero timeScale and fixedDeltaTime hold the game still while the menu is open.
        // MenuEnable.Disabled later restarts them from 0.02.
        Time.fixedDeltaTime = 0f;

        nav.transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        nav.transform.Find("Panel/Profile/Panel/Experience").GetComponent<Text>().text = Prefs.Level.ToString();
        nav.transform.Find("Panel/Header/Name").GetComponent<Text>().text = Prefs.Player;
        // The float cast makes the division fractional: Xp 150 with XpToLevelUp 600 fills the ring
        // to 0.25.
        nav.transform.Find("Panel/Profile/Panel/Logo/Ring").GetComponent<Image>().fillAmount = (float)Prefs.Xp / Prefs.XpToLevelUp;

        // Triggers come back on only after every control holds its stored value, so setting those
        // values above does not count as a user change.
        SetTrigger(true, settings);
        SetTrigger(true, nav);
        SetTrigger(true, controls);
        SetTrigger(true, garage);

        // Sets garage list when user enters the garage while on different page
        if (garage.activeSelf)
        {
            garage.transform.Find("Garage").GetComponent<TruckList>().SetList();
        }

        // Disable logo when entering main menu
        if (GameObject.Find("UI/Transition"))
            GameObject.Find("UI/Transition").SetActive(false);

        // Set Play Games Logo
        if (Application.platform == RuntimePlatform.Android &&
            !isProfileImgSet &&
            Social.localUser.authenticated &&
            Social.localUser.image != null)
        {
            nav.transform.Find("Panel/Profile/Panel/Logo/Mask/Logo").GetComponent<RawImage>().texture = Social.localUser.image;
            // The avatar texture is copied at most once per component, however often the menu
            // opens.
            isProfileImgSet = true;
        }

        Resources.UnloadUnusedAssets();
        AssetBundle.UnloadAllAssetBundles(true);
    }

    /// <summary>
    /// Only the grandchildren of item are checked. Each direct child is treated as a group, and its
    /// children are searched for SettingMenuButtons.
    /// </summary>
    void SetTrigger(bool trigger, GameObject item)
    {
        // Sets onclick trigger on the components so when the wheels or intensity changes it does not affect the settings
        foreach (Transform t in item.transform)
            foreach (Transform f in t.transform)
                if (f.GetComponent<SettingMenuButtons>())
                    f.GetComponent<SettingMenuButtons>().triggerChange = trigger;
    }

    void OnDisable()
    {
        pause.GetComponent<MenuEnable>().Disabled();
    }
}
