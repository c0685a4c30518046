using UnityEngine;
using UnityEngine.UI;


public class Camerrotate : MonoBehaviour {
	public GameObject target;
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Orbits the target around world up at speed degrees per second, scaled by deltaTime.
		transform.RotateAround (target.transform.position, Vector3.up,speed * Time.deltaTime );
	}
}
