/*
 * Connects a rewarded video ad to one in-game reward, chosen by the type string. ShowAd requests
 * the video and, if the ad service reports that none is loaded, relabels and disables the button
 * that belongs to that type. RewardUser grants the reward that matches type. OnAdFailedToLoad
 * disables the same buttons as ShowAd but with an English message. type must be set before any of
 * these calls, because it alone selects the UI and the reward.
 */
using UnityEngine;
using com.apptutti.ad;
using System;

public class RewardedAdsManager : MonoBehaviour {
    #region UI ELEMENTS
    /// <summary>
    /// Recognised values are Rescue, Repair, Gas, GasService, RepairService, GetJob, Double and
    /// WatchEarn. The empty default, or any other value, makes every method do nothing. WatchEarn
    /// is handled only in RewardUser, so no button is disabled when its video fails.
    /// </summary>
    public String type = "";
    #endregion

    #region UNITY MONOBEHAVIOR METHODS

    public void Start() {
    }

    public void ShowAd() {
        // The request is sent before the loaded check, so the check reads the ad service's state
        // right after requesting.
        APPTUTTiAds.getInstance().videoAds();
        
        try{
            if(!APPTUTTiAds.getInstance().isVideoAdLoaded){
                if(type=="Rescue"){
                    GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<UnityEngine.UI.Text>().text = "广告加载失败";
                    GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<UnityEngine.UI.Button>().interactable = false;
                }else if(type=="Repair" || type=="Gas" || type=="GasService" || type=="RepairService"){
                    GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<UnityEngine.UI.Text>().text = "广告加载失败";
                    GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<UnityEngine.UI.Button>().interactable = false;
                }else if(type=="GetJob"){
                    GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad/Text").GetComponent<UnityEngine.UI.Text>().text = "广告加载失败";
                    GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad").GetComponent<UnityEngine.UI.Button>().interactable = false;
                }else if(type=="Double"){
                    GameObject.Find("JobDone/Panel/Double/Text").GetComponent<UnityEngine.UI.Text>().text = "广告加载失败";
                    GameObject.Find("JobDone/Panel/Double").GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
            }
        }catch{ }
    }

    /// <summary>
    /// Any exception, such as a missing UI object or component, ends the method and is logged.
    /// </summary>
    public void RewardUser(){
        try{
            if(type=="Rescue"){
                GameObject.Find("UI/RescueMenu").GetComponent<RescueTruck>().Rescue(true);
            }else if(type=="Repair"){
                FindObjectOfType<RepairAndGas>().Repair(true);
            }else if(type=="Gas"){
                FindObjectOfType<RepairAndGas>().Gas(true);
            }else if(type=="GasService"){
                FindObjectOfType<DashboardButtons>().GasService(true, 0);
            }else if(type=="RepairService"){
                FindObjectOfType<DashboardButtons>().RepairService(true, 0);
            }else if(type=="GetJob"){
                GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().GetJobFromAd(false);
            }else if(type=="Double"){
                GameObject.Find("JobDone").GetComponent<JobFunctions>().DoubleReward();
            }else if(type=="WatchEarn"){
                GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().WatchEarn();
            }
        }catch(Exception e){ Debug.LogException(e); }
    }

    /// <summary>
    /// The (object, EventArgs) signature lets this method be subscribed to a standard EventHandler
    /// event.
    /// </summary>
    public void OnAdFailedToLoad(object sender, EventArgs args)
    {
        try{
            // The type-to-UI mapping repeats ShowAd's exactly. If a button path changes, it must
            // be edited in both methods.
            if(type=="Rescue"){
                GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<UnityEngine.UI.Text>().text = "Video Error";
                GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<UnityEngine.UI.Button>().interactable = false;
            }else if(type=="Repair" || type=="Gas" || type=="GasService" || type=="RepairService"){
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<UnityEngine.UI.Text>().text = "Video Error";
                GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<UnityEngine.UI.Button>().interactable = false;
            }else if(type=="GetJob"){
                GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad/Text").GetComponent<UnityEngine.UI.Text>().text = "Video Error";
                GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad").GetComponent<UnityEngine.UI.Button>().interactable = false;
            }else if(type=="Double"){
                GameObject.Find("JobDone/Panel/Double/Text").GetComponent<UnityEngine.UI.Text>().text = "Video Error";
                GameObject.Find("JobDone/Panel/Double").GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
        }catch{ }
    }
    #endregion

}
