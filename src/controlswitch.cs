/*
 * Cycles the mobile input mode on each call and changes this object's Image to match. It starts
 * from touch input, the mode GameController sets at start. Each press advances one step: steering
 * wheel with sprite 0, then gyro with sprite 1, then touch with sprite 2. changeimage needs at
 * least three sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class controlswitch : MonoBehaviour {

	public Sprite[] changeimage;
	int i;

	// Use this for initialization
	void Start () {
		i = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Switch()
	{
		if (i == 0) {
			RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.SteeringWheel;
			gameObject.GetComponent<Image> ().sprite = changeimage [0];
			i = 1;
		} else if (i == 1) {
			RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.Gyro;
			gameObject.GetComponent<Image> ().sprite = changeimage [1];
			i = 2;
		} else if (i == 2) {
			RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.TouchScreen;
			gameObject.GetComponent<Image> ().sprite = changeimage [2];
			i = 0;
		}
	}
}
