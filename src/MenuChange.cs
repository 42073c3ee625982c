/*
 * Highlights one of four menu tabs. Each of settings, nav, controls and garage has an Image used
 * as a background and a child named "Image" that holds an icon. Awake records each icon's starting
 * sprite, then OnMenuChanged marks one tab as selected. The selected tab gets an opaque background
 * and its selected icon, while the other three get a transparent background and their recorded
 * sprites back. Callers pick the tab by passing one of four exact names.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChange : MonoBehaviour
{
    public GameObject settings;
    public GameObject nav;
    public GameObject controls;
    public GameObject garage;

    public Sprite settingsSelected;
    public Sprite navSelected;
    public Sprite controlsSelected;
    public Sprite garageSelected;

    /// <summary>
    /// These hold the original icon sprites, read once in Awake, and OnMenuChanged writes them back
    /// to every tab that is not selected.
    /// </summary>
    Sprite settingsSprite;
    Sprite navSprite;
    Sprite controlsSprite;
    Sprite garageSprite;

    void Awake()
    {
        settingsSprite = settings.transform.Find("Image").GetComponent<Image>().sprite;
        navSprite = nav.transform.Find("Image").GetComponent<Image>().sprite;
        controlsSprite = controls.transform.Find("Image").GetComponent<Image>().sprite;
        garageSprite = garage.transform.Find("Image").GetComponent<Image>().sprite;

        // This has to run after the four sprites are cached. It replaces the nav icon with
        // navSelected, so caching afterwards would store the selected sprite as the plain one, and
        // the nav tab could never return to its normal icon.
        OnMenuChanged("Navigation");
    }

    /// <summary>
    /// Button is matched case-sensitively against "Settings", "Navigation", "Controls" and
    /// "Garage". Any other value, including null, matches no case and leaves all four tabs as they
    /// were. Each case sets all four backgrounds and all four icons, so the result does not depend
    /// on which tab was selected before.
    /// </summary>
    public void OnMenuChanged(string Button)
    {
        switch (Button)
        {
            case "Settings":
                {
                    // Only alpha differs: 1 shows the selected background, and 0 hides the others
                    // while keeping them white.
                    settings.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    controls.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    nav.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    garage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

                    settings.transform.Find("Image").GetComponent<Image>().sprite = settingsSelected;
                    nav.transform.Find("Image").GetComponent<Image>().sprite = navSprite;
                    controls.transform.Find("Image").GetComponent<Image>().sprite = controlsSprite;
                    garage.transform.Find("Image").GetComponent<Image>().sprite = garageSprite;
                    break;
                }
            case "Navigation":
                {
                    nav.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    controls.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    settings.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    garage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

                    nav.transform.Find("Image").GetComponent<Image>().sprite = navSelected;
                    settings.transform.Find("Image").GetComponent<Image>().sprite = settingsSprite;
                    controls.transform.Find("Image").GetComponent<Image>().sprite = controlsSprite;
                    garage.transform.Find("Image").GetComponent<Image>().sprite = garageSprite;
                    break;
                }
            case "Controls":
                {
                    controls.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    nav.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    settings.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    garage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

                    controls.transform.Find("Image").GetComponent<Image>().sprite = controlsSelected;
                    settings.transform.Find("Image").GetComponent<Image>().sprite = settingsSprite;
                    nav.transform.Find("Image").GetComponent<Image>().sprite = navSprite;
                    garage.transform.Find("Image").GetComponent<Image>().sprite = garageSprite;
                    break;
                }
            case "Garage":
                {
                    controls.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    nav.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    settings.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    garage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                    controls.transform.Find("Image").GetComponent<Image>().sprite = controlsSprite;
                    settings.transform.Find("Image").GetComponent<Image>().sprite = settingsSprite;
                    nav.transform.Find("Image").GetComponent<Image>().sprite = navSprite;
                    garage.transform.Find("Image").GetComponent<Image>().sprite = garageSelected;
                    break;
                }
        }
    }
}
