/*
 * Builds the scene anew for each test through SceneTest, then steers it with the same command
 * strings the program reads: arrow keys, waits and clicks. Each test then checks the screen text,
 * the lines printed since the last Output call, or the scene objects themselves. The checks cover
 * a fish held on the rod by a ConfigurableJoint and a counter that follows which side of the edge
 * the fish is on. They also cover the end of a round by time or by every fish counted, and the
 * motion of the pushers, the turning base and each fish's head.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Catching fish, the round's end and the fish's own motion, in the example's scene.</summary>
public class CatchTests : SceneTest {

	[Fact]
	public void HariCatchesAFishThatCountsOncePastTheEdgeAndIsLetGoThere() {
		StartRound();
		Do("key UpArrow 13");
		// Raising the rod for 13 frames must hook exactly one fish, the one whose LimitBrake is
		// set; Single fails the test if none or several are set.
		FishScript fish = Object.FindObjectsOfType<FishScript>().Single(f => f.LimitBrake);
		Assert.NotNull(fish.GetComponent<ConfigurableJoint>());
		Assert.Contains("sound fish", Output());
		// Swinging left carries the fish past the edge, so the counter shows 1 and the catch sound
		// plays. Swinging right brings it back to 0, so the counter tracks the fish's side rather
		// than adding up.
		Do("key LeftArrow 9");
		Assert.Equal("1", TextOf("fishText").text);
		Assert.Contains("sound catch", Output());
		Do("key RightArrow 9");
		Assert.Equal("0", TextOf("fishText").text);
		Do("key LeftArrow 15");
		Assert.Equal("1", TextOf("fishText").text);
		// Being counted does not release the fish; the joint still holds it.
		Assert.NotNull(fish.GetComponent<ConfigurableJoint>());
		Do("key RightArrow 15", "wait 2");
		Assert.Equal("0", TextOf("fishText").text);
		// Holding LeftArrow with Input.SetKey makes the counter blink three times within 100
		// frames. The fish is then let go: the joint is removed and x lies between -3 and -2.8.
		Input.SetKey(KeyCode.LeftArrow, true);
		Assert.Equal(3, Dips(TextOf("fishText"), 100));
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.Equal("1", TextOf("fishText").text);
		Assert.Null(fish.GetComponent<ConfigurableJoint>());
		Assert.InRange(fish.transform.position.x, -3f, -2.8f);
		// A released fish is not rehooked by swinging away. Only returning to it, pausing 3 s and
		// swinging back forms a joint again.
		Do("key RightArrow 34");
		Assert.Null(fish.GetComponent<ConfigurableJoint>());
		Do("key LeftArrow 10", "wait 3", "key RightArrow 10");
		Assert.NotNull(fish.GetComponent<ConfigurableJoint>());
	}

	[Fact]
	public void WhenTheClockRunsOutTheResultShowsThenTheTitleComesBackWithFreshFish() {
		StartRound();
		// These instances are kept so the end of the test can show that the title brings only new
		// fish.
		FishScript[] round = Object.FindObjectsOfType<FishScript>();
		// StartRound already waited 1 s after the click, so 299 s more spends the five minutes and
		// the clock shows 0:00.
		string screen = Do("wait 299");
		Assert.Contains("labelImage: timeup", screen);
		Assert.Contains("startText: Again", screen);
		Assert.Contains("timeText: 0:00", screen);
		Assert.Contains("DirectTap makeIconVisible(True)", Output());
		// The zeroed clock blinks 8 times within 200 frames.
		Assert.Equal(8, Dips(TextOf("timeText"), 200));
		// The result label stays 9.5 s more and is gone a second later; the title label appears
		// the second after that.
		Assert.Contains("labelImage", Do("wait 9.5"));
		Assert.DoesNotContain("labelImage", Do("wait 1"));
		screen = Do("wait 1");
		Assert.Contains("labelImage: title", screen);
		Assert.Empty(Object.FindObjectsOfType<FishScript>().Intersect(round));
		Assert.Equal(15, Object.FindObjectsOfType<FishScript>().Length);
	}

	[Fact]
	public void AllFifteenCaughtShowsTheCompleteLabelAtOnceAndAgainStartsANewRound() {
		StartRound();
		// Every fish is marked with LimitBrake and placed at x = -3, so all 15 count within a
		// single 0.04 s wait.
		Do("key DownArrow 5");
		foreach (FishScript fish in Object.FindObjectsOfType<FishScript>()) {
			fish.LimitBrake = true;
			fish.transform.position = new Vector3(-3f, 0f, 0f);
		}
		string screen = Do("wait 0.04");
		Assert.Contains("labelImage: complete", screen);
		Assert.Contains("fishText: 15", screen);
		// Again starts a fresh round: the counter is 0, the clock shows 4 59 with its colon off,
		// and the tilt is back at 0.
		screen = Do("wait 1", "click startButton");
		Assert.Contains("fishText: 0", screen);
		Assert.Contains("timeText: 4 59", screen);
		Assert.Equal(0f, Tilt());
	}

	[Fact]
	public void TheBaseTurnsAndThePushersBobUnderTheFish() {
		// No round is started, because the pushers and the base move from the first frame.
		PusherScript pusher = Object.FindObjectsOfType<PusherScript>()[0];
		Transform view = Object.FindObjectsOfType<PusherViewScript>()[0].transform;
		// Rise and fall keep the largest one-frame climb and drop, counted only after frame 50 so
		// the start of motion is left out.
		float start = pusher.transform.position.y, top = start, rise = 0, fall = 0;
		float angle = MathF.Atan2(view.position.x, view.position.z);
		for (int frame = 0; frame < 1000; frame++) {
			float last = pusher.transform.position.y;
			Program.Run(1);
			float y = pusher.transform.position.y;
			top = Mathf.Max(top, y);
			if (frame > 50) {
				rise = Mathf.Max(rise, y - last);
				fall = Mathf.Max(fall, last - y);
			}
			Assert.Equal(y, view.position.y, 0.0001f);
		}
		Assert.InRange(top - start, 0.6f, 0.76f);
		// The steepest drop is 2.5 to 3.2 times the steepest climb.
		Assert.InRange(fall / rise, 2.5f, 3.2f);
		// The bounds take 1000 frames as 20 s at -0.3 rad/s. That is -6 rad, so the base reads 360
		// - 343.8 ≈ 16.2 degrees, and the view's angle about the centre moves -6 + 2π ≈ 0.28 rad.
		Assert.InRange(GameObject.Find("rolBase").transform.rotation.eulerAngles.y, 360f - 20 * 0.3f * 180f / Mathf.PI - 0.5f, 360f - 20 * 0.3f * 180f / Mathf.PI + 0.5f);
		Assert.InRange(MathF.Atan2(view.position.x, view.position.z) - angle, -0.3f * 20 + 2 * Mathf.PI - 0.01f, -0.3f * 20 + 2 * Mathf.PI + 0.01f);
	}

	/// <summary>
	/// Head angle falls linearly with height: 65 at y 0, 32.5 at -0.15 and 0 at -0.3. At -0.6 it
	/// wraps to 345, that is -15. A fish placed at 0.5 is held at 0.1 with the head at 65.
	/// </summary>
	[Theory]
	[InlineData(0f, 0f, 65f)]
	[InlineData(-0.15f, -0.15f, 32.5f)]
	[InlineData(-0.3f, -0.3f, 0f)]
	[InlineData(-0.6f, -0.6f, 345f)]
	[InlineData(0.5f, 0.1f, 65f)]
	public void TheFishHeadFollowsItsHeightAndTheFishStaysAtOrUnderTheTop(float y, float kept, float head) {
		FishScript fish = Object.FindObjectsOfType<FishScript>()[0];
		fish.transform.position = new Vector3(0f, y, 0f);
		Program.Run(1);
		Assert.Equal(kept, fish.transform.position.y, 0.001f);
		Assert.Equal(head, fish.head.transform.localRotation.eulerAngles.x, 0.01f);
	}

	[Fact]
	public void TheMouthSoundPlaysWhenTheHeadCloses() {
		FishScript fish = Object.FindObjectsOfType<FishScript>()[0];
		fish.transform.position = new Vector3(0f, -0.3f, 0f);
		// Output is emptied first so only these two frames are compared. At y -0.3 the head is at
		// 0 and the mouth sound plays once.
		Output();
		Program.Run(2);
		Assert.Equal("sound fish\n", Output());
	}
}
