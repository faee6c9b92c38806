// Stand-ins for the ad and analytics SDKs (IronSource, Facebook, GoogleAnalyticsV3, Percent),
// services that are not rebuilt here: they log. A loaded interstitial is ready; a rewarded video
// "plays" at once and raises opened, rewarded and closed, so the reward callback runs.
using System;
using UnityEngine;

public class IronSourceError
{
    public override string ToString() => "IronSourceError";
}

public class IronSourcePlacement { }

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public static class IronSourceEvents
{
    public static Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent,
        onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent, onInterstitialAdLoadFailedEvent,
        onInterstitialAdShowFailedEvent, onRewardedVideoAdShowFailedEvent;
    public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent,
        onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent,
        onRewardedVideoAdEndedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
}

public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();

    public bool BannerShown { get; private set; }
    public int InterstitialsShown { get; private set; }
    bool interstitialLoaded;

    /// <summary>A fresh SDK with no subscribers, for a fresh start of the player.</summary>
    public static void Reset()
    {
        Agent = new IronSource();
        foreach (var f in typeof(IronSourceEvents).GetFields()) f.SetValue(null, null);
    }

    public void setUserId(string id) { }
    public void init(string appKey, params string[] adUnits) => Debug.Log("IronSource init " + string.Join(",", adUnits));
    public void shouldTrackNetworkState(bool track) { }
    public void validateIntegration() { }
    public void setAdaptersDebug(bool enabled) { }
    public void onApplicationPause(bool paused) { }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        // Raises the loaded event at once inside this call. The IronSource SDK instead loads the
        // banner over the network and raises the event later.
        BannerShown = true;
        Debug.Log("IronSource banner shown");
        IronSourceEvents.onBannerAdLoadedEvent?.Invoke();
    }

    public void destroyBanner()
    {
        BannerShown = false;
        Debug.Log("IronSource banner hidden");
    }

    public void loadInterstitial()
    {
        interstitialLoaded = true;
        IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
    }

    public bool isInterstitialReady() => interstitialLoaded;

    public void showInterstitial()
    {
        interstitialLoaded = false;
        InterstitialsShown++;
        Debug.Log("IronSource interstitial shown");
        IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    /// <summary>
    /// Always true here. The IronSource SDK returns true only while a rewarded video is loaded and
    /// ready to play.
    /// </summary>
    public bool isRewardedVideoAvailable() => true;

    public void showRewardedVideo()
    {
        Debug.Log("IronSource rewarded video played");
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);
    }

    public void StartSession() { }
    public void LogScreen(string title) => Debug.Log("GA screen " + title);
    public void LogEvent(string category, string action, string label, long value) => Debug.Log($"GA event {category}/{action}/{label}");
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Calls onInitComplete at once and never calls onHideUnity. The Facebook SDK runs its
        /// completion callback later, once initialization has finished.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB ActivateApp");
    }
}

namespace Percent
{
    public static class Config { public const int GAME_ID = 0; }

    public static class UUIDLoader
    {
        public static bool hasUUID() => false;
        public static string tryGetUUID() => "";
    }

    public static class CrossPromotion
    {
        public static int AdsShown { get; private set; }

        public static void showAds()
        {
            AdsShown++;
            Debug.Log("CrossPromotion ad shown");
        }

        public static bool isInterstitialShowable() => true;
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerSeeAdsInterstitial() => Debug.Log("Percent: interstitial seen");
        public void triggerSeeAdsReward() => Debug.Log("Percent: reward seen");
        public void triggerInAppPurchase(string productId) => Debug.Log("Percent: purchase " + productId);
    }
}
