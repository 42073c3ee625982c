/*
 * Sets up a driving session when the scene loads and keeps it running. Awake restores the time of
 * day, spawns the saved truck with its paint and add-ons, places it, attaches or stages the job
 * trailer, and caches the dashboard widgets. Start applies resolution and graphics settings,
 * builds the route for an active job, and then either plays the intro camera or hands control
 * straight to the camera controller. Route progress is kept per spline piece in navperc, which is
 * restored from and saved to a single preference string. A one-second loop ties reflection
 * strength, cab lighting, exposure and bloom to the sky, and SaveGame stores time, pose, trailer
 * rotation, route progress and fuel when the app pauses or quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityStandardAssets.Cameras;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Generator.Modules;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

/// <summary>
/// Sits on the camera object, so transform and GetComponent&lt;Camera&gt;() here mean the camera
/// that the intro animation moves and that RenderCubeMap reconfigures, next to the
/// VehicleCameraController it enables.
/// </summary>
public class Init : MonoBehaviour
{
    /// <summary>
    /// When true, mobile controls are forced and startAnimate stays false, so the intro sequence is
    /// skipped even on a device.
    /// </summary>
    public bool setMobileButtons;
    public TOD_Sky sky;
    VehicleCameraController vcc;
    GameObject truck;
    Transform trailerTransform;
    bool isEngineStarted;
    bool isCamActivated;
    bool isTrailer;
    Material interior;
    Material wheel;
    PostProcessingBehaviour behaviour;
    ColorGradingModel.Settings cgm;
    /// <summary>
    /// When false, the saved truck position and trailer rotation are ignored, and the truck starts
    /// at the SpawnPoint-tagged object instead.
    /// </summary>
    public bool RememberPosition=true;
    /// <summary>
    /// Snapshot of Prefs.NavPercentage taken in Awake, in the form "Name:Completed:Length|"
    /// repeated once per route piece; CalculateNavigationLength rebuilds navperc from it.
    /// </summary>
    string savedPercentage="";
    /// <summary>
    /// Set in Awake on real devices; Start then calls SetStartAnim, and Update runs the two-phase
    /// intro camera instead of enabling vcc at once.
    /// </summary>
    public bool startAnimate;
    [HideInInspector] public bool isColorGradingOn;
    [HideInInspector] public bool isBloomOn;

    /// <summary>
    /// Root object holding the instantiated route pieces; CalculateLeftLength walks its direct
    /// children, and FinishJob destroys it.
    /// </summary>
    [HideInInspector]
    public Transform _navPath;
    /// <summary>
    /// Keeps the CalculateLeftLength loop alive; FinishJob clears it, and the loop stops at its
    /// next check after the three-second wait.
    /// </summary>
    bool _calculatePerc;
    /// <summary>
    /// The running CalculateLeftLength loop, kept so FinishJob stops that one.
    /// </summary>
    IEnumerator _leftLength;
    /// <summary>
    /// Job distance in kilometres (Prefs.Job.Km), scaled by the progress percentage to produce the
    /// "KM" readout.
    /// </summary>
    float _percTotalKm;
    [HideInInspector]
    public float _navPercTotalLength;
    [HideInInspector]
    public float _navPercFinishedLength;
    [HideInInspector]
    public float _navYuzde;
    Text KMLeft;
    Text KMLeftInside;

    /// <summary>
    /// Chooses which label CalculateLeftLength writes to: the in-cab readout when true, the
    /// navigation panel readout otherwise.
    /// </summary>
    [HideInInspector] public bool isInside;
    Image NavPercImage;
    /// <summary>
    /// One record per route piece the truck has reached, keyed by the piece's object name, so the
    /// same piece is never added twice and finished pieces are counted at full length.
    /// </summary>
    List<NavPercentage> navperc = new List<NavPercentage>();
    /// <summary>
    /// Progress record for one spline piece: Length holds the spline's full length, and Completed
    /// is set once the truck is 99% of the way along it.
    /// </summary>
    class NavPercentage
    {
        public string Name;
        public bool Completed;
        public float Length;
    }

    bool isLoaded;
    /// <summary>
    /// Alpha of the black Transition overlay; Update eases it from 1 toward 0 and destroys the
    /// overlay below 0.05.
    /// </summary>
    float transitionAlpha = 1f;
    bool isMapSet;
    GameObject Transition;
    /// <summary>
    /// Speed factor for the second intro phase; it creeps from 10 toward 50, so the camera's pull
    /// behind the truck keeps speeding up.
    /// </summary>
    float introSpeed = 10;
    /// <summary>
    /// Camera target for the first intro phase, picked at random beside the cab by SetStartAnim.
    /// </summary>
    Vector3 animateTo;

    void Awake()
    {
        // Lets the game run at up to 60 fps; on mobile, Unity otherwise defaults to a lower cap.
        Application.targetFrameRate = 60;

        // First launch only: marks the two starter items as bought and shows the tutorial with the
        // player's name in its welcome line, then clears the flag so this runs once.
        if (Prefs.FirstRun)
        {
            Prefs.SetTruckBought("Renault");
            Prefs.SetTruckBought("CurtainSide");
            Instantiate(Resources.Load("Tutorial"), GameObject.Find("UI").transform);
            GameObject.Find("UI").transform.Find("Tutorial(Clone)/Start/Page1/Shadow/Welcome").GetComponent<Text>().text = "欢迎 " + Prefs.Player;
            Prefs.FirstRun = false;
        }

        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = Prefs.Fuel;

        Transition = GameObject.Find("UI").transform.Find("Transition").gameObject;
        Transition.SetActive(true);

        // Every map section except Cities and LoadMap, plus every city, is switched on here; Start
        // switches them off again once setup is done.
        foreach (Transform t in GameObject.Find("Map").transform)
        {
            if (t.name != "Cities" && t.name != "LoadMap")
            {
                t.gameObject.SetActive(true);
            }
        }

        foreach (Transform t in GameObject.Find("Map/Cities").transform)
        {
            t.gameObject.SetActive(true);
        }

        sky = FindObjectOfType<TOD_Sky>();

        vcc = GetComponent<VehicleCameraController>();

        // A zero saved time means none has been stored yet, so the sky starts at noon today; for
        // example, a first run sets today's date at 12:00:00 in ticks.
        if (Prefs.Time == 0)
            Prefs.Time = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 12, 0, 0).Ticks;

        sky.Cycle.Ticks = Prefs.Time;
        savedPercentage = Prefs.NavPercentage;

        // Controller choice: setMobileButtons forces mobile; the editor gets keyboard; any other
        // platform gets mobile and also turns on the intro animation.
        if (setMobileButtons) RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        else
        {
            startAnimate = true;
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }

        string truckName = Prefs.CurrentTruck;
        // The truck prefab is loaded by the saved truck name and parented under "Truck", so the
        // paths "Truck/<name>/..." used below depend on truck.name being set on the next line.
        truck = Instantiate(Resources.Load("Truck/" + truckName), GameObject.Find("Truck").transform) as GameObject;
        truck.name = truckName;

        // Must run after the truck exists, because SetUpgrade edits the materials and attachment
        // points on this instance.
        SetUpgrade();

        // A zero vector means no position has been saved yet; in that case, or when
        // RememberPosition is off, the scene's SpawnPoint is used if one exists, and otherwise the
        // prefab's own pose is kept.
        if (Prefs.LastPosition != new Vector3() && RememberPosition)
        {
            truck.transform.position = Prefs.LastPosition;
            truck.transform.rotation = Prefs.LastRotation;
        }
        else if (GameObject.FindWithTag("SpawnPoint"))
        {
            truck.transform.position = GameObject.FindWithTag("SpawnPoint").transform.position;
            truck.transform.rotation = GameObject.FindWithTag("SpawnPoint").transform.rotation;
        }

        // Moves the traffic spawner from the camera onto the truck so it travels with it; the next
        // line can then find it under the truck's path and snap it to the truck's origin.
        GameObject.Find("Truck/Camera/TrafficSpawner").transform.parent = truck.transform;
        GameObject.Find("Truck/" + truckName + "/TrafficSpawner").transform.localPosition = new Vector3(0, 0, 0);

        // Any exception while spawning the job trailer drops the job by resetting its id to zero,
        // so later steps treat the session as jobless.
        try
        {
            if (Prefs.Job.JobID != 0)
            {
                SpawnTrailer();
            }
        }
        catch
        {
            Prefs.Job.JobID = 0;
        }

        KMLeft = GameObject.Find("UI/DashBoard/Nav/Text/KmLeft").GetComponent<Text>();
        KMLeftInside = GameObject.Find("UI/DashBoard/InCam/KmLeft").GetComponent<Text>();
        NavPercImage = GameObject.Find("UI/DashBoard").transform.Find("NavPercentage").GetComponent<Image>();

        // The first shared material of the cab interior and of the steering wheel are cached so
        // _UpdateReflectionIntensity can tint their emission to the fog colour; SetTruck refreshes
        // them after a truck swap.
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];
        // Sky positions are refreshed before the first reflection update, so the values read from
        // sky reflect the restored time.
        sky.UpdateCelestials();
        _UpdateReflectionIntensity();
    }

    void Start()
    {
        // On first run, the steering wheel's default on-screen position is stored once, and a
        // stored zero is taken to mean "not stored yet".
        if (PlayerPrefs.GetFloat("steerx", 0) == 0)
        {
            PlayerPrefs.SetFloat("steerx", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.x);
            PlayerPrefs.SetFloat("steery", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.y);
        }
        // The screen size is captured once and kept as the base that SetResolution divides, so
        // later scaled resolutions never compound.
        if (PlayerPrefs.GetInt("width", 0) == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
        }

        // A resolution factor of 1 means native size, so SetResolution is only called for
        // scaled-down settings.
        if (Prefs.Resolution != 1)
        {
            SetResolution(Prefs.Resolution);
        }

        LoadSettings();

        if (GameObject.Find("UI") && GameObject.Find("UI/DashBoard/TruckDamage/Radial"))
        {
            GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;
        }

        // Starts the endless one-second refresh; RenderCubeMap then bakes the reflection cubemap
        // from the truck's spawn point.
        StartCoroutine(UpdateReflectionIntensity());
        RenderCubeMap();

        // All remaining start-up steps share one try block, so an exception in any of them ends
        // the rest of the block; it is logged.
        try
        {
            string grass = Prefs.Grass;

            // Turns off the map sections that Awake switched on; when the grass setting is "Off",
            // each section's Grass child, where it has one, is also disabled.
            foreach (Transform t in GameObject.Find("Map").transform)
            {
                if (t.name != "Cities" && t.name != "LoadMap")
                {
                    t.gameObject.SetActive(false);

                    if (grass == "Off" && t.Find("Grass"))
                    {
                        t.Find("Grass").gameObject.SetActive(false);
                    }
                }
            }

            foreach (Transform t in GameObject.Find("Map/Cities").transform)
            {
                t.gameObject.SetActive(false);
            }

            // With the trailer already hooked up, the route is built and shown. With a job but no
            // trailer attached, the route is built hidden, and a later SetNavigation(false, true)
            // reveals it.
            if (Prefs.IsTrailerContacted)
            {
                SetNavigation(true, true);
            }
            else if (Prefs.Job.JobID != 0)
            {
                SetNavigation(true, false);
            }

            // On devices, the intro takes over and vcc stays off until Update finishes the camera
            // swing; otherwise the camera controller starts at once, and the engine is started
            // through KillOrStartEngine(false).
            if (startAnimate)
            {
                SetStartAnim();
            }
            else
            {
                vcc.enabled = true;
                truck.GetComponent<RCC_CarControllerV3>().KillOrStartEngine(false);
            }

            // Lets Update begin fading out the black transition overlay.
            isMapSet = true;

            // The ad SDK gets its listener before init; interstitial and banner objects are
            // enabled only when Prefs.member is true, while the rewarded video object is always
            // enabled.
            com.apptutti.ad.APPTUTTiAds.getInstance().setlistener();
            com.apptutti.ad.APPTUTTiAds.getInstance().init();
            if (Prefs.member)
            {
                GameObject.Find("Assets/Ads").transform.Find("Interstitial").gameObject.SetActive(true);
                GameObject.Find("Assets/Ads").transform.Find("Banner").gameObject.SetActive(true);
            }
            GameObject.Find("Assets/Ads").transform.Find("RewardedVideo").gameObject.SetActive(true);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Applies saved paint and add-ons to the current truck instance. It can be rerun after a
    /// change because each slot clears its old children before adding the new item.
    /// </summary>
    public void SetUpgrade()
    {
        string truckName = Prefs.CurrentTruck;

        // With two different colours, the body gets its own material instance with the bottom
        // colour's detail texture, and "Grey" clears the texture. With matching colours, the body
        // shares the head's material, so the top colour set below paints both.
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            if (Prefs.TruckBottomColor != "Grey")
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }
        }
        else
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;
        }

        // This edits the head's shared material, so everything using that material changes,
        // including the body when the colours match.
        if (Prefs.TruckTopColor != "Grey")
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);
        }

        // Each add-on slot works the same way: id 0 means empty, so the slot is only cleared.
        // Otherwise, the prefab Truck/Upgrade/<slot>/<id> is created and given the first matching
        // pose from Custom's list for this truck and item; with no match, it keeps the prefab's
        // local pose.
        if (Prefs.TruckMiddleItem != 0)
        {
            int id = Prefs.TruckMiddleItem;

            // Destroy is deferred to the end of the frame, so the old child is still present for
            // this frame; removing while iterating the transform is avoided because nothing is
            // detached here.
            foreach (Transform t in truck.transform.Find("Chassis/Upgrade/Middle"))
            {
                Destroy(t.gameObject);
            }

            GameObject temp = Instantiate(Resources.Load("Truck/Upgrade/Middle/" + id), truck.transform.Find("Chassis/Upgrade/Middle").transform) as GameObject;

            foreach (Custom.UpgradePos up in Custom.MiddleItemsPos)
            {
                if (up.truck == truckName && id == up.item)
                {
                    temp.transform.localPosition = up.pos;
                    temp.transform.localRotation = Quaternion.Euler(up.rot);
                    temp.transform.localScale = up.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform t in truck.transform.Find("Chassis/Upgrade/Middle"))
            {
                Destroy(t.gameObject);
            }
        }

        if (Prefs.TruckBottomItem != 0)
        {
            int id = Prefs.TruckBottomItem;
            foreach (Transform t in truck.transform.Find("Chassis/Upgrade/Bottom"))
            {
                Destroy(t.gameObject);
            }

            GameObject temp = Instantiate(Resources.Load("Truck/Upgrade/Bottom/" + id), truck.transform.Find("Chassis/Upgrade/Bottom").transform) as GameObject;

            foreach (Custom.UpgradePos up in Custom.BottomItemsPos)
            {
                if (up.truck == truckName && id == up.item)
                {
                    temp.transform.localPosition = up.pos;
                    temp.transform.localRotation = Quaternion.Euler(up.rot);
                    temp.transform.localScale = up.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform t in truck.transform.Find("Chassis/Upgrade/Bottom"))
            {
                Destroy(t.gameObject);
            }
        }

        if (Prefs.TruckTopItem != 0)
        {
            int id = Prefs.TruckTopItem;
            foreach (Transform t in truck.transform.Find("Chassis/Head/Upgrade/Top"))
            {
                Destroy(t.gameObject);
            }

            GameObject temp = Instantiate(Resources.Load("Truck/Upgrade/Top/" + id), truck.transform.Find("Chassis/Head/Upgrade/Top").transform) as GameObject;

            // The top slot is processed last, so return here simply ends the method once the pose
            // is applied, just as break does in the other slots.
            foreach (Custom.UpgradePos up in Custom.TopItemsPos)
            {
                if (up.truck == truckName && id == up.item)
                {
                    temp.transform.localPosition = up.pos;
                    temp.transform.localRotation = Quaternion.Euler(up.rot);
                    temp.transform.localScale = up.scale;
                    return;
                }
            }
        }
        else
        {
            foreach (Transform t in truck.transform.Find("Chassis/Head/Upgrade/Top"))
            {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Creates the job trailer named after Prefs.Job.Name. It is either staged at the pickup point,
    /// when not yet hooked up, or attached to the truck with its joint, when
    /// Prefs.IsTrailerContacted is set.
    /// </summary>
    public void SpawnTrailer()
    {
        GameObject trailer = Instantiate(Resources.Load("Trailer/" + Prefs.Job.Name), GameObject.Find("Truck").transform) as GameObject;
        trailer.name = Prefs.Job.Name;
        trailerTransform = trailer.transform;

        trailer.AddComponent<TruckDamage>().isTrailer = true;
        // Low quality switches the trailer body's first shared material, and that of each child
        // body mesh, to the mobile diffuse shader; other qualities use Standard.
        string shader = "Standard";
        if (Prefs.Quality == "Low")
        {
            shader = "Mobile/Diffuse";
        }
        trailer.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(shader);

        if (trailer.transform.Find("Chassis/Body").childCount > 0)
        {
            foreach (Transform t in trailer.transform.Find("Chassis/Body"))
            {
                if (t.GetComponent<MeshRenderer>())
                {
                    t.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(shader);
                }
            }
        }

        GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "至: " + TsTools.ChangeCityNameToChinese(Prefs.Job.To) + ", " + TsTools.MoneyStr(Prefs.Job.Reward);

        // Pickup case: if the player's collider lies within 7 units of the trailer spawn, the
        // truck is moved to the current city's truck spawn first, so the two do not start
        // overlapping.
        if (!Prefs.IsTrailerContacted)
        {
            foreach (Collider collider in Physics.OverlapSphere(GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position, 7f))
            {
                if (collider.name == "PlayerTraffic")
                {
                    truck.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.position;
                    truck.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.rotation;
                }
            }
            // The trailer is made kinematic so it stays parked at the spawn until it is coupled.
            trailer.GetComponent<Rigidbody>().isKinematic = true;
            trailer.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position;
            trailer.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.rotation;
            truck.transform.Find("Static").gameObject.SetActive(true);
            trailer.transform.Find("Static").gameObject.SetActive(true);

            // The guide arrow is shown only when the truck starts outside the pickup city's
            // delivery box; it follows the cab and points at the trailer.
            if (!GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.From).GetComponent<BoxCollider>().bounds.Contains(truck.transform.position))
            {
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<LookatTarget>().SetTarget(trailer.transform);
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<FollowTarget>().target = truck.transform.Find("Chassis/Head");
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
            }
        }
        else
        {
            // Coupled case: isTrailer makes the intro camera use the orbit distance instead of the
            // fixed 10 units.
            isTrailer=true;

            truck.transform.Find("Static").gameObject.SetActive(false);
            trailer.transform.Find("Static").gameObject.SetActive(false);

            // The truck is turned to match the trailer while the joint anchor is set, then turned
            // back, so the anchor is taken from the truck's connect point with both bodies
            // aligned.
            Quaternion trlrRot = Quaternion.Euler(0, 0, 0);
            Quaternion truckRot = Quaternion.Euler(0, 0, 0);

            truckRot = truck.transform.rotation;

            // The saved trailer rotation is used unless it is the identity, which counts as "none
            // saved", or RememberPosition is off; in those cases the trailer copies the truck's
            // rotation.
            if (Prefs.LastTrailerRotation != trlrRot && RememberPosition)
            {
                trlrRot = Prefs.LastTrailerRotation;
            }
            else
            {
                trlrRot = truck.transform.rotation;
            }

            trailer.transform.rotation = trlrRot;
            truck.transform.rotation = trailer.transform.rotation;

            trailer.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);

            truck.transform.rotation = truckRot;

            Vector3 truckPos = truck.transform.Find("Static/ConnectPoint").transform.position;
            Vector3 trailerPos = trailer.transform.Find("Static/ConnectPoint").localPosition;

            // Places the trailer so its connect point meets the truck's. Its local offset (0, |y|,
            // z) is turned by the trailer's yaw minus 180. For example, at yaw 0 and an offset z
            // of 5, the trailer origin ends up 5 units behind the truck's connect point.
            trailer.transform.position = truckPos + (Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailerPos.y), trailerPos.z));

            // Physics is enabled only after the pose is final, and the anchor is then set a second
            // time from the truck's connect point.
            trailer.GetComponent<Rigidbody>().isKinematic = false;
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);

            vcc.mouseOrbit.SetTrailer();
        }

        // In third-person view with a tagged trailer present, the trailer chassis and wheel models
        // are moved to the Default layer. GetComponentsInChildren(true) includes inactive objects,
        // so the shadow object, disabled during the loop, is relabelled too.
        if (vcc.mode == VehicleCameraController.CameraMode.TPS && GameObject.FindWithTag("Trailer") != null)
        {
            trailer.transform.Find("Chassis/Shadow").gameObject.SetActive(false);

            int truckLayer = LayerMask.NameToLayer("Default");

            foreach (Transform t in trailer.transform.Find("Chassis").GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = truckLayer;
            }

            trailer.transform.Find("Chassis/Shadow").gameObject.SetActive(true);

            foreach (Transform t in trailer.transform.Find("Wheel Models").GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = truckLayer;
            }
        }
    }

    /// <summary>
    /// Builds or reveals the route. instantiate rebuilds the pieces from the Navigation resource;
    /// setActive decides whether the route is visible and whether progress tracking starts. A call
    /// with instantiate false needs an earlier call that built _navPath.
    /// </summary>
    public void SetNavigation(bool instantiate, bool setActive)
    {
        // Progress records belong to the previous route, so they are cleared whenever the route is
        // rebuilt or revealed.
        navperc.Clear();

        if (instantiate)
        {
            if (GameObject.Find("NavigationPath"))
            {
                Destroy(GameObject.Find("NavigationPath"));
            }

            GameObject navpaths = new GameObject();
            navpaths.name = "NavigationPath";
            // The route root is flipped 180 degrees on X and lowered by 2 units; every copied
            // piece inherits this transform because it is parented here.
            navpaths.transform.rotation = Quaternion.Euler(180, 0, 0);
            navpaths.transform.position = new Vector3(0, -2f, 0);

            if (!setActive)
            {
                navpaths.SetActive(false);
            }

            GameObject navigation = Resources.Load("Navigation") as GameObject;

            // Every route gets the start city's exit piece and the destination's enter piece; the
            // enter pieces count as reversed in CalculateLeftLength because their names contain
            // "enter".
            Instantiate(navigation.transform.Find("City/" + Prefs.Job.From + "Exit"), navpaths.transform);
            Instantiate(navigation.transform.Find("City/" + Prefs.Job.To + "Enter"), navpaths.transform);

            // A road or junction is copied when one of its NavigateTo entries starts at the job's
            // origin and lists the destination. For example, an entry From=A with To={B, C}
            // matches jobs A→B and A→C.
            foreach (Transform road in navigation.transform.Find("Roads").transform)
            {
                foreach (NavigationPath.Navigate navigate in road.GetComponent<NavigationPath>().NavigateTo)
                {
                    if (navigate.From.ToString() == Prefs.Job.From)
                    {
                        foreach (Custom.Cities to in navigate.To)
                        {
                            if (to.ToString() == Prefs.Job.To)
                            {
                                Instantiate(road, navpaths.transform);
                            }
                        }
                    }
                }
            }

            foreach (Transform junction in navigation.transform.Find("Junction").transform)
            {
                foreach (NavigationPath.Navigate navigate in junction.GetComponent<NavigationPath>().NavigateTo)
                {
                    if (navigate.From.ToString() == Prefs.Job.From)
                    {
                        foreach (Custom.Cities to in navigate.To)
                        {
                            if (to.ToString() == Prefs.Job.To)
                            {
                                Instantiate(junction, navpaths.transform);
                            }
                        }
                    }
                }
            }

            Transform trs = GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To).transform;

            // A park spot is placed at the destination's ParkPoint and parented to its delivery
            // area, so it stays there after the route object is destroyed.
            Instantiate(Resources.Load("ParkSpot"), trs.Find("ParkPoint").position, trs.Find("ParkPoint").rotation, trs);

            _navPath = navpaths.transform;

            if (setActive)
            {
                StartCoroutine(CalculateNavigationLength());
            }
        }
        else
        {
            if (setActive)
            {
                _navPath.gameObject.SetActive(true);
                StartCoroutine(CalculateNavigationLength());
            }
        }
    }

    /// <summary>
    /// Ends route tracking: it clears saved and in-memory progress, blanks both labels, hides the
    /// progress bar and destroys the route object. The loop is stopped, and _calculatePerc is false.
    /// </summary>
    public void FinishJob()
    {
        _calculatePerc = false;
        navperc.Clear();
        Prefs.NavPercentage = "";
        savedPercentage = "";
        KMLeft.text = "";
        KMLeftInside.text = "";
        _percTotalKm = 0;
        _navPercTotalLength = 0;
        _navPercFinishedLength = 0;
        _navYuzde = 0;
        if (_leftLength != null)
            StopCoroutine(_leftLength);
        NavPercImage.gameObject.SetActive(false);
        Destroy(_navPath.gameObject);
    }

    /// <summary>
    /// After a one-second wait, this adds up the lengths of all route pieces whose names have no
    /// "-". It restores saved per-piece records, then starts the three-second progress loop.
    /// </summary>
    IEnumerator CalculateNavigationLength()
    {
        yield return new WaitForSeconds(1f);

        float totalLength = 0;

        foreach (Transform path in _navPath.transform)
        {
            if (!path.name.Contains("-"))
            {
                CurvySpline selectedSpline = path.GetComponent<CurvySpline>();
                totalLength = totalLength + selectedSpline.Length;
            }
        }
        _navPercTotalLength = totalLength;

        if (savedPercentage!="")
        {
            // The trailing "|" is cut off before splitting; each entry splits on ":" into name,
            // completed flag and length. An entry that fails to parse keeps false or 0 instead of
            // throwing.
            foreach (string t in savedPercentage.Substring(0, savedPercentage.Length-1).Split('|'))
            {
                string name = t.Split(':')[0];
                float length = 0f;
                bool completed = false;
                float.TryParse(t.Split(':')[2],out length);
                bool.TryParse(t.Split(':')[1],out completed);

                navperc.Add(new NavPercentage() { 
                    Name = name,
                    Length = length,
                    Completed = completed
                    });
            }
        }

        _calculatePerc = true;
        _percTotalKm = Prefs.Job.Km;
        NavPercImage.fillAmount = 0;
        NavPercImage.gameObject.SetActive(true);
        StartCoroutine(_leftLength = CalculateLeftLength());
    }

    /// <summary>
    /// Every three seconds, this sums the distance covered across the route. Completed pieces count
    /// at full length. A piece already being tracked, or within 120 units of the truck, counts by
    /// its nearest spline position. Other pieces add nothing.
    /// </summary>
    IEnumerator CalculateLeftLength()
    {
        while (_calculatePerc)
        {
            yield return new WaitForSeconds(3f);
            float finishedLength = 0;

            if (!_calculatePerc)
                break;
            foreach (Transform path in _navPath.transform)
            {
                if (!path.name.Contains("-"))
                {
                    bool tracked = false;
                    NavPercentage navper = new NavPercentage();

                    foreach (NavPercentage t in navperc)
                    {
                        if (t.Name == path.name)
                        {
                            tracked = true;
                            navper = t;
                            break;
                        }
                    }

                    if (tracked && navper.Completed)
                    {
                        finishedLength = finishedLength + navper.Length;
                        continue;
                    }

                    // A piece counts as reversed when its NavigationPath says the arrows are not
                    // straight, or its name contains "enter". Reversed pieces measure progress
                    // from the spline's far end and use their last child as the reference point.
                    bool pathStraight = true;

                    if (path.GetComponent<NavigationPath>() && !path.GetComponent<NavigationPath>().IsArrowsStraight || path.name.ToLower().Contains("enter"))
                    {
                        pathStraight = false;
                    }

                    Vector3 point = new Vector3();
                    if (pathStraight)
                    {
                        point = path.GetChild(0).transform.position;
                    }
                    else
                    {
                        point = path.GetChild(path.childCount-1).transform.position;
                    }

                    // Untracked pieces whose reference child is 120 units or more from the truck
                    // are skipped, so a piece only starts counting once the truck reaches it.
                    if (!tracked && (point - truck.transform.position).magnitude >= 120)
                    {
                        continue;
                    }

                    CurvySpline spline = path.GetComponent<CurvySpline>();
                    // The truck position is brought into the spline's local space, and the nearest
                    // TF (0 to 1 along the spline) is taken; for reversed pieces it is flipped, so
                    // 0.3 becomes 0.7.
                    Vector3 p = spline.transform.InverseTransformPoint(truck.transform.position);
                    float cp = spline.GetNearestPointTF(p);
                    if (!pathStraight)
                    {
                        cp = 1 - cp;
                    }

                    // A TF of 0 or less means no progress on this piece, so it is neither recorded
                    // nor counted.
                    if (cp <= 0)
                    {
                        continue;
                    }
                    else
                    {
                        if (!tracked)
                        {
                            navper = new NavPercentage() {
                                Name = path.name,
                                Completed = false,
                                Length = spline.Length
                            };

                            navperc.Add(navper);
                            tracked = true;
                        }

                        // A piece is marked completed at TF 0.99 or more, and later passes then
                        // count its full length. Partial progress adds TF times length: on an
                        // 800-unit spline at 0.4, that is 320.
                        if (tracked && cp >= 0.99)
                        {
                            navper.Completed = true;
                        }

                        finishedLength = finishedLength + (cp * spline.Length);
                    }
                }
            }
            _navPercFinishedLength = finishedLength;
            // The percentage equals finished divided by total, times 100. For example, 500 of 2000
            // gives 25. With a 300 km job, the label then reads floor(300 − 3 × 25) = 225 KM, and
            // the bar fill is 0.25.
            _navYuzde = 100 - ((_navPercTotalLength - finishedLength) / _navPercTotalLength) * 100f;

            if (isInside)
            {
                KMLeftInside.text = Mathf.Floor(_percTotalKm - (_percTotalKm / 100f) * _navYuzde) + " KM";
            }
            else
            {
                KMLeft.text = Mathf.Floor(_percTotalKm - (_percTotalKm / 100f) * _navYuzde) + " KM";
            }
            NavPercImage.fillAmount = _navYuzde / 100f;
        }
    }

    /// <summary>
    /// Clones the scene's Generator template under a route piece and binds its input to that
    /// piece's spline; for reversed pieces, the generated arrows are turned afterwards.
    /// </summary>
    void SetNavArrows(Transform path,bool isStraight)
    {
        var gen = Instantiate(GameObject.Find("Navigation").transform.Find("Generator").gameObject, path.transform);
        gen.name = "Generator";
        gen.transform.Find("Spline Path").GetComponent<InputSplinePath>().Spline = path.GetComponent<CurvySpline>();
        gen.SetActive(true);

        if (!isStraight)
            StartCoroutine(SetNavArrows(gen.transform.Find("Create GameObject").transform));
    }

    IEnumerator SetNavArrows(Transform arrows)
    {
        // After 0.4 seconds, every generated arrow has its Z rotation turned by 180 degrees.
        yield return new WaitForSeconds(0.4f);

        foreach (Transform t in arrows.transform)
        {
            t.localEulerAngles = new Vector3(0, 0, t.localEulerAngles.z - 180);
        }
    }

    /// <summary>
    /// Bakes the Resources "Cubemap" from 10 units above the truck with a 1500-unit far plane and a
    /// culling mask limited to world layers. It then restores the camera's position, far plane and
    /// mask.
    /// </summary>
    public void RenderCubeMap()
    {
        Vector3 camPos = Camera.main.transform.position;
        Camera.main.transform.position = new Vector3(truck.transform.position.x, truck.transform.position.y + 10, truck.transform.position.z);
        int cullingMask = GetComponent<Camera>().cullingMask;
        float far = Camera.main.farClipPlane;
        Camera.main.farClipPlane = 1500f;
        int layerMask = (1 << LayerMask.NameToLayer("Default")
            | 1 << LayerMask.NameToLayer("Road")
            | 1 << LayerMask.NameToLayer("PlayerBlock")
            | 1 << LayerMask.NameToLayer("World")
            | 1 << LayerMask.NameToLayer("Props")
            | 1 << LayerMask.NameToLayer("Buildings")
            | 1 << LayerMask.NameToLayer("Tree")
            | 1 << LayerMask.NameToLayer("FarPlane"));
        GetComponent<Camera>().cullingMask = layerMask;
        var cube = Resources.Load("Cubemap") as Cubemap;
        Camera.main.RenderToCubemap(cube);
        GetComponent<Camera>().cullingMask = cullingMask;
        Camera.main.farClipPlane = far;
        Camera.main.transform.position = camPos;
    }

    /// <summary>
    /// Rebinds the session to whichever RCC_CarControllerV3 is now in the scene, re-caches its
    /// interior and wheel materials, and reapplies paint and add-ons to it.
    /// </summary>
    public void SetTruck()
    {
        truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];
        SetUpgrade();
    }

    void Update()
    {
        // Until the overlay is gone, it fades each frame by lerping with deltaTime. While the
        // alpha is still above 0.7, the frame returns early, so the intro camera only starts
        // moving once the screen has mostly cleared.
        if (!isLoaded && isMapSet)
        {
            transitionAlpha = Mathf.Lerp(transitionAlpha, 0f, Time.deltaTime);
            Transition.GetComponent<Image>().color = new Color(0, 0, 0, transitionAlpha);

            if (transitionAlpha < 0.05f)
            {
                Destroy(Transition);
                isLoaded = true;
            }
            if(transitionAlpha>0.7f)
            {
                return;
            }
        }

        if(startAnimate)
        {
            // Intro phase one, which lasts until ShakeMotor sets isEngineStarted: the camera
            // drifts toward animateTo, keeps the cab in view and widens the field of view toward
            // 100.
            if(!isEngineStarted)
            {
                transform.position = Vector3.Lerp(transform.position, animateTo, Time.deltaTime / 2f);
                transform.LookAt(truck.transform.Find("Chassis/Head"));
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 100, Time.deltaTime);
                return;
            }
            
            // Intro phase two: the camera swings behind the truck at 15 degrees of pitch and 1.2
            // units up. It sits 10 units back, or at the orbit distance when a trailer is
            // attached, while the field of view narrows toward 60.
            if(!isCamActivated)
            {
                transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(15f, truck.transform.eulerAngles.y, 0), Time.deltaTime * 4f);
                introSpeed = Mathf.Lerp(introSpeed, 50, Time.deltaTime / 100);

                transform.position = Vector3.Slerp(transform.position, truck.transform.position + (transform.rotation * new Vector3(0f, 1.2f, isTrailer?-(vcc.mouseOrbit.distance+vcc.mouseOrbit._distance):-10f)), Time.deltaTime * introSpeed);
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 60, Time.deltaTime*1.8f);
                // Once the field of view is within 0.1 of 60, it is snapped to 60, control passes
                // to vcc, and the warning panel is shown on the first such run only.
                if (GetComponent<Camera>().fieldOfView < 60.1f)
                {
                    GetComponent<Camera>().fieldOfView = 60;
                    vcc.enabled = true;
                    isCamActivated = true;
                    if(PlayerPrefs.GetInt("IeWrn",0)==0)
                    {
                        GameObject.Find("UI").transform.Find("Warn").gameObject.SetActive(true);
                        PlayerPrefs.SetInt("IeWrn", 1);
                    }
                }
            }
        }
    }

    [HideInInspector]
    public bool isInterior=true;

    /// <summary>
    /// Prepares the intro before the engine is started. It places the camera, picks a target beside
    /// the cab, and hides the driving UI by moving panels down or scaling buttons to zero.
    /// </summary>
    public void SetStartAnim()
    {
        GameObject.Find("UI").transform.Find("StartEngine").gameObject.SetActive(true);

        // Rotating by the truck's yaw minus 180 flips the offset. The camera therefore starts
        // about 13 units in front of the truck and 3 up, looking back at the cab with a narrow
        // 20-degree view.
        transform.position = truck.transform.position + (Quaternion.Euler(10, truck.transform.eulerAngles.y - 180, 0) * new Vector3(1, 3, -13));
        // The target sits 4.5 units in front of the truck, on a random side. Integer Random.Range
        // excludes its upper bound, so the side offset is -6 to -4 or 3 to 5, and the height
        // offset is -0.4 to 1.
        animateTo = truck.transform.position + (Quaternion.Euler(10, truck.transform.eulerAngles.y - 180, 0) * new Vector3(UnityEngine.Random.value > 0.5?UnityEngine.Random.Range(-6,-3): UnityEngine.Random.Range(3, 6), UnityEngine.Random.Range(-0.4f, 1f), -4.5f));
        GetComponent<Camera>().fieldOfView = 20;
        transform.LookAt(truck.transform.Find("Chassis/Head"));

        GameObject.Find("UI/Controls").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -450f);
        GameObject.Find("UI/DashBoard/BottomBg").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -350);
        GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition.x, -350);
        GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition.x, -350);
        GameObject.Find("UI/DashBoard/Change Camera Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        NavPercImage.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Headlights Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Tow Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Fuel").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/TruckDamage").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/Pause").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/OtherButtons").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/NavMask/Masked").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Hides the start-engine panel and plays each hidden UI element's Animation in waves: gauges
    /// at 1 s, the bottom bar at 1.3 s, buttons at 1.6 s and controls at 2.3 s, while the cab
    /// shakes.
    /// </summary>
    public void StartEngine()
    {
        GameObject.Find("UI/StartEngine").SetActive(false);

        StartCoroutine(StartAnim(1, GameObject.Find("UI/DashBoard/RPM")));
        StartCoroutine(StartAnim(1, GameObject.Find("UI/DashBoard/Nav")));
        StartCoroutine(StartAnim(1.3f, GameObject.Find("UI/DashBoard/BottomBg")));

        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Change Camera Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Headlights Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Tow Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Fuel")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/TruckDamage")));
        StartCoroutine(StartAnim(1.6f, NavPercImage.gameObject));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/NavMask/Masked")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/Pause")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/OtherButtons")));

        StartCoroutine(StartAnim(2.3f, GameObject.Find("UI/Controls")));

        StartCoroutine(ShakeMotor());
    }

    IEnumerator StartAnim(float wait,GameObject item)
    {
        yield return new WaitForSeconds(wait);
        item.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Shakes the cab for one second with random pitch and yaw jitter of up to 0.26 degrees per
    /// frame. It then restores the original rotation and sets isEngineStarted, which moves Update
    /// to the second intro phase.
    /// </summary>
    IEnumerator ShakeMotor()
    {
        float duration = 1f;

        float magnitude = 0.26f;
        float elapsed = 0.0f;

        Transform head = truck.transform.Find("Chassis/Head").transform;
        Quaternion original = head.localRotation;

        while (elapsed < duration)
        {
            Quaternion q = head.localRotation;
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first 75% of the shake, then falls linearly to 0. For
            // example, at 87.5% it is 1 − (3.5 − 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            head.localRotation = Quaternion.Euler(new Vector3(q.eulerAngles.x + x, q.eulerAngles.y + y, q.eulerAngles.z));
            yield return null;
        }

        head.localRotation = original;
        isEngineStarted = true;
    }

    /// <summary>
    /// Divides the stored native size by the factor, for example 1920×1080 at 2 giving 960×540. If
    /// the stored size is portrait, the sides are swapped, so the call always gets the landscape
    /// order. Orbit speeds are scaled by the same factor.
    /// </summary>
    public void SetResolution(float res)
    {
        int width = (int)(PlayerPrefs.GetInt("width") / res);
        int height = (int)(PlayerPrefs.GetInt("height") / res);

        if(height>width)
        {
            width = height;
            height = (int)(PlayerPrefs.GetInt("width") / res);
        }

        Prefs.Resolution = res;
        Screen.SetResolution(width, height, true);
        vcc.mouseOrbit._horizontalSpeed = vcc.mouseOrbit.horizontalSpeed * res;
        vcc.mouseOrbit._verticalSpeed = vcc.mouseOrbit.verticalSpeed * res;

        if (GameObject.Find("UI/Controls"))
        {
            GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
        }
    }

    void LoadSettings()
    {
        // Quality names outside High, Medium and Low leave the current quality as it is.
        if (Prefs.Quality == "High")
        {
            SettingMenuButtons.SetQuality("QualityHigh");
        }
        else if (Prefs.Quality == "Medium")
        {
            SettingMenuButtons.SetQuality("QualityMedium");
        }
        else if (Prefs.Quality == "Low")
        {
            SettingMenuButtons.SetQuality("QualityLow");
        }

        // Shadows become hard for "On" and none for "Off"; any other value keeps the light's
        // current setting.
        try
        {
            if(Prefs.Shadows=="On")
            {
                sky.Components.LightSource.shadows = LightShadows.Hard;
            }
            else if(Prefs.Shadows=="Off")
            {
                sky.Components.LightSource.shadows = LightShadows.None;
            }
        }
        catch
        {

        }

        if (Application.isEditor)
        {
            QualitySettings.antiAliasing = 8;
        }

        _setPostEffects();

        // Any gear setting other than "Auto" switches to manual gears and manual shift buttons.
        // The Down button's size and place depend on whether Prefs.Controller is 1.
        if (Prefs.Gear != "Auto")
        {
            truck.GetComponent<RCC_CarControllerV3>().automaticGear = false;
            GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
            GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);
            if (Prefs.Controller == 1)
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(148, 85f, 0);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-119.1f, 121.2f, 0);
            }
            else
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(160, 85f, 0);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-294.7f, 42.3f, 0);
            }
        }

        AudioListener.volume = Prefs.Audio;
        if (GameObject.Find("UI/Controls"))
        {
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = Prefs.Sensitivity;
        }
    }

    /// <summary>
    /// Builds post-processing from the Bloom and ColorGrading settings. Night forces bloom off with
    /// 1.5 exposure, while day uses the bloom setting with 0 exposure. Colour grading also switches
    /// the sky between HDR and LDR. With both settings off, the behaviour is removed from the main
    /// camera.
    /// </summary>
    public void _setPostEffects()
    {
        isColorGradingOn = Prefs.ColorGrading;
        isBloomOn = Prefs.Bloom;

        if (isColorGradingOn || isBloomOn)
        {
            // behaviour is only assigned when the component is added here; the profile and
            // colour-grading settings are then loaded from Resources.
            if (!gameObject.GetComponent<PostProcessingBehaviour>())
            {
                behaviour = gameObject.AddComponent<PostProcessingBehaviour>();
            }

            behaviour.profile = Resources.Load("PostProfile") as PostProcessingProfile;
            cgm = behaviour.profile.colorGrading.settings;

            float exp = 0;

            if (sky.IsNight)
            {
                behaviour.profile.bloom.enabled = false;
                exp = 1.5f;
            }
            else
            {
                if (isBloomOn)
                {
                    behaviour.profile.bloom.enabled = true;
                }
                else
                {
                    behaviour.profile.bloom.enabled = false;
                }

                exp = 0f;
            }

            if (isColorGradingOn)
            {
                cgm.basic.postExposure = exp;
                // The edited settings are written back through the colorGrading settings property
                // so the profile picks up the new exposure.
                behaviour.profile.colorGrading.settings = cgm;
                behaviour.profile.colorGrading.enabled = true;
                sky.ColorRange = TOD_ColorRangeType.HDR;
            }
            else
            {
                sky.ColorRange = TOD_ColorRangeType.LDR;
                behaviour.profile.colorGrading.enabled = false;
            }
        }
        else if (Camera.main.GetComponent<PostProcessingBehaviour>())
        {
            Destroy(Camera.main.GetComponent<PostProcessingBehaviour>());
        }

        // Seeds exposure and one of the day/night flags for the current sky state, so the exposure
        // ramp in _UpdateReflectionIntensity stays idle until the next day/night change clears a
        // flag.
        if (sky.IsDay)
        {
            exposure = 0f;
            daySet = true;
        }
        else
        {
            exposure = 1.5f;
            nightSet = true;
        }
    }

    /// <summary>
    /// Runs for the object's lifetime, reusing the cached one-second wait on each pass.
    /// </summary>
    private IEnumerator UpdateReflectionIntensity()
    {
        while (true)
        {
            _UpdateReflectionIntensity();
            yield return shortWait;
        }
    }

    /// <summary>
    /// Current post exposure: 0 in full day, 1.5 in full night.
    /// </summary>
    float exposure;
    /// <summary>
    /// daySet and nightSet mark that the exposure ramp has reached its day or night end. The ramp
    /// keeps running while either flag is false, and each change of light clears the opposite flag.
    /// </summary>
    bool daySet;
    bool nightSet;

    /// <summary>
    /// Tracks whether the sky's light is on, so the night and day switches below run only once per
    /// change.
    /// </summary>
    bool isEnabled = true;

    /// <summary>
    /// Sky lerp value from the previous pass; exposure is recomputed only when it has changed.
    /// </summary>
    float lerp=0f;
    void _UpdateReflectionIntensity()
    {
        // Reflection strength follows the sky's lerp value with a floor of 0.25; for example, 0.1
        // gives 0.25 and 0.8 gives 0.8.
        RenderSettings.reflectionIntensity =
            sky.LerpValue < 0.25f ? 0.25f : sky.LerpValue;

        if(isInterior)
        {
            // Cab interior and steering wheel emission track the fog colour plus 0.1 grey, so the
            // cab brightens and darkens with the sky.
            interior.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
            wheel.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
        }

        if (isColorGradingOn)
        {
            if (!nightSet || !daySet)
            {
                if (lerp != sky.LerpValue)
                {
                    // Exposure equals 1.5 × (1 − LerpValue). For example, 0.5 gives 0.75. At 1.5
                    // or above the night end is marked, and at 0.01 or below it snaps to 0 and
                    // marks the day end.
                    exposure = 1.5f - ((sky.LerpValue * 0.5f) + sky.LerpValue);

                    if (exposure >= 1.5f)
                    {
                        exposure = 1.5f;
                        nightSet = true;
                    }

                    if (exposure <= 0.01f)
                    {
                        exposure = 0f;
                        daySet = true;
                    }

                    cgm.basic.postExposure = Mathf.Clamp(exposure, 0, 1.5f);
                    behaviour.profile.colorGrading.settings = cgm;
                }
            }
        }

        lerp = sky.LerpValue;

        // When night begins, the sky light and bloom are switched off and the day end is cleared.
        // When day returns, they are switched back on and the night end is cleared, so the
        // exposure ramp runs again.
        if (sky.IsNight)
        {
            if (isEnabled)
            {
                sky.Components.LightSource.enabled = false;
                isEnabled = false;

                if (isBloomOn)
                {
                    behaviour.profile.bloom.enabled = false;
                }

                daySet = false;
            }
        }
        else if (!isEnabled)
        {
            sky.Components.LightSource.enabled = true;
            isEnabled = true;

            if (isBloomOn)
            {
                behaviour.profile.bloom.enabled = true;
            }

            nightSet = false;
        }
    }


    void OnApplicationQuit()
    {
        SaveGame();
    }

    void OnApplicationPause()
    {
        SaveGame();
    }

    /// <summary>
    /// Writes the session state that Awake and CalculateNavigationLength read back: sky time, truck
    /// pose, trailer rotation when coupled, per-piece route progress and the dashboard fuel fill.
    /// </summary>
    public void SaveGame()
    {
        Prefs.Time = sky.Cycle.Ticks;
        Prefs.LastPosition = truck.transform.position;
        Prefs.LastRotation = truck.transform.rotation;

        if (Prefs.IsTrailerContacted)
        {
            Prefs.LastTrailerRotation = trailerTransform.rotation;
        }

        var tempNavp = "";

        // Serialises each record as "Name:Completed:Length|". The trailing "|" is the separator
        // that CalculateNavigationLength removes before splitting.
        foreach(NavPercentage n in navperc)
        {
            tempNavp += n.Name + ":" + n.Completed + ":" + n.Length + "|";
        }

        Prefs.NavPercentage = tempNavp;
        Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
    }

    /// <summary>
    /// One WaitForSeconds instance reused by every pass of the reflection loop, so no new wait is
    /// allocated each second.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(1f);
}
