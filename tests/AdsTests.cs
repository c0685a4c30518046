/*
 * Checks the game's ad flows by driving scenes with scripted commands: the video store's ad
 * buttons and banners, Chartboost's show-and-cache cycle, the rewarded fallback from Unity Ads to
 * AppLovin to Vungle, AppLovin and Vungle events, watch-video rewards and revives, and the scene,
 * URL and mouse-placement helpers. VideoStoreOpen and GameOver open the video store or reach the
 * game-over video offer. Paid and Log measure a step by its gold change or its log text. Fill is
 * steered through the static noFill flags on Advertisement and AppLovin, which Fallback clears
 * again when it finishes.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Put on the main camera in U3 to record which transform a SetTarget message carries; target
    /// stays as the test left it when no message arrives.
    /// </summary>
    class Spy : MonoBehaviour
    {
        public Transform target;

        void SetTarget(Transform t)
        {
            target = t;
        }
    }

    /// <summary>
    /// Gold earned by one played command, as saved gold after minus before, so 0 means the step
    /// paid nothing and 100 means one full reward.
    /// </summary>
    static int Paid(string line)
    {
        int before = Saved.GetGold();
        Play(line);
        return Saved.GetGold() - before;
    }

    /// <summary>
    /// Feeds an event string such as DISPLAYEDINTER or HIDDENINTER to the Lovin object's
    /// onAppLovinEventReceived handler by message.
    /// </summary>
    static void Lovin(string ev)
    {
        GameObject.Find("Lovin").SendMessage("onAppLovinEventReceived", ev);
    }

    /// <summary>
    /// Opens the menu and presses the free-coins button, then returns the ShowAds component on the
    /// Ads object that most ad tests click through.
    /// </summary>
    static ShowAds VideoStoreOpen()
    {
        Menu();
        Play("click Menu BtnClick btnFreeCoins");
        return Get<ShowAds>("Ads");
    }

    /// <summary>
    /// Starts Level(1, 1), crashes Truck0 into the game-over zone and after a second presses the
    /// watch-video-to-continue button, leaving the GameController ready for ShowRewardedAd.
    /// </summary>
    static GameController GameOver()
    {
        Level(1, 1);
        Play("touch Truck0 GameoverZone", "wait 1", "click RCCCanvas gameplayBtnClick btnWatchVideoToCountinue");
        return Get<GameController>("GameController");
    }

    // The network that plays with all filled, with Unity Ads' fill off, then AppLovin's too; then the volume.
    static string Fallback(Action show)
    {
        string played = "";
        // off counts the networks switched off: 0 none, 1 Unity Ads, 2 Unity Ads and AppLovin, so
        // a working chain gives U, then A, then V.
        for (int off = 0; off < 3; off++)
        {
            Advertisement.noFill = off > 0;
            AppLovin.noFill = off > 1;
            // Reset before each show so that the read after the loop reflects only what the last
            // show did to the volume.
            AudioListener.volume = 1f;
            string log = Log(show);
            // One letter per round, by the first log line that matches; '-' marks a round where no
            // network played.
            played += log.Contains("Unity Ads video shown") ? "U" : log.Contains("AppLovin rewarded") ? "A" : log.Contains("Vungle ad shown") ? "V" : "-";
        }
        // Read before the wait below, so a trailing "0" means the last show has muted audio and
        // not yet restored it; a float 1 would print as "1".
        played += AudioListener.volume;
        Advertisement.noFill = AppLovin.noFill = false;
        // Restores fill for later tests; the short wait is when, as X3 shows, a shown ad ends and
        // the volume comes back to 1.
        Play("wait 0.04");
        return played;
    }

    [Fact]
    public void X1_AdButtons()
    {
        ShowAds ads = VideoStoreOpen();
        Play("click Ads EnableSimple", "click Ads EnableRewarded", "click Ads AdMobBanner", "click Ads ShowAppLovinBanner");
        Assert.True(ads.simple.activeSelf && ads.rewarded.activeSelf);
        Assert.True(AdMob.bannerVisible && AppLovin.bannerVisible);
        Play("click Ads HideAdMobBanner", "click Ads HideAppLovinBanner");
        Assert.False(AdMob.bannerVisible || AppLovin.bannerVisible);
        Play("click Ads DestroyAdMobBanner");
        Assert.False(AdMob.bannerLoaded);
        string log = Log(() => Play("click Ads AdMobInterstitial", "click Ads ShowAppLovin"));
        Assert.Contains("AdMob interstitial shown", log);
        Assert.Contains("AppLovin interstitial shown", log);
        // ShowUnity is the unpaid view: no gold and the simple panel stays, while each of the two
        // rewarded shows pays 100 and hides both panels.
        Assert.Equal(0, Paid("click Ads ShowUnity"));
        Assert.True(ads.simple.activeSelf);
        Assert.Equal(100, Paid("click Ads ShowUnityRewardedAd"));
        Assert.Equal(100, Paid("click Ads ShowAppLovinRewarded"));
        Assert.False(ads.simple.activeSelf || ads.rewarded.activeSelf);
    }

    [Fact]
    public void X1_ChartboostCachesWhenNothingIsCached()
    {
        VideoStoreOpen();
        // For each of the four variants the clicks go shown, not shown, shown, so a show and a
        // caching step alternate.
        foreach (string show in new[] { "ChartBoost", "ChartBoostMMEnd", "ChartBoostGLEnd", "ChartBoostStatic" })
        {
            Assert.Contains("Chartboost interstitial shown", Log(() => Play("click Ads " + show)));
            Assert.DoesNotContain("Chartboost interstitial shown", Log(() => Play("click Ads " + show)));
            Assert.Contains("Chartboost interstitial shown", Log(() => Play("click Ads " + show)));
        }
    }

    [Fact]
    public void X2_RewardedFallback()
    {
        // Every route to a rewarded ad, from game over, from the store's free-cash button 1 and
        // from the Ads panel, must fall through the same three networks and end muted.
        Assert.Equal("UAV0", Fallback(GameOver().ShowRewardedAd));
        // Back to the menu and into the video store, so the VideoStore and Ads objects used by the
        // next two routes exist.
        Play("click RCCCanvas gameplayBtnClick btnBackToMenu", "click Menu BtnClick btnFreeCoins");
        Assert.Equal("UAV0", Fallback(() => Get<RGF_InAppStore>("VideoStore").FreeCashBtnClick(1)));
        Assert.Equal("UAV0", Fallback(Get<ShowAds>("Ads").ShowRewardedAd));
    }

    [Fact]
    public void X3_AppLovinEvents()
    {
        GameController game = GameOver();
        Advertisement.noFill = AppLovin.noFill = true;
        // With Unity Ads and AppLovin unfilled the show falls to Vungle, which mutes audio; after
        // the wait the truck is back and volume is 1.
        game.ShowRewardedAd();
        Assert.Equal(0f, AudioListener.volume);
        Play("wait 0.04");
        Assert.True(game.Mainplayer.activeSelf);
        Assert.False(AppLovin.IsIncentInterstitialReady());
        Assert.Equal(1f, AudioListener.volume);
        // Once fill is back on, the next wait lets AppLovin load an incentivised interstitial
        // again.
        AppLovin.noFill = false;
        Play("wait 0.04");
        Assert.True(AppLovin.IsIncentInterstitialReady());
        // The display event mutes audio and the hide event restores volume 1.
        Lovin("DISPLAYEDINTER");
        Assert.Equal(0f, AudioListener.volume);
        Lovin("HIDDENINTER");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void X4_VungleRewardedViewPays()
    {
        AppLovin.noFill = true;
        GameController game = GameOver();
        Advertisement.noFill = true;
        game.ShowRewardedAd();
        Assert.Equal(0f, AudioListener.volume);
        Play("wait 0.04");
        Assert.True(game.Mainplayer.activeSelf);
        // After the wait both the rewarded flag and AppController.adShowing are cleared, and the
        // revive has already happened.
        Assert.False(VungleScript.rewardedAd || AppController.adShowing);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void X4_VungleUnpaidViews()
    {
        ShowAds ads = VideoStoreOpen();
        // A plain Vungle view pays nothing and leaves neither the simple-ad flag nor an audio
        // pause behind.
        Assert.Equal(0, Paid("click Ads ShowVungle"));
        Assert.False(VungleScript.simpleAd || AudioListener.pause);
        ads.VungleRewarded();
        // The stand-in always completes a view: the SDK's event for one skipped.
        var finished = (Action<string, AdFinishedEventArgs>)typeof(Vungle).GetField("onAdFinishedEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // Sent with default AdFinishedEventArgs; the rewarded flag clears at once and, after the
        // wait, gold is still 0.
        finished(VungleScript.vunglePlacementID, new AdFinishedEventArgs());
        Assert.False(VungleScript.rewardedAd);
        Play("wait 0.04");
        Assert.Equal(0, Saved.GetGold());
    }

    [Fact]
    public void X5_RewardByWatchVideo()
    {
        VideoStoreOpen();
        RGF_InAppStore store = Get<RGF_InAppStore>("VideoStore");
        // Button 0 pays 50 and shows "50" in the gold text; index 9 pays nothing, and the
        // counters' texts still join to seven zeros.
        Assert.Equal(50, Paid("click VideoStore FreeCashBtnClick 0"));
        Assert.Equal("50", store.gold.text);
        Assert.Equal(0, Paid("click VideoStore FreeCashBtnClick 9"));
        Assert.Equal("0000000", string.Concat(store.watchvideoCount.Select(t => t.text)));
    }

    [Fact]
    public void X5_EightRevivesTheTruck()
    {
        GameController game = GameOver();
        // Moved away from the start, so the assertion below shows that the revive puts the truck
        // at (0, 1, 0).
        game.Mainplayer.transform.localPosition = new Vector3(3f, 1f, 40f);
        Play("click GameController ShowRewardedAd");
        Assert.True(game.Mainplayer.activeSelf);
        Assert.False(game.gameoverpanel.activeSelf);
        Assert.Equal(new Vector3(0f, 1f, 0f), game.Mainplayer.transform.localPosition);
    }

    [Fact]
    public void U1_SceneAndURLLoader()
    {
        Level(2, 1);
        Assert.Contains("Opening https://example.com", Log(() => Play("click SceneAndURLLoader LoadURL https://example.com")));
        Play("click RCCCanvas gameplayBtnClick btnPause");
        // Called while paused: timeScale must be back to 1 at once, while the scene change shows
        // only after the short wait.
        Get<SceneAndURLLoader>("SceneAndURLLoader").SceneLoad("RGF_Menu");
        Assert.Equal(1f, Time.timeScale);
        Play("wait 0.04");
        Assert.Equal("RGF_Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void U2_MenuSceneLoader()
    {
        Level(2, 1);
        // Find sees active objects only: with the first copy hidden, no second is left.
        GameObject.Find("MenuUI(Clone)").SetActive(false);
        Assert.Null(GameObject.Find("MenuUI(Clone)"));
    }

    [Fact]
    public void U3_PlaceTargetWithMouse()
    {
        Level(2, 1);
        Spy spy = GameObject.Find("MainCamera").AddComponent<Spy>();
        Transform target = GameObject.Find("Target").transform;
        // Clicking screen point (640, 600) places the target on the ground at y 2 and z about
        // 11.39 and sends SetTarget with that transform to the camera's components.
        Play("mouse 640 600");
        Vector3 placed = target.position;
        Assert.Equal(2f, placed.y, 3);
        Assert.Equal(11.39f, placed.z, 2);
        Assert.Same(target, spy.target);
        // With Ground inactive the same click must neither move the target nor send SetTarget;
        // spy.target is cleared first so a new message would show.
        GameObject.Find("Ground").SetActive(false);
        spy.target = null;
        Play("mouse 640 600");
        Assert.Equal(placed, target.position);
        Assert.Null(spy.target);
    }
}
