/*
 * Runs the level clock stored in GameManager.timer each frame and shows it as mm:ss. The ticking
 * audio stops once the level is won or lost. While time is enabled, the clock counts up in mode 1
 * and down in every other mode, with a one-time red warning under 15 seconds. The run ends as
 * timed out once the timer is below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class timehandler : MonoBehaviour
{
    public Text timertxt;
    bool sound;

    void Start()
    {
        sound = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.gamewin || GameManager.Instance.gameover)
        {
            timertxt.GetComponent<AudioSource>().Stop();
        }

        if (GameManager.Instance.b_IsTimeEnable)
        {
			
			//一关游戏倒计时结束 游戏失败
            if(GameManager.Instance.timer < 1f)
            {
                if (!GameManager.Instance.gamewin)
                {
                    // The time-over screen appears only if the level was not already won. The
                    // game-over flags below are set either way.
                    GameObject.Find("RCCCanvas").GetComponent<RGF_GamePlay>().Timeover();
                }
				GameManager.Instance.b_IsGameOver = true;
                GameManager.Instance.b_IsTimeEnable = false;
				timertxt.GetComponent<Animator> ().enabled = false;
				timertxt.GetComponent<AudioSource> ().Stop ();
				// Setting gameover stops the ticking audio on later frames and makes
				// LevelComplete.win skip its screen.
				GameManager.Instance.gameover = true;
                
            }
            else if (PlayerPrefs.GetInt("ModeSelection") == 1)
            {
                GameManager.Instance.timer +=Time.deltaTime;
                int minutes = Mathf.FloorToInt(GameManager.Instance.timer / 60f);
                // For example, a timer of 75.4 gives 1 minute and 15 seconds, displayed as
                // "01:15".
                int seconds = Mathf.FloorToInt(GameManager.Instance.timer % 60f);
                timertxt.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
            else {
                GameManager.Instance.timer -= Time.deltaTime;
                int minutes = Mathf.FloorToInt(GameManager.Instance.timer / 60f);
                int seconds = Mathf.FloorToInt(GameManager.Instance.timer % 60f);
                timertxt.text = string.Format("{0:00}:{1:00}", minutes, seconds);

                // The sound flag makes the warning fire only once. The first frame below 15
                // seconds, say at 14.98, plays the audio, turns the text red and starts the
                // animator.
                if (GameManager.Instance.timer < 15 && !sound)
                {
                    timertxt.GetComponent<AudioSource>().Play();
                    timertxt.color = Color.red;
                    timertxt.GetComponent<Animator>().enabled = true;
                    sound = true;

                }
            }
        }
    }
}
