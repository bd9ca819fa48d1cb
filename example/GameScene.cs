/*
 * Build clears the engine's scene, then creates the camera, the rod hierarchy ending in the hook,
 * the base, the controller, the fish and pusher prefabs and the canvas, filling each script's
 * fields with objects made before it. Its helpers each add one object or component and return it,
 * so Build can assign the result in place. Prefab hands an object to Engine.MakePrefab, which
 * takes it and its children out of the live scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the Unity scene does: the objects, the scripts' public fields
/// and the buttons' handlers. No art: sprites and clips are blank placeholders named for their use.
/// </summary>
public static class GameScene {

	public static GameCtrlScript Build() {
		// Clearing first lets Build run again without leaving a second set of objects that
		// GameObject.Find could match.
		Engine.Clear();
		var mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		// The rod stands outside the base: UpArrow lowers hari onto the fish at (-1.76, 0), LeftArrow
		// swings it out past x = -2.8.
		var rod = new GameObject("rod");
		rod.transform.position = new Vector3(-1.76f, 1.6f, -3f);
		GameObject rodTilt = Child("rodTilt", rod, 0f);
		// hari sits 3.2 along rodTilt's local z, so turning rodTilt swings it on an arc of that
		// radius.
		GameObject hari = Child("hari", rodTilt, 3.2f);
		hari.tag = "Magnet";
		hari.AddComponent<Rigidbody>();
		var magnet = hari.AddComponent<SphereCollider>();
		// Fish spheres have radius 0.2, so hari touches a fish when the centres come within 0.3 +
		// 0.2 = 0.5.
		magnet.isTrigger = true;
		magnet.radius = 0.3f;
		var hariScript = hari.AddComponent<HariScript>();
		for (int i = 0; i < 5; i++) {
			// The five segments sit at local z 0, 0.6, 1.2, 1.8 and 2.4, stepping toward hari; ito
			// needs at least five slots.
			hariScript.ito[i] = Child("ito" + i, rodTilt, 0.6f * i);
			hariScript.ito[i].AddComponent<Rigidbody>();
		}
		var input = rod.AddComponent<InputScript>();
		input.leftRightObject = rod;
		input.upDownObject = rodTilt;
		input.cameraTarget = hari;

		var rolBase = new GameObject("rolBase");
		rolBase.AddComponent<Rigidbody>();
		rolBase.AddComponent<BaseRolling>();

		var ctrlObject = new GameObject("GameCtrl");
		ctrlObject.AddComponent<AudioSource>();
		var ctrl = ctrlObject.AddComponent<GameCtrlScript>();
		ctrl.rolBase = rolBase;
		ctrl.hari = hari;
		ctrl.saoScript = input;
		ctrl.audioClip = new[] { Asset<AudioClip>("ok"), Asset<AudioClip>("catch") };
		ctrl.SpriteEn = new[] { Asset<Sprite>("title"), Asset<Sprite>("pause"), Asset<Sprite>("timeup"), Asset<Sprite>("complete") };
		// Both sprite arrays keep the same order of four, so one index picks the same screen in
		// either language.
		ctrl.SpriteJp = new[] { Asset<Sprite>("title_ja"), Asset<Sprite>("pause_ja"), Asset<Sprite>("timeup_ja"), Asset<Sprite>("complete_ja") };
		for (int i = 0; i < 4; i++) {
			var fish = new GameObject("fish" + i);
			fish.AddComponent<Rigidbody>();
			var fishScript = fish.AddComponent<FishScript>();
			fishScript.head = Child("head", fish, 0.15f);
			fishScript.head.AddComponent<Rigidbody>();
			// When a prefab is copied, this reference is remapped to the copy's own FishScript.
			fish.AddComponent<MagneticScript>().fishScript = fishScript;
			fish.AddComponent<SphereCollider>().radius = 0.2f;
			fish.AddComponent<AudioSource>().clip = Asset<AudioClip>("fish");
			// Prefab removes each fish with its head from the scene; fishPrefab needs at least
			// four slots.
			ctrl.fishPrefab[i] = Prefab(fish);
		}
		ctrl.pusherPrefab = new GameObject("pusher");
		ctrl.pusherPrefab.AddComponent<Rigidbody>();
		ctrl.pusherPrefab.AddComponent<PusherScript>();
		Prefab(ctrl.pusherPrefab);
		ctrl.pusherViewPrefab = Prefab(new GameObject("pusherView", typeof(PusherViewScript)));
		new GameObject("DirectTap", typeof(DirectTapPluginAndroid));

		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(FixedCanvasScript));
		ctrl.timePanel = Ui<Image>("timePanel", canvas, "panel");
		// The text goes under its panel, so the FadeCtrl added to the panel gets that Text as
		// childText.
		ctrl.timeText = Ui<Text>("timeText", ctrl.timePanel.gameObject, "5:00");
		Fade(ctrl.timePanel).childText = ctrl.timeText;
		ctrl.statePanel = Ui<Image>("statePanel", canvas, "panel");
		ctrl.fishText = Ui<Text>("fishText", ctrl.statePanel.gameObject, "0");
		Fade(ctrl.statePanel).childText = ctrl.fishText;
		ctrl.labelImage = Ui<Image>("labelImage", canvas, null);
		Fade(ctrl.labelImage);
		ctrl.startButton = Button("startButton", canvas, ctrl.OnStartButton);
		ctrl.startText = Ui<Text>("startText", ctrl.startButton.gameObject, "");
		Fade(ctrl.startButton).childText = ctrl.startText;
		ctrl.moreButton = Button("moreButton", canvas, ctrl.OnMoreButton);
		ctrl.moreText = Ui<Text>("moreText", ctrl.moreButton.gameObject, "");
		Fade(ctrl.moreButton).childText = ctrl.moreText;
		ctrl.otherButton = Button("otherButton", canvas, ctrl.OnOtherButton);
		ctrl.otherText = Ui<Text>("otherText", ctrl.otherButton.gameObject, "");
		Fade(ctrl.otherButton).childText = ctrl.otherText;
		ctrl.pauseButton = Button("pauseButton", canvas, ctrl.OnPauseButton);
		Fade(ctrl.pauseButton);
		ctrl.copyright = Ui<Text>("copyright", canvas, "(c) All rights reserved");
		Fade(ctrl.copyright);
		ctrl.muteButton = Button("muteButton", canvas, null);
		// OnMute is attached after the button exists, since MuteButton lives on the button's own
		// object.
		var mute = ctrl.muteButton.gameObject.AddComponent<MuteButton>();
		ctrl.muteButton.onClick.AddListener(mute.OnMute);
		mute.buttonImage = ctrl.muteButton.image;
		mute.muteOnImage = Asset<Sprite>("mute on");
		// The button starts on the mute-off sprite, and that same object is kept as muteOffImage.
		mute.muteOffImage = mute.buttonImage.sprite = Asset<Sprite>("mute off");
		return ctrl;
	}

	static GameObject Child(string name, GameObject parent, float forward) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		// The parent is set before localPosition because setting parent keeps the world position;
		// the local offset then overrides it.
		child.transform.localPosition = new Vector3(0f, 0f, forward);
		return child;
	}

	static T Asset<T>(string name) where T : UnityEngine.Object, new() {
		return new T { name = name };
	}

	static GameObject Prefab(GameObject asset) {
		Engine.MakePrefab(asset);
		return asset;
	}

	/// <summary>A UI object under parent: a Text with that text, or an Image with a sprite of that name.</summary>
	static T Ui<T>(string name, GameObject parent, string value) where T : Graphic {
		var ui = new GameObject(name, typeof(RectTransform), typeof(T));
		ui.transform.parent = parent.transform;
		T graphic = ui.GetComponent<T>();
		// A Text always takes value; an Image gets a sprite only when value is not null.
		if (graphic is Text text) {
			text.text = value;
		} else if (value != null) {
			(graphic as Image).sprite = Asset<Sprite>(value);
		}
		return graphic;
	}

	static Button Button(string name, GameObject parent, Action onClick) {
		// Every button is an Image with the sprite "button" plus a Button on that object whose
		// image points back at it.
		Image image = Ui<Image>(name, parent, "button");
		var button = image.gameObject.AddComponent<Button>();
		button.image = image;
		button.onClick.AddListener(onClick);
		return button;
	}

	static FadeCtrl Fade(Component target) {
		return target.gameObject.AddComponent<FadeCtrl>();
	}
}
