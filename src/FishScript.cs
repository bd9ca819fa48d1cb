/*
 * Moves a fish body and its head rigidbody. Without LimitBrake the head tilt follows the body's
 * height and the body is capped at y 0.1; with it, the body adds to or takes from
 * GameCtrlScript.CatchFishNum as it crosses x -2.5. SetPause freezes both rigidbodies and restores
 * their saved velocities. A one-shot sound plays when the head angle drops through 2 degrees,
 * paused or not.
 */
using UnityEngine;

public class FishScript : MonoBehaviour
{
	public bool LimitBrake;
	public GameObject head;
	AudioSource sound;
	float headrot;
	bool isPause;
	bool isCatch;
	Vector3 savedVelocity;
	Vector3 savedAngularVelocity;
	Vector3 savedHeadVelocity;
	Vector3 savedHeadAngularVelocity;
	
	// Use this for initialization
	void Start ()
	{
		sound = GetComponent<AudioSource>();
	}
	
	public void SetPause (bool p) {
		if (p) {
			savedVelocity = rigidbody.velocity;
			savedAngularVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
			savedHeadVelocity = head.rigidbody.velocity;
			savedHeadAngularVelocity = head.rigidbody.angularVelocity;
			head.rigidbody.isKinematic = true;
		} else {
			rigidbody.isKinematic = false;
			rigidbody.velocity = savedVelocity;
			rigidbody.angularVelocity = savedAngularVelocity;
			head.rigidbody.isKinematic = false;
			head.rigidbody.velocity = savedHeadVelocity;
			head.rigidbody.angularVelocity = savedHeadAngularVelocity;
		}
		isPause = p;
	}

	void FixedUpdate()
	{
		Vector3 e = head.transform.rotation.eulerAngles;
		// Angles past 180 read as negative, so opening back up past zero is not taken for closing.
		float x = (e.x > 180f) ? e.x - 360f : e.x;
		if ((headrot > 2.0f) && (x<=2.0f)) {
			sound.PlayOneShot (sound.clip);
		}
		headrot = x;
		if (! isPause) {
			if (! LimitBrake) {
				// Tilt follows height: y 0 gives 65, y -0.15 gives 32.5, y -0.3 gives 0, clamped
				// to -15..65.
				float rot = 65.0f + transform.position.y * 65.0f / 0.3f;
				if (rot < -15.0f) {
					rot = -15.0f;
				}
				if (rot > 65.0f) {
					rot = 65.0f;
				}
				head.transform.localRotation = Quaternion.Euler (new Vector3 (rot, 0, 0));
				if (transform.position.y > 0.1f) {
					transform.position = new Vector3 (transform.position.x, 0.1f, transform.position.z);
					rigidbody.velocity = Vector3.zero;
				}
			} else {
				bool c = (transform.position.x < -2.5f);
				// The counter moves only when the side changes, so each fish adds at most one
				// while it stays past -2.5.
				if (c != isCatch) {
					isCatch = c;
					if (c) {
						GameCtrlScript.CatchFishNum++;
					} else {
						GameCtrlScript.CatchFishNum--;
					}
				}
			}
		}
	}
}
