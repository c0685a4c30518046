/*
 * Initializes Vungle with one placement and keeps the object across scenes. ShowAds sets the
 * static flags, which tell the finish handler whether to reward. The handler then clears them and
 * restores audio and AppController.adShowing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class VungleScript : MonoBehaviour
{
    public static bool simpleAd = false;
    public static bool rewardedAd = false;

    /// <summary>
    /// App key and placement passed to Vungle.init; ShowAds plays ads by vunglePlacementID.
    /// </summary>
    public static string key = "YOUR_VUNGLE_APP_ID";
    public static string vunglePlacementID = "YOUR_VUNGLE_PLACEMENT_ID";

    private string[] placementID = new string[1];

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The dictionary only collects placement ids; its keys become the one-element array given
        // to init.
        var placement = new Dictionary<string, bool>{
            { vunglePlacementID, false }
        };
        var ids = new string[placement.Keys.Count];
        placement.Keys.CopyTo(ids,0);
        Vungle.init(key, ids);
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable, so a disabled object gets no events and
    /// re-enabling does not subscribe twice.
    /// </summary>
    void OnEnable()
    {
        Vungle.onInitializeEvent += onInitializeEvent;
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
    }

    void OnDisable()
    {
        Vungle.onInitializeEvent -= onInitializeEvent;
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onAdFinishedEvent -= onAdFinishedEvent;
    }

    void onInitializeEvent()
    {
        Debug.Log("onInitializeEvent");
    }

    void onAdStartedEvent(string placementID)
    {
        Debug.Log("onAdStartedEvent");
    }

    /// <summary>
    /// Rewards only a completed view of an ad started through a rewarded path. Every finish,
    /// rewarded or not, clears both flags and undoes both muting styles used by ShowAds.
    /// </summary>
    void onAdFinishedEvent(string placementID, AdFinishedEventArgs arg)
    {
        Debug.Log("!! VungleScript onAdFinishedEvent ==");
        if (arg.IsCompletedView && rewardedAd)
        {
            Data.RewardedAdWatched();
        }

        simpleAd = false;
        rewardedAd = false;

        AppController.adShowing = false;
        AudioListener.volume = 1;
        AudioListener.pause = false;
    }

    void adPlayableEvent(bool playable)
    {
        Debug.Log("adPlayableEvent: " + playable);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
