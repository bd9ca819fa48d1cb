/*
 * Fades a UI element and its optional child Text and Image in or out by driving their alpha, or
 * makes them blink a set number of times. SetFade and SetBlink only set direction and counters;
 * Update moves fade toward 0 or 1 each frame. It deactivates the object when a plain fade-out ends
 * and makes an attached Button interactable again when a rise to full ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeCtrl : MonoBehaviour {

	// Image
	public Text childText;
	public Image childImage;

	// handle
	private Text thisText;
	private Image thisImage;
	private Button thisButton;

	// fade
	private float fade;
	private float fadeDelta;
	private float srcAlpha;
	private float red;
	private float green;
	private float blue;
	private int blink;
	
	// Use this for initialization
	void Awake () {
		blink = -1;
		fade = 1.0f;
		fadeDelta = 0;
		srcAlpha = 1;
		red = green = blue = 1;
		thisButton = GetComponent<Button>();
		thisImage = GetComponent<Image>();
		thisText = GetComponent<Text>();
		if (thisImage != null) {
			srcAlpha = thisImage.color.a;
		}
	}


	void Update () {
		if (fadeDelta != 0) {
			// The rate doubles fadeDelta: a fade at ±1 takes half a second, and a blink half-cycle
			// at ±2 takes a quarter.
			fade += Time.deltaTime * fadeDelta * 2.0f;
			if (fade <= 0) {
				fade = 0;
				if (blink > 0) {
					blink--;
					fadeDelta = 2.0f;
				} else {
					fadeDelta = 0;
					this.gameObject.SetActive(false);
				}
			} else if (fade >= 1) {
				fade = 1;
				if (blink > 0) {
					blink--;
					fadeDelta = -2.0f;
				} else {
					fadeDelta = 0;
					if (thisButton != null) {
						thisButton.interactable = true;
					}
				}
			}
			// While blinking only the child Text and Image flash; this object's own graphic
			// keeps its colour. Applied after the clamp, so each fade ends at 0 or full.
			if (blink < 0) {
				if (thisImage != null) {
					thisImage.color = new Color(red, green, blue, fade * srcAlpha);
				}
				if (thisText != null) {
					thisText.color = new Color(red, green, blue, fade * srcAlpha);
				}
			}
			if (childText != null) {
				childText.color = new Color(red, green, blue, fade);
			}
			if (childImage != null) {
				childImage.color = new Color(red, green, blue, fade);
			}
		}
	}

	public void SetBlink (int num) {
		// SetBlink(2) sets 3, giving fall, rise, fall, rise from the current fade; it ends at full
		// with blink 0.
		blink = num * 2 - 1;
		fadeDelta = -2.0f;
	}

	public void SetFade (bool visible) {
		this.gameObject.SetActive (true);
		if (thisButton != null) {
			thisButton.interactable = false;
		}
		if (visible) {
			fadeDelta = 1.0f;
			fade = 0;
		} else {
			fadeDelta = -1.0f;
			fade = 1.0f;
		}
		blink = -1;
		// Running Update at once applies the starting alpha now, so a fade-in does not show one
		// frame at its old colour.
		Update();
	}
}
