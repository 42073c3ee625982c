/*
 * Shows and hides parts of the map as the player passes through trigger volumes. Each volume is
 * named after its target with "Load" in the name. On entry the target object is enabled, looked up
 * under Map/Cities when the name matches a Cities value and directly under Map otherwise. For a
 * city, the job board is shown only while no job is active. On exit the same object is disabled.
 * The two flags keep repeated events of the same kind from doing the work twice.
 */
using static Custom;
using System;
using UnityEngine;

public class LoadMap : MonoBehaviour
{
    bool isLoaded = false;
    bool isUnloaded = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // isLoaded and isUnloaded ignore repeated enter or exit events until the opposite
            // event arrives.
            if (!isLoaded)
            {
                bool isCity = false;
                // Replace removes every "Load", so a volume named "FooLoad" targets "Foo".
                string cityName = transform.name.Replace("Load", "");
                foreach (Cities city in Enum.GetValues(typeof(Cities)))
                {
                    if (cityName == city.ToString())
                    {
                        isCity = true;
                    }
                }
                GameObject.Find("Map").transform.Find((isCity ? "Cities/" : "") + cityName).gameObject.SetActive(true);

                if (isCity)
                {
                    // JobID 0 means no job is active, so the job board is shown only then.
                    if (Prefs.Job.JobID == 0)
                    {
                        GameObject.Find("Map").transform.Find("Cities/" + cityName + "/" + cityName + "Repair/Jobs").gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject.Find("Map").transform.Find("Cities/" + cityName + "/" + cityName + "Repair/Jobs").gameObject.SetActive(false);
                    }
                }


                Resources.UnloadUnusedAssets();
                // Passing true also unloads objects already loaded from the bundles.
                AssetBundle.UnloadAllAssetBundles(true);

                if (Prefs.member)
                {
                    GameObject.Find("Assets/Ads/Interstitial").GetComponent<InterstitialAdManager>().MapLoaded();
                }
            }
            isLoaded = true;
            isUnloaded = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!isUnloaded)
            {
                bool isCity = false;
                string cityName = transform.name.Replace("Load", "");
                foreach (Cities city in Enum.GetValues(typeof(Cities)))
                {
                    if (cityName == city.ToString())
                    {
                        isCity = true;
                    }
                }
                GameObject.Find("Map").transform.Find((isCity ? "Cities/" : "") + cityName).gameObject.SetActive(false);
            }
            isUnloaded = true;
            isLoaded = false;
        }
    }
}
