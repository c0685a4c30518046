/*
 * Spawns the next path piece when an object tagged "create" enters this trigger. It also blocks
 * further spawns for five seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class endlesspath : MonoBehaviour {
	public GameObject path;
	bool check;
	// Use this for initialization
	void Start () {
		check = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "create" && !check) {
			check = true;
			// Untagging the object and disabling its BoxCollider keep that same marker from
			// spawning a second piece.
			col.gameObject.tag = "Untagged";
			col.gameObject.GetComponent<BoxCollider> ().enabled = false;

			// The new piece is placed at the pose of the marker's first child, and it is activated
			// in case the path template is inactive.
			GameObject start= Instantiate(path, col.gameObject.transform.GetChild(0).position, col.gameObject.transform.GetChild(0).rotation);
			start.SetActive (true);

			// Invoke delays use scaled time, so the five-second cooldown stretches or stops with
			// Time.timeScale.
			Invoke (	"wait" , 5);
		}
	}

	void wait(){
		check = false;

	}
}
