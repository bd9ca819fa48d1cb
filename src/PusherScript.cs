/*
 * Moves a body up and down toward a target height, with a random phase and speed. It falls three
 * times faster than it rises and stops when paused.
 */
using UnityEngine;

public class PusherScript : MonoBehaviour {
	private float y;
	private float rot;
	private float speed;
	private bool isPause;

	void Start () {
		rot = Random.Range (0, Mathf.PI * 2f);
		speed = Random.Range (0.8f, 1.2f);
		y = transform.position.y;
		isPause = false;
	}

	public void SetPause(bool p) {
		isPause = p;
	}

	void FixedUpdate () {
		if (isPause) {
			rigidbody.velocity = Vector3.zero;
			return;
		}
		// From π/2 to 3π/2 the sine falls, so the descent runs three times faster.
		if (rot < Mathf.PI * 0.5f || rot > Mathf.PI * 1.5f) {
			rot += speed * Time.deltaTime;
		} else {
			rot += speed * Time.deltaTime * 3f;
		}
		if (rot > Mathf.PI * 2f) {
			rot -= Mathf.PI * 2f;
		}
		// sin*1.2+1 spans -0.2 to 2.2 and is clamped to 0 to 2, so the target is 0 to 0.76 above
		// the start height.
		float target = y + Mathf.Min(2f, Mathf.Max(0f, Mathf.Sin(rot) * 1.2f + 1f)) * 0.38f;
		// Moves toward the target with a velocity ten times the gap in height.
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, (target - transform.position.y) * 10f, rigidbody.velocity.z);
	}
}
