/*
 * Drives the game's menu scenes with typed commands and checks the results in scene objects, saved
 * preferences and static state. Each test starts from GameTest's reset. It then either boots from
 * the splash (Menu, Modes, StartWithLinks) or enters gameplay directly with Level, plays "click",
 * "set", "wait" and "touch" lines, and asserts on components found by name. Shown, Items and
 * Toggles turn panel activity, achievement rows and quality checkboxes into values that can be
 * compared. StartWithLinks serves one canned response over a local HTTP listener, so the splash
 * download can be tested with any status code.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A plist with CanshowCustomPopup set to "1" and seven Game/Image pairs whose values carry
    /// their index, so Game3Url is "g3" and Image3Url is "i3". M2 checks these exact strings come
    /// back from PlayerPrefs.
    /// </summary>
    static readonly string Links = "<plist><dict><key>CanshowCustomPopup</key><string>1</string>" + string.Concat(Enumerable.Range(1, 7).Select(i => $"<key>Game{i}Url</key><string>g{i}</string><key>Image{i}Url</key><string>i{i}</string>")) + "\n</dict></plist>";

    /// <summary>
    /// Read fresh on every use, so it reports whichever scene a preceding wait or click has loaded.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Found again on each access, so after a scene load it follows the sound manager of the
    /// current scene rather than a destroyed one.
    /// </summary>
    static AudioSource Sound => UnityEngine.Object.FindObjectOfType<RGF_SoundManager>().btnSoundSource;

    // Plays the commands from silence; true if a button sound played.
    static bool Clicks(params string[] lines)
    {
        // Stopping first means isPlaying afterwards can only come from these lines; a sound left
        // playing by an earlier click would otherwise make a silent command read as true.
        Sound.Stop();
        Play(lines);
        return Sound.isPlaying;
    }

    static string Shown(RGF_MainMenu m)
    {
        // The eight panels are always listed in this fixed order and joined by spaces, so a result
        // such as "Garage CarSelection WeaponPanel" pins down exactly which are active. activeSelf
        // ignores parents, so a panel counts even under an inactive parent.
        return string.Join(" ", new[] { m.firstMenu, m.settingPannel, m.grage, m.carselection, m.weaponPannel, m.watchVideoPannel, m.quitPannel, m.AchievementPannel }.Where(p => p.activeSelf).Select(p => p.name));
    }

    static void Modes()
    {
        // Play opens the garage, and SelectBtn leaves it for the mode panel (G3 checks that step),
        // so every test calling this begins at mode selection.
        Menu();
        Play("click Menu BtnClick btnPlay", "click WeaponPanel SelectBtn");
    }

    static AchievementItem[] Items()
    {
        // Passing true includes inactive rows, and the hierarchy order gives the row order that A1
        // compares and A2 indexes with [0].
        return Get<RGF_MainMenu>("Menu").achievementManager.achivementContainer.GetComponentsInChildren<AchievementItem>(true);
    }

    static bool[] Toggles()
    {
        // The index equals the saved graphic level: a saved level of 1 gives { false, true, false
        // }.
        return Get<RGF_Setting>("Settings").graphicCheckBox.Select(t => t.isOn).ToArray();
    }

    // Starts the game with SPLASH_LINKS_URL on a listener at 127.0.0.1 that answers once.
    static void StartWithLinks(int status)
    {
        // Listening on port 0 makes the OS pick a free port. The listener is stopped again at once
        // so that HttpListener can take that port for the URL.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // Only the first request is answered. The body is always Links whatever the status, so
        // with 500 the test shows that a failed download's body is not saved.
        server.GetContextAsync().ContinueWith(t =>
        {
            HttpListenerResponse r = t.Result.Response;
            r.StatusCode = status;
            r.OutputStream.Write(Encoding.UTF8.GetBytes(Links));
            r.Close();
        });
        // Set before Program.Start so the splash downloads from the local server, and cleared in
        // the finally block so the next test starts without it.
        Environment.SetEnvironmentVariable("SPLASH_LINKS_URL", url + "links");
        try
        {
            Program.Start();
            // 0.1 seconds stays well short of the five-second scene change that M1 measures, so
            // the assertions run while the splash is still active.
            Play("wait 0.1");
        }
        finally
        {
            Environment.SetEnvironmentVariable("SPLASH_LINKS_URL", null);
            // Closing also releases the port and any request still pending.
            server.Close();
        }
    }

    [Fact]
    public void M1_SplashLoadsSceneOneAfterFiveSeconds()
    {
        Program.Start();
        // 4.9 and then 0.2 more, 5.1 seconds in all, bracket the five-second switch from build
        // index 0 to 1.
        Play("wait 4.9");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play("wait 0.2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void M2_SplashSavesTheDownloadedLinks()
    {
        StartWithLinks(200);
        Assert.Equal("1", PlayerPrefs.GetString("CanshowCustomPopup"));
        for (int i = 1; i <= 7; i++)
        {
            Assert.Equal("g" + i, PlayerPrefs.GetString("Game" + i + "Url"));
            Assert.Equal("i" + i, PlayerPrefs.GetString("Image" + i + "Url"));
        }
    }

    [Fact]
    public void M2_FailedDownloadKeepsSavedLinks()
    {
        // The old value is written first so the test can tell a kept link from one that was
        // overwritten.
        PlayerPrefs.SetString("Game1Url", "old");
        StartWithLinks(500);
        Assert.Equal("old", PlayerPrefs.GetString("Game1Url"));
        // GetString returns its default for a key that was never written, so this shows the failed
        // response saved nothing.
        Assert.Equal("", PlayerPrefs.GetString("CanshowCustomPopup"));
    }

    [Fact]
    public void M3_MenuOpensWithSavedVolume()
    {
        // Saved before the menu opens, so the slider and the listener volume can only have taken
        // 0.4 from saved data.
        Saved.SetVolum(0.4f);
        Menu();
        RGF_MainMenu m = Get<RGF_MainMenu>("Menu");
        Assert.Equal(0.4f, m.soundSlider.value);
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.False(m.transform.Find("RateUs").gameObject.activeSelf);
        Assert.False(m.transform.Find("RemoveAds").gameObject.activeSelf);
        Assert.Equal(Vector3.zero, m.transform.Find("MainMenu/more").localScale);
        Assert.Equal("MainMenu", Shown(m));
    }

    [Fact]
    public void M3_NextLevelOpensTheGarageOnce()
    {
        Level(2, 1);
        // Returning with btnNextLevel opens the garage path, and isNextLevelCome is cleared
        // afterwards. The second return through btnBackToMenu therefore lands on the plain main
        // menu.
        Play("click RCCCanvas gameplayBtnClick btnNextLevel");
        Assert.Equal("Garage CarSelection WeaponPanel", Shown(Get<RGF_MainMenu>("Menu")));
        Assert.False(RGF_GlobalConstant.isNextLevelCome);
        Play("click WeaponPanel SelectBtn", "click ModePanel modeselect 1", "click RCCCanvas gameplayBtnClick btnBackToMenu");
        Assert.Equal("MainMenu", Shown(Get<RGF_MainMenu>("Menu")));
    }

    [Fact]
    public void M4_MenuButtonsSwitchPanels()
    {
        Menu();
        RGF_MainMenu m = Get<RGF_MainMenu>("Menu");
        Assert.True(Clicks("click Menu BtnClick btnSetting"));
        Assert.Equal("Settings", Shown(m));
        Assert.True(Clicks("click Menu BtnClick btnBackMenu"));
        Assert.Equal("MainMenu", Shown(m));
        Assert.True(Clicks("click Menu BtnClick btnPlay"));
        Assert.Equal("Garage CarSelection WeaponPanel", Shown(m));
        Assert.False(m.camer.GetComponent<Camera>().enabled);
        Play("click Menu BtnClick btnBackMenu");
        // The quit panel is opened directly, not through a button, so btnNo can be checked closing
        // it.
        m.quitPannel.SetActive(true);
        Assert.True(Clicks("click Menu BtnClick btnNo"));
        Assert.Equal("MainMenu", Shown(m));
        Assert.True(Clicks("click Menu BtnClick btnAchievement"));
        Assert.Equal("Achievements", Shown(m));
        Assert.True(Clicks("click Menu BtnClick btnAchievementBack"));
        Assert.Equal("MainMenu", Shown(m));
        Assert.True(Clicks("click Menu BtnClick btnFreeCoins"));
        Assert.Equal("VideoStore", Shown(m));
        // GameObject.Find only sees active objects, so null means no active object named
        // FreeCoins.
        Assert.Null(GameObject.Find("FreeCoins"));
        Assert.Equal(Vector3.zero, m.watchVideoPannel.transform.Find("Gold/Viewport/Content/Item1").localScale);
    }

    [Fact]
    public void M4_UnknownButtonChangesNothing()
    {
        Menu();
        // An unmatched button name plays no sound and leaves the main menu as the only panel
        // shown.
        Assert.False(Clicks("click Menu BtnClick btnNothing"));
        Assert.Equal("MainMenu", Shown(Get<RGF_MainMenu>("Menu")));
    }

    [Fact]
    public void M5_SliderSetsVolumeAndBackMenuSavesIt()
    {
        Menu();
        // The slider changes the live volume at once, but the saved value stays at 1 until
        // btnBackMenu leaves settings and writes 0.3.
        Play("click Menu BtnClick btnSetting", "set SoundSlider 0.3");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(1f, Saved.GetVolum());
        Play("click Menu BtnClick btnBackMenu");
        Assert.Equal(0.3f, Saved.GetVolum());
    }

    [Fact]
    public void M6_QuitExitsThroughTheAndroidBridge()
    {
        Menu();
        Assert.True(Clicks("click Menu BtnClick btnQuit"));
        // The quit request is recorded by the engine host's flag, which is checked here.
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void M7_PaidRemoveAdsRemovesAds()
    {
        // The payment delegate approves only remove_ads. ShowBanner loads the banner first so the
        // purchase can be seen unloading it, and the wait lets the purchase complete.
        UnityPurchasing.payment = p => p.definition.id == "remove_ads";
        Menu();
        ShowBanner();
        Play("click Menu BtnClick btnRemoveAds", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(AdMob.bannerLoaded);
        Assert.False(Get<RGF_MainMenu>("Menu").removeadbtn.activeSelf);
    }

    [Fact]
    public void M7_UnpaidRemoveAdsGrantsNothing()
    {
        string asked = null;
        // Declines every request but records the product id, so the test can prove remove_ads was
        // requested even though nothing is granted.
        UnityPurchasing.payment = p =>
        {
            asked = p.definition.id;
            return false;
        };
        Menu();
        ShowBanner();
        Play("click Menu BtnClick btnRemoveAds", "wait 0.1");
        // No button calls the grant itself.
        Assert.Contains("No button calls Data.RemoveAdsPurchased", Log(() => Play("click Data RemoveAdsPurchased")));
        Assert.Equal("remove_ads", asked);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(AdMob.bannerLoaded);
        Assert.True(Get<RGF_MainMenu>("Menu").removeadbtn.activeSelf);
    }

    [Fact]
    public void L1_ModeSelectionOpensLevelsOrLoadsEndless()
    {
        Modes();
        ModeSelection modes = Get<ModeSelection>("ModePanel");
        // Modes 2 and 3 open their level panels and keep the mode panel hidden. Mode 1 has no
        // level panel and loads gameplay straight away.
        Play("click ModePanel modeselect 2");
        Assert.True(modes.levelselectionpanel.activeSelf);
        Assert.False(modes.modepanel.activeSelf);
        Play("click LevelPanel2 BtnBack", "click ModePanel modeselect 3");
        Assert.True(modes.levelselectionpanel1.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ModeSelection"));
        Play("click LevelPanel3 BtnBack", "click ModePanel close");
        Assert.Equal("Garage CarSelection WeaponPanel", Shown(Get<RGF_MainMenu>("Menu")));
        Play("click WeaponPanel SelectBtn", "click ModePanel modeselect 1");
        Assert.Equal("RGF_GamePlay", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("ModeSelection"));
    }

    [Fact]
    public void L2_LevelSelectionUnlocksSavedLevelsAndLoads()
    {
        // The unlock count for mode 2's panel is stored under UnlockMode1, one below the mode
        // number (L2_CompletedModeUnlocksAllLevels uses UnlockMode2 for mode 3). A value of 3
        // enables the first three buttons.
        PlayerPrefs.SetInt("UnlockMode1", 3);
        Modes();
        Play("click ModePanel modeselect 2");
        RGF_LevelSelectionController panel = Get<RGF_LevelSelectionController>("LevelPanel2");
        Assert.Equal(new[] { true, true, true, false }, panel.levelButtons.Take(4).Select(b => b.interactable));
        Assert.Equal(7, panel.locksImg.Count(l => l.activeSelf));
        Play("click LevelPanel2 BtnBack");
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(panel.weaponMenu.activeSelf);
        // A level click stores the level and shows the loading screen. The scene stays RGF_Menu
        // until the 0.6-second wait lets gameplay load.
        Play("click ModePanel modeselect 2", "click LevelPanel2 levelBtnClick 1");
        Assert.Equal(1, RGF_GlobalConstant.selectedlevel);
        Assert.True(panel.loadingScreen.activeSelf);
        Assert.Equal("RGF_Menu", Scene);
        Play("wait 0.6");
        Assert.Equal("RGF_GamePlay", Scene);
        // A replayed lower level keeps the higher unlock.
        Play("touch Truck0 Level1", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockMode1"));
    }

    [Fact]
    public void L2_CompletedModeUnlocksAllLevels()
    {
        PlayerPrefs.SetInt("UnlockMode2", 2);
        // The completion flag for mode 3 overrides its saved count of 2, unlocking every button
        // and hiding every lock.
        PlayerPrefs.SetInt("ModeSelection3complete", 1);
        Modes();
        Play("click ModePanel modeselect 3");
        RGF_LevelSelectionController panel = Get<RGF_LevelSelectionController>("LevelPanel3");
        Assert.All(panel.levelButtons, b => Assert.True(b.interactable));
        Assert.All(panel.locksImg, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void L3_MissionObjectiveShowsTargetsAndLoads()
    {
        Modes();
        // Mode 2 first shows a mission panel; its back button deactivates it and leaves the level
        // panel active.
        Play("click ModePanel modeselect 2", "click MissionPanel2 BtnBack");
        Assert.Null(GameObject.Find("MissionPanel2"));
        Assert.NotNull(GameObject.Find("LevelPanel2"));
        Play("click LevelPanel2 BtnBack", "click ModePanel modeselect 3", "click LevelPanel3 levelBtnClick 7");
        RGF_MissionObjective mission = Get<RGF_MissionObjective>("MissionPanel3");
        // Level 7 of mode 3 shows these exact target texts. BtnGO then plays a button sound and
        // loads gameplay.
        Assert.Equal("12", mission.missionText.text);
        Assert.Equal("2", mission.PlantBombText.text);
        Assert.True(Clicks("click MissionPanel3 BtnGO"));
        Assert.Equal("RGF_GamePlay", Scene);
    }

    [Fact]
    public void T1_QualityButtonsSaveAndApply()
    {
        Saved.SetGraphicLevel(1);
        Menu();
        Play("click Menu BtnClick btnSetting");
        Assert.Equal(new[] { false, true, false }, Toggles());
        // High, Low, Medium means each click differs from the previous level, so each save and
        // apply is seen to change something.
        foreach ((string name, int level) in new[] { ("High", 2), ("Low", 0), ("Medium", 1) })
        {
            Assert.True(Clicks("click Settings " + name + "Quailty"));
            Assert.Equal(level, Saved.GetGraphicLevel());
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void T1_SavedLevelOutOfRangeLeavesToggles()
    {
        // A saved level of 7 matches no checkbox, so all stay off. The menu also leaves the
        // engine's quality at the 1 set here.
        Saved.SetGraphicLevel(7);
        QualitySettings.SetQualityLevel(1);
        Menu();
        Play("click Menu BtnClick btnSetting");
        Assert.Equal(new[] { false, false, false }, Toggles());
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void T2_LanguageChoicesSaveAndApply()
    {
        Menu();
        Play("click Menu BtnClick btnSetting");
        string[] names = { "English", "Chinese", "Japanese", "Korean", "Spanish", "French" };
        // Counting down from 5 makes every step a real change and ends on English. names maps each
        // index to the language it selects.
        for (int i = 5; i >= 0; i--)
        {
            Play("click Settings setlangauge " + i);
            Assert.Equal(i, PlayerPrefs.GetInt("Language"));
            Assert.Equal(names[i], LocalizationManager.CurrentLanguage);
        }
        // Setting the dropdown to 4 saves 4 and switches to Spanish, seen in the translated
        // "Loading". The SetLanguage button then applies its own configured language.
        Play("set LanguageDropdown 4");
        Assert.Equal(4, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Cargando", ScriptLocalization.Get("Loading"));
        Play("click SetLanguage OnClick");
        Assert.Equal("Jouer", ScriptLocalization.Get("Play"));
    }

    [Fact]
    public void T2_UnknownLanguageIsIgnored()
    {
        Menu();
        Play("click Menu BtnClick btnSetting", "click Settings setlangauge 2");
        // Index 9 is out of range: it plays no button sound, and the saved Japanese choice (index
        // 2) survives.
        Assert.False(Clicks("click Settings setlangauge 9"));
        // German is not among the supported languages, so applying it keeps both the saved index
        // and the current language.
        Get<SetLanguage>("SetLanguage")._Language = "German";
        Play("click SetLanguage OnClick");
        Assert.Equal(2, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Japanese", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void A1_AchievementsListProgressAndCountUnclaimed()
    {
        // Progress of 7 against a target of 5 is shown as 5/5. That row is complete and unclaimed,
        // while Finish 3 Levels is already claimed, so the badge counts 1.
        Saved.SetAchievementProgressData("Kill 5 Enemy", 7);
        Saved.SetAchievementProgressData("Finish 3 Levels", 3);
        Saved.SetAchievemenClaim("isFinish 3 Levels", true);
        Menu();
        RGF_MainMenu m = Get<RGF_MainMenu>("Menu");
        Play("click Menu BtnClick btnAchievement");
        string[] rows = Items().Select(a => $"{a.name.text} {a.curentProgress.text}/{a.target.text} {a.rewardText.text}" + (a.claimBtn.activeSelf ? " claim" : a.claimedImage.activeSelf ? " claimed" : "")).ToArray();
        Assert.Equal(new[] { "Kill 5 Enemy 5/5 100 claim", "Finish 3 Levels 3/3 200 claimed", "Buy a Truck 0/1 150" }, rows);
        Assert.Equal("1", m.notificationCircleText.text);
        Assert.True(m.notificationCircle.activeSelf);
        Play("click Achievements Close");
        Assert.False(m.AchievementPannel.activeSelf);
    }

    [Fact]
    public void A2_ClaimPaysOnceAndLowersTheCount()
    {
        // With a 100 reward the gold goes 50 + 100 = 150. The claim is then recorded, the button
        // gives way to the claimed image, and the badge count falls to 0.
        Saved.SetAchievementProgressData("Kill 5 Enemy", 5);
        Saved.SetGold(50);
        Menu();
        Play("click Menu BtnClick btnAchievement", "click AchievementItem(Clone) ClaimBtn", "click Menu BtnClick btnAchievementBack");
        AchievementItem item = Items()[0];
        Assert.Equal(150, Saved.GetGold());
        Assert.True(Saved.GetAchievemenClaim("isKill 5 Enemy"));
        Assert.False(item.claimBtn.activeSelf);
        Assert.True(item.claimedImage.activeSelf);
        Assert.Equal(0, RGF_GlobalConstant.notificationCount);
        Assert.False(Get<RGF_MainMenu>("Menu").notificationCircle.activeSelf);
    }

    [Fact]
    public void A3_UpdaterAndLevelUpAddProgress()
    {
        Saved.SetAchievementProgressData("Buy a Truck", 0.5f);
        Menu();
        // Kill 5 Enemy starts unset and reads 2 after two LevelUp clicks. Buy a Truck goes 0.5 + 1
        // = 1.5, which shows Add adds to progress rather than setting it.
        Play("click Menu BtnClick btnAchievement", "click Achievements LevelUp", "click Achievements LevelUp");
        AchievementUpdater.Instance.Add("Buy a Truck", 1);
        Assert.Equal(2f, Saved.GetAchievementProgressData("Kill 5 Enemy"));
        Assert.Equal(1.5f, Saved.GetAchievementProgressData("Buy a Truck"));
    }
}
