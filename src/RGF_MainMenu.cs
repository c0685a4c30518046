/*
 * Runs the main menu screen. Start clears the shared store flags, fills the volume slider from
 * saved data and, when the player comes back for the next level, opens the garage and car
 * selection at once. BtnClick takes a button name, shows ads for some names and then runs at most
 * one branch that swaps panels. Update applies the slider to the global audio volume every frame
 * and shows the shared notification count. The volume is saved only when the player leaves through
 * btnBackMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RGF_MainMenu : MonoBehaviour
{
    public GameObject weaponPannel;

    public GameObject carselection;

    public GameObject grage;

    public GameObject settingPannel;

    public GameObject firstMenu;

    public GameObject watchVideoPannel;

    public GameObject quitPannel;

    public GameObject AchievementPannel;

    public RGF_Store store;

    public Slider soundSlider;

    /// <summary>
    /// Looked up by object name in Start, so Start must have run before btnRemoveAds is handled.
    /// </summary>
    private MyIAPManager inAppScript;

    private RGF_SoundManager soundManager;

    public AchievementManager achievementManager;

    public GameObject notificationCircle;

    public Text notificationCircleText;

    public GameObject camer;

    public GameObject adspic;

    public GameObject removeadbtn;

    public Material skybox;

    private void Start()
    {
        Debug.Log("sasa RGF_MainMenu Start");
        MyAdvertisementManager.OnShowBannerAds(true, true);
        Time.timeScale = 1f;
        RGF_GlobalConstant.isGoldPannel = false;
        RGF_GlobalConstant.isFreeCashPannel = false;
        RGF_GlobalConstant.isCashPannel = false;
        RGF_GlobalConstant.isGunStor = false;
        // The slider only holds the value; Update copies it into AudioListener.volume each frame.
        soundSlider.value = RGF_GameData.Instance.GetVolum();
        // The flag is cleared here, so only the first menu start after it is set skips the first
        // menu.
        if (RGF_GlobalConstant.isNextLevelCome)
        {
            Debug.Log("!! RGF_MainMenu Start ======1111");
            RGF_GlobalConstant.isNextLevelCome = false;
            firstMenu.SetActive(false);
            carselection.SetActive(true);
            grage.SetActive(true);
            weaponPannel.SetActive(true);
            // RGF_Store.Update watches this flag: it turns off the store camera, runs its Start
            // again and clears the flag.
            GameManager.Instance.camercheck = true;
            adspic.SetActive(false);
        }
        RenderSettings.skybox = skybox;
        soundManager = FindObjectOfType<RGF_SoundManager>();
        inAppScript = GameObject.Find("MyIAPManager").GetComponent<MyIAPManager>();
        // Keeps the screen on while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // GameObject.Find returns only active objects, so these two must exist and be active when
        // Start runs, or SetActive is called on null.
        GameObject.Find("RateUs").SetActive(false);
        GameObject.Find("RemoveAds").SetActive(false);
        // Scaling to zero hides the child but keeps it active, so later Find calls can still reach
        // it.
        if (transform.Find("MainMenu/more"))
        {
            transform.Find("MainMenu/more").localScale = Vector3.zero;
        }
        adspic.SetActive(false);
    }

    /// <summary>
    /// Counts achievements whose saved progress has reached the target and whose claim flag, kept
    /// under "is" plus the name, is unset. Example: progress 12, target 10, claim unset gives one
    /// more notification. The count is added to the shared total, not reset.
    /// </summary>
    private void CheckAchivementLock()
    {
        Debug.Log("!! RGF_MainMenu CheckAchivementLock ============");
        for (int i = 0; i < achievementManager.Achievements.Length; i++)
        {
            if (RGF_GameData.Instance.GetAchievementProgressData(achievementManager.Achievements[i].Name) >= achievementManager.Achievements[i].TargetProgress && !RGF_GameData.Instance.GetAchievemenClaim("is" + achievementManager.Achievements[i].Name))
            {
                RGF_GlobalConstant.notificationCount++;
            }
        }
        if (RGF_GlobalConstant.notificationCount == 0)
        {
            notificationCircle.SetActive(false);
        }
        else
        {
            notificationCircle.SetActive(true);
        }
    }

    /// <summary>
    /// Unknown names fall through every branch and do nothing. Only Setting, Play, FreeCoins and
    /// BackMenu trigger the ad calls, and those run before the panel change.
    /// </summary>
    public void BtnClick(string name)
    {
        Debug.Log("sasa--RGF_MainMenu BtnClick:" + name);
        if (name.Equals("btnSetting") || name.Equals("btnPlay") || name.Equals("btnFreeCoins"))
        {
            MyAdvertisementManager.OnShowNativeAds(3);
            MyAdvertisementManager.OnShowBannerAds(true);
        }
        if (name.Equals("btnBackMenu"))
        {
            MyAdvertisementManager.OnShowNativeAds(3);
            MyAdvertisementManager.OnShowBannerAds(true, true);
        }
        if ("btnPlay".Equals(name))
        {
            firstMenu.SetActive(false);
            carselection.SetActive(true);
            grage.SetActive(true);
            weaponPannel.SetActive(true);
            GameManager.Instance.camercheck = true;
            // The menu camera is turned off here while the store's own camera setup is reset
            // through the camercheck flag above.
            camer.GetComponent<Camera>().enabled = false;
            adspic.SetActive(false);
            // Makes the store fall back to the first item if the item it last showed has not been
            // bought.
            store.ResetItem();
            soundManager.btnClickSound();
        }
        else if ("btnSetting".Equals(name))
        {
            firstMenu.SetActive(false);
            settingPannel.SetActive(true);
            adspic.SetActive(false);
            soundSlider.value = RGF_GameData.Instance.GetVolum();
            soundManager.btnClickSound();
        }
        else if ("btnFreeCoins".Equals(name))
        {
            firstMenu.SetActive(false);
            adspic.SetActive(false);
            watchVideoPannel.SetActive(true);
            soundManager.btnClickSound();
            // Find is called twice, and the object is hidden only if an active object of that name
            // exists.
            if (GameObject.Find("FreeCoins"))
            {
                GameObject.Find("FreeCoins").SetActive(false);
            }
            if (watchVideoPannel.transform.Find("Gold/Viewport/Content/Item1"))
            {
                watchVideoPannel.transform.Find("Gold/Viewport/Content/Item1").localScale = Vector3.zero;
            }
        }
        else if ("btnQuit".Equals(name))
        {
            firstMenu.SetActive(true);
            adspic.SetActive(false);
            quitPannel.SetActive(false);
            soundManager.btnClickSound();
            // Passes the current Unity activity to a static method on a Java class through the
            // Android bridge, so this branch depends on the Android player.
            new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("exit", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        }
        else if ("btnNo".Equals(name))
        {
            firstMenu.SetActive(true);
            adspic.SetActive(false);
            quitPannel.SetActive(false);
            soundManager.btnClickSound();
        }
        else if ("btnBackMenu".Equals(name))
        {
            settingPannel.SetActive(false);
            weaponPannel.SetActive(false);
            carselection.SetActive(false);
            grage.SetActive(false);
            adspic.SetActive(false);
            firstMenu.SetActive(true);
            // This is the only place the volume is saved. A slider change is heard at once through
            // Update but is kept only if the player leaves by this button.
            RGF_GameData.Instance.SetVolum(soundSlider.value);
            soundManager.btnClickSound();
        }
        else if ("btnRemoveAds".Equals(name))
        {
            inAppScript.RemoveAds();
            soundManager.btnClickSound();
        }
        else if ("btnAchievement".Equals(name))
        {
            firstMenu.SetActive(false);
            AchievementPannel.SetActive(true);
            soundManager.btnClickSound();
        }
        else if ("btnAchievementBack".Equals(name))
        {
            firstMenu.SetActive(true);
            AchievementPannel.SetActive(false);
            soundManager.btnClickSound();
        }
    }

    private void Update()
    {
        AudioListener.volume = soundSlider.value;
        // Concatenating with an empty string turns the count into text.
        notificationCircleText.text = RGF_GlobalConstant.notificationCount + string.Empty;
        // Update can only hide the circle; CheckAchivementLock is the only method here that shows
        // it.
        if (RGF_GlobalConstant.notificationCount == 0)
        {
            notificationCircle.SetActive(false);
        }
    }

    public void RemoveAdsButtonOff()
    {
        removeadbtn.SetActive(false);
    }

    private void OnEnable()
    {
        Debug.Log("sasa--RGF_MainMenu--OnEnable");
    }
}
