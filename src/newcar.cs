/*
 * Turns the player's car into a randomly chosen car from a fixed set of ten when it drives into a
 * "Randomcar" trigger. The pickup object's children are used by position: child 0 is a camera,
 * child 1 is shown and child 2 is hidden, and the pickup's box collider is removed. The chosen car
 * takes over this car's speed and is placed beside it with a 30-degree tilt. This car is shrunk to
 * zero scale and loses its collider but keeps running. For 2.5 seconds, Update holds the gas
 * control fully on and pushes the new car forward. After that, wait releases the gas, hides the
 * pickup camera and reopens pickups.
 */
using UnityEngine;

public class newcar : MonoBehaviour {
    /// <summary>
    /// Must hold ten cars, because the random pick yields indices 0 to 9.
    /// </summary>
    public GameObject[] playercars;
    /// <summary>
    /// The RCC_UIController on this object has its pressing and input overridden every frame during
    /// the boost.
    /// </summary>
    public GameObject gas;
    /// <summary>
    /// Replaced by the chosen car on pickup. That car is the body Update pushes forward during the
    /// boost.
    /// </summary>
    public GameObject mainplayer;
    public GameObject camer;
    float speed;
    /// <summary>
    /// True from pickup until wait runs. It drives the boost in Update and blocks further pickups
    /// meanwhile.
    /// </summary>
    bool check;
    bool firstime;
    int car;

    // Use this for initialization
    void Start () {
        check = false;
		
	}
	
	// Update is called once per frame
	void Update () {
        if (check)
        {
            // Each frame of the boost, the gas control is forced to pressed with full input of 1.
            gas.GetComponent<RCC_UIController>().pressing = true;
            gas.GetComponent<RCC_UIController>().input = 1;
            // The force is scaled by frame time. At 60 fps, 1000000 × 0.0167 ≈ 16,667 is applied
            // along world +Z each frame, so the push per second stays about the same across frame
            // rates.
            mainplayer.GetComponent<Rigidbody>().AddForce(Vector3.forward * 1000000 * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // The !check test ignores other "Randomcar" triggers that arrive while a swap's 2.5-second
        // boost is still running.
        if (col.tag == "Randomcar" && !check)
        {
            check = true;
            // Relies on the pickup's child order: 0 is the camera, 1 is revealed and 2 is hidden.
            camer = col.gameObject.transform.GetChild(0).gameObject;

            col.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            GameObject abd = col.gameObject.transform.GetChild(1).gameObject;
            abd.SetActive(true);
            // Removing the pickup's box collider keeps the same pickup from firing again.
            Destroy(col.gameObject.GetComponent<BoxCollider>());
            // The integer form of Random.Range excludes its upper bound, so each value from 0 to 9
            // is equally likely.
            car = Random.Range(0, 10);
            if (car == 0)
            {
                Debug.Log("ok");
                mainplayer = playercars[0];
                // The current speed is read before this car is hidden, so the chosen car continues
                // at the same speed.
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                // X is fixed at 1.5, y is this car's y plus 0.3, and z is kept. These are local
                // values, so they line up only if both cars share a parent.
                playercars[0].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                // Pitches the new car 30 degrees about its X axis as it appears.
                playercars[0].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[0].GetComponent<RCC_CarControllerV3>().speed = speed;
                // Zero scale hides this car without deactivating it. Deactivating would stop
                // Update, which drives the boost.
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[0].SetActive(true);
                // With its own collider gone, the hidden car no longer collides or triggers
                // anything.
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                // Each branch schedules wait once, so the boost lasts 2.5 seconds from the pickup.
                Invoke("wait", 2.5f);

            }
            else if (car == 1)
            {
                mainplayer = playercars[1];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[1].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[1].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[1].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[1].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                Invoke("wait", 2.5f);


            }
            else if (car == 2)
            {
                mainplayer = playercars[2];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[2].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[2].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[2].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[2].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 3)
            {
                mainplayer = playercars[3];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[3].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[3].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[3].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[3].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 4)
            {
                mainplayer = playercars[4];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[4].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[4].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[4].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[4].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 5)
            {
                mainplayer = playercars[5];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[5].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[5].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[5].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[5].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 6)
            {
                mainplayer = playercars[6];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[6].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[6].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[6].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[6].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 7)
            {
                mainplayer = playercars[7];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[7].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[7].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[7].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[7].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 8)
            {
                mainplayer = playercars[8];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[8].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[8].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[8].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[8].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }
            else if (car == 9)
            {
                mainplayer = playercars[9];
                speed = this.gameObject.GetComponent<RCC_CarControllerV3>().speed;
                playercars[9].transform.localPosition = new Vector3(1.5f, this.gameObject.transform.localPosition.y + 0.3f, this.gameObject.transform.localPosition.z);
                playercars[9].transform.localRotation = Quaternion.Euler(30, 0, 0);
                playercars[9].GetComponent<RCC_CarControllerV3>().speed = speed;
                this.gameObject.transform.localScale = Vector3.zero;
                playercars[9].SetActive(true);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                camer.SetActive(true);
                abd.SetActive(true);
                Invoke("wait", 2.5f);

            }

            // Whatever scale the chosen car had stored, it is shown at unit scale.
            mainplayer.transform.localScale = Vector3.one;

        }
    }
    /// <summary>
    /// Ends the boost: it releases the gas press, hides the pickup camera and clears check so
    /// Update stops pushing. Clearing check also lets a later "Randomcar" trigger start a new swap.
    /// </summary>
    void wait()
    {
        gas.GetComponent<RCC_UIController>().pressing = false;
        camer.SetActive(false);
        check = false;
    }
}
