/*
 * Each frame copies only the pusher's height, keeping its own x and z.
 */
using UnityEngine;

public class PusherViewScript : MonoBehaviour {
	public GameObject pusher;

	void Update () {
		transform.position = new Vector3(transform.position.x, pusher.transform.position.y, transform.position.z);
	}
}
