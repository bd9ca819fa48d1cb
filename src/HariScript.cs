/*
 * Pauses and resumes the physics of one body and its five linked bodies in ito by making them
 * kinematic. It stores their linear and angular velocities first, and writes them back on resume.
 */
using UnityEngine;

public class HariScript : MonoBehaviour {
	public GameObject[] ito = new GameObject[5];
	private Vector3 savedVelocity;
	private Vector3 savedAngularVelocity;
	private Vector3[] itoVelocity = new Vector3[5];
	private Vector3[] itoAngularVelocity = new Vector3[5];
	
	void Start () {
	}

	/// <summary>
	/// Resume restores the values saved by the last pause call, so a resume with no pause before it
	/// restores zero vectors.
	/// </summary>
	public void SetPause(bool p) {
		if (p) {
			savedVelocity = rigidbody.velocity;
			savedAngularVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
			for (int i = 0; i < 5; i++) {
				itoVelocity[i] = ito[i].rigidbody.velocity;
				itoAngularVelocity[i] = ito[i].rigidbody.angularVelocity;
				ito[i].rigidbody.isKinematic = true;
			}
		} else {
			// Kinematic is cleared before the velocities are written back, so the bodies simulate
			// again from the saved motion.
			rigidbody.isKinematic = false;
			rigidbody.velocity = savedVelocity;
			rigidbody.angularVelocity = savedAngularVelocity;
			for (int i = 0; i < 5; i++) {
				ito[i].rigidbody.isKinematic = false;
				ito[i].rigidbody.velocity = itoVelocity[i];
				ito[i].rigidbody.angularVelocity = itoAngularVelocity[i];
			}
		}
	}
}
