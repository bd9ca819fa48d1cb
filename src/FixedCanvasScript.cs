/*
 * Scales the Canvas so that the shorter screen side always maps to baseSize units, and reapplies
 * the scale when the screen size changes.
 */
using UnityEngine;

public class FixedCanvasScript : MonoBehaviour {
	public float baseSize = 640f;
	private float crntScale;
	private Canvas canvas;

	/// <summary>
	/// Uses the shorter side: a 1280x720 screen gives 720 / 640 = 1.125, and so does 720x1280.
	/// </summary>
	private float CalcSize() {
		return ((Screen.width >= Screen.height) ? Screen.height : Screen.width) / baseSize;
	}

	void Start () {
		canvas = GetComponent<Canvas>();
		canvas.scaleFactor = crntScale = CalcSize();
	}
	
	void Update () {
		float scale = CalcSize();
		// Writes to the Canvas only when the value changes, such as after a rotation or resize.
		if (crntScale != scale) {
			canvas.scaleFactor = crntScale = scale;
		}
	}
}
