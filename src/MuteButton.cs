/*
 * Toggles global mute by setting AudioListener.volume to 0 or 1 and swapping the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour {
	public Image buttonImage;
	public Sprite muteOnImage;
	public Sprite muteOffImage;
	private bool isMute;

	void Start () {
	}

	public void OnMute() {
		isMute = !isMute;
		buttonImage.sprite = (isMute) ? muteOnImage : muteOffImage;
		AudioListener.volume = (isMute) ? 0f : 1f;
	}
}
