/*
 * Starts the AppLovin SDK, loads the first rewarded and interstitial ads, and routes SDK event
 * strings to this object by its name. The handler grants rewards through Data, reloads ads after a
 * reward or a failed load, and mutes audio and sets AppController.adShowing while an ad is on
 * screen.
 */
using UnityEngine;

public class Lovin : MonoBehaviour
{
    public static string sdkKey;
    public static bool rewardedAd;
    public static bool simpleAd;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        // sdkKey must be set before Start runs, because it is passed to the SDK here.
        AppLovin.SetSdkKey(sdkKey);
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
        // Events are sent to this object by name, so renaming it would break delivery.
        AppLovin.SetUnityAdListener(gameObject.name);
        AppLovin.PreloadInterstitial();
    }

    void onAppLovinEventReceived(string ev)
    {

        // A reward event has the form "REWARDAPPROVEDINFO|amount|currency". words[1] must be
        // numeric or double.Parse throws.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            PlayerPrefs.SetString("a", "rewarded ad is called");
            char[] delimiterChars = {'|'};
            string[] words = ev.Split(delimiterChars);
            double amount = double.Parse(words[1]);
            // Restores sound that was muted when the video began.
            AudioListener.volume = 1;
            string currency = words[2];

            Data.RewardedAdWatched();
            // Loads the next rewarded ad so another one is ready to show.
            AppLovin.LoadRewardedInterstitial();
        }

        if (string.Equals(ev, "DISPLAYEDINTER") || string.Equals(ev, "VIDEOBEGAN"))
        {
            AppLovin.PreloadInterstitial();
            AppController.adShowing = true;
            AudioListener.volume = 0;
        }

        if (string.Equals(ev, "HIDDENINTER") || string.Equals(ev, "VIDEOSTOPPED"))
        {
            AppController.adShowing = false;
            AudioListener.volume = 1;
        }
        if (string.Equals(ev, "LOADEDINTER"))
        {
            
        }
        if (string.Equals(ev, "LOADFAILED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
