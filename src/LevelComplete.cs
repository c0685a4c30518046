/*
 * Ends a level as won when the object carrying this script enters a trigger tagged "Gamewin". The
 * goal object is switched off so it cannot fire again. Its name, "Level1" to "Level20", selects
 * which celebration camera to activate. The shared gamewin flag is set, and the level-complete
 * screen is scheduled half a second later. The level timer stops for every "Gamewin" trigger. The
 * delayed win call checks GameManager.gameover, and Gameover.lose does the reverse check on
 * gamewin. Both scripts therefore read the other's flag at the moment their delayed call fires.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour {
    /// <summary>
    /// The camera index is the level number minus one. For example, a goal named "Level7" activates
    /// camers[6]. The array needs 20 entries to cover every name handled here.
    /// </summary>
    public GameObject[] camers;
    bool check;

    private void Start()
    {
        check = false;

    }

    private void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Gamewin")
        {
            check = true;
            // Disabling the collider and then the whole goal object keeps the same goal from
            // triggering a second win.
            col.gameObject.GetComponent<BoxCollider>().enabled = false;
            col.gameObject.SetActive(false);

            // A "Gamewin" trigger with any other name activates no camera, sets no gamewin and
            // schedules no win. The timer below is still stopped.
            if (col.gameObject.name == "Level1")
            {
                camers[0].SetActive(true);
                // gamewin is set here, before the half-second delay. If a "Gameover" trigger fires
                // within that window, Gameover.lose will see it and skip the lose screen.
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level2")
            {
                camers[1].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level3")
            {
                camers[2].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level4")
            {
                camers[3].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level5")
            {
                camers[4].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level6")
            {
                camers[5].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level7")
            {
                camers[6].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level8")
            {
                camers[7].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level9")
            {
                camers[8].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level10")
            {
                camers[9].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level11")
            {
                camers[10].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level12")
            {
                camers[11].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level13")
            {
                camers[12].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level14")
            {
                camers[13].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level15")
            {
                camers[14].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level16")
            {
                camers[15].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level17")
            {
                camers[16].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level18")
            {
                camers[17].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level19")
            {
                camers[18].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            else if (col.gameObject.name == "Level20")
            {
                camers[19].SetActive(true);
                GameManager.Instance.gamewin = true;
                Invoke("win", 0.5f);
            }
            // Runs for every "Gamewin" trigger, whatever its name, and stops timehandler from
            // advancing the clock.
            GameManager.Instance.b_IsTimeEnable = false;

        }
    }

    void win()
    {
        // If a game-over was flagged, even during the delay, the level-complete screen is not
        // shown.
        if (GameManager.Instance.gameover)
        {
            return;
        }
        // Looks up a scene object named "RCCCanvas" on each call. That object must carry
        // RGF_GamePlay, or this line throws.
        GameObject.Find("RCCCanvas").GetComponent<RGF_GamePlay>().LevelComplete();
    }
}
