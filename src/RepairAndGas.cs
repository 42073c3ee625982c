/*
 * Service-station trigger that offers a repair when Type is "Repair" and fuel for any other value.
 * When a PlayerTraffic collider enters, it fills the shared RepairGas dialog. It wires the Pay
 * button to Repair or Gas, and the Watch button to the rewarded ad manager with the matching type.
 * Repair and Gas fill the dashboard gauge and the Prefs value, charge money only when not
 * rewarded, show a dashboard message and hide it after 3 seconds. Leaving clears the entry flag
 * and hides the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class RepairAndGas : MonoBehaviour
{
    public string Type = "";
    public float price = 1;
    private bool hasEntered;

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "PlayerTraffic")
        {
            // Stops several colliders of one vehicle from rebuilding the dialog. Only a
            // PlayerTraffic collider leaving clears the flag and hides the dialog.
            if (!hasEntered)
            {
                hasEntered = true;
                GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "观看视频";
                // Each entry resets the Watch label and re-enables the button before rewiring.
                GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<Button>().interactable = true;
                if (Type == "Repair")
                {
                    GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                    // Pay passes false, so the cost is charged; the ad path is left to
                    // RewardedAdsManager.
                    GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() => { Repair(false); });

                    GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        RewardedAdsManager r = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                        r.type = "Repair";
                        r.ShowAd();
                    });
                    // Cost scales with missing health and is truncated to int: price 1 and
                    // TruckDamage 0.6 give (1-0.6)*500 = 200, and a fully repaired truck costs 0.
                    int cost = (int)((1 - Prefs.TruckDamage) * (price * 500));
                    GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text =
                        "支付 " + TsTools.MoneyStr(cost);
                    GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text =
                        "你想要修理卡车吗？这将花费 " + TsTools.MoneyStr(cost) + " \r\n\r\n 你可以选择观看广告获得<color=#008000ff>免费</color>救助";
                }
                else
                {
                    // Fuel is copied from the dashboard gauge first, so the price matches the
                    // level currently shown.
                    Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;

                    GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() => { Gas(false); });

                    GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        RewardedAdsManager r = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                        r.type = "Gas";
                        r.ShowAd();
                    });

                    // The price is 800*price per full tank: fuel 0.25 with price 1 gives 600.
                    // Dividing by price gives the litres shown, here 600.
                    int cost = (int)((1-Prefs.Fuel) * (price * 800));
                    GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text =
                        "Pay " + TsTools.MoneyStr(cost);
                    GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text =
                        "你想要重新装载你的卡车吗？\n\n" +
                        " 所需燃油 :" + (int)(cost / price) + " L \n" +
                        " 总花费 : " + TsTools.MoneyStr(cost)+
                        "\r\n\r\n 你可以选择观看广告获得<color=#008000ff>免费</color>救助";
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerTraffic")
        {
            hasEntered = false;
            GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        }
    }

    public void Repair(bool isRewarded)
    {
        // Both the gauge and Prefs.TruckDamage become 1, so the next entry prices the repair at 0.
        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 1;
        GameObject.Find("UI/RepairGas").SetActive(false);
        if(!isRewarded)
        {
            // The cost is recomputed from TruckDamage before it is reset, so it matches the dialog
            // unless damage changed in between.
            int cost = (int)((1-Prefs.TruckDamage) * (price * 500));
            Prefs.Money -= cost;
            Prefs.MoneySpent += cost;
        }
        Prefs.TruckDamage = 1;
        GameObject.Find("UI/DashBoard/TruckDamage/Message/Image/Text").GetComponent<Text>().text = "卡车修复完毕！";
        GameObject.Find("UI/DashBoard/TruckDamage/Message").SetActive(true);
        StartCoroutine(HideMessage("Repair"));
    }

    public void Gas(bool isRewarded)
    {        
        // The gauge is set before the charge is computed, but the charge reads Prefs.Fuel, which
        // still holds the level synced on entry.
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 1;
        GameObject.Find("UI/RepairGas").SetActive(false);
        if (!isRewarded)
        {
            int cost = (int)((1-Prefs.Fuel) * (price * 800));
            Prefs.Money -= cost;
            Prefs.MoneySpent += cost;
        }
        Prefs.Fuel = 1;
        GameObject.Find("UI/DashBoard/Fuel/Message").SetActive(true);
        GameObject.Find("UI/DashBoard/Fuel/Message/Image/Text").GetComponent<Text>().text = "卡车重新装载！";
        StartCoroutine(HideMessage("Fuel"));
    }

    /// <summary>
    /// The Type parameter shadows the field: "Repair" hides the damage message and any other value
    /// hides the fuel message.
    /// </summary>
    IEnumerator HideMessage(string Type)
    {
        yield return (new WaitForSeconds(3));
        if (Type == "Repair")
            GameObject.Find("UI/DashBoard/TruckDamage/Message").SetActive(false);
        else
            GameObject.Find("UI/DashBoard/Fuel/Message").SetActive(false);
    }
}
