// Stand-in for the ad service SDK (com.apptutti.ad): there is no ad network here. Before init()
// nothing is loaded. After init() a video is always reported loaded and, once requested, watched to
// the end; an interstitial, once requested, is reported closed. With NoFill (the host's --no-ads)
// init() loads nothing: a requested video fails and an interstitial never comes. Like a service's
// callbacks, the results come on the next frame, through the listener object that setlistener()
// puts in the scene: it reaches the scene's RewardedAdsManager.RewardUser or OnAdFailedToLoad, and
// InterstitialAdManager.OnAdClosed.
using System;
using UnityEngine;

namespace com.apptutti.ad
{
    public class APPTUTTiAds
    {
        static APPTUTTiAds instance;

        /// <summary>Stand-in only: a device with no ad fill, where init() leaves every ad unloaded.</summary>
        public static bool NoFill;

        public static APPTUTTiAds getInstance()
        {
            if (instance == null)
                instance = new APPTUTTiAds();
            return instance;
        }

        /// <summary>
        /// The service's state lives on its scene object, so a new scene starts uninitialised.
        /// </summary>
        APPTUTTiAdsListener listener;

        public bool isVideoAdLoaded { get { return listener && listener.initialised; } }

        public void setlistener()
        {
            if (!listener)
                listener = new GameObject("APPTUTTiAds").AddComponent<APPTUTTiAdsListener>();
        }

        public void init()
        {
            if (listener)
                listener.initialised = !NoFill;
        }

        public void videoAds()
        {
            if (isVideoAdLoaded)
                listener.videosWatched++;
            else if (listener)
                listener.videosFailed++;
        }

        public void interstitialAds()
        {
            if (isVideoAdLoaded)
                listener.interstitialsClosed++;
        }
    }

    /// <summary>
    /// Passes the ads' results to the scene's ad managers, one frame after they were requested.
    /// Update runs whatever the time scale, as the game stops time while an ad shows.
    /// </summary>
    public class APPTUTTiAdsListener : MonoBehaviour
    {
        internal bool initialised;
        internal int videosWatched;
        internal int videosFailed;
        internal int interstitialsClosed;

        void Update()
        {
            for (; videosWatched > 0; videosWatched--)
            {
                RewardedAdsManager rewarded = FindObjectOfType<RewardedAdsManager>();
                if (rewarded)
                    rewarded.RewardUser();
            }
            for (; videosFailed > 0; videosFailed--)
            {
                RewardedAdsManager rewarded = FindObjectOfType<RewardedAdsManager>();
                if (rewarded)
                    rewarded.OnAdFailedToLoad(this, EventArgs.Empty);
            }
            for (; interstitialsClosed > 0; interstitialsClosed--)
            {
                InterstitialAdManager interstitial = FindObjectOfType<InterstitialAdManager>();
                if (interstitial)
                    interstitial.OnAdClosed();
            }
        }
    }
}
