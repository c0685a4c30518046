/*
 * Builds the game's three scenes in code and registers them with EngineHost under build indexes 0
 * to 2. Each builder creates objects through Make, Add, UI, Objects and Many, which all go through
 * Place. Place records every object made without a parent in the shared roots list. The builder
 * then calls Finish, which walks every script under those roots, fills each public Unity-object
 * reference still left null, and starts a fresh list. Buttons is the list Program.Click checks
 * before it invokes a handler by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// The game's build list, built in code as the engine would load its scenes: the objects the
/// scripts reference or find by name, the plain data a scene holds, and blank art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Objects with no parent made since the last Finish. Finish reaches every script in the scene
    /// through these roots, inactive ones included. A builder that skipped Finish would leave its
    /// roots here for the next scene's pass.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// The handlers the scenes' buttons call, as each button's On Click names one. Grants that
    /// follow a payment, an ad or a trigger are called by the game's own code, not by a button.
    /// </summary>
    public static readonly string[] Buttons =
    {
        "RGF_MainMenu.BtnClick",
        "RGF_Store.SelectedGun", "RGF_Store.NextVehicle", "RGF_Store.PreviousVehicle", "RGF_Store.Buy", "RGF_Store.CancelBtn",
        "RGF_Store.WatchVideo", "RGF_Store.StorePannel", "RGF_Store.Close", "RGF_Store.SelectBtn", "RGF_Store.UnlockAll",
        "RGF_InAppStore.BtnClick", "RGF_InAppStore.FreeCashBtnClick", "RGF_InAppStore.InAppGoldClick", "RGF_InAppStore.ItemBtnClick", "RGF_InAppStore.InAppCashClick",
        "InAppPurchased.Clicked",
        "ModeSelection.modeselect", "ModeSelection.BtnGO", "ModeSelection.close",
        "RGF_LevelSelectionController.levelBtnClick", "RGF_LevelSelectionController.BtnGO", "RGF_LevelSelectionController.BtnBack",
        "RGF_MissionObjective.BtnGO", "RGF_MissionObjective.BtnBack",
        "RGF_Setting.LowQuailty", "RGF_Setting.MediumQuailty", "RGF_Setting.HighQuailty", "RGF_Setting.setlangauge",
        "SetLanguage.OnClick",
        "AchievementManager.LevelUp", "AchievementManager.Close", "AchievementItem.ClaimBtn",
        "RGF_GamePlay.gameplayBtnClick", "RGF_GamePlay.IsRecoverHealth",
        "GameController.reset", "GameController.watchvideoad", "GameController.ShowRewardedAd",
        "controlswitch.Switch", "CameraSwitch.NextCamera",
        "ShowAds.ChartBoostMMEnd", "ShowAds.ChartBoostGLEnd", "ShowAds.ChartBoostStatic", "ShowAds.ChartBoost",
        "ShowAds.AdMobBanner", "ShowAds.AdMobInterstitial", "ShowAds.HideAdMobBanner", "ShowAds.DestroyAdMobBanner",
        "ShowAds.ShowAppLovin", "ShowAds.ShowAppLovinRewarded", "ShowAds.ShowAppLovinBanner", "ShowAds.HideAppLovinBanner", "ShowAds.DestroyAppLovinBanner",
        "ShowAds.ShowVungle", "ShowAds.VungleRewarded", "ShowAds.ShowUnity", "ShowAds.ShowUnityRewardedAd", "ShowAds.ShowRewardedAd",
        "ShowAds.EnableRewarded", "ShowAds.EnableSimple",
        "SceneAndURLLoader.SceneLoad", "SceneAndURLLoader.LoadURL",
        "MyIAPManager.BuyProductID", "MyIAPManager.CashInApp", "MyIAPManager.GoldInApp", "MyIAPManager.RestorePurchases",
    };

    /// <summary>
    /// Program.Start calls this before LoadScene(0), so index 0, the splash, is the first scene to
    /// run.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(0, "Splash", BuildSplash);
        EngineHost.RegisterScene(1, "RGF_Menu", BuildMenu);
        EngineHost.RegisterScene(2, "RGF_GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// The splash scene and what lives on across scenes. The cross-promotion list comes from
    /// the address in SPLASH_LINKS_URL; unset, its download fails.
    /// </summary>
    public static void BuildSplash()
    {
        // An unset variable makes this null.
        GetSplashLink.mainServerUrl = Environment.GetEnvironmentVariable("SPLASH_LINKS_URL");
        Add<SceneSwitch>("SceneSwitch");
        Add<GetSplashLink>("GetSplashLink");
        Add<Data>("Data");
        RGF_SoundManager sound = Add<RGF_SoundManager>("RGF_SoundManager");
        // Setting the source here makes the field non-null, so Finish leaves it alone instead of
        // adding a child object for it.
        sound.btnSoundSource = sound.gameObject.AddComponent<AudioSource>();
        Add<MyIAPManager>("MyIAPManager");
        Add<Lovin>("Lovin");
        Add<VungleScript>("VungleScript");
        Finish();
    }

    public static void BuildMenu()
    {
        // An inactive root, so anything built under it is hidden in the hierarchy, like the
        // achievement item template below.
        GameObject prefabs = Make("Prefabs", null, false);
        RGF_MainMenu menu = Add<RGF_MainMenu>("Menu");
        GameObject mainMenu = Make("MainMenu", menu.gameObject);
        Make("more", mainMenu);
        Make("RateUs", menu.gameObject);
        Make("RemoveAds", menu.gameObject);
        Make("FreeCoins", menu.gameObject);
        menu.firstMenu = mainMenu;
        menu.removeadbtn = Make("btnRemoveAds", mainMenu);
        menu.quitPannel = Make("QuitPanel", menu.gameObject, false);
        menu.notificationCircle = Make("notificationCircle", mainMenu);
        // The same badge and text are handed to AchievementManager below, so both scripts write to
        // one circle.
        menu.notificationCircleText = Add<Text>("notificationCircleText", menu.notificationCircle);
        menu.adspic = Make("adspic", menu.gameObject, false);
        GameObject loading = Make("LoadingScreen", menu.gameObject, false);
        Add<Text>("LoadingText", loading);
        Camera camera = Add<Camera>("MenuCamera");
        camera.transform.localPosition = new Vector3(633.4f, 310.27f, -20f);
        // The target is a root of its own, so the camera's transform is not its parent.
        Camerrotate rotate = camera.gameObject.AddComponent<Camerrotate>();
        rotate.target = Make("CameraTarget");
        rotate.speed = 10f;
        menu.camer = camera.gameObject;
        // Not a GameObject, so it is named by hand, as Finish does for the objects it creates.
        menu.skybox = new Material { name = "MenuSky" };

        // Garage and CarSelection start hidden and are shared with the store and mode panels
        // below.
        menu.grage = Make("Garage", menu.gameObject, false);
        menu.carselection = Make("CarSelection", menu.gameObject, false);
        RGF_Store store = Add<RGF_Store>("WeaponPanel", menu.gameObject, false);
        menu.store = store;
        menu.weaponPannel = store.gameObject;
        // Names, prices and the car objects line up by index: index 3 is "Log Truck", priced 1200,
        // with carselect[3] the hidden child named "Log Truck".
        string[] vehicles = { "Cargo Truck", "Dump Truck", "Tanker", "Log Truck", "Fire Truck", "Tow Truck", "Garbage Truck", "Cement Mixer", "Car Carrier", "Monster Truck" };
        store.ItemName = vehicles;
        store.price = new[] { 0, 500, 800, 1200, 1500, 2000, 2500, 3000, 4000, 5000 };
        // Item0 to Item9, all hidden, since Objects counts from 0 by default.
        store.Items = Objects("Item", 10, store.gameObject, false);
        store.carselect = vehicles.Select(v => Make(v, menu.carselection, false)).ToArray();
        // ItemButton0 to ItemButton9, each active with an Image.
        store.allGunsBtnImage = Many<Image>("ItemButton", 10, store.gameObject);
        store.hoverImageGunBtn = new Sprite { name = "hover" };
        store.normalImageGunBtn = new Sprite { name = "normal" };
        store.errorPannel = Make("errorPannel", store.gameObject, false);
        store.pricePannel = Make("pricePannel", store.gameObject);
        store.priceText = Add<Text>("priceText", store.pricePannel);
        // Both fields point at the store panel itself.
        store.weaponMenu = store.gunStor = store.gameObject;
        store.MainControl = mainMenu;
        store.grage = menu.grage;
        store.carselection = menu.carselection;
        store.camermove = camera.gameObject;
        store.camerchild = Make("MenuCameraChild", camera.gameObject);
        store.adspic = menu.adspic;

        ModeSelection modes = Add<ModeSelection>("ModePanel", menu.gameObject, false);
        // The chained assignment gives the store and the mode script the same panel object.
        store.ModeSelection = modes.modepanel = modes.gameObject;
        modes.grage = menu.grage;
        modes.carselection = menu.carselection;
        modes.carselectionpanel = store.gameObject;
        modes.loadingScreen = loading;
        modes.adspic = menu.adspic;
        // The panels are made under the mode panel's parent, the menu object, not under the mode
        // panel. Hiding the mode panel therefore leaves them as they are.
        modes.levelselectionpanel = LevelPanel("LevelPanel2", modes.gameObject, loading, menu.adspic);
        modes.levelselectionpanel1 = LevelPanel("LevelPanel3", modes.gameObject, loading, menu.adspic);

        RGF_InAppStore shop = Add<RGF_InAppStore>("VideoStore", menu.gameObject, false);
        // Four fields across three scripts share the one video store object.
        menu.watchVideoPannel = store.WatchVideoPannel = shop.videoStore = shop.gameObject;
        shop.mainPannel = mainMenu;
        shop.gunStore = store.gameObject;
        shop.adpic = menu.adspic;
        shop.erroPanel = Make("erroPanel", shop.gameObject, false);
        shop.notEnoughMoneyPannel = Make("notEnoughMoneyPannel", shop.gameObject, false);
        shop.GoldScrollView = Make("Gold", shop.gameObject);
        // Gold > Viewport > Content holds five plain items: Item1, then Item1 (1) to Item1 (4).
        GameObject content = Make("Content", Make("Viewport", shop.GoldScrollView));
        Make("Item1", content);
        for (int i = 1; i <= 4; i++)
        {
            Make("Item1 (" + i + ")", content);
        }
        // Each button's name and its inappNumber come from the same literal, giving InApp0, InApp1
        // and InApp5 numbered 0, 1 and 5.
        for (int i = 0; i < 3; i++)
        {
            InAppPurchased button = Add<InAppPurchased>("InApp" + new[] { 0, 1, 5 }[i], shop.GoldScrollView);
            button.inappNumber = new[] { 0, 1, 5 }[i];
        }
        shop.CashScrollView = Make("Cash", shop.gameObject);
        shop.ItemScrollView = Make("Items", shop.gameObject);
        shop.FreeCoinsScrollView = Make("FreeCoinsView", shop.gameObject);
        shop.allBtnImages = Many<Image>("TabButton", 4, shop.gameObject);
        shop.hoverImageUperButton = new Sprite { name = "hover" };
        shop.normalImageUperButton = new Sprite { name = "normal" };
        // These two arrays are paired by index. Index 2 holds 3 and 400, and the seven text arrays
        // below match their length.
        shop.numberOfvideo = new[] { 1, 2, 3, 4, 5, 6, 7 };
        shop.reward = new[] { 100, 250, 400, 600, 800, 1000, 1500 };
        shop.watchvideoCount = Many<Text>("watchvideoCount", 7, shop.FreeCoinsScrollView);
        shop.TotalWatchVideoText = Many<Text>("TotalWatchVideoText", 7, shop.FreeCoinsScrollView);
        shop.rewardText = Many<Text>("rewardText", 7, shop.FreeCoinsScrollView);
        // Price and gold reward pair by index, so 4.99 goes with 2500. There is one text per entry
        // under Content.
        shop.priceGold = new[] { 0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };
        shop.rewardGold = new[] { 500, 1200, 2500, 5000, 12000, 30000, 70000 };
        shop.priceGoldText = Many<Text>("priceGoldText", 7, content);
        shop.rewardGoldText = Many<Text>("rewardGoldText", 7, content);
        shop.priceCash = new[] { 0.99f };
        shop.rewardCash = new[] { 1000 };
        shop.priceCashText = Many<Text>("priceCashText", 1, shop.CashScrollView);
        shop.rewardCashText = Many<Text>("rewardCashText", 1, shop.CashScrollView);
        // Each entry makes three Texts under Items, named after the entry and its " price" and "
        // reward" variants, such as "Gun price".
        shop.ItemStore = new[]
        {
            Item("Gold", 100, 500, RGF_InAppStore.Type.Coins, shop.ItemScrollView),
            Item("Truck", 500, 3, RGF_InAppStore.Type.car, shop.ItemScrollView),
            Item("Gun", 300, 4, RGF_InAppStore.Type.gun, shop.ItemScrollView),
            Item("Grenades", 50, 3, RGF_InAppStore.Type.garnade, shop.ItemScrollView),
            Item("Health Kits", 60, 2, RGF_InAppStore.Type.healthKit, shop.ItemScrollView),
        };

        RGF_Setting setting = Add<RGF_Setting>("Settings", menu.gameObject, false);
        menu.settingPannel = setting.gameObject;
        Make("Title (2)", setting.gameObject);
        // Quality0 to Quality2. Program's set command can flip one of them by that name.
        setting.graphicCheckBox = Many<Toggle>("Quality", 3, setting.gameObject);
        menu.soundSlider = Add<Slider>("SoundSlider", setting.gameObject);
        RGF_LanguageDDController languages = Add<RGF_LanguageDDController>("LanguageDropdown", setting.gameObject);
        // The dropdown sits on the controller's own object. With no slider, toggle or vehicle
        // script there, Program.Set takes its Dropdown branch.
        languages.dropDown = languages.gameObject.AddComponent<Dropdown>();
        Add<SetLanguage>("SetLanguage", setting.gameObject)._Language = "French";

        AchievementManager achievements = Add<AchievementManager>("Achievements", menu.gameObject, false);
        menu.AchievementPannel = achievements.gameObject;
        menu.achievementManager = achievements;
        achievements.Achievements = new[]
        {
            new Achievement { Name = "Kill 5 Enemy", Description = "Knock down 5 obstacles", RewardPoints = 100, TargetProgress = 5 },
            new Achievement { Name = "Finish 3 Levels", Description = "Complete 3 levels", RewardPoints = 200, TargetProgress = 3 },
            new Achievement { Name = "Buy a Truck", Description = "Buy a truck in the garage", RewardPoints = 150, TargetProgress = 1 },
        };
        achievements.achivementContainer = Make("Content", achievements.gameObject);
        achievements.notificationCircle = menu.notificationCircle;
        achievements.notificationCircleText = menu.notificationCircleText;
        // The achievement template lives under the inactive Prefabs root. Its claimed image and
        // claim button start hidden.
        AchievementItem item = Add<AchievementItem>("AchievementItem", prefabs);
        item.claimedImage = Make("claimedImage", item.gameObject, false);
        item.claimBtn = Make("claimBtn", item.gameObject, false);
        achievements.achivementPrefeb = item.gameObject;

        // Placed under the video store, so it is hidden in the hierarchy until that store is
        // shown.
        ShowAds ads = Add<ShowAds>("Ads", shop.gameObject);
        ads.simple = Make("simple", ads.gameObject, false);
        ads.rewarded = Make("rewarded", ads.gameObject, false);
        Finish();
    }

    /// <summary>
    /// Builds one level selection panel with its mission panel and returns the level panel's
    /// object.
    /// </summary>
    static GameObject LevelPanel(string name, GameObject modePanel, GameObject loading, GameObject adspic)
    {
        // modePanel must have a parent, or this line throws.
        RGF_LevelSelectionController panel = Add<RGF_LevelSelectionController>(name, modePanel.transform.parent.gameObject, false);
        // Level1 to Level10, since first is 1. All start non-interactable.
        panel.levelButtons = Many<Button>("Level", 10, panel.gameObject, 1);
        foreach (Button button in panel.levelButtons)
        {
            button.interactable = false;
        }
        panel.locksImg = Objects("Lock", 10, panel.gameObject, true, 1);
        panel.weaponMenu = modePanel;
        panel.loadingScreen = loading;
        panel.adspic = adspic;
        // "LevelPanel" is ten characters, so "LevelPanel2" gives "MissionPanel2". A shorter name
        // would throw here.
        RGF_MissionObjective mission = Add<RGF_MissionObjective>("MissionPanel" + name.Substring(10), panel.gameObject);
        mission.levelMenu = panel.missionObjective = panel.gameObject;
        mission.loadingScreen = loading;
        // Eleven objectives, using integer division: i = 0 gives 5 kills and 1 bomb, i = 7 gives
        // 12 and 2, and i = 10 gives 15 and 3.
        mission.objective = Enumerable.Range(0, 11).Select(i => new RGF_MissionObjective.missionObjectiveDetail { TotalKill = 5 + i, plantBomb = 1 + i / 4 }).ToArray();
        return panel.gameObject;
    }

    /// <summary>
    /// One shop entry with three Text objects made under the given parent.
    /// </summary>
    static RGF_InAppStore.Items Item(string name, int price, int reward, RGF_InAppStore.Type type, GameObject parent)
    {
        return new RGF_InAppStore.Items { name = name, nameText = Add<Text>(name, parent), priceItem = price, priceItemText = Add<Text>(name + " price", parent), rewardItem = reward, rewardItemText = Add<Text>(name + " reward", parent), itemType = type };
    }

    public static void BuildGamePlay()
    {
        GameObject prefabs = Make("Prefabs", null, false);
        RGF_GamePlay play = Add<RGF_GamePlay>("RCCCanvas");
        play.gameoOver_P = Make("GameOverPanel", play.gameObject, false);
        play.gameoOver_P.AddComponent<AudioSource>();
        play.gameSuccess_P = Make("LevelCompletePanel", play.gameObject, false);
        play.pause_P = Make("PausePanel", play.gameObject, false);
        play.watchVideoToContinue = Make("ContinuePanel", play.gameObject, false);
        play.countDownTimeText = Add<Text>("CountDown", play.watchVideoToContinue);
        play.timeovertext = Make("TimeOverText", play.gameoOver_P, false);
        // UI gives these buttons a RectTransform, unlike Make.
        play.next = UI("btnNextLevel", play.gameSuccess_P);
        play.reply = UI("btnRestart", play.gameSuccess_P);
        play.mainmeun = UI("btnBackToMenu", play.gameSuccess_P);
        play.watchvideoad = Make("btnWatchVideoToCountinue", play.gameoOver_P, false);
        play.replyforover = UI("btnRestartOver", play.gameoOver_P);
        // Star1 to Star3, hidden.
        play.starts = Objects("Star", 3, play.gameSuccess_P, false, 1);
        // Program's set command on Gas or Brake sets pressing: 1 or true holds it, and any other
        // value lets it go.
        RCC_UIController gas = Add<RCC_UIController>("Gas", play.gameObject);
        RCC_UIController brake = Add<RCC_UIController>("Brake", play.gameObject);
        controlswitch switcher = Add<controlswitch>("ControlSwitch", play.gameObject);
        switcher.gameObject.AddComponent<Image>();
        switcher.changeimage = new[] { new Sprite { name = "SteeringWheel" }, new Sprite { name = "Gyro" }, new Sprite { name = "TouchScreen" } };
        play.controls = new[] { gas.gameObject, brake.gameObject, switcher.gameObject };
        RCC_Camera chase = Add<RCC_Camera>("RCCCamera");
        play.camer = chase.gameObject;
        timehandler timer = Add<timehandler>("Timer", play.gameObject);
        timer.timertxt = Add<Text>("TimerText", timer.gameObject);
        timer.timertxt.gameObject.AddComponent<AudioSource>();
        // A disabled Animator makes Program.Show mark the object "(off)".
        timer.timertxt.gameObject.AddComponent<Animator>().enabled = false;

        GameController game = Add<GameController>("GameController");
        game.controls = play.gameObject;
        game.gameoverpanel = play.gameoOver_P;
        game.maincam = chase.gameObject;
        game.resetbtn = Make("btnReset", play.gameObject);
        // Six skies, Sky0 to Sky5.
        game.skyboxes = Enumerable.Range(0, 6).Select(i => new Material { name = "Sky" + i }).ToArray();
        GameObject endless = Make("EndlessLevel", null, false);
        game.endlessmode = new[] { endless };
        game.impossibletrucklevels = Levels("TruckLevel");
        game.impossibleverticallevels = Levels("VerticalLevel");
        // The win cameras are hidden roots. The wrecks are active but sit under the inactive
        // Prefabs root.
        GameObject[] winCameras = Objects("WinCamera", 10, null, false, 1);
        GameObject[] wrecks = Objects("Wreck", 10, prefabs, true);
        // Truck0 to Truck9 start hidden and share one list. The loop wires every script on each
        // truck to that list and to the shared controls.
        GameObject[] trucks = Objects("Truck", 10, null, false);
        for (int i = 0; i < trucks.Length; i++)
        {
            GameObject truck = trucks[i];
            truck.tag = "Player";
            // Trucks are spaced 5 units apart along z, so Truck3 sits at (0, 1, 15).
            truck.transform.localPosition = new Vector3(0f, 1f, 5f * i);
            truck.AddComponent<BoxCollider>();
            truck.AddComponent<Rigidbody>();
            truck.AddComponent<RCC_CarControllerV3>();
            truck.AddComponent<LevelComplete>().camers = winCameras;
            Gameover over = truck.AddComponent<Gameover>();
            over.obj = wrecks;
            over.player = trucks;
            over.cam = chase.gameObject;
            GameObject[] wheels = Objects("Wheel", 4, truck, true);
            // Index 6, the same position as "Garbage Truck" in the menu's vehicle list, gets
            // dustbinwheel. Every other truck gets wheelmove. Both receive the same fields.
            if (i == 6)
            {
                dustbinwheel bin = truck.AddComponent<dustbinwheel>();
                bin.trye = wheels;
                bin.car = truck;
                bin.gas = gas.gameObject;
                bin.back = brake.gameObject;
            }
            else
            {
                wheelmove move = truck.AddComponent<wheelmove>();
                move.trye = wheels;
                move.car = truck;
                move.gas = gas.gameObject;
                move.back = brake.gameObject;
            }
            // Each truck's newcar knows the whole list and treats its own truck as mainplayer.
            newcar swap = truck.AddComponent<newcar>();
            swap.playercars = trucks;
            swap.gas = gas.gameObject;
            swap.mainplayer = truck;
        }
        game.Player = trucks;

        endlesspath road = Add<endlesspath>("EndlessPath", endless);
        // The road segment sits under the inactive Prefabs root.
        road.path = Make("RoadSegment", prefabs);
        // Two markers tagged "create", each with a SpawnPoint child. These sit 100 and 200 units
        // out along z.
        for (int i = 1; i <= 2; i++)
        {
            GameObject marker = Make("CreateMarker" + i, endless);
            marker.tag = "create";
            marker.AddComponent<BoxCollider>();
            Make("SpawnPoint", marker).transform.localPosition = new Vector3(0f, 0f, 100f * i);
        }
        Add<endlesscheckpoint>("EndlessCheckpoint", endless).sound = Sound("EndlessCheckpointSound", endless);
        GameObject randomCar = Make("RandomCar", endless);
        randomCar.tag = "Randomcar";
        randomCar.AddComponent<BoxCollider>();
        Make("RandomCarCamera", randomCar, false);
        Make("RandomCarEffect", randomCar, false);
        Make("RandomCarBlocker", randomCar);
        // An active root trigger tagged Gameover. Program's touch command can fire OnTriggerEnter
        // with its collider.
        Trigger("GameoverZone", "Gameover", null);

        CameraSwitch cameras = Add<CameraSwitch>("CameraSwitch");
        // The chase camera comes first, followed by two hidden alternatives.
        cameras.objects = new[] { chase.gameObject, Make("FrontCamera", null, false), Make("TopCamera", null, false) };
        cameras.text = Add<Text>("CameraName", cameras.gameObject);
        Add<LevelReset>("LevelReset");
        Add<MenuSceneLoader>("MenuSceneLoader").menuUI = Make("MenuUI", prefabs);
        SceneAndURLLoader loader = Add<SceneAndURLLoader>("SceneAndURLLoader");
        Add<PauseMenu>("PauseMenu", loader.gameObject);
        Camera main = Add<Camera>("MainCamera");
        // The tag lets the engine report this object as the main camera.
        main.gameObject.tag = "MainCamera";
        main.transform.localPosition = new Vector3(0f, 10f, -10f);
        main.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
        // Gives the scene a 100 by 100 floor collider, 1 unit thick.
        Add<BoxCollider>("Ground").size = new Vector3(100f, 1f, 100f);
        PlaceTargetWithMouse target = Add<PlaceTargetWithMouse>("Target");
        target.setTargetOn = main.gameObject;
        Finish();
    }

    /// <summary>
    /// Builds ten hidden levels named prefix1 to prefix10, each with a win trigger. Only the first
    /// level gets checkpoints.
    /// </summary>
    static GameObject[] Levels(string prefix)
    {
        GameObject[] levels = Objects(prefix, 10, null, false, 1);
        for (int i = 0; i < levels.Length; i++)
        {
            // Level i + 1 goes under levels[i], so levels[0] holds "Level1", which the Find on the
            // second checkpoint depends on.
            Trigger("Level" + (i + 1), "Gamewin", levels[i]);
        }
        // Checkpoint1 starts active and Checkpoint2 starts hidden. Each lists itself first:
        // Checkpoint1 points on to Checkpoint2, and Checkpoint2 points on to the level's win
        // trigger.
        checkpoint first = Add<checkpoint>("Checkpoint1", levels[0]);
        checkpoint second = Add<checkpoint>("Checkpoint2", levels[0], false);
        first.transform.localPosition = new Vector3(0f, 2f, 50f);
        first.nextpoint = new[] { first.gameObject, second.gameObject };
        second.nextpoint = new[] { second.gameObject, levels[0].transform.Find("Level1").gameObject };
        // Both checkpoints share one sound object under the first level.
        first.sound = second.sound = Sound(prefix + "CheckpointSound", levels[0]);
        return levels;
    }

    static GameObject Trigger(string name, string tag, GameObject parent)
    {
        // A null parent makes the trigger a root.
        GameObject trigger = Make(name, parent);
        trigger.tag = tag;
        trigger.AddComponent<BoxCollider>();
        return trigger;
    }

    static GameObject Sound(string name, GameObject parent)
    {
        return Add<AudioSource>(name, parent).gameObject;
    }

    /// <summary>
    /// All object creation goes through here or UI, so Place can record roots and set the active
    /// state.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        Place(go, parent, active);
        return go;
    }

    static GameObject UI(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        Place(go, parent, true);
        return go;
    }

    /// <summary>
    /// Parentless objects are recorded for Finish. With worldPositionStays false, the local pose
    /// stays as made. The active state is set only after parenting.
    /// </summary>
    static void Place(GameObject go, GameObject parent, bool active)
    {
        if (parent == null)
        {
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Names run from first upward: prefix "Star", count 3 and first 1 give Star1, Star2 and Star3.
    /// </summary>
    static GameObject[] Objects(string prefix, int count, GameObject parent, bool active, int first = 0)
    {
        return Enumerable.Range(first, count).Select(i => Make(prefix + i, parent, active)).ToArray();
    }

    /// <summary>
    /// These objects are always active, whatever the parent's state.
    /// </summary>
    static T[] Many<T>(string prefix, int count, GameObject parent, int first = 0) where T : Component
    {
        return Objects(prefix, count, parent, true, first).Select(go => go.AddComponent<T>()).ToArray();
    }

    /// <summary>
    /// Gives each public reference field still unset a new plain object under the script's own,
    /// as a scene holds one there, then clears the list of roots for the next scene.
    /// </summary>
    static void Finish()
    {
        // ToArray takes a snapshot of the scripts before any are added. Components that Finish
        // itself adds are therefore not visited in this pass.
        foreach (MonoBehaviour script in roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray())
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                // A field is skipped if it is already set or is not a Unity object, such as arrays
                // and strings. Since && binds first, it is also skipped if it is a script type
                // outside UnityEngine.UI, so game scripts stay null while Text, Image and Button
                // get made.
                if (field.GetValue(script) != null || !typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(MonoBehaviour).IsAssignableFrom(type) && type.Namespace != "UnityEngine.UI")
                {
                    continue;
                }
                UnityEngine.Object value;
                // An unset GameObject field "foo" gets a child named "foo". An unset Text field
                // gets that child plus a Text component.
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject go = Make(field.Name, script.gameObject);
                    value = type == typeof(GameObject) ? go : go.AddComponent(type);
                }
                else
                {
                    // Non-component objects such as Material or Sprite come from their
                    // parameterless constructor and are named after the field.
                    value = (UnityEngine.Object)Activator.CreateInstance(type);
                    value.name = field.Name;
                }
                field.SetValue(script, value);
            }
        }
        // Only the list is replaced. The objects it held stay in the scene.
        roots = new List<GameObject>();
    }
}
