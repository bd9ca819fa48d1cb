/*
 * Keeps a rigidbody turning about the Y axis, and lets SetPause freeze it as kinematic and later
 * restore the motion it had.
 */
using UnityEngine;

public class BaseRolling : MonoBehaviour {

	bool isPause;
	Vector3 savedVelocity;
	Vector3 savedAngularVelocity;
	
	
	public void SetPause (bool p) {
		if (p) {
			savedVelocity = rigidbody.velocity;
			savedAngularVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
		} else {
			rigidbody.isKinematic = false;
			rigidbody.velocity = savedVelocity;
			rigidbody.angularVelocity = savedAngularVelocity;
		}
		isPause = p;
	}

	// Update is called once per frame
	void FixedUpdate () {
		if (!isPause) {
			// This overwrites the spin every physics step, so the body keeps a steady -0.3 rad/s
			// turn whatever collisions add.
			rigidbody.angularVelocity = new Vector3 (0, -0.3f, 0);
		}
	}
}
