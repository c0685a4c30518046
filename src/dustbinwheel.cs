/*
 * Spins two wheel objects to match the car's speed while it moves faster than 0.2, with the
 * direction taken from the on-screen pedal buttons. A pressed gas or back pedal sets the
 * direction, and i remembers the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class dustbinwheel : MonoBehaviour {
	public GameObject[] trye;
	public GameObject car;
	public GameObject gas;
	public GameObject back;
	bool check;
	float speed;
	int i;
	// Use this for initialization
	void Start () {
		check = false;
	}
	
	// Update is called once per frame
	void Update () {
        
		speed = car.GetComponent<RCC_CarControllerV3>().speed;
		// At a speed of 10, each wheel turns 10 degrees about its own x axis every frame, without
		// any frame-time scaling.
		if (car.GetComponent<RCC_CarControllerV3>().speed > 0.2f) {
			if (gas.GetComponent <RCC_UIController>().pressing ) {
				trye [0].transform.Rotate (Vector3.right * speed);
				trye [1].transform.Rotate (Vector3.right * speed);
				i = 0;
			}
			else if (back.GetComponent <RCC_UIController>().pressing) {
				i = 1;
				trye [0].transform.Rotate (-Vector3.right * speed);
				trye [1].transform.Rotate (-Vector3.right * speed);

			} else if (!gas.GetComponent <RCC_UIController>().pressing && i == 0) {
				trye [0].transform.Rotate (Vector3.right * speed);
				trye [1].transform.Rotate (Vector3.right * speed);
			} else if (!back.GetComponent <RCC_UIController>().pressing && i == 1) {
				trye [0].transform.Rotate (-Vector3.right * speed);
				trye [1].transform.Rotate (-Vector3.right * speed);
			}

		}

	}
}
