/*
 * Checks FadeCtrl on a lone button object whose image starts at half alpha, with a separate Text
 * as its child label. One frame is run after setup so the component can start. Fades and blinks
 * are stepped frame by frame, and the test reads the label's alpha, the button's interactable
 * flag, the image's alpha, and whether the object stays active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FadeCtrlTests : Printed {
	readonly Image image;
	readonly Text label;
	readonly Button button;
	readonly FadeCtrl fade;

	public FadeCtrlTests() {
		Engine.Clear();
		var target = new GameObject("button", typeof(RectTransform), typeof(Image), typeof(Button));
		image = target.GetComponent<Image>();
		image.color = new Color(1f, 1f, 1f, 0.5f);
		button = target.GetComponent<Button>();
		fade = target.AddComponent<FadeCtrl>();
		fade.childText = label = new GameObject("label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		Program.Run(1);
	}

	[Fact]
	public void FadingOutEndsWithTheObjectInactive() {
		fade.SetFade(false);
		Program.Run(30);
		Assert.False(fade.gameObject.activeSelf);
	}

	[Fact]
	public void BlinkDipsThreeTimesAndEndsAtFullAlphaStillActive() {
		fade.SetBlink(3);
		Assert.Equal(3, Dips(label, 100));
		Assert.Equal(1f, label.color.a);
		Assert.True(fade.gameObject.activeSelf);
	}

	[Fact]
	public void AFadedButtonIsPressableOnlyOnceFullyInAndItsImageStaysUnderItsOwnAlpha() {
		fade.SetFade(true);
		for (int i = 0; i < 30; i++) {
			// Interactable matches exactly the label reaching alpha 1, and the image never passes
			// its own starting 0.5.
			Assert.Equal(label.color.a == 1f, button.interactable);
			Assert.InRange(image.color.a, 0f, 0.5f);
			Program.Run(1);
		}
		Assert.True(button.interactable);
		Assert.Equal(0.5f, image.color.a);
	}
}
