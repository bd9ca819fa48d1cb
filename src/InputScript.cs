/*
 * Drives two nested rotating objects and the main camera. Rotation input comes from mouse or touch
 * drags, arrow keys, or a scripted auto-play used on the title screen. Each input path ends in
 * UpdateSaoMove, which limits the rotations. Awake stores the starting rotations, and Reset
 * restores them between rounds.
 */
using UnityEngine;

public class InputScript : MonoBehaviour {
	public GameObject leftRightObject;
	public GameObject upDownObject;
	public GameObject cameraTarget;

	Vector3 pos;
	
	private float cameraRot;
	private float cameraLen;
	private float cameraHeight;
	private Quaternion initialUD;
	private Quaternion initialLR;

	public void Reset () {
		leftRightObject.transform.rotation = initialLR;
		upDownObject.transform.rotation = initialUD;
	}

	/// <summary>
	/// The limit test uses the angle before this step, so one step can pass a limit slightly. Euler
	/// angles run 0 to 360, so pitch stays roughly between -10 and 60 degrees, and yaw between -90
	/// and 40.
	/// </summary>
	public void UpdateSaoMove (float rdx, float rdy) {
		float angleX = upDownObject.transform.rotation.eulerAngles.x;
		float angleY = leftRightObject.transform.rotation.eulerAngles.y;
		
		if (rdx > 0f && 60f <= angleX && angleX <= 180f) {
			rdx = 0f;
		} else if (rdx < 0f && 180f <= angleX && angleX <= 350f) {
			rdx = 0f;
		} else {
			upDownObject.transform.Rotate(new Vector3(rdx, 0f, 0f));
		}	
		
		if (rdy > 0f && 40f <= angleY && angleY <= 180f) {
			rdy = 0f;
		} else if (rdy < 0f && 180f <= angleY && angleY <= 270f) {
			rdy = 0f;
		} else {
			leftRightObject.transform.Rotate(new Vector3(0f, rdy, 0f));
		}
	}

	public void UpdateInput(){
		// Camera Reset
		Vector3 dest = new Vector3(-4.7f, 3.5f, 3.1f);
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, dest, Time.deltaTime * 4f);
		
		Vector3 targetpos = cameraTarget.transform.position;
		Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, Quaternion.LookRotation(targetpos - Camera.main.transform.position), Time.deltaTime * 2f);
		
		// Widens the view as the target moves away from the origin: at distance 2 it is 36 + 20 =
		// 56, and from 3.4 on it is capped at 70.
		float destfov = Mathf.Min(70f, 36f + targetpos.magnitude * 10f);
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, destfov, Time.deltaTime * 2f);
		
		float rdx = 0f, rdy = 0f;
		
		// touch move
		const float MOVE_MAX = 200f;
		const float MOVE_SCREEN = 300f;

		// Taking the position on the press frame makes the first drag difference zero.
		if (Input.GetMouseButtonDown(0)) {
			pos = Input.mousePosition;
		}
		if (Input.GetMouseButton(0)) {
			// Previous minus current, so a drag to the right gives a negative yaw step.
			var diff = pos - Input.mousePosition;
			pos = Input.mousePosition;
			float lim = Time.deltaTime * MOVE_MAX * 2f;
			if (diff.magnitude > 0f) {
				if (diff.x != 0f) {
					// A drag across the full screen width would turn 300 degrees. Each frame is
					// capped at deltaTime * 400, about 6.7 degrees at 60 fps.
					rdy = diff.x / Screen.width * MOVE_SCREEN;
					if (rdy > lim) {
						rdy = lim;
					} else if (rdy < -lim) {
						rdy = -lim;
					}
				}
				if (diff.y != 0f) {
					rdx = diff.y / Screen.height * MOVE_SCREEN;
					if (rdx > lim) {
						rdx = lim;
					} else if (rdx < -lim) {
						rdx = -lim;
					}
				}
			}
		}

		// keyboard (ex.Android4.1.2)
		float mv  = 100f;
		// A held arrow key replaces any drag value on that axis, turning 100 degrees per second.
		if (Input.GetKey(KeyCode.LeftArrow)) {
			rdy = -mv * Time.deltaTime;
		} else if (Input.GetKey(KeyCode.RightArrow)) {
			rdy = mv * Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.UpArrow)) {
			rdx = mv * Time.deltaTime;
		} else if (Input.GetKey(KeyCode.DownArrow)) {
			rdx = -mv * Time.deltaTime;
		}

		if (rdx != 0f || rdy != 0f) {
			UpdateSaoMove(rdx, rdy);
		}
	}
	
	public void UpdateAutoPlay(){
		// Advances per frame, not per second, so the orbit speed depends on frame rate.
		cameraRot += 0.005f;
		// The orbit radius swings between 2 and 10. The camera eases toward the orbit point and
		// looks from that point toward (0, 1, 0).
		cameraLen = 6f + Mathf.Cos(cameraRot * 0.4f) * 4f;
		Vector3 dest = new Vector3(Mathf.Sin(cameraRot) * cameraLen, cameraHeight + Mathf.Sin(cameraRot * 0.6f) * 3f, Mathf.Cos(cameraRot) * cameraLen);
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, dest, Time.deltaTime * 2f);
		
		var targetpos = new Vector3(0f, 1f, 0f);
		Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.LookRotation(targetpos - dest), Time.deltaTime * 2f);
		
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60f, Time.deltaTime * 2f);
				
		// The objects sway on their own, still held by the limits in UpdateSaoMove.
		UpdateSaoMove (Mathf.Sin(cameraRot * 3.5f) * Time.deltaTime * 25f, Mathf.Cos(cameraRot * 2.5f) * Time.deltaTime * 50f);
	}

	/// <summary>
	/// Runs before any Start, so the rotations are stored before GameCtrlScript's first Reset.
	/// </summary>
	void Awake() {
		initialUD = upDownObject.transform.rotation;
		initialLR = leftRightObject.transform.rotation;
	}

	void Start () {
		cameraRot = Mathf.PI;
		cameraHeight = 5f;
		Camera.main.transform.position = new Vector3(-3f, 14f, -7f);
		Camera.main.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 1f, 0f) - Camera.main.transform.position);
	}
}
