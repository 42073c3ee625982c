/*
 * Applies settings-menu choices to the running scene. Each UI toggle or slider that carries this
 * component calls OnClicked, which switches on its Button string and writes the new value both to
 * the live objects it affects and to the matching Prefs field. Toggle cases act only when their
 * toggle is on, while slider cases apply the slider value on every call. Objects are found by tag,
 * scene path or type on each call, so the named objects must exist when a control fires. Quality
 * choices go through the static SetQuality, which sets a quality level and swaps shaders on the
 * player car, traffic, trailers and road materials.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMenuButtons : MonoBehaviour
{
    /// <summary>
    /// Selects the case in OnClicked by exact, case-sensitive comparison; a string that matches no
    /// case makes OnClicked do nothing.
    /// </summary>
    public string Button;
    /// <summary>
    /// When false, every OnClicked call returns at once, so the control's value can change without
    /// anything being applied.
    /// </summary>
    public bool triggerChange = true;

    /// <summary>
    /// Reads the Toggle or Slider on this same GameObject, so the component must sit on the control
    /// it handles; if that control is missing, the case fails when it runs.
    /// </summary>
    public void OnClicked()
    {
        if (triggerChange == false)
            return;

        switch (Button)
        {
            // Each toggle case checks isOn, so only the toggle being switched on applies its
            // option, and a toggle turning off leaves everything as it is.
            case "QualityLow":
                if (GetComponent<Toggle>().isOn == true)
                {
                    SetQuality("QualityLow");
                }
                break;

            case "QualityMedium":
                if (GetComponent<Toggle>().isOn == true)
                {
                    SetQuality("QualityMedium");
                }
                break;

            case "QualityHigh":
                if (GetComponent<Toggle>().isOn == true)
                {
                    SetQuality("QualityHigh");
                }
                break;

            // The three resolution toggles pass 2.0, 1.5 and 1.0 to SetResolution on the Init of
            // the object tagged MainCamera; what that factor does is decided there.
            case "Res50":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(2.0f);
                }
                break;

            case "Res75":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1.5f);
                }
                break;

            case "Res100":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1.0f);
                }
                break;

            // Slider cases skip the isOn check and apply on every call. Here the same slider value
            // goes to the global AudioListener volume and to Prefs.Audio.
            case "Sound":
                AudioListener.volume = GetComponent<Slider>().value;
                Prefs.Audio = GetComponent<Slider>().value;
                break;

            // The light is found by its scene path under the sky dome. ShadowOff sets no shadows
            // and ShadowOn sets hard shadows, while Prefs.Shadows records the text Off or On.
            case "ShadowOff":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.None;
                    Prefs.Shadows = "Off";
                }
                break;

            case "ShadowOn":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.Hard;
                    Prefs.Shadows = "On";
                }
                break;

            // The color grading and bloom cases only set a Prefs flag and then call
            // _setPostEffects on the main camera's Init. The flag is written first, so anything
            // read from Prefs during that call already holds the new value.
            case "ColorOn":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.ColorGrading = true;
                    Camera.main.GetComponent<Init>()._setPostEffects();
                }
                break;

            case "ColorOff":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.ColorGrading = false;
                    Camera.main.GetComponent<Init>()._setPostEffects();
                }
                break;

            case "BloomOn":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Bloom = true;
                    Camera.main.GetComponent<Init>()._setPostEffects();
                }
                break;

            case "BloomOff":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Bloom = false;
                    Camera.main.GetComponent<Init>()._setPostEffects();
                }
                break;

            // Walks only the direct children of Map and skips Cities and LoadMap. Every other
            // child is expected to have a child named Grass, which this case shows and GrassOff
            // hides.
            case "GrassOn":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Grass = "On";
                    foreach (Transform child in GameObject.Find("Map").transform)
                    {
                        if (child.name != "Cities" && child.name != "LoadMap")
                            child.Find("Grass").gameObject.SetActive(true);
                    }

                }
                break;

            case "GrassOff":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Grass = "Off";
                    foreach (Transform child in GameObject.Find("Map").transform)
                    {
                        if (child.name != "Cities" && child.name != "LoadMap")
                            child.Find("Grass").gameObject.SetActive(false);
                    }
                }
                break;

            // The three controller toggles pass 0, 2 and 1 to ChangeController. Steer uses 2 and
            // Tilt uses 1, which is not the order the cases appear in.
            case "ControllerButton":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(0);
                }
                break;

            case "ControllerSteer":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(2);
                }
                break;

            case "ControllerTilt":
                if (GetComponent<Toggle>().isOn == true)
                {
                    GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(1);
                }
                break;

            // Sets the sensitivity on the mobile controls and stores it in Prefs. Only then does
            // it call SetChanges on the steering wheel, which it reaches through the child path
            // exactly as written.
            case "Sensitivity":
                GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = GetComponent<Slider>().value;
                Prefs.Sensitivity = GetComponent<Slider>().value;
                GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
                break;

            // Changes the first RCC_CarControllerV3 the scene returns and swaps the Gear and
            // ManualGear objects so that only one of them is active. GearManual does the reverse.
            case "GearAutomatic":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Gear = "Auto";
                    FindObjectOfType<RCC_CarControllerV3>().automaticGear = true;
                    GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(true);
                    GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(false);
                }
                break;

            case "GearManual":
                if (GetComponent<Toggle>().isOn == true)
                {
                    Prefs.Gear = "Manual";
                    FindObjectOfType<RCC_CarControllerV3>().automaticGear = false;
                    GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
                    GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);
                }
                break;

            // Each call adds one to the sky cycle's hour. This case reads no Toggle or Slider, so
            // the object it sits on needs neither.
            case "Time":
                GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>().Cycle.Hour++;
                break;
        }
    }

    /// <summary>
    /// Static, so it can be called without an instance. The argument uses the same strings as
    /// Button, while Prefs.Quality receives the shorter Low, Medium or High. A string that matches
    /// none of the three changes nothing.
    /// </summary>
    public static void SetQuality(string quality)
    {
        // Without a player car, nothing is touched: the quality level, the shaders and
        // Prefs.Quality stay as they were.
        if (!FindObjectOfType<RCC_CarControllerV3>())
            return;

        if (quality == "QualityLow")
        {
            // Levels 0, 3 and 6 are indexes into the project's quality list, so High needs at
            // least seven entries to reach index 6.
            QualitySettings.SetQualityLevel(0);

            // These calls edit sharedMaterial, so each change reaches every renderer that shares
            // the material, not only the player car. Body and Head use Standard (Specular setup)
            // at every level. Low turns specular highlights off through both the keyword and the
            // float, and Medium and High turn them back on.
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");

            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0.0f);
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0.0f);

            // Only the first material slot of each traffic Chassis changes. Trucks get Standard
            // and other cars get Legacy Shaders/Diffuse. A car that has a trailer also switches
            // the trailer's Chassis and each of its children to Legacy Diffuse.
            foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>())
            {
                if (!car.IsTruck)
                    car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                else
                    car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");

                if (car.hasTrailer == true)
                {
                    car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                    if (car.trailer.transform.Find("Chassis").childCount > 0)
                    {
                        foreach (Transform child in car.trailer.transform.Find("Chassis"))
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                        }
                    }
                }
            }

            // The tagged trailer's Chassis/Body and any of its children that have a MeshRenderer
            // get Mobile/Diffuse; children without a renderer are skipped.
            if (GameObject.FindGameObjectWithTag("Trailer"))
            {
                GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
                if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
                {
                    foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
                    {
                        if (child.GetComponent<MeshRenderer>())
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
                        }
                    }
                }
            }

            // The road materials listed on WeatherTs use Mobile/Diffuse at Low and Standard
            // (Specular setup) at Medium and High.
            foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
            {
                mat.shader = Shader.Find("Mobile/Diffuse");
            }

            // Written last, so Prefs.Quality changes only once every shader change above has
            // finished without an exception.
            Prefs.Quality = "Low";
        }
        else if (quality == "QualityMedium")
        {
            QualitySettings.SetQualityLevel(3);

            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1.0f);
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1.0f);

            // Unlike Low, Medium gives every traffic car Standard whether or not it is a truck,
            // and their trailers follow.
            foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>())
            {
                car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");

                if (car.hasTrailer == true)
                {
                    car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                    if (car.trailer.transform.Find("Chassis").childCount > 0)
                    {
                        foreach (Transform child in car.trailer.transform.Find("Chassis"))
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                        }
                    }
                }
            }

            if (GameObject.FindGameObjectWithTag("Trailer"))
            {
                GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
                {
                    foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
                    {
                        if (child.GetComponent<MeshRenderer>())
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                        }
                    }
                }
            }

            foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
            {
                mat.shader = Shader.Find("Standard (Specular setup)");
            }

            Prefs.Quality = "Medium";
        }
        else if (quality == "QualityHigh")
        {
            // Apart from the level index, High applies the same shaders as Medium.
            QualitySettings.SetQualityLevel(6);

            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1.0f);
            FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1.0f);

            if (GameObject.FindGameObjectWithTag("Trailer"))
            {
                GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
                {
                    foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
                    {
                        if (child.GetComponent<MeshRenderer>())
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                        }
                    }
                }
            }

            // Here the traffic loop runs after the tagged-trailer block, the reverse of Medium's
            // order, but it sets the same Standard shader on the same slots.
            foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>())
            {
                car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");

                if (car.hasTrailer == true)
                {
                    car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                    if (car.trailer.transform.Find("Chassis").childCount > 0)
                    {
                        foreach (Transform child in car.trailer.transform.Find("Chassis"))
                        {
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                        }
                    }
                }
            }

            // Road materials return to Standard (Specular setup), as at Medium, so going from Low
            // up to High restores them.
            foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials)
            {
                mat.shader = Shader.Find("Standard (Specular setup)");
            }

            Prefs.Quality = "High";
        }
    }
}
