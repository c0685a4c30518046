/*
 * Drives the gameplay scenes through scripted commands and checks their rules: level setup per
 * mode, timer and time-out, pause, scene changes, winning with gold and stars, game over with
 * wreck and video revive, the continue countdown, checkpoints and resets, endless road growth, the
 * random truck swap, wheel spin, control and camera switching, and level reset. Level(mode, level,
 * truck) loads a level, with mode 1 level 0 as the endless road. Play runs wait, touch, click, set
 * and tap steps in order. Game and Canvas look up the live objects on each use, since restarts
 * create new ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GamePlayTests : GameTest
{
    static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    /// <summary>
    /// Looked up on every access: after a restart the canvas is a new object, as D3 checks with
    /// NotSame, so a kept reference would be stale.
    /// </summary>
    static RGF_GamePlay Canvas
    {
        get { return Get<RGF_GamePlay>("RCCCanvas"); }
    }

    /// <summary>
    /// Tolerance of 0.01 in length, for positions that come from rotation math where float rounding
    /// rules out exact equality; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    }

    /// <summary>
    /// A quarter turn about y; reset and revive tests expect it back after tipping the truck 90
    /// degrees about z.
    /// </summary>
    static readonly Quaternion Turned = Quaternion.Euler(0f, 90f, 0f);

    // The endless level with the chosen truck placed turned, as a level may place it.
    static Transform TurnedTruck(int truck)
    {
        Level(1, 0, truck);
        // Registers scene 2 with a builder that runs the normal gameplay build and then turns the
        // chosen truck, so the turned pose is already in place when the scene loads.
        EngineHost.RegisterScene(2, "RGF_GamePlay", () =>
        {
            Scenes.BuildGamePlay();
            Object.FindObjectOfType<GameController>().Player[truck].transform.localRotation = Turned;
        });
        SceneManager.LoadScene(2);
        Play("wait 0.1");
        return GameObject.Find("Truck" + truck).transform;
    }

    /// <summary>
    /// Drives level 1 of mode 2 for the given seconds before touching its finish, then counts stars
    /// shown 3 s later; 80.4 s gives 2 and 81.4 s gives 1.
    /// </summary>
    static int Stars(string drive)
    {
        Level(2, 1);
        Play("wait " + drive, "touch Truck0 Level1", "wait 3");
        return Canvas.starts.Count(s => s.activeSelf);
    }

    [Fact]
    public void D1_LevelStartSetsBudgetLevelSkyAndTruck()
    {
        Level(2, 10, 3);
        Assert.Equal(100f, Game.totaltime);
        Assert.NotNull(GameObject.Find("TruckLevel10"));
        Assert.Equal("Sky3", RenderSettings.skybox.name);
        Assert.NotNull(GameObject.Find("Truck3"));
        Assert.Null(GameObject.Find("Truck0"));
        Assert.NotNull(GameObject.Find("btnReset"));
        // The stored start position equals the placed truck's local position.
        Assert.Equal(GameObject.Find("Truck3").transform.localPosition, Game.position);
    }

    [Fact]
    public void D1_EndlessCountsUpVerticalHidesResetBadTruckNone()
    {
        // Endless mode starts the clock at 1 and counts up: after 60 s more the text reads 01:01.
        Level(1, 0);
        Assert.Equal(1f, Game.totaltime);
        Assert.NotNull(GameObject.Find("EndlessLevel"));
        Assert.Equal("Sky0", RenderSettings.skybox.name);
        Play("wait 60");
        Assert.Equal("01:01", Get<UnityEngine.UI.Text>("TimerText").text);

        // Truck index 10 names no Truck object, so none of Truck0 to Truck9 is placed; vertical
        // mode also has no reset button.
        Level(3, 5, 10);
        Assert.Equal(80f, Game.totaltime);
        Assert.NotNull(GameObject.Find("VerticalLevel5"));
        Assert.Equal("Sky4", RenderSettings.skybox.name);
        Assert.Null(GameObject.Find("btnReset"));
        Assert.True(Enumerable.Range(0, 10).All(i => GameObject.Find("Truck" + i) == null));
    }

    [Fact]
    public void D2_TimerCountsDownWarnsOnceAndTimesOut()
    {
        // Starts at 00:29; the waits add up to a warning between 14.5 and 15 s, no game over at 16
        // s and game over by 30 s.
        Level(3, 10);
        var text = Get<UnityEngine.UI.Text>("TimerText");
        var sound = text.GetComponent<AudioSource>();
        Assert.Equal("00:29", text.text);
        Play("wait 14.5");
        Assert.False(sound.isPlaying);
        Assert.NotEqual(Color.red, text.color);
        Play("wait 0.5");
        Assert.True(sound.isPlaying);
        Assert.Equal(Color.red, text.color);
        Assert.True(text.GetComponent<Animator>().enabled);
        // Stopped by hand, the sound stays off a second later, so the warning plays once and is
        // not restarted on later frames.
        sound.Stop();
        Play("wait 1");
        Assert.False(sound.isPlaying);
        Assert.False(Canvas.gameoOver_P.activeSelf);
        Play("wait 14");
        Assert.True(Canvas.gameoOver_P.activeSelf);
        Assert.True(Canvas.timeovertext.activeSelf);
        Assert.True(Game.gameover);
        Assert.False(text.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void D2_NoTimeOverAfterWin()
    {
        Level(3, 10);
        // Finishing at 20 s and waiting past the 30 s mark must leave the success panel up and no
        // time-over state.
        Play("wait 20", "touch Truck0 Level10", "wait 15");
        Assert.True(Canvas.gameSuccess_P.activeSelf);
        Assert.False(Canvas.gameoOver_P.activeSelf);
        Assert.False(Canvas.timeovertext.activeSelf);
        Assert.False(Game.gameover);
    }

    [Fact]
    public void D3_PauseFreezesTimeAndResumeRestores()
    {
        // Pause forces volume to 0; resume must restore this saved 0.4.
        Saved.SetVolum(0.4f);
        Level(2, 1);
        Play("click RCCCanvas gameplayBtnClick btnPause");
        // Read right after pausing: with timeScale 0 the 2 s wait must not change it, and it must
        // drop once resumed.
        float left = Game.timer;
        Play("wait 2");
        Assert.True(Canvas.pause_P.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        // Zero scale hides the gas pedal while paused; resume brings it back to scale one.
        Assert.Equal(Vector3.zero, Get<Transform>("Gas").localScale);
        Assert.Equal(left, Game.timer);
        Play("click RCCCanvas gameplayBtnClick btnResume");
        Assert.False(Canvas.pause_P.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(Vector3.one, Get<Transform>("Gas").localScale);
        Assert.True(Game.timer < left);
    }

    [Fact]
    public void D3_RestartMenuAndNextLevelLoadScenes()
    {
        Level(2, 1);
        var first = Canvas;
        // Each button loads a scene: restart reloads RGF_GamePlay and back-to-menu loads RGF_Menu.
        Play("click RCCCanvas gameplayBtnClick btnRestart");
        Assert.Equal("RGF_GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotSame(first, Canvas);
        Play("click RCCCanvas gameplayBtnClick btnBackToMenu");
        Assert.Equal("RGF_Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void D4_WinUnlocksNextLevelPaysGoldAndShowsStars()
    {
        Level(2, 1);
        // The win shows its camera and removes the finish trigger at once, but the success panel
        // only appears by 0.5 s; stars are all up 2.1 s later.
        Play("touch Truck0 Level1");
        Assert.NotNull(GameObject.Find("WinCamera1"));
        Assert.Null(GameObject.Find("Level1"));
        Assert.False(Canvas.gameSuccess_P.activeSelf);
        Play("wait 0.5");
        Assert.True(Canvas.gameSuccess_P.activeSelf);
        // Winning level 1 of mode 2 sets UnlockMode1 to 2, one past the level won.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockMode1"));
        Assert.Equal(200, Saved.GetGold());
        Assert.Equal(Vector3.zero, Get<Transform>("Gas").localScale);
        Play("wait 2.1");
        Assert.True(Canvas.starts.All(s => s.activeSelf));
    }

    [Fact]
    public void D4_LastLevelStarsByTimeAndNoWinAfterGameOver()
    {
        Level(3, 10);
        // Level 10 is the last in mode 3: the mode is marked complete, UnlockMode2 stays 0 and the
        // next button stays hidden.
        Play("touch Truck0 Level10", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("ModeSelection3complete"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockMode2"));
        Assert.False(Canvas.next.activeSelf);

        // Stars fall with drive time, so a star boundary for level 1 of mode 2 lies between 80.4
        // and 81.4 s.
        Assert.Equal(2, Stars("80.4"));
        Assert.Equal(1, Stars("81.4"));

        Level(3, 10);
        int gold = Saved.GetGold();
        // At 31 s the level has already timed out, so touching the finish shows no success and
        // pays no gold.
        Play("wait 31", "touch Truck0 Level10", "wait 1");
        Assert.False(Canvas.gameSuccess_P.activeSelf);
        Assert.Equal(gold, Saved.GetGold());
    }

    [Fact]
    public void D5_GameOverSwapsWreckShowsPanelAndFreezes()
    {
        Level(2, 1);
        var truck = GameObject.Find("Truck0");
        // Moved away from the start, so the wreck's matching position shows it is placed where the
        // truck crashed.
        truck.transform.localPosition = new Vector3(2f, 1f, 30f);
        Play("touch Truck0 GameoverZone");
        Assert.False(truck.activeSelf);
        Assert.Equal("Wreck0(Clone)", Game.newplayer.name);
        Assert.True(Game.newplayer.activeInHierarchy);
        Assert.Equal(truck.transform.position, Game.newplayer.transform.position);
        // Half a second on, the panel plays its sound, offers no video outside endless mode and
        // the chase camera is off; the Rigidbody turns kinematic only by 1 s.
        Play("wait 0.5");
        Assert.True(Canvas.gameoOver_P.activeSelf);
        Assert.True(Canvas.gameoOver_P.GetComponent<AudioSource>().isPlaying);
        Assert.False(Canvas.watchvideoad.activeSelf);
        Assert.False(Get<RCC_Camera>("RCCCamera").enabled);
        Assert.False(truck.GetComponent<Rigidbody>().isKinematic);
        Play("wait 0.5");
        Assert.True(truck.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void D5_EndlessOffersVideoAndSecondCrashDoesNothing()
    {
        Level(1, 0);
        var truck = GameObject.Find("Truck0");
        Play("touch Truck0 GameoverZone");
        var wreck = Game.newplayer;
        // A second trigger contact sent by hand must not make another wreck: Game.newplayer stays
        // the same object.
        truck.SendMessage("OnTriggerEnter", Get<Collider>("GameoverZone"));
        Play("wait 0.6");
        Assert.Same(wreck, Game.newplayer);
        Assert.True(Canvas.watchvideoad.activeSelf);
    }

    [Fact]
    public void D6_VideoRevivesTruckAtStoredPose()
    {
        var truck = TurnedTruck(0).gameObject;
        // Tipped and moved away from any start, yet the revive gives (0, 1, 0) and Turned, so the
        // revive pose is the stored one, not the crash pose.
        truck.transform.localPosition = new Vector3(3f, 2f, 80f);
        truck.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        // 1.1 s lets the game-over panel and the kinematic switch happen before the video button
        // is pressed.
        Play("touch Truck0 GameoverZone", "wait 1.1", "click GameController watchvideoad");
        Assert.Equal(8, RGF_GlobalConstant.watchVideo);
        Assert.True(truck.activeSelf);
        Assert.False(Game.newplayer.activeSelf);
        Assert.Equal(new Vector3(0f, 1f, 0f), truck.transform.localPosition);
        Assert.Equal(Turned, truck.transform.localRotation);
        Assert.False(Game.gameover);
        Assert.False(Canvas.gameoOver_P.activeSelf);
        Assert.Equal(Vector3.one, Get<Transform>("Gas").localScale);
        Assert.True(Get<RCC_Camera>("RCCCamera").enabled);
        Assert.False(truck.GetComponent<Rigidbody>().isKinematic);
        // After the revive the endless timer runs again and counts up.
        float time = Game.timer;
        Play("wait 1");
        Assert.True(Game.timer > time);
    }

    [Fact]
    public void D7_ContinueCountdownEndsInGameOver()
    {
        Level(1, 0);
        // btnGameOver opens the continue offer; 2 s in the countdown reads 3, and by 5.1 s the
        // offer is gone and game over is shown.
        Play("click RCCCanvas gameplayBtnClick btnGameOver");
        Assert.True(Canvas.watchVideoToContinue.activeSelf);
        Play("wait 2");
        Assert.Equal("3", Canvas.countDownTimeText.text);
        Assert.False(Canvas.gameoOver_P.activeSelf);
        Play("wait 3.1");
        Assert.True(Canvas.gameoOver_P.activeSelf);
        Assert.False(Canvas.watchVideoToContinue.activeSelf);
    }

    [Fact]
    public void D7_RecoverHealthCancelsCountdown()
    {
        Level(1, 0);
        // IsRecoverHealth during the countdown cancels it: 6 s later neither the offer nor game
        // over is shown.
        Play("click RCCCanvas gameplayBtnClick btnGameOver", "wait 2", "click RCCCanvas IsRecoverHealth", "wait 6");
        Assert.False(Canvas.watchVideoToContinue.activeSelf);
        Assert.False(Canvas.gameoOver_P.activeSelf);
    }

    [Fact]
    public void D8_CheckpointKeepsRaisedPoseAndResetReturnsThere()
    {
        Level(2, 1);
        var truck = GameObject.Find("Truck0").transform;
        var sound = Get<AudioSource>("TruckLevelCheckpointSound");
        // The checkpoint's Turned rotation becomes the stored rotation; the stored position has y
        // 2.75, as the endless checkpoint also gives when placed at y 2.
        GameObject.Find("Checkpoint1").transform.localRotation = Turned;
        Play("touch Checkpoint1 Truck0");
        Assert.Equal(new Vector3(0f, 2.75f, 50f), Game.position);
        Assert.Equal(1, Game.checkpoint);
        Assert.True(sound.isPlaying);
        Assert.Null(GameObject.Find("Checkpoint1"));
        Assert.NotNull(GameObject.Find("Checkpoint2"));
        // Moved and tipped so that reset must restore the checkpoint pose, not the current one.
        truck.localPosition = new Vector3(9f, 0f, 70f);
        truck.localRotation = Quaternion.Euler(0f, 0f, 90f);
        Play("click GameController reset");
        Assert.Equal(new Vector3(0f, 2.75f, 50f), truck.localPosition);
        Assert.Equal(Turned, truck.localRotation);
    }

    [Fact]
    public void D8_ResetToStartThenEndlessCheckpoint()
    {
        var truck = TurnedTruck(3);
        truck.localPosition = new Vector3(9f, 0f, 70f);
        truck.localRotation = Quaternion.Euler(0f, 0f, 90f);
        // Before any checkpoint, reset returns truck 3 to (0, 1, 15) with the Turned rotation from
        // scene setup.
        Play("click GameController reset");
        Assert.Equal(new Vector3(0f, 1f, 15f), truck.localPosition);
        Assert.Equal(Turned, truck.localRotation);
        // Moved to z 300 at y 2 and turned 180 degrees before the touch, so the reset result (0,
        // 2.75, 300) shows the pose is taken from the checkpoint at touch time, with y set to
        // 2.75.
        GameObject.Find("EndlessCheckpoint").transform.localPosition = new Vector3(0f, 2f, 300f);
        GameObject.Find("EndlessCheckpoint").transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        Play("touch EndlessCheckpoint Truck3", "click GameController reset");
        Assert.Equal(new Vector3(0f, 2.75f, 300f), truck.localPosition);
        Assert.Equal(Quaternion.Euler(0f, 180f, 0f), truck.localRotation);
        Assert.True(Get<AudioSource>("EndlessCheckpointSound").isPlaying);
        Assert.Null(GameObject.Find("EndlessCheckpoint"));
    }

    [Fact]
    public void D9_EndlessRoadAddsSegmentAtMostOnceIn5s()
    {
        Level(1, 0);
        // The first marker spawns a segment near z 100 and is retired by untagging it and
        // disabling its collider.
        Play("touch EndlessPath CreateMarker1");
        Near(new Vector3(0f, 0f, 100f), GameObject.Find("RoadSegment(Clone)").transform.position);
        Assert.Equal("Untagged", GameObject.Find("CreateMarker1").tag);
        Assert.False(Get<BoxCollider>("CreateMarker1").enabled);
        // 4 s after the first spawn the second marker is ignored and keeps its create tag; at 5 s
        // it is used, so spawns are at least 5 s apart.
        Play("wait 4", "touch EndlessPath CreateMarker2");
        Assert.Equal("create", GameObject.Find("CreateMarker2").tag);
        Play("wait 1", "touch EndlessPath CreateMarker2");
        Assert.Equal("Untagged", GameObject.Find("CreateMarker2").tag);
    }

    [Fact]
    public void D10_RandomTruckSwapsInAtSameSpeedWithGas()
    {
        Level(1, 0);
        var truck = GameObject.Find("Truck0");
        // Speed 20 is set so the swapped-in truck can be checked to carry it over.
        truck.GetComponent<RCC_CarControllerV3>().speed = 20f;
        var swap = truck.GetComponent<newcar>();
        var gas = Get<RCC_UIController>("Gas");
        // The random pick may be the same truck; otherwise the old one is shrunk to zero scale,
        // and the OR assertion allows for both.
        Play("touch Truck0 RandomCar");
        Assert.NotNull(GameObject.Find("RandomCarEffect"));
        Assert.Null(GameObject.Find("RandomCarBlocker"));
        Assert.True(swap.camer.activeSelf);
        Assert.True(swap.mainplayer.activeSelf);
        Assert.Equal(Vector3.one, swap.mainplayer.transform.localScale);
        Assert.Equal(new Vector3(1.5f, 1.3f, 0f), swap.mainplayer.transform.localPosition);
        Assert.Equal(20f, swap.mainplayer.GetComponent<RCC_CarControllerV3>().speed);
        Assert.True(swap.mainplayer == truck || truck.transform.localScale.Equals(Vector3.zero));
        // Gas is pressed automatically by 2.3 s and released by 2.6 s, when the swap camera also
        // switches off.
        Play("wait 2.3");
        Assert.True(gas.pressing);
        Play("wait 0.3");
        Assert.False(gas.pressing);
        Assert.False(swap.camer.activeSelf);
    }

    [Fact]
    public void D11_WheelsTurnWithSpeedAndPedal()
    {
        Level(2, 1);
        var wheel = GameObject.Find("Wheel0").transform;
        // At speed 0.5 with full gas the wheel stays unturned; at speed 2 its quaternion x grows.
        Play("set Truck0 0.5", "set Gas 1");
        Assert.Equal(Quaternion.identity, wheel.localRotation);
        Play("set Truck0 2");
        float x = wheel.localRotation.x;
        Assert.True(x > 0f);
        // Releasing gas still advances the wheel, so x grows, while braking turns it back and x
        // shrinks.
        Play("set Gas 0");
        Assert.True(wheel.localRotation.x > x);
        x = wheel.localRotation.x;
        Play("set Brake 1");
        Assert.True(wheel.localRotation.x < x);

        // With truck 6 the same input turns Wheel0 but leaves Wheel2 still, so only some of its
        // wheels turn.
        Level(2, 1, 6);
        Play("set Truck6 0.5", "set Gas 1");
        Assert.True(GameObject.Find("Wheel0").transform.localRotation.x > 0f);
        Assert.Equal(Quaternion.identity, GameObject.Find("Wheel2").transform.localRotation);
    }

    [Fact]
    public void D12_ControlSwitchCyclesModesAndSprite()
    {
        Level(2, 1);
        Assert.Equal(RCC_Settings.MobileController.TouchScreen, RCC_Settings.Instance.mobileController);
        var image = Get<UnityEngine.UI.Image>("ControlSwitch");
        // Each Switch click moves TouchScreen to SteeringWheel, then Gyro, then back to
        // TouchScreen, and shows the sprite of the same name.
        Play("click ControlSwitch Switch");
        Assert.Equal(RCC_Settings.MobileController.SteeringWheel, RCC_Settings.Instance.mobileController);
        Assert.Equal("SteeringWheel", image.sprite.name);
        Play("click ControlSwitch Switch");
        Assert.Equal(RCC_Settings.MobileController.Gyro, RCC_Settings.Instance.mobileController);
        Assert.Equal("Gyro", image.sprite.name);
        Play("click ControlSwitch Switch");
        Assert.Equal(RCC_Settings.MobileController.TouchScreen, RCC_Settings.Instance.mobileController);
        Assert.Equal("TouchScreen", image.sprite.name);
    }

    [Fact]
    public void D13_CamerasSwitchAndMenuCameraOrbits()
    {
        Level(2, 1);
        var name = Get<UnityEngine.UI.Text>("CameraName");
        Assert.Equal("RCCCamera", name.text);
        // Each NextCamera keeps only the current camera active; three clicks bring RCCCamera back.
        Play("click CameraSwitch NextCamera");
        Assert.Equal("FrontCamera", name.text);
        Assert.NotNull(GameObject.Find("FrontCamera"));
        Assert.Null(GameObject.Find("RCCCamera"));
        Assert.Null(GameObject.Find("TopCamera"));
        Play("click CameraSwitch NextCamera", "click CameraSwitch NextCamera");
        Assert.Equal("RCCCamera", name.text);
        Assert.NotNull(GameObject.Find("RCCCamera"));
        Assert.Null(GameObject.Find("FrontCamera"));

        Menu();
        var camera = GameObject.Find("MenuCamera").transform;
        Vector3 start = camera.position;
        Play("wait 1");
        // The menu camera orbits the y axis at 10 degrees per second: after 1 s its position is
        // the start turned 10 degrees about up, within 0.01.
        Near(Quaternion.AngleAxis(10f, Vector3.up) * start, camera.position);
    }

    [Fact]
    public void D14_LevelResetReloadsTheScene()
    {
        Level(2, 1);
        var first = Canvas;
        // Reset after a checkpoint reloads the scene, so the checkpoint object is back and the
        // count is 0 again.
        Play("touch Checkpoint1 Truck0", "tap LevelReset", "wait 0.1");
        Assert.Equal("RGF_GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotSame(first, Canvas);
        Assert.NotNull(GameObject.Find("Checkpoint1"));
        Assert.Equal(0, Game.checkpoint);
    }
}
