// Stand-ins for the ad, store and analytics services that the scripts call, which are not
// available here: Unity Ads (UnityEngine.Advertisements), the store plug-in's product
// (Sdkbox.Product), the ad manager for interstitials and banners (TsAdsManager), the AdMob
// rewarded video (RewardedVideo), analytics (Analytics) and Android toasts (ToastMessage). Each
// prints what it would show or send. The store reports no purchase: nothing but a test's own call
// reaches onSuccess.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized;
        static float loadedAt;

        /// <summary>Starts loading an ad, as a network does; it takes 3 s of game time.</summary>
        public static void Initialize(string gameId)
        {
            isInitialized = true;
            loadedAt = Time.time + 3;
        }

        /// <summary>True once initialized and the ad has loaded.</summary>
        public static bool IsReady(string placementId) => isInitialized && Time.time >= loadedAt;

        /// <summary>Reports an ad watched to the end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("ad: unity " + placementId + " watched");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string id;
    }
}

/// <summary>Shows no ad once PlayerPrefs removeAds is 1.</summary>
public static class TsAdsManager
{
    static void Show(string ad)
    {
        if (PlayerPrefs.GetInt(GameConstants.removeAds, 0) != 1) Debug.Log("ad: " + ad);
    }

    public static void ShowAdmobInterstitial() => Show("admob interstitial");
    public static void InitializeAdmobInterstitial() => Show("admob interstitial requested");
    public static void ShowChartboost() => Show("chartboost interstitial");
    public static void ShowUnityAd() => Show("unity video");
    public static void HideAdmob() => Debug.Log("ad: admob banner hidden");
}

/// <summary>The rewarded video that GamePlayManager finds in its scene.</summary>
public class RewardedVideo : MonoBehaviour
{
    public void RequestRewardBasedVideo() => Debug.Log("ad: admob rewarded video requested for " + GameConstants.AdmobRewardedVideoID);
    public void showAdmobRewardedVideo() => Debug.Log("ad: admob rewarded video not loaded");
}

public static class Analytics
{
    public static void LogScreen(string screen) => Debug.Log("analytics: screen " + screen);
    public static void LogLevelStart(int level) => Debug.Log("analytics: level start " + level);
    public static void LogLevelFail(int level) => Debug.Log("analytics: level fail " + level);
    public static void LogLevelComplete(int level) => Debug.Log("analytics: level complete " + level);
    public static void LogEvent(string category, string action, float value) => Debug.Log("analytics: " + category + " " + action + " " + value);
}

public static class ToastMessage
{
    public static void showToastOnUiThread(string message) => Debug.Log("toast: " + message);
}
