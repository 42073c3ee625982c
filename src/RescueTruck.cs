/*
 * Runs the roadside rescue. ShowUI pauses time and describes the rescue. Rescue moves the truck,
 * and the trailer when one is connected, then charges 500 unless an ad paid. HideUI then restores
 * time. Without a trailer, the truck goes to the TruckSpawn of the spawn point whose TrailerSpawn
 * is nearest. With a trailer, it goes to the nearest navigation path point, and the trailer is
 * placed behind it at the hitch. Video only asks the rewarded ad manager to play with type
 * "Rescue".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FluffyUnderware.Curvy;

public class RescueTruck : MonoBehaviour
{
    public void ShowUI()
    {
        // Zero timeScale and fixedDeltaTime freeze gameplay and physics while the menu is open.
        // HideUI restores them.
        Time.timeScale = 0;
        Time.fixedDeltaTime = 0;
        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(true);

        if (Prefs.IsTrailerContacted)
        {
            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = "道路援助将会花费" + TsTools.MoneyStr(500) + " 并把你的卡车运送至主路上\r\n\r\n 你可以选择观看广告获得<color=#008000ff>免费</color>救助";
        }
        else
        {
            string city = "";
            // Spawn points 1500000 units or more away are never chosen. If none is closer, city
            // stays empty.
            float dis = 1500000;
            Transform vehicle = FindObjectOfType<RCC_CarControllerV3>().transform;

            foreach (Transform point in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(point.Find("TrailerSpawn").transform.position, vehicle.position);

                if (distance < dis)
                {
                    dis = distance;
                    city = point.name;
                }
            }

            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = "道路援助将会把你的卡车运送至" + TsTools.ChangeCityNameToChinese(city) + "，并花费" + TsTools.MoneyStr(500) + "\r\n\r\n 你可以选择观看广告获得<color=#008000ff>免费</color>救助";
        }

        GameObject.Find("UI/RescueMenu/Window/Yes/Text").GetComponent<Text>().text = "支付 " + TsTools.MoneyStr(500);
        GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<Text>().text = "观看视频";
        GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable = true;
    }

    public void HideUI()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(false);
    }

    public void Video()
    {
        RewardedAdsManager ad = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        ad.type = "Rescue";
        ad.ShowAd();
    }

    public void Rescue(bool isRewarded)
    {
        GameObject truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;

        // Without a trailer the search matches ShowUI's, so the truck lands at the city that was
        // named there.
        if (!Prefs.IsTrailerContacted)
        {
            Transform closest = null;
            float dis = 1500000;
            string city = "";
            foreach (Transform point in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(point.Find("TrailerSpawn").transform.position, truck.transform.position);

                if (distance < dis)
                {
                    dis = distance;
                    city = point.name;
                    closest = point.Find("TruckSpawn").transform;
                }
            }

            // Velocities are zeroed and the bodies put to sleep before the teleport, so they carry
            // no momentum to the new place. They are woken afterwards.
            truck.GetComponent<Rigidbody>().Sleep();
            truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            truck.transform.position = closest.position;
            truck.transform.rotation = closest.rotation;
            truck.transform.Find("Chassis/Head").transform.localPosition = new Vector3(0, 1.85f, 1.7f);
            // The head's reset rotation depends on the truck's name: the five listed names get -90
            // degrees on X, and all others get zero.
            truck.transform.Find("Chassis/Head").transform.localRotation = (truck.name == "Daf" || truck.name == "Iveco" || truck.name == "Ford" || truck.name == "Renault" || truck.name == "Scania") ? Quaternion.Euler(-90, 0, 0) : Quaternion.Euler(0, 0, 0);
            truck.GetComponent<Rigidbody>().WakeUp();
        }
        else
        {
            GameObject trailer = GameObject.FindWithTag("Trailer");
            float dis = 1500000;
            Transform closest = null;
            bool straight = false;

            // Every child of every path under NavigationPath is compared, and the nearest one is
            // kept together with its own straight flag.
            foreach (Transform mainPath in GameObject.Find("NavigationPath").transform)
            {
                foreach (Transform point in mainPath.transform)
                {
                    float distance = Vector3.Distance(point.position, truck.transform.position);

                    if (distance < dis)
                    {
                        dis = distance;
                        closest = point;
                        // && binds before ||, so this reads as (has NavigationPath and
                        // IsArrowsStraight is false) or name contains "enter".
                        if (mainPath.GetComponent<NavigationPath>() && !mainPath.GetComponent<NavigationPath>().IsArrowsStraight || mainPath.name.ToLower().Contains("enter"))
                        {
                            straight = true;
                        }
                        else
                        {
                            straight = false;
                        }
                    }
                }
            }

            closest.GetComponent<CurvySplineSegment>().BakeOrientation(true);

            truck.GetComponent<Rigidbody>().velocity = Vector3.zero;
            truck.GetComponent<Rigidbody>().Sleep();
            truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = Vector3.zero;
            truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>().Sleep();

            trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
            trailer.GetComponent<Rigidbody>().Sleep();

            // The truck is put 3 units below the path point.
            truck.transform.position = new Vector3(closest.position.x, closest.position.y - 3, closest.position.z);
            truck.transform.Find("Chassis/Head").transform.localPosition = new Vector3(0, 1.85f, 1.7f);
            truck.transform.Find("Chassis/Head").transform.localRotation = (truck.name == "Daf" || truck.name == "Iveco" || truck.name == "Ford" || truck.name == "Renault" || truck.name == "Scania") ? Quaternion.Euler(-90, 0, 0) : Quaternion.Euler(0, 0, 0);
            truck.transform.rotation = closest.rotation;

			truck.GetComponent<Rigidbody>().WakeUp();
            truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>().WakeUp();
            trailer.GetComponent<Rigidbody>().WakeUp();

            // When the nearest path's flag is set, the truck is turned to face the opposite way
            // along the path.
            if (straight)
            {
                truck.transform.Rotate(0, 180, 0);
            }

            // The trailer copies the truck's final rotation, including the 180 degree turn, before
            // it is positioned.
            trailer.transform.rotation = truck.transform.rotation;

            Vector3 position = truck.transform.Find("Static/ConnectPoint").transform.position;
            Vector3 trailerConnectPointLocalPos = trailer.transform.Find("Static/ConnectPoint").localPosition;
            // The trailer's hitch offset is turned by its yaw minus 180 and added to the truck's
            // connect point. With yaw 0 and a local hitch at (0, -1, 5), the offset is (0, 1, -5),
            // which places the trailer behind the truck.
            trailer.transform.position = position + (Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailerConnectPointLocalPos.y), trailerConnectPointLocalPos.z));
            trailer.GetComponent<Rigidbody>().isKinematic = false;
            // The joint anchor uses only the truck connect point's local y and z. x is fixed at 0.
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);

            // Disables the parent of any "Player Sensor" within 15 units of the drop point.
            Collider[] colliders = Physics.OverlapSphere(closest.position, 15);
            foreach (Collider col in colliders)
            {
                if (col.name == "Player Sensor")
                {
                    col.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        // The 500 fee is charged only when no ad paid for the rescue. It is recorded both as lost
        // money and in MoneySpent.
        if (!isRewarded)
        {
            Prefs.Money -= 500;
            Prefs.MoneySpent += 500;
        }

        HideUI();
    }
}
