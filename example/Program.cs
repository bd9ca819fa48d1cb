using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene, runs frames of 0.02 s, turns the commands read from standard
/// input into input, and prints the screen as text after each command.
/// </summary>
public static class Program {
	const string Usage = "commands: click NAME | key KEYCODE FRAMES | drag DX DY | wait SECONDS | screen W H";
	const int DragFrames = 10;

	public static void Main() {
		GameScene.Build();
		Run(1);
		Console.Write(ScreenText());
		string line;
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			try {
				Execute(line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine(Usage);
			}
			Console.Write(ScreenText());
		}
	}

	public static void Execute(string command) {
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words[0] : "") {
		case "click":
			Button button = GameObject.Find(words[1])?.GetComponent<Button>();
			if (button == null || !button.interactable) {
				Console.WriteLine(words[1] + " cannot be pressed now");
			} else {
				button.onClick.Invoke();
			}
			Run(1);
			break;
		case "key":
			KeyCode key = Enum.Parse<KeyCode>(words[1]);
			Input.SetKey(key, true);
			Run(int.Parse(words[2]));
			Input.SetKey(key, false);
			Run(1);
			break;
		case "drag":
			Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			Input.SetMouseButton(true);
			Run(1);
			for (int i = 0; i < DragFrames; i++) {
				Input.mousePosition += new Vector3(Number(words[1]) / DragFrames, Number(words[2]) / DragFrames, 0f);
				Run(1);
			}
			Input.SetMouseButton(false);
			Run(1);
			break;
		case "wait":
			Run((int)Math.Round(Number(words[1]) / Time.deltaTime));
			break;
		case "screen":
			Screen.width = int.Parse(words[1]);
			Screen.height = int.Parse(words[2]);
			Run(1);
			break;
		default:
			Console.WriteLine(Usage);
			break;
		}
	}

	/// <summary>Runs frames until the count is reached or the application quits.</summary>
	public static void Run(int frames) {
		for (int i = 0; i < frames && !Application.quitCalled; i++) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// The screen size and canvas scale, the rod's angles and hook, then each Text and each Image
	/// with a sprite that is active and not fully transparent.
	/// </summary>
	public static string ScreenText() {
		var screen = new StringBuilder();
		Canvas canvas = UnityEngine.Object.FindObjectsOfType<Canvas>()[0];
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "screen: {0}x{1}, canvas scale {2}", Screen.width, Screen.height, canvas.scaleFactor));
		Transform rodTilt = GameObject.Find("rodTilt").transform;
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "rod: tilt {0}, swing {1}, hari {2}",
			Signed(rodTilt.rotation.eulerAngles.x), Signed(rodTilt.parent.rotation.eulerAngles.y), GameObject.Find("hari").transform.position));
		foreach (Graphic graphic in UnityEngine.Object.FindObjectsOfType<Graphic>()) {
			string value = graphic is Text text ? text.text : (graphic as Image).sprite?.name;
			if (value != null && graphic.color.a > 0f) {
				screen.AppendLine(graphic.gameObject.name + ": " + value);
			}
		}
		return screen.AppendLine().ToString();
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>Whole degrees in -180..180.</summary>
	static float Signed(float degrees) {
		return MathF.Round(degrees > 180f ? degrees - 360f : degrees) + 0f;
	}
}
