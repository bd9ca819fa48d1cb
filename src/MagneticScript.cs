/*
 * Attaches this object to a collider tagged "Magnet" with a locked ConfigurableJoint. It starts
 * with no break limit for 1.5 s, then sets a breaking force of 5. It forces a break once the
 * object's x falls below -2.8. After any break it blocks a new grab for 3 s.
 */
using UnityEngine;

public class MagneticScript : MonoBehaviour {
	public FishScript fishScript;
	private AudioSource sound;
	private ConfigurableJoint joint;
	private float removeTime;
	private float breakTime;
	
	void Start () {
		sound = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// The timers lose 0.02 per physics step, so 1.5 lasts 75 steps and 3 lasts 150.
	/// </summary>
	void FixedUpdate () {
		if (removeTime > 0f) {
			removeTime -= 0.02f;
		}
		if (joint != null) {
			if (breakTime > 0f) {
				breakTime -= 0.02f;
				if (breakTime <= 0f) {
					joint.breakForce = 5f;
					joint.breakTorque = 5f;
				}
			} else if (transform.position.x < -2.8f) {
				// A zero break force releases the object on the next physics step.
				joint.breakForce = 0f;
				joint.breakTorque = 0f;
			}
		}
	}

	void OnTriggerEnter(Collider collision) {
		// removeTime gives a 3-second wait after a drop so the magnet cannot grab the fish again
		// at once; a fish already held gets no second joint.
		if (joint == null && removeTime <= 0f && collision.gameObject.tag == "Magnet") {
			fishScript.LimitBrake = true;
			// The joint is added and then fetched back; its anchor sits 0.15 below the magnet's
			// origin.
			gameObject.AddComponent<ConfigurableJoint> ();
			joint = gameObject.GetComponent <ConfigurableJoint>();
			if (joint != null) {
				joint.xMotion = ConfigurableJointMotion.Locked;
				joint.yMotion = ConfigurableJointMotion.Locked;
				joint.zMotion = ConfigurableJointMotion.Locked;
				joint.autoConfigureConnectedAnchor = false;
				joint.anchor = new Vector3 (0f, 0f, 0f);
				joint.connectedAnchor = new Vector3 (0f, -0.15f, 0f);
				joint.connectedBody = collision.gameObject.rigidbody;
				breakTime = 1.5f;
				sound.PlayOneShot(sound.clip);
			}
		}
	}

	/// <summary>
	/// Clears the reference so OnTriggerEnter can attach a new joint once removeTime runs out.
	/// </summary>
	void OnJointBreak(float breakForce) {
		removeTime = 3f;
		Destroy(joint);
		joint = null;
	}
}
