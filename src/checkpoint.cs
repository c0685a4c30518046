/*
 * When the player enters the trigger, stores nextpoint[0]'s local pose, raised 0.75 units, as the
 * respawn pose and marks a checkpoint reached. It then plays a sound and swaps which marker is
 * active, hiding nextpoint[0] and showing nextpoint[1]. GameController applies these local
 * coordinates as the truck's local position.
 */
using UnityEngine;

public class checkpoint : MonoBehaviour {
    public GameObject[] nextpoint;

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
			GameManager.Instance.position = new Vector3 (nextpoint [0].transform.localPosition.x, nextpoint [0].transform.localPosition.y+ 0.75f, nextpoint [0].transform.localPosition.z);
			GameManager.Instance.rotations = nextpoint [0].transform.localRotation;
			GameManager.Instance.checkpoint = 1;
            sound.GetComponent<AudioSource>().Play();
            nextpoint [1].SetActive (true);
            nextpoint [0].SetActive (false);
		}
	}
}
