/*
 * Runs the whole scene built by GameScene.Build through the commands the program reads. It checks
 * the title, the round clock, the rod's limits, pause and resume, quitting, the buttons and the
 * canvas scale. Most checks read the screen text that Do returns and the lines printed since the
 * last Output call. Output is therefore called beforehand to drop earlier lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : SceneTest {

	[Theory]
	[InlineData("en-US", "Start", "More Games", "Other Games")]
	[InlineData("ja-JP", "はじめる", "おすすめアプリ", "ほかのアプリ")]
	public void TheTitleShowsTheMenuStartsTheAdsAndPlaysTheRodByItself(string culture, string start, string more, string other) {
		// The UI culture picks the menu language, so it is set before building and reset to
		// invariant once the title has shown.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		// Replaces the scene built by the base constructor with one built under the chosen
		// culture; Output drops that build's printing.
		ctrl = GameScene.Build();
		Output();
		Program.Run(1);
		// The first frame starts the ad plugin, shows the icon and hides it at once.
		Assert.Contains("DirectTap start(\"YOUR_APPLICATION_CODE\", \"{'fullscreenOrientation':2, 'iconPosition':'top-left', 'iconSize':100}\", False)\n" +
			"DirectTap showIcon(\"{'iconPosition':'bottom', 'iconNumber':5, 'iconSize':75, 'refreshTimeInterval':10000}\")\n" +
			"DirectTap makeIconVisible(False)\n", Output());
		string screen = Do("wait 1");
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		Assert.Equal(15, Object.FindObjectsOfType<FishScript>().Length);
		Assert.Contains("labelImage: title", screen);
		Assert.Contains("startText: " + start + "\n", screen);
		Assert.Contains("moreText: " + more + "\n", screen);
		Assert.Contains("otherText: " + other + "\n", screen);
		Assert.Contains("copyright: ", screen);
		Assert.DoesNotContain("pauseButton", screen);
		// A nonzero tilt with no input shows the rod moving by itself on the title.
		Assert.NotEqual(0f, Tilt());
	}

	[Fact]
	public void ARoundCountsDownFromFiveMinutesWithTheColonBlinkingOnceASecond() {
		string screen = Do("wait 1", "click startButton");
		Assert.Contains("fishText: 0", screen);
		Assert.Contains("DirectTap makeIconVisible(False)", Output());
		var clock = new System.Collections.Generic.List<string> { TextOf("timeText").text };
		for (int frame = 0; frame < 100; frame++) {
			Program.Run(1);
			clock.Add(TextOf("timeText").text);
		}
		// The colon is off for the first half of each second and on for the second half, 25
		// sampled frames of 4:59.
		Assert.Equal(new[] { "4 59", "4:59", "4 58", "4:58", "4 57" }, clock.Distinct());
		Assert.Equal(25, clock.Count(time => time == "4:59"));
		screen = Program.ScreenText();
		Assert.Contains("pauseButton: button", screen);
		Assert.DoesNotContain("startText", screen);
		Assert.DoesNotContain("copyright", screen);
	}

	[Fact]
	public void KeysAndDragTurnTheRodWithinItsLimits() {
		StartRound();
		Assert.Equal((0f, 0f), (Tilt(), Swing()));
		// Long presses push into each limit: tilt near 61 and -11 degrees, swing near -91 and 41.
		Do("key UpArrow 50");
		Assert.InRange(Tilt(), 60f, 62f);
		Do("key DownArrow 50");
		Assert.InRange(Tilt(), -12f, -10f);
		Do("key LeftArrow 70");
		Assert.InRange(Swing(), -92f, -90f);
		Do("key RightArrow 80");
		Assert.InRange(Swing(), 40f, 42f);
		float swing = Swing(), tilt = Tilt();
		// A drag of 200 across and -100 turns the swing by about -47 and the tilt by about 41.75.
		Do("drag 200 -100");
		Assert.InRange(Swing() - swing, -48f, -46f);
		Assert.InRange(Tilt() - tilt, 41f, 42.5f);
	}

	[Fact]
	public void PauseStopsTheSceneAndResumeGivesItsMotionBack() {
		// Pausing on the title does nothing, so no ok sound is heard.
		ctrl.OnPauseButton();
		Assert.DoesNotContain("sound ok", Output());
		StartRound();
		FishScript fish = Object.FindObjectsOfType<FishScript>()[0];
		// A velocity set before pausing must come back unchanged after resuming.
		fish.rigidbody.velocity = new Vector3(0.1f, 0f, 0f);
		Transform[] moving = { fish.transform, GameObject.Find("rolBase").transform, GameObject.Find("pusher(Clone)").transform };
		string screen = Do("key Escape 1");
		Assert.Contains("labelImage: pause", screen);
		Assert.Contains("DirectTap makeIconVisible(True)", Output());
		// Poses of a fish, the base and a pusher must stay fixed while paused.
		string Poses() => string.Join(" ", moving.Select(t => t.position + " " + t.rotation.eulerAngles));
		string before = Poses();
		screen = Do("wait 1");
		Assert.Contains("startText: Resume", screen);
		Assert.Equal(before, Poses());
		Do("click pauseButton", "wait 1");
		Assert.Equal(0.1f, fish.rigidbody.velocity.x);
		Assert.NotEqual(before, Poses());
		Assert.Contains("labelImage: pause", Do("click pauseButton", "wait 1"));
		Assert.DoesNotContain("labelImage", Do("click startButton", "wait 1"));
	}

	[Theory]
	[InlineData("")]
	[InlineData("wait 1\nclick startButton\nwait 1\nkey Escape 1\n")]
	public void BackOutsideARunningRoundAsksForTheFinishAdAndQuitsWithoutOne(string before) {
		// Escape is sent on the title in the first row and in a paused round in the second. Both
		// ask for the finish screen and quit, and only one screen is printed after Quit.
		Console.SetIn(new StringReader(before + "key Escape 1\nwait 1\n"));
		Program.Main();
		string output = Output();
		Assert.True(Application.quitCalled);
		Assert.Contains("DirectTap showFinishScreen(True, True)\n", output);
		Assert.Single(Regex.Matches(output.Substring(output.IndexOf("Quit\n")), "screen: "));
	}

	[Fact]
	public void MuteSilencesEverySoundMoreAsksForTheFullScreenAdOtherOpensTheStore() {
		Do("wait 1", "click moreButton", "click otherButton");
		string output = Output();
		Assert.Contains("sound ok\nDirectTap showFullScreen(True, False)\n", output);
		Assert.Contains("OpenURL market://search?q=pub:", output);
		// With mute on, starting and playing a second prints no sound; muting off brings the ok
		// sound back on the pause click.
		Assert.Contains("muteButton: mute on", Do("click muteButton", "click startButton", "wait 1"));
		Assert.DoesNotContain("sound", Output());
		Assert.Contains("muteButton: mute off", Do("click muteButton", "click pauseButton"));
		Assert.Contains("sound ok", Output());
	}

	[Fact]
	public void TheCanvasScaleFollowsTheShorterScreenSide() {
		Assert.Contains("canvas scale 1.125", Program.ScreenText());
		// At 640 by 1136 the shorter side is 640 and the scale is 1.
		Assert.Contains("canvas scale 1\n", Do("screen 640 1136"));
	}
}
