/*
 * Saves the trigger's own local pose, raised 0.75 units, as the respawn pose when the player
 * drives through it. It then marks a checkpoint reached, plays a sound and deactivates itself, so
 * each marker fires only once.
 */
using UnityEngine;

public class endlesscheckpoint : MonoBehaviour {
    public GameObject sound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {
            GameManager.Instance.position = new Vector3 (gameObject.transform.localPosition.x, gameObject.transform.localPosition.y+ 0.75f, gameObject.transform.localPosition.z);
			GameManager.Instance.rotations = gameObject.transform.localRotation;
			GameManager.Instance.checkpoint = 1;
            sound.GetComponent<AudioSource>().Play();
            gameObject.SetActive (false);
		}
	}
}
