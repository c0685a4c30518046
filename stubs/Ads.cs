// Stand-ins for the ad networks: the game's Android ad bridge (MyAdvertisementManager), AdMob, AppLovin,
// Vungle and Chartboost. Each prints what it shows; completions come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MyAdvertisementManager
{
    public static void OnShowBannerAds(bool show)
    {
        Debug.Log("Banner ad " + (show ? "shown" : "hidden"));
    }

    public static void OnShowBannerAds(bool show, bool option)
    {
        Debug.Log("Banner ad " + (show ? "shown" : "hidden") + " (option " + option + ")");
    }

    public static void OnShowNativeAds(int position)
    {
        Debug.Log("Native ad shown at " + position);
    }

    public static void OnShowVideoAds()
    {
        PlayVideo("Video ad");
    }

    public static void OnShowConfirmVideoAds()
    {
        PlayVideo("Confirm video ad");
    }

    // When the video ends, does what the Java video loader does with the values the scripts set on it.
    static void PlayVideo(string kind)
    {
        Debug.Log(kind + " playing");
        EngineHost.Later(() =>
        {
            Debug.Log(kind + " finished");
            var loader = new AndroidJavaClass("org.roid.oms.media.VideoLoader");
            string objectName = loader.GetStatic<string>("rewardObject");
            GameObject target = objectName == null ? null : GameObject.Find(objectName);
            if (target != null)
            {
                target.SendMessage(loader.GetStatic<string>("rewardFunction"), loader.GetStatic<string>("rewardId"));
            }
        });
    }
}

public static class AdMob
{
    public static bool noFill;
    public static bool bannerLoaded, bannerVisible;

    public static void RequestBanner()
    {
        if (noFill)
        {
            Debug.Log("AdMob: no banner to load");
            return;
        }
        bannerLoaded = bannerVisible = true;
        Debug.Log("AdMob banner shown");
    }

    public static void HideBanner()
    {
        bannerVisible = false;
        Debug.Log("AdMob banner hidden");
    }

    public static void DestroyBanner()
    {
        bannerLoaded = bannerVisible = false;
        Debug.Log("AdMob banner destroyed");
    }

    public static bool IsInterstitialReady()
    {
        return !noFill;
    }

    public static void ShowInterstitial()
    {
        if (IsInterstitialReady())
        {
            Debug.Log("AdMob interstitial shown");
        }
    }
}

public static class AppLovin
{
    public static bool noFill;
    public static bool bannerVisible;
    static string listenerName;
    static bool rewardedLoaded, interstitialLoaded;

    /// <summary>
    /// The key is ignored here, whereas the AppLovin plugin passes it to the native SDK.
    /// </summary>
    public static void SetSdkKey(string key)
    {
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin initialized");
    }

    public static void SetUnityAdListener(string objectName)
    {
        listenerName = objectName;
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded |= Load();
    }

    public static void PreloadInterstitial()
    {
        interstitialLoaded |= Load();
    }

    // A load that finds no fill sends LOADFAILED on a later frame; an ad already loaded still plays.
    static bool Load()
    {
        if (noFill)
        {
            EngineHost.Later(() => Send("LOADFAILED"));
        }
        return !noFill;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedLoaded;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        if (!IsIncentInterstitialReady())
        {
            return;
        }
        rewardedLoaded = false;
        Debug.Log("AppLovin rewarded video shown");
        Send("VIDEOBEGAN");
        EngineHost.Later(() =>
        {
            // Always reports 10 coins here, whereas the AppLovin plugin sends the amount and
            // currency set for the app's rewarded ads.
            Send("REWARDAPPROVEDINFO|10|coins");
            Send("VIDEOSTOPPED");
        });
    }

    public static void ShowInterstitial()
    {
        if (!HasPreloadedInterstitial())
        {
            return;
        }
        interstitialLoaded = false;
        Debug.Log("AppLovin interstitial shown");
        Send("DISPLAYEDINTER");
        EngineHost.Later(() => Send("HIDDENINTER"));
    }

    public static void ShowAd(float x, float y)
    {
        bannerVisible = !noFill;
        Debug.Log(noFill ? "AppLovin: no banner to show" : "AppLovin banner shown");
    }

    public static void HideAd()
    {
        bannerVisible = false;
        Debug.Log("AppLovin banner hidden");
    }

    static void Send(string ev)
    {
        GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
        if (listener != null)
        {
            listener.SendMessage("onAppLovinEventReceived", ev);
        }
    }
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static bool noFill;
    static HashSet<string> placements = new HashSet<string>();

    public static event Action onInitializeEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId, string[] placementIds)
    {
        placements = new HashSet<string>(placementIds);
        Debug.Log("Vungle initialized");
        onInitializeEvent?.Invoke();
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return !noFill && placementId != null && placements.Contains(placementId);
    }

    public static void playAd(string placementId)
    {
        if (!isAdvertAvailable(placementId))
        {
            return;
        }
        Debug.Log("Vungle ad shown: " + placementId);
        onAdStartedEvent?.Invoke(placementId);
        EngineHost.Later(() => onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true }));
    }
}

namespace ChartboostSDK
{
    public enum CBLocation
    {
        MainMenuEnd,
        MainMenuStart,
        Static,
        GameLoopEnd
    }

    public static class Chartboost
    {
        public static bool noFill;
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            if (!noFill)
            {
                cached.Add(location);
            }
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return !noFill && cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (hasInterstitial(location))
            {
                cached.Remove(location);
                Debug.Log("Chartboost interstitial shown at " + location);
            }
        }
    }
}
