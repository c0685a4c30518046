using UnityEngine;
using UnityEngine.UI;


public class Camerswitch : MonoBehaviour {

	public GameObject[] cam;
	int i;
	int carno;
	// Use this for initialization
	void Start () {
		// Read once at start, so a later change of selection is not seen.
		carno =  RGF_GameData.Instance.GetCurrentGunIndex();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void camer()
	{
	}
}
