/*
 * Swaps the player's vehicle for a matching wreck-style replacement when it touches a "Gameover"
 * trigger. Start picks the live vehicle and its replacement by the stored index and publishes the
 * live one to GameManager. The first "Gameover" trigger hides that vehicle, spawns the replacement
 * in its place and sets the shared game-over flags. After delays, it shows the lose screen unless
 * a win is already flagged, then freezes this object's rigidbody.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameover : MonoBehaviour
{
    
    /// <summary>
    /// Each obj entry is the replacement spawned for the player entry at the same index, so the two
    /// arrays must stay aligned.
    /// </summary>
    public GameObject[] obj;
    public GameObject[] player;
    public GameObject mainplayer;
    public GameObject mainplayer1;
    public GameObject cam;
    /// <summary>
    /// Indices 0–9 select a pair; any other value leaves the inspector-assigned mainplayer and
    /// mainplayer1 unchanged.
    /// </summary>
    public int currentcar;
    bool check;

    // Use this for initialization
    void Start()
    {
        // Cleared on scene start so the first "Gameover" trigger of this run is handled.
        GameManager.Instance.checkforgameover = false;
        currentcar = RGF_GameData.Instance.GetCurrentGunIndex();
       
        if (currentcar == 0)
        {
            mainplayer = player[0];
            mainplayer1 = obj[0];
        }
        else if (currentcar == 1)
        {
            mainplayer = player[1];
            mainplayer1 = obj[1];
        }
        else if (currentcar == 2)
        {
            mainplayer = player[2];
            mainplayer1 = obj[2];
        }
        else if (currentcar == 3)
        {
            mainplayer = player[3];
            mainplayer1 = obj[3];
        }
        else if (currentcar == 4)
        {
            mainplayer = player[4];
            mainplayer1 = obj[4];
        }
        else if (currentcar == 5)
        {
            mainplayer = player[5];
            mainplayer1 = obj[5];
        }
        else if (currentcar == 6)
        {
            mainplayer = player[6];
            mainplayer1 = obj[6];
        }
        else if (currentcar == 7)
        {
            mainplayer = player[7];
            mainplayer1 = obj[7];
        }
        else if (currentcar == 8)
        {
            mainplayer = player[8];
            mainplayer1 = obj[8];
        }
        else if (currentcar == 9)
        {
            mainplayer = player[9];
            mainplayer1 = obj[9];
        }

        GameManager.Instance.mainplayer = mainplayer;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Gameover")
        {
            // checkforgameover lives in GameManager, so only the first qualifying trigger runs the
            // sequence.
            if (!GameManager.Instance.checkforgameover) {

                GameManager.Instance.b_IsTimeEnable = false;
                mainplayer.SetActive(false);
                GameManager.Instance.checkforgameover = true;
                GameManager.Instance.newplayer = Instantiate (mainplayer1, mainplayer.transform.position, mainplayer.transform.rotation);

                GameManager.Instance.gameover = true;
                // Invoke finds methods by name string, so renaming lose or rigibody silently
                // breaks these delayed calls.
                Invoke("lose", 0.5f);
				Invoke ("rigibody", 1f);
            }

        }
    }

    void lose()
    {
        // LevelComplete sets gamewin before its own delayed win call, so a win flagged first
        // suppresses the lose screen.
        if (GameManager.Instance.gamewin)
        {
            return;
        }
        GameObject.Find("RCCCanvas").GetComponent<RGF_GamePlay>().Gameover();
    }
    void rigibody()
    {
		// Makes the rigidbody on the object carrying this script kinematic, so physics stops
		// moving it.
		this.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
    }
}
