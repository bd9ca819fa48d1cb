using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps one scene in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Catches what the stand-ins print during a test; drives the example as its commands do.</summary>
public abstract class Printed : IDisposable {
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected Printed() {
		Console.SetOut(output);
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Output() {
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>Runs the example's commands and gives the screen after them.</summary>
	protected static string Do(params string[] commands) {
		foreach (string command in commands) {
			Program.Execute(command);
		}
		return Program.ScreenText();
	}

	/// <summary>How many times the graphic's alpha falls and comes back up within that many frames.</summary>
	protected static int Dips(Graphic graphic, int frames) {
		int dips = 0;
		bool falling = false;
		float last = graphic.color.a;
		for (int i = 0; i < frames; i++) {
			Program.Run(1);
			float alpha = graphic.color.a;
			if (alpha < last) {
				falling = true;
			} else if (alpha > last && falling) {
				dips++;
				falling = false;
			}
			last = alpha;
		}
		return dips;
	}

	public virtual void Dispose() {
		Console.SetOut(console);
	}
}

/// <summary>The example's scene, driven by its commands.</summary>
public abstract class SceneTest : Printed {
	protected GameCtrlScript ctrl;

	protected SceneTest() {
		ctrl = GameScene.Build();
		Program.Run(1);
	}

	protected static float Tilt() {
		float x = GameObject.Find("rodTilt").transform.rotation.eulerAngles.x;
		return x > 180f ? x - 360f : x;
	}

	protected static float Swing() {
		float y = GameObject.Find("rod").transform.rotation.eulerAngles.y;
		return y > 180f ? y - 360f : y;
	}

	protected static Text TextOf(string name) {
		return GameObject.Find(name).GetComponent<Text>();
	}

	protected static string StartRound() {
		return Do("wait 1", "click startButton", "wait 1");
	}
}
