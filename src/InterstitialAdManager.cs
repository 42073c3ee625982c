/*
 * Shows interstitial ads on map loads and pauses the game around them. MapLoaded counts loads,
 * ignores repeat calls for three seconds, and triggers an ad on alternate loads. ShowAd either
 * shows a loading panel and requests the ad after two real-time seconds, or requests it at once;
 * in both cases it zeroes time scale, physics step and volume. OnAdClosed must be called
 * afterwards to hide the panel, restore volume and ramp time back to normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.apptutti.ad;

public class InterstitialAdManager : MonoBehaviour {

    #region UNITY MONOBEHAVIOR METHODS

    void Start () {
        if(Application.isEditor){
            isEditor = true;
        }
    }

    #endregion
    private bool isEditor;

    /// <summary>
    /// Starting at 1 makes the first load show an ad: 1→2 shows the ad and resets to 0. After that,
    /// 0→1 skips and 1→2 shows again.
    /// </summary>
    public int loadMapTime = 1; 
    private bool increaseLoad = true;
    
    #region HELPER METHODS

    public void MapLoaded(){
        if(increaseLoad){
            loadMapTime++;
            if(loadMapTime == 2){
                GameObject.Find("UI").transform.Find("LoadingMap/Continue").gameObject.SetActive(false);
                loadMapTime = 0;
                ShowAd(true);
            }
            // This debounces repeat calls. Because LastLoad waits in scaled time, the three
            // seconds do not pass while an ad has timeScale at 0.
            increaseLoad = false;
            StartCoroutine(LastLoad());
        }
    }

    IEnumerator LastLoad(){
        yield return new WaitForSeconds(3);
        increaseLoad = true;
    }

    public void ShowAd(bool showLoading){
        try{
            // In the editor, no ad is requested and time is not frozen.
            if(!isEditor){
                if(showLoading){
                    GameObject.Find("UI").transform.Find("LoadingMap").gameObject.SetActive(true);
                    StartCoroutine(ShowAdAfter());
                }else{
                    APPTUTTiAds.getInstance().interstitialAds();
                }       

                // While timeScale is 0, WaitForSeconds never finishes. That is why ShowAdAfter
                // waits with WaitForRealTime instead.
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime = 0.0f;
                AudioListener.volume = 0.0f;
            }
        }catch{ }

    }

    IEnumerator ShowAdAfter(){
        // Waits two real-time seconds, during which the freeze set by ShowAd is already active.
        yield return StartCoroutine(WaitForRealTime(2));
        APPTUTTiAds.getInstance().interstitialAds();
        GameObject.Find("UI").transform.Find("LoadingMap/Continue").gameObject.SetActive(true);
    }
    
    public static IEnumerator WaitForRealTime(float delay)
    {
      // realtimeSinceStartup ignores timeScale, so this delay still ends while the game is paused.
      float pauseEndTime = Time.realtimeSinceStartup + delay;
      while (Time.realtimeSinceStartup < pauseEndTime)
      {
          yield return 0;
      }
    }

    public void OnAdClosed(){
        GameObject.Find("UI").transform.Find("LoadingMap").gameObject.SetActive(false);

        // These values keep fixedDeltaTime at 0.02 × timeScale. The ramp adds 0.04 and 0.0008 per
        // step, so the ratio holds.
        Time.timeScale = 0.02f;
        Time.fixedDeltaTime = 0.0004f;
        AudioListener.volume = Prefs.Audio;

        StartCoroutine(FadeTimeScale());
    }

    IEnumerator FadeTimeScale(){
        // Starting from 0.02, the loop needs 25 steps to reach 1.02 ≥ 1. Each step's 0.03 s wait
        // is in scaled time, so the early steps take longer in real time.
        while(Time.timeScale < 1){
            Time.timeScale += 0.04f;
            Time.fixedDeltaTime += 0.0008f;

            yield return new WaitForSeconds(0.03f);
        }
        // Replaces the accumulated step with the configured fixed step and clamps the overshoot
        // back to exactly 1.
        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;  
        Time.timeScale = 1;
    }

    #endregion
}
