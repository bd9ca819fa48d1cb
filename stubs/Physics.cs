// Plain stand-in for Unity's physics, written from the calls of the game's scripts: bodies move by
// their velocities, locked joints hold their body, spheres report trigger contact. No gravity, no
// collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public enum ConfigurableJointMotion { Locked, Free }

	public class ConfigurableJoint : Component {
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public bool autoConfigureConnectedAnchor = true;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
	}

	static class Physics {
		internal static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

		/// <summary>One step after FixedUpdate, over the components of the active objects.</summary>
		internal static void Step(List<Component> live) {
			foreach (Rigidbody body in live.OfType<Rigidbody>().Where(b => !b.isKinematic)) {
				if (body.velocity.magnitude > 0f) {
					body.transform.position += body.velocity * Time.deltaTime;
				}
				float turn = body.angularVelocity.magnitude * Time.deltaTime * 180f / Mathf.PI;
				if (turn > 0f) {
					body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
				}
			}
			foreach (ConfigurableJoint joint in live.OfType<ConfigurableJoint>()) {
				if (joint.breakForce == 0f || joint.breakTorque == 0f) {
					joint.gameObject.SendMessage("OnJointBreak", joint.breakForce);
					Object.Destroy(joint);
				} else if (joint.connectedBody != null && joint.xMotion == ConfigurableJointMotion.Locked
						&& joint.yMotion == ConfigurableJointMotion.Locked && joint.zMotion == ConfigurableJointMotion.Locked) {
					Transform other = joint.connectedBody.transform;
					joint.transform.position = other.position + other.rotation * joint.connectedAnchor - joint.transform.rotation * joint.anchor;
				}
			}
			List<SphereCollider> spheres = live.OfType<SphereCollider>().ToList();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < spheres.Count; i++) {
				for (int j = i + 1; j < spheres.Count; j++) {
					SphereCollider a = spheres[i], b = spheres[j];
					// Any two spheres where one is a trigger report contact here, even with no
					// Rigidbody on either; Unity sends trigger messages only when at least one of
					// the two has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius) {
						now.Add((a, b));
					}
				}
			}
			foreach ((SphereCollider a, SphereCollider b) in now.Where(pair => !contacts.Contains(pair)).ToList()) {
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			contacts = now;
		}
	}
}
