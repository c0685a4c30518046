/*
 * Handles the mode menu's button events and stores the chosen mode in the PlayerPrefs key
 * "ModeSelection", which timehandler reads during play. Mode 1 goes straight to loading the
 * gameplay scene. Modes 2 and 3 show ads and open one of two level panels. close returns from the
 * mode panel to the garage and car selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ModeSelection : MonoBehaviour
{
    public GameObject[] modes;
    public GameObject levelselectionpanel;
    public GameObject levelselectionpanel1;
    public GameObject carselectionpanel;
    public GameObject modepanel;
    public GameObject grage;
    public GameObject carselection;
    public GameObject loadingScreen;
    public GameObject adspic;
    private RGF_SoundManager soundmanager;

    // Use this for initialization


    void Start()
    {
        // Reset to 0 on every start so a previous session's mode is not reused. timehandler counts
        // up only when the value is 1.
        PlayerPrefs.SetInt("ModeSelection", 0);
        soundmanager = FindObjectOfType<RGF_SoundManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Values other than 1, 2 or 3 store nothing and switch no panel; they only play the click
    /// sound.
    /// </summary>
    public void modeselect(int modeno)
    {
        Debug.Log("lordetec--选择模式 ModeSelection modeselect ===="+modeno);
        if (modeno == 1)
        {
            PlayerPrefs.SetInt("ModeSelection", 1);
            modepanel.SetActive(false);
            // Mode 1 skips level selection and loads the gameplay scene immediately.
            BtnGO();
        }
        else if (modeno == 2)
        {
            MyAdvertisementManager.OnShowNativeAds(3);
            MyAdvertisementManager.OnShowBannerAds(true);
            PlayerPrefs.SetInt("ModeSelection", 2);
            modepanel.SetActive(false);
            levelselectionpanel.SetActive(true);
        }
        else if (modeno == 3)
        {
            MyAdvertisementManager.OnShowNativeAds(3);
            MyAdvertisementManager.OnShowBannerAds(true);
            PlayerPrefs.SetInt("ModeSelection", 3);
            modepanel.SetActive(false);
            levelselectionpanel1.SetActive(true);
        }
        soundmanager.btnClickSound();
    }
    public void BtnGO()
    {
        Debug.Log("lordetec--正式开始游戏 ModeSelection BtnGO =====");
        MyAdvertisementManager.OnShowNativeAds(3);
        loadingScreen.SetActive(true);
        adspic.SetActive(false);
        loadingScreen.GetComponentInChildren<Text>().text = "加载中...";
        // Loads the scene by name in the background while loadingScreen stays visible with its
        // text replaced.
        Application.LoadLevelAsync("RGF_GamePlay");
    }
    public void close()
    {
        Debug.Log("lordetec--关闭级别选择界面clos");
        MyAdvertisementManager.OnShowBannerAds(true);
        MyAdvertisementManager.OnShowNativeAds(3);
        modepanel.SetActive(false);
        GameManager.Instance.camercheck = true;
        grage.SetActive(true);
        carselection.SetActive(true);
        carselectionpanel.SetActive(true);
        soundmanager.btnClickSound();
    }

}
