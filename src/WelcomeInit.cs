/*
 * Builds a still display of the player's current truck and trailer and sets graphics quality.
 * Awake loads both prefabs under Bg and strips their physics, control, sound and particle parts.
 * It adds spin animators to some wheel models, seeds the stored resolution on first run, sizes the
 * render texture and fills the profile header. It then calls SetUpgrade to apply the stored colors
 * and add-on parts. Start either opens the name prompt for a guest, whose EnterName handler later
 * calls SetQuality, or calls SetQuality at once; SetQuality rates the device once and applies
 * bloom and color grading.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.PostProcessing;
using eageramoeba.DeviceRating;

public class WelcomeInit : MonoBehaviour
{
    /// <summary>
    /// Controller given to each Animator added on wheel models FL and RL of the truck and LF, LM
    /// and LR of the trailer.
    /// </summary>
    public RuntimeAnimatorController spin;//轮子动画控制器
    /// <summary>
    /// Resized in Awake to half the stored width by half of the stored height minus 240.
    /// </summary>
    public RenderTexture rt;//截屏用的目标纹理
    /// <summary>
    /// The display copy built in Awake; SetUpgrade reads child paths under it, so Awake must have
    /// run first.
    /// </summary>
    GameObject truck;//卡车预制体
    private void Awake()
    {
        //设置音量
        AudioListener.volume = Prefs.Audio;
        //加载车辆
        truck = Instantiate(Resources.Load<GameObject>("Truck/" + Prefs.CurrentTruck), GameObject.Find("Bg").transform);//实例化车辆
        // Destroy only takes effect at the end of the frame, so the body is made kinematic first
        // to keep physics from moving it until then.
        truck.GetComponent<Rigidbody>().isKinematic = true;//初始化物理引擎
        Destroy(truck.transform.Find("Wheel Colliders").gameObject);//销毁物理挂件
        Destroy(truck.GetComponent<RCC_CarControllerV3>());//销毁车辆控制器
        Destroy(truck.GetComponent<TruckDamage>());//销毁车辆损伤脚本
        Destroy(truck.GetComponent<Rigidbody>());//销毁车辆物理引擎
        Destroy(truck.transform.Find("PlayerTraffic").gameObject);//销毁启动特效
        Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);//销毁内饰物体
        Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());//销毁底盘车辆控制器
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());//销毁车辆连杆物理引擎
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());//销毁车辆物理引擎
        Destroy(truck.transform.Find("Sounds").gameObject);//销毁声音
        Destroy(truck.transform.Find("All Contact Particles").gameObject);//销毁碰撞粒子
        Destroy(truck.transform.Find("All Audio Sources").gameObject);//销毁碰撞声音
        //车轮动画控制器连接
        foreach (Transform child in truck.transform.Find("Wheel Models"))
        {
            // Only these two truck wheel models get a spin animator; the others stay still.
            if (child.name == "FL" || child.name == "RL")
            {
                child.gameObject.AddComponent<Animator>();
                child.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }
        }
        string trailerName = Prefs.Job.Name;
        // An empty job name falls back to the Container trailer prefab.
        GameObject trailer = Instantiate(Resources.Load<GameObject>("Trailer/" + (trailerName == "" ? "Container" : trailerName)), GameObject.Find("Bg").transform);//实例化车辆
        Destroy(trailer.transform.Find("Wheel Colliders").gameObject);//销毁物理挂件
        // Made kinematic before its removal for the same reason as the truck's body.
        trailer.GetComponent<Rigidbody>().isKinematic = true;//初始化物理引擎
        Destroy(trailer.GetComponent<RCC_TruckTrailer>());//销毁车辆控制器
        Destroy(trailer.GetComponent<ConfigurableJoint>());//销毁车辆连杆物理引擎
        Destroy(trailer.GetComponent<Rigidbody>());//销毁车辆物理引擎
        // Hitches the trailer. Its position is the truck's ConnectPoint in world space plus the
        // trailer's own ConnectPoint local offset, with y made positive and turned by the
        // trailer's yaw minus 180 degrees. For example, yaw 0 and a local offset of (0, -1, 5)
        // give truckPos + (0, 1, -5).
        Vector3 truckPos = truck.transform.Find("Static/ConnectPoint").transform.position;
        Vector3 applyPos = trailer.transform.Find("Static/ConnectPoint").localPosition;
        trailer.transform.position = truckPos + (Quaternion.Euler(0f, trailer.transform.eulerAngles.y - 180,0f) * new Vector3(0f, Mathf.Abs(applyPos.y), applyPos.z));
        // Only the z of that placement is kept, in Bg's local space; local x and y are reset to
        // zero.
        trailer.transform.localPosition = new Vector3(0, 0, trailer.transform.localPosition.z);
        //载具动画控制器连接
        foreach (Transform child in trailer.transform.Find("Wheel Models"))
        {
            if (child.name == "LF" || child.name == "LM" || child.name == "LR")
            {
                child.gameObject.AddComponent<Animator>();
                child.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }
        }
        //检查逻辑分辨率
        if (PlayerPrefs.GetInt("width", 0) == 0)
        {
            // A stored width of 0 marks a first run. The current screen size is saved and default
            // string values are seeded under fixed keys, so later launches reuse them.
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
            PlayerPrefs.SetString("sdm33433clrmrikelmRenault", "Yellow");
            PlayerPrefs.SetString("sdm33433clrmrikelmDaf", "Orange");
            PlayerPrefs.SetString("sdm33433clrmrikelmIveco", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelmVolvo", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelmFord", "Green");
            PlayerPrefs.SetString("sdm33433clrmrikelmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmScania", "Blue");
            PlayerPrefs.SetString("sdm33433clrmrikelbmRenault", "Yellow");
            PlayerPrefs.SetString("sdm33433clrmrikelbmDaf", "Orange");
            PlayerPrefs.SetString("sdm33433clrmrikelbmIveco", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelbmVolvo", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelbmFord", "Green");
            PlayerPrefs.SetString("sdm33433clrmrikelbmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmScania", "Blue");
        }
        // Always goes full screen at the stored size, not at whatever the screen reports now.
        Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);
        // The casts truncate. A stored 1920 by 1080 gives a 960 by 420 texture, since 1080 minus
        // 240 is 840, which halves to 420.
        int width = (int)(PlayerPrefs.GetInt("width") * 0.5f);
        int height = (int)((PlayerPrefs.GetInt("height") - 240) * 0.5f);
        rt.width = width;
        rt.height = height;
        //更改账户信息
        GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = Prefs.Player == "Guest" ? "游客" : Prefs.Player;
        GameObject.Find("UI/Header/Profile/LvlVal").GetComponent<Text>().text = Prefs.Level.ToString();
        //加载卡车相机
        GameObject.Find("Bg/RenderCam").GetComponent<Camera>().gameObject.SetActive(false);
        // GameObject.Find sees only active objects, so the camera just turned off is looked up
        // again through Bg's transform, which also finds inactive children, and turned back on.
        GameObject.Find("Bg").transform.Find("RenderCam").GetComponent<Camera>().gameObject.SetActive(true);
        // Render draws one frame from this camera right away rather than waiting for the normal
        // render loop.
        GameObject.Find("Bg/RenderCam").GetComponent<Camera>().Render();
        // Time runs at normal speed here, and the fixed physics step comes from the RCC settings
        // asset.
        Time.timeScale = 1;
        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
        //卡车包膜
        try
        {
            // Any exception, such as from a missing child path or upgrade prefab, is discarded so
            // the quality check below still runs.
            SetUpgrade();
        }
        catch { }
        //自动质量分级
        if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
        {
            // Until quality has been set once, the Signing image under UI is shown.
            GameObject.Find("UI").transform.Find("Signing").GetComponent<Image>().enabled = true;
        }
    }
    //卡车包裹
    public void SetUpgrade()
    {
        // Applies the stored colors and three add-on slots to the truck built in Awake; cName
        // selects which placement entries apply.
        string cName = Prefs.CurrentTruck;
        //应用顶部底部的颜色
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            // When the colors differ, renderer.material gives the body its own material instance,
            // so the bottom color touches only the body. Grey means no detail texture.
            if (Prefs.TruckBottomColor != "Grey")
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load<Texture>("Truck/Colors/" + Prefs.TruckBottomColor));
            }
            else
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }
        }
        else
        {
            // When the colors match, the body takes the head's shared material, so the top color
            // set next covers both.
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;
        }
        if (Prefs.TruckTopColor != "Grey")
        {
            // The head changes its shared material, which every renderer using that material sees,
            // including the body when the colors match.
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load<Texture>("Truck/Colors/" + Prefs.TruckTopColor));
        }
        else
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);
        }
        //设置中部包裹
        if (Prefs.TruckMiddleItem != 0)
        {
            // Each slot follows the same steps. It clears the slot's children, loads the prefab
            // named by the item id and parents it in the slot. It then applies the first placement
            // entry matching this truck and item; with no match, the prefab's own local transform
            // stays. An id of 0 only clears the slot.
            int item = Prefs.TruckMiddleItem;
            //清空前一个
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                // Destroy is deferred, so removing children while looping over the transform does
                // not upset the loop.
                Destroy(child.gameObject);
            }
            // A missing prefab leaves temp null and the Instantiate call throws; when called from
            // Awake, that exception is swallowed there.
            GameObject temp = (Resources.Load("Truck/Upgrade/Middle/" + item, typeof(GameObject))) as GameObject;
            temp = Instantiate(temp, truck.transform.Find("Chassis/Upgrade/Middle").transform) as GameObject;
            foreach (Custom.UpgradePos upgradePos in Custom.MiddleItemsPos)
            {
                if (upgradePos.truck == cName && item == upgradePos.item)
                {
                    temp.transform.localPosition = upgradePos.pos;
                    temp.transform.localRotation = Quaternion.Euler(upgradePos.rot);
                    temp.transform.localScale = upgradePos.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                Destroy(child.gameObject);
            }
        }
        //设置底部包裹
        if (Prefs.TruckBottomItem != 0)
        {
            // Same steps as the middle slot, using the bottom placement list.
            int item = Prefs.TruckBottomItem;
            //清空前一个
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
                Destroy(child.gameObject);
            GameObject temp = (Resources.Load("Truck/Upgrade/Bottom/" + item, typeof(GameObject))) as GameObject;
            temp = Instantiate(temp, truck.transform.Find("Chassis/Upgrade/Bottom").transform) as GameObject;
            foreach (Custom.UpgradePos upgradePos in Custom.BottomItemsPos)
            {
                if (upgradePos.truck == cName && item == upgradePos.item)
                {
                    temp.transform.localPosition = upgradePos.pos;
                    temp.transform.localRotation = Quaternion.Euler(upgradePos.rot);
                    temp.transform.localScale = upgradePos.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
            {
                Destroy(child.gameObject);
            }
        }
        //设置头部包裹
        if (Prefs.TruckTopItem != 0)
        {
            // Same again for the top slot, which sits under the head.
            int item = Prefs.TruckTopItem;
            //清空前一个
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
                Destroy(child.gameObject);
            GameObject temp = (Resources.Load("Truck/Upgrade/Top/" + item, typeof(GameObject))) as GameObject;
            temp = Instantiate(temp, truck.transform.Find("Chassis/Head/Upgrade/Top").transform) as GameObject;
            foreach (Custom.UpgradePos upgradePos in Custom.TopItemsPos)
            {
                if (upgradePos.truck == cName && item == upgradePos.item)
                {
                    temp.transform.localPosition = upgradePos.pos;
                    temp.transform.localRotation = Quaternion.Euler(upgradePos.rot);
                    temp.transform.localScale = upgradePos.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
                Destroy(child.gameObject);
        }
    }
    //自动质量
    public void SetQuality()
    {
        // Full first-time setup: rate the device, set every graphics preference and show the
        // Quality panel with the chosen level marked.
        if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
        {
            // If anything throws, such as from a missing DeviceRating, the flags stay unset, so
            // the full setup is tried again on the next call.
            try
            {
                GetComponent<DeviceRating>().DetectScore();
                float score = GetComponent<DeviceRating>().totalScore;
                // Scores of 12 or less are low, above that up to 15 is medium, and above 15 is
                // high. A score of exactly 12 is low because the first branch wins.
                if (score <= 12)//低配
                {
                    Prefs.Bloom = false;
                    Prefs.ColorGrading = false;
                    GetComponent<PostProcessingBehaviour>().enabled = false;
                    Prefs.Quality = "Low";
                    // qlty stores the level as 0 for low, 1 for medium and 2 for high.
                    PlayerPrefs.SetInt("qlty",0);
                    Prefs.Shadows = "Off";
                    GameObject.Find("UI").transform.Find("Quality/Bg/Low/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "根据你的手机性能设置图像质量为低";
                }
                else if (score >= 12 && score <= 15)//中配
                {
                    Prefs.Bloom = true;
                    Prefs.ColorGrading = true;                    
                    PlayerPrefs.SetInt("qlty", 1);
                    GetComponent<PostProcessingBehaviour>().enabled = true;
                    Prefs.Quality = "Medium";
                    Prefs.Shadows = "Off";
                    GameObject.Find("UI").transform.Find("Quality/Bg/Medium/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "根据你的手机性能设置图像质量为中";
                }
                else if (score > 15)//高配
                {
                    Prefs.Bloom = true;
                    Prefs.ColorGrading = true;                    
                    GetComponent<PostProcessingBehaviour>().enabled = true;
                    Prefs.Quality = "High";
                    Prefs.Shadows = "On";
                    GameObject.Find("UI").transform.Find("Quality/Bg/High/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "根据你的手机性能设置图像质量为高";
                    PlayerPrefs.SetInt("qlty", 2);
                }
                GameObject.Find("UI").transform.Find("Quality").gameObject.SetActive(true);
                // Setting both flags stops either branch from running on later calls.
                PlayerPrefs.SetInt("IsQualitySet", 1);
                PlayerPrefs.SetInt("IsQualitySet1", 1);
                // Off Android the stored qlty becomes 2 whatever the score, while Quality, Shadows
                // and the panel keep the score-based choice.
                if (Application.platform != RuntimePlatform.Android)
                {
                    PlayerPrefs.SetInt("qlty",2);
                }
            }
            catch
            {
            }
        }
        else if (PlayerPrefs.GetInt("IsQualitySet1", 0) == 0)
        {
                // Devices that finished the first setup but lack this second flag get only qlty
                // recomputed, with the same thresholds. This part has no try block, so an
                // exception reaches the caller.
                GetComponent<DeviceRating>().DetectScore();
                float score = GetComponent<DeviceRating>().totalScore;
                if (score <= 12)//低配
                {
                    PlayerPrefs.SetInt("qlty", 0);
                }
                else if (score >= 12 && score <= 15)//中配
                {
                    PlayerPrefs.SetInt("qlty", 1);
                }
                else if (score > 15)//高配
                {
                    PlayerPrefs.SetInt("qlty", 2);
                }
                // Bloom is switched on when color grading is on, but never switched off here.
                if (Prefs.ColorGrading)
                {
                    Prefs.Bloom = true;
                }
                PlayerPrefs.SetInt("IsQualitySet1", 1);
        }
        // Runs on every call, so the profile's color grading and bloom always follow the stored
        // flags.
        if (Prefs.ColorGrading) 
        {
            GetComponent<PostProcessingBehaviour>().profile.colorGrading.enabled = true;
        }
        else
        {
            GetComponent<PostProcessingBehaviour>().profile.colorGrading.enabled = false;
        }
        if (Prefs.Bloom)
        {
            GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = true;
        }
        else
        {
            GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = false;
        }
    }
    /// <summary>
    /// The EnterName prompt's handler: stores the typed name and shows it, closes the prompt and
    /// runs the automatic quality that Start leaves to it. A blank field stores nothing and keeps
    /// the prompt open with the field focused.
    /// </summary>
    public void EnterName()
    {
        InputField field = GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>();
        if (field.text.Trim() == "")
        {
            field.Select();
            field.ActivateInputField();
            return;
        }
        // The untrimmed text is stored; only the blank check trims.
        Prefs.Player = field.text;
        GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = Prefs.Player;
        GameObject.Find("UI/EnterName").SetActive(false);
        SetQuality();
    }
    private void Start()
    {
        // Start runs after Awake, so the truck is already built. A player stored as exactly Guest
        // counts as not logged in and gets the name prompt, with the field focused for typing.
        if (Prefs.Player == "Guest")//未登录
        {
            GameObject.Find("UI").transform.Find("EnterName").gameObject.SetActive(true);
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().Select();
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().ActivateInputField();
        }
        if (Prefs.Player != "Guest")
        {
            // Named players skip the prompt and go straight to quality setup.
            SetQuality();
        }
    }
}
