/*
 * Wraps several ad networks behind parameterless methods suited to UI buttons. Start pre-caches
 * Chartboost interstitials, and each Chartboost show method either shows a cached ad or requests
 * one for next time. Rewarded paths hide the simple and rewarded panels first. Vungle paths set
 * the VungleScript and AppController flags and mute audio, which VungleScript's finish handler
 * undoes. Unity Ads rewards arrive through HandleShowResult.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class ShowAds : MonoBehaviour {

    public GameObject simple;
    public GameObject rewarded;

    /// <summary>
    /// Requests an interstitial for each of the four locations used below, skipping any already
    /// cached.
    /// </summary>
    void Start()
    {
        if (!Chartboost.hasInterstitial(CBLocation.MainMenuEnd))
        {
            Chartboost.cacheInterstitial(CBLocation.MainMenuEnd);
        }

        if (!Chartboost.hasInterstitial(CBLocation.MainMenuStart))
        {
            Chartboost.cacheInterstitial(CBLocation.MainMenuStart);
            Debug.Log("Cache ChartBoost MM Start");
        }

        if (!Chartboost.hasInterstitial(CBLocation.Static))
        {
            Chartboost.cacheInterstitial(CBLocation.Static);
        }

        if (!Chartboost.hasInterstitial(CBLocation.GameLoopEnd))
        {
            Chartboost.cacheInterstitial(CBLocation.GameLoopEnd);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Shows the ad if cached and otherwise only caches it, so a call after a miss shows nothing
    /// and a later call can. The other Chartboost methods follow the same pattern.
    /// </summary>
    public void ChartBoostMMEnd()
    {
        if (Chartboost.hasInterstitial(CBLocation.MainMenuEnd))
        {
            Chartboost.showInterstitial(CBLocation.MainMenuEnd);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.MainMenuEnd);
        }
    }

    public void ChartBoostGLEnd()
    {
        if (Chartboost.hasInterstitial(CBLocation.GameLoopEnd))
        {
            Chartboost.showInterstitial(CBLocation.GameLoopEnd);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.GameLoopEnd);
        }
    }

    public void ChartBoostStatic()
    {
        if (Chartboost.hasInterstitial(CBLocation.Static))
        {
            Chartboost.showInterstitial(CBLocation.Static);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.Static);
        }
    }

    public void ChartBoost()
    {
        Debug.Log("ChartBoost MainMenuStart");
        if (Chartboost.hasInterstitial(CBLocation.MainMenuStart))
        {
            Chartboost.showInterstitial(CBLocation.MainMenuStart);
            Debug.Log("ChartBoost Shown MainMenuStart");
        }
        else
        {
            Debug.Log("ChartBoost not available MainMenuStart");
            Chartboost.cacheInterstitial(CBLocation.MainMenuStart);
        }
    }

    public void AdMobBanner()
    {
        AdMob.RequestBanner();
    }
    /// <summary>
    /// Does nothing when no interstitial is ready; no request is made here.
    /// </summary>
    public void AdMobInterstitial()
    {
        if (AdMob.IsInterstitialReady())
        {
            AdMob.ShowInterstitial();
        }
    }
    public void HideAdMobBanner()
    {
        AdMob.HideBanner();
    }
    public void DestroyAdMobBanner()
    {
        AdMob.DestroyBanner();
    }

    public void ShowAppLovin()
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }

    }
    /// <summary>
    /// Hides both panels, then plays the Vungle placement if one is loaded. simpleAd lets
    /// VungleScript finish without a reward, and it undoes adShowing and the audio pause there.
    /// </summary>
    public void ShowVungle()
    {
        rewarded.SetActive(false);
        simple.SetActive(false);

        if (Vungle.isAdvertAvailable(VungleScript.vunglePlacementID))
        {
            Vungle.playAd(VungleScript.vunglePlacementID);
            VungleScript.simpleAd = true;
            AppController.adShowing = true;
            AudioListener.pause = true;
        }
    }

    public void ShowAppLovinRewarded()
    {
        rewarded.SetActive(false);
        simple.SetActive(false);

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }

    public void ShowAppLovinBanner()
    {
        AppLovin.ShowAd(-10000, -50000);
    }
    public void HideAppLovinBanner()
    {
        AppLovin.HideAd();
    }
    public void DestroyAppLovinBanner()
    {

    }
    /// <summary>
    /// simple is shown again only when an ad is actually ready.
    /// </summary>
    public void ShowUnity()
    {
        rewarded.SetActive(false);
        simple.SetActive(false);

        if (Advertisement.IsReady())
        {
            simple.SetActive(true);
            Advertisement.Show();
        }
    }

    /// <summary>
    /// rewardedAd = true lets VungleScript credit Data.RewardedAdWatched when the view completes.
    /// </summary>
    public void VungleRewarded()
    {
        rewarded.SetActive(false);
        simple.SetActive(false);

        if (Vungle.isAdvertAvailable(VungleScript.vunglePlacementID))
        {
            Vungle.playAd(VungleScript.vunglePlacementID);
            VungleScript.rewardedAd = true;
            AppController.adShowing = true;
            AudioListener.pause = true;
        }
    }

    public void EnableRewarded()
    {
        rewarded.SetActive(true);
    }

    public void EnableSimple()
    {
        simple.SetActive(true);
    }

    /// <summary>
    /// The reward is granted not here but in HandleShowResult, after the rewardedVideo placement
    /// ends.
    /// </summary>
    public void ShowUnityRewardedAd()
    {
        rewarded.SetActive(false);
        simple.SetActive(false);
        // Check if rewarded Vide0 is ready at the time of the request
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Tries providers in a fixed order: the Unity rewardedVideo placement, then AppLovin, then
    /// Vungle. It shows at most one and does nothing when none is ready. The Vungle branch mutes by
    /// volume rather than by pause; VungleScript's finish handler resets both.
    /// </summary>
    public void ShowRewardedAd()
    {
        // Check if rewarded Vide0 is ready at the time of the request
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }

        else if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }

        else if (Vungle.isAdvertAvailable(VungleScript.vunglePlacementID))
        {
            Vungle.playAd(VungleScript.vunglePlacementID);
            VungleScript.rewardedAd = true;
            AppController.adShowing = true;
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Only Finished grants the reward; skipped and failed views only log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        Debug.Log("!! ShowAds HandleShowResult ===");

        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Data.RewardedAdWatched();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
            default:
                break;
        }
    }
}
