/*
 * Runs the in-level UI: pause, resume, restart, return to menu, level success, game over and time
 * over. Buttons call gameplayBtnClick with a name string, which may first show a native ad and
 * then acts on that name. Each frame, Update copies isOver into RGF_GlobalConstant.isGameOver,
 * opens the continue panel once and counts it down until the game-over panel replaces it.
 * IsRecoverHealth clears that state so the countdown can run again. LevelComplete saves unlock
 * progress to PlayerPrefs, adds gold and reveals up to three stars, one per second, through Invoke
 * chains.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RGF_GamePlay : MonoBehaviour
{
    public GameObject gameoOver_P;
    public GameObject gameSuccess_P;
    public GameObject pause_P;
    public GameObject watchVideoToContinue;
    public Text countDownTimeText;
    public bool isOver = false;
    /// <summary>
    /// Seconds left on the continue countdown, reset from countDownTime in Start and
    /// IsRecoverHealth.
    /// </summary>
    float temCount;
    public float countDownTime = 5;

    public GameObject timeovertext;

    public GameObject next, reply,mainmeun;
    public GameObject watchvideoad,replyforover;
    /// <summary>
    /// On-screen controls are hidden by scaling them to zero rather than deactivating them, and
    /// resume scales them back to one.
    /// </summary>
    public GameObject[] controls;
    private RGF_SoundManager soundmanager;
    public Text rewardtxt;
    public GameObject camer;
    public GameObject image;
    /// <summary>
    /// LevelComplete and its Invoke callbacks use indices 0 to 2, so this needs at least three
    /// entries.
    /// </summary>
    public GameObject[] starts;
    void Start()
    {
     
            Debug.Log("lordetec--RGF_GamePlay Start");
          
            MyAdvertisementManager.OnShowBannerAds(true);


        RGF_GlobalConstant.currentTime = 0;
           RGF_GlobalConstant.currentHealth = 0;
           soundmanager = FindObjectOfType<RGF_SoundManager>();
           temCount = countDownTime;

           AudioListener.volume = RGF_GameData.Instance.GetVolum();
        AdMob.RequestBanner();
    }
    /// <summary>
    /// The ad calls come before the action, and every check is a separate if, so one name can match
    /// both an ad branch and its action branch.
    /// </summary>
    public void gameplayBtnClick(string name)
    {
        Debug.Log("lordetec--RGF_GamePlay gameplayBtnClick:" + name);
        if(name.Equals("btnPause"))
        {
            MyAdvertisementManager.OnShowNativeAds(5);
        }
        if (name.Equals("btnBackToMenu"))
        {
            MyAdvertisementManager.OnShowNativeAds(3);
        }
        if (name.Equals("btnRestart"))
        {
            MyAdvertisementManager.OnShowNativeAds(5);
        }

      

        if ("btnPause".Equals(name))
        {
          
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].transform.localScale = Vector3.zero;
            }

            pause_P.SetActive(true);
            // With timeScale at 0, Time.deltaTime is 0, so the continue countdown and any pending
            // Invoke star reveals also freeze until resume.
            Time.timeScale = 0;
            // Audio is muted only when the saved volume is above zero; resume restores the saved
            // value rather than the previous one.
            if (RGF_GameData.Instance.GetVolum() > 0)
            {
                AudioListener.volume = 0;
            }

          
        }
        if ("btnResume".Equals(name))
        {
            pause_P.SetActive(false);
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].transform.localScale = Vector3.one;
            }
            // Resume always sets timeScale to 1, whatever it was before the pause.
            Time.timeScale = 1;
            AudioListener.volume = RGF_GameData.Instance.GetVolum();
            soundmanager.btnClickSound();
        }
        if ("btnBackToMenu".Equals(name))
        {
                Debug.Log("ddd");
            soundmanager.btnClickSound();

            SceneManager.LoadScene("RGF_Menu");
        }
        if ("btnRestart".Equals(name))
        {
            // LoadScene finishes loading on the next frame, so the click sound call below still
            // runs this frame.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            soundmanager.btnClickSound();
        }
        if ("btnNextLevel".Equals(name))
        {
            RGF_GlobalConstant.isNextLevelCome = true;
            soundmanager.btnClickSound();
            SceneManager.LoadScene("RGF_Menu");
           
        }
		
        if ("btnWatchVideoToCountinue".Equals(name))
        {
            RGF_GlobalConstant.watchVideo = 8;
        }
		
        if ("btnGameOver".Equals(name))
        {
			// Nothing happens here directly; the next Update sees isOver and starts the continue
			// countdown.
			isOver = true;
        }
    }

    private void Update()
    {
        // The global is overwritten every frame, so setting RGF_GlobalConstant.isGameOver
        // elsewhere has no lasting effect; only isOver counts.
        RGF_GlobalConstant.isGameOver = isOver;


        // isRun makes this block run once per game over until IsRecoverHealth clears it.
        if (RGF_GlobalConstant.isGameOver && !isRun)
        {
            isRun = true;
            watchVideoToContinue.SetActive(true);
            //计算倒计时时间，如果超过0提示复活
            countDownStart = true;
            //小于0显示游戏结束界面
        }
        if(countDownStart && temCount >= 0)
        {
            CountDownTimeHandler();
        }
        // With countDownTime 5, temCount drops by deltaTime each frame. On the frame it reaches
        // zero or below, the panels swap, and countDownStart stays false so the countdown does not
        // restart.
        if (countDownStart && temCount <= 0)
        {
            countDownStart = false;
            gameoOver_P.SetActive(true);
            watchVideoToContinue.SetActive(false);
        }
    }

    private void CountDownTimeHandler()
    {
      
            temCount -= Time.deltaTime;
            // Format "0" rounds to the nearest whole number, so 4.6 shows "5" and 0.4 shows "0".
            countDownTimeText.text = (temCount).ToString("0");
        
        
    }
    IEnumerator coroutine;

    private bool isRun = false;
    private bool countDownStart = false;
    /// <summary>
    /// Resets every flag the Update countdown reads, so a later isOver starts a fresh countdown
    /// from countDownTime.
    /// </summary>
    public void IsRecoverHealth()
    {
        isOver = false;
        isRun = false;
        countDownStart = false;
        temCount = countDownTime;
        watchVideoToContinue.SetActive(false);
    }

    public void LevelComplete()
    {
        Debug.Log("lordetec--GamePlay--LevelComplete游戏成功");
    
        MyAdvertisementManager.OnShowNativeAds(5);
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].transform.localScale = Vector3.zero;
        }
        gameSuccess_P.SetActive(true);

        // Mode 2 writes UnlockMode1 and mode 3 writes UnlockMode2. Mathf.Max keeps progress from
        // moving back: if 4 is stored and currentLevel is 2, 4 stays. From level 10 onward the
        // mode is marked complete, Next is hidden and Replay moves into its place.
        if (PlayerPrefs.GetInt("ModeSelection") == 2)
        {
            if (RGF_GlobalConstant.selectedlevel < 10)
            {
                PlayerPrefs.SetInt("UnlockMode1", Mathf.Max(PlayerPrefs.GetInt("UnlockMode1", 1), RGF_GlobalConstant.currentLevel + 1)); // 主要解锁的是最大关卡数
            }else
            {
                PlayerPrefs.SetInt("ModeSelection2complete", 1);
                next.SetActive(false);
                reply.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0);
                reply.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0);
                reply.GetComponent<RectTransform>().localPosition = next.GetComponent<RectTransform>().localPosition;
            }
            
        }
        if (PlayerPrefs.GetInt("ModeSelection") == 3)
        {
            if (RGF_GlobalConstant.selectedlevel < 10)
            {
                PlayerPrefs.SetInt("UnlockMode2", Mathf.Max(PlayerPrefs.GetInt("UnlockMode2", 1), RGF_GlobalConstant.currentLevel + 1));
            }
            else
            {
                PlayerPrefs.SetInt("ModeSelection3complete",1);
                next.SetActive(false);
                reply.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0);
                reply.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0);
                reply.GetComponent<RectTransform>().localPosition = next.GetComponent<RectTransform>().localPosition;
            }
        }
        // The difference is cut down to whole seconds. At 30 or less (including negatives) all
        // three stars show, at 31 to 80 two show, and above 80 one shows. Gold rises by 200 in
        // every case.
        int time =(int)( GameManager.Instance.totaltime - GameManager.Instance.timer);
        if(time<=30)
        {
            RGF_GameData.Instance.SetGold(RGF_GameData.Instance.GetGold() + 200);
            starts[0].SetActive(true);
            // Invoke runs on scaled time, so star 1 shows one second later and star 2 one second
            // after that.
            Invoke("start1", 1);
        }

        else if (time > 30 && time <= 80)
        {
            RGF_GameData.Instance.SetGold(RGF_GameData.Instance.GetGold() + 200);
            starts[0].SetActive(true);
            Invoke("start3", 1);
        }
        else if(time > 80 )
        {
            RGF_GameData.Instance.SetGold(RGF_GameData.Instance.GetGold() + 200);
            starts[0].SetActive(true);
        }
    
    }
    private void start1()
    {
        starts[1].SetActive(true);
        Invoke("start2", 1);
    }

    private void start3()
    {
        starts[1].SetActive(true);
    }
    private void start2()
    {
        starts[2].SetActive(true);
    }
    /// <summary>
    /// Also plays the panel's sound and disables the RCC_Camera component. In mode 1 it shows the
    /// watch-video button and centres the replay button 75 units above the bottom.
    /// </summary>
    public void Gameover()
    {
        Debug.Log("lordetec--游戏结束失败RGF_GamePlay Gameover");
        for (int i=0;i<controls.Length;i++)
        {
            controls[i].transform.localScale = Vector3.zero;
        }
        gameoOver_P.SetActive(true);
        gameoOver_P.GetComponent<AudioSource>().Play();
        camer.GetComponent<RCC_Camera>().enabled = false;
        if (PlayerPrefs.GetInt("ModeSelection") == 1)
        {
            watchvideoad.SetActive(true);
            replyforover.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            replyforover.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            replyforover.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 75);
        }
    }

    /// <summary>
    /// Shows the same game-over panel plus the time-over text, but plays no sound and leaves the
    /// camera enabled.
    /// </summary>
    public void Timeover()
    {
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].transform.localScale = Vector3.zero;
        }
        gameoOver_P.SetActive(true);
        timeovertext.SetActive(true);
    }

    /// <summary>
    /// Walks the hierarchy depth-first, logging each child's name before recursing into that child.
    /// </summary>
    void OnShowChild(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            //只有父类包含子对象才会继续往下循环
            Debug.Log("!!父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            OnShowChild(parent.GetChild(i));
        }
    }


    //显示文本字体的
    void OnShowText(Transform parent)
    {
        // GetComponentsInChildren also includes a Text on the parent itself and, by default, skips
        // inactive objects.
        Text[] txt = parent.GetComponentsInChildren<Text>();

        for (int i = 0; i < txt.Length; i++)
        {
            Debug.Log("!!字体父对象的名字是："+ txt[i].transform.parent.name + "字体的名字是：" + txt[i].transform.name + "字体是" + txt[i].text);
        }

    }
}
