/*
 * Tests the ad plugin component alone, with the engine cleared and no scene around it. Each test
 * creates the plugin's object, runs one frame so it wakes, and subscribes to its static events.
 * Builder and static calls print lines starting with "DirectTap ", which Sent strips and compares.
 * The events the plugin raises land in heard, or in received for ad lists. The events and
 * isQuitOnShowNotPossible are static, so Dispose takes them all back; otherwise a later test's
 * calls would reach these handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Plugin = DirectTapPluginAndroid;

public class DirectTapTests : Printed {
	readonly Plugin plugin;
	readonly List<string> heard = new List<string>();
	/// <summary>
	/// Set only by ReceiveAds and null until an ad list arrives.
	/// </summary>
	List<Plugin.DirectTapAd> received;

	public DirectTapTests() {
		Engine.Clear();
		plugin = new GameObject("ads", typeof(Plugin)).GetComponent<Plugin>();
		// One frame lets the plugin wake; it renames its object and prints setHandlerName, the
		// line the later tests skip.
		Program.Run(1);
		Plugin.onStartWaiting += StartWaiting;
		Plugin.onShow += Show;
		Plugin.onShowNotPossible += ShowNotPossible;
		Plugin.onDismiss += Dismiss;
		Plugin.onReceiveAds += ReceiveAds;
		Plugin.onFailedToReceiveAds += FailedToReceiveAds;
	}

	void StartWaiting() => heard.Add("waiting");
	void Show() => heard.Add("show");
	void ShowNotPossible(int cause) => heard.Add("not possible " + cause);
	void Dismiss(int cause) => heard.Add("dismiss " + cause);
	void ReceiveAds(List<Plugin.DirectTapAd> ads) => received = ads;
	void FailedToReceiveAds(int cause) => heard.Add("failed " + cause);

	public override void Dispose() {
		Plugin.onStartWaiting -= StartWaiting;
		Plugin.onShow -= Show;
		Plugin.onShowNotPossible -= ShowNotPossible;
		Plugin.onDismiss -= Dismiss;
		Plugin.onReceiveAds -= ReceiveAds;
		Plugin.onFailedToReceiveAds -= FailedToReceiveAds;
		// The quit predicate is static too; clearing it keeps one test's predicate out of the
		// next.
		Plugin.isQuitOnShowNotPossible = null;
		base.Dispose();
	}

	string[] Sent() {
		// Keeps only the plugin's lines and cuts the 10-character prefix, so "DirectTap
		// dismissIcon()" becomes "dismissIcon()".
		return Output().Split('\n').Where(line => line.StartsWith("DirectTap ")).Select(line => line.Substring(10)).ToArray();
	}

	[Fact]
	public void AwakeNamesItsObjectAndRegistersThatNameForTheAnswers() {
		Assert.Equal("DirectTapPluginAndroid", plugin.gameObject.name);
		Assert.Equal(new[] { "setHandlerName(\"DirectTapPluginAndroid\")" }, Sent());
		// A full screen shown with its listener on reports cause 3 at once through
		// onShowNotPossible.
		new Plugin.FullScreen().SetUseListener(true).Show();
		Assert.Equal(new[] { "not possible 3" }, heard);
	}

	/// <summary>
	/// The rows show which settings reach the options string. Orientations 2 and 3 are sent, but 0
	/// and 4 are not; 'vertical' is sent, but 'diagonal' is not. Quoted positions are sent, but a
	/// bare top is dropped, and an icon number of 0 is left out. The test mode goes as its own
	/// argument.
	/// </summary>
	[Theory]
	[InlineData(0, null, null, 0, false, "")]
	[InlineData(2, null, "'top-left'", 100, true, "{'fullscreenOrientation':2, 'iconPosition':'top-left', 'iconNumber':100}")]
	[InlineData(4, "'vertical'", "top", 0, false, "{'iconOrientation':'vertical'}")]
	[InlineData(3, "'diagonal'", "'bottom-right'", 0, false, "{'fullscreenOrientation':3, 'iconPosition':'bottom-right'}")]
	public void StartSendsTheOptionsByTheConfigRules(int orientation, string iconOrientation, string iconPosition, int iconNumber, bool testMode, string options) {
		new Plugin.Starter("CODE").SetFullScreenOrientation(orientation).SetIconOrientation(iconOrientation)
			.SetIconPosition(iconPosition).SetIconNumber(iconNumber).SetTestMode(testMode).Start();
		// Skip(1) drops the setHandlerName line printed at wake.
		Assert.Equal(new[] { "start(\"CODE\", \"" + options + "\", " + testMode + ")" }, Sent().Skip(1));
	}

	[Fact]
	public void OnlyAFinishScreenThatCannotShowQuitsAndThePredicateCanKeepTheAppRunning() {
		// Neither a full screen that cannot show nor dismissing either screen calls Quit.
		new Plugin.FullScreen().SetUseListener(true).SetNoWait(false).Show();
		Plugin.FullScreen.Dismiss();
		Plugin.FinishScreen.Dismiss();
		Assert.False(Application.quitCalled);
		// Returning false for ShowNoticeNotLoaded keeps the app running after the finish screen
		// reports its cause, recorded as 3.
		Plugin.isQuitOnShowNotPossible = cause => cause != Plugin.ShowNoticeNotLoaded;
		new Plugin.FinishScreen().SetUseListener(true).SetNoWait(true).Show();
		Assert.False(Application.quitCalled);
		// An unparsable cause comes through as 0, which the predicate answers with quit.
		plugin.DirectTapListenerOnShowNotPossibleOnFinish("not a number");
		Assert.True(Application.quitCalled);
		Assert.Equal(new[] { "setHandlerName(\"DirectTapPluginAndroid\")", "showFullScreen(True, False)", "dismissFullScreen(False)",
			"dismissFullScreen(True)", "showFinishScreen(True, True)" }, Sent());
		Assert.Equal(new[] { "not possible 3", "not possible 3", "not possible 0" }, heard);
	}

	[Fact]
	public void IconAndBannersSendTheirCallsWithTheirOwnType() {
		// A refresh interval of 0 is left out of the icon's options.
		new Plugin.Icon().SetIconOrientation(Plugin.IconOrientationHorizontal).SetIconNumber(3).SetRefreshTimeInterval(0).Show();
		Plugin.Icon.Dismiss();
		Plugin.Icon.MakeVisible(true);
		Plugin.Icon.ChangePosition(Plugin.IconPositionTop);
		Plugin.Icon.Refresh();
		// A bare banner position is sent as given, unquoted, and the fit-width flag becomes the
		// quoted 'true'.
		new Plugin.Banner().SetBannerPosition("middle").SetBannerFitScreenWidth(true).Show();
		new Plugin.LargeBanner().SetRefreshTimeInterval(5000L).Show();
		new Plugin.LandscapeBanner().SetBannerPosition(Plugin.BannerPositionTop).Show();
		Action[] calls = {
			Plugin.Banner.Dismiss, () => Plugin.Banner.MakeVisible(true), () => Plugin.Banner.ChangePosition("'top'"), Plugin.Banner.Refresh,
			Plugin.LargeBanner.Dismiss, () => Plugin.LargeBanner.MakeVisible(true), () => Plugin.LargeBanner.ChangePosition("'top'"), Plugin.LargeBanner.Refresh,
			Plugin.LandscapeBanner.Dismiss, () => Plugin.LandscapeBanner.MakeVisible(true), () => Plugin.LandscapeBanner.ChangePosition("'top'"), Plugin.LandscapeBanner.Refresh,
		};
		Array.ForEach(calls, call => call());
		var expected = new List<string> {
			"showIcon(\"{'iconOrientation':'horizontal', 'iconNumber':3}\")", "dismissIcon()", "makeIconVisible(True)",
			"changeIconPosition(\"'top'\")", "refreshIcon()", "showBanner(3, \"{'bannerPosition':middle, 'bannerFitScreenWidth':'true'}\")",
			"showBanner(4, \"{'refreshTimeInterval':5000}\")", "showBanner(5, \"{'bannerPosition':'top'}\")",
		};
		// The three banner kinds share their calls and differ only by type, 3, 4 or 5. The
		// expected lines are built in a loop in the same order as calls.
		foreach (int type in new[] { 3, 4, 5 }) {
			expected.AddRange(new[] { $"dismissBanner({type})", $"makeBannerVisible({type}, True)", $"changeBannerPosition({type}, \"'top'\")", $"refreshBanner({type})" });
		}
		Assert.Equal(expected, Sent().Skip(1));
	}

	[Fact]
	public void AdsAreAskedForByTypeAndAReceivedListGivesTappableAds() {
		// Each ad kind asks with its own type from 11 to 15, and its options are empty unless set.
		// Each request is answered at once with failed 0.
		new Plugin.AdsIcon().SetAdNumber(4).Get();
		new Plugin.AdsRectangle().Get();
		new Plugin.AdsBanner().Get();
		new Plugin.AdsLargeBanner().Get();
		new Plugin.AdsLandscapeBanner().Get();
		Assert.Equal(new[] { "getAds(11, \"{'adNumber':4}\")", "getAds(12, \"\")", "getAds(13, \"\")", "getAds(14, \"\")", "getAds(15, \"\")" }, Sent().Skip(1));
		Assert.Equal(Enumerable.Repeat("failed 0", 5), heard);

		// The JSON keys fill the ad's properties; the second ad gives only a name, and the list
		// keeps the order given.
		plugin.DirectTapListenerOnReceiveAds("[{\"campaignId\":7, \"downloadUrl\":\"market://details?id=a\", \"campaignType\":2, \"data\":\"d\"," +
			" \"impressionId\":\"i\", \"name\":\"A\", \"description\":\"about A\", \"category\":\"game\", \"packageName\":\"p.a\", \"imageUrl\":\"a.png\"," +
			" \"rating\":\"4.5\", \"ratingImageUrl\":\"r.png\", \"listScreenShotsUrl\":[\"s2.png\", \"s1.png\"]}, {\"name\":\"B\"}]");
		Assert.Equal(new[] { "A", "B" }, received.Select(ad => ad.Name));
		Plugin.DirectTapAd first = received[0];
		Assert.Equal(new[] { "about A", "game", "p.a", "a.png", "4.5", "r.png" },
			new[] { first.Description, first.Category, first.PackageName, first.ImageUrl, first.Rating, first.RatingImageUrl });
		// Screenshot URLs keep their listed order, s2 before s1.
		Assert.Equal(new[] { "s2.png", "s1.png" }, first.ScreenShotUrlList);
		// Tap sends the download URL, campaign id, package, impression id, campaign type and data,
		// in that order.
		first.Tap();
		Assert.Equal(new[] { "tapAds(\"market://details?id=a\", 7, \"p.a\", \"i\", 2, \"d\")" }, Sent());
	}

	[Fact]
	public void ListenersPassTheCauseAsANumberOrTheirFallback() {
		// Causes arrive as strings; a number passes through as is. An unparsable one becomes 0 for
		// show-not-possible and failed-to-receive, but 1 for dismiss.
		plugin.DirectTapListenerOnStartWaiting();
		plugin.DirectTapListenerOnShow();
		plugin.DirectTapListenerOnShowNotPossible("2");
		plugin.DirectTapListenerOnShowNotPossible("?");
		plugin.DirectTapListenerOnDismiss("5");
		plugin.DirectTapListenerOnDismiss("?");
		plugin.DirectTapListenerOnFailedToReceiveAds("2");
		plugin.DirectTapListenerOnFailedToReceiveAds("?");
		Assert.Equal(new[] { "waiting", "show", "not possible 2", "not possible 0", "dismiss 5", "dismiss 1", "failed 2", "failed 0" }, heard);
	}

	[Fact]
	public void WithNobodySubscribedTheListenersDoNothing() {
		// Disposing first leaves every event without a subscriber, so each listener must run
		// without throwing, even on bad JSON. The false predicate keeps cause 3 from quitting.
		Dispose();
		Plugin.isQuitOnShowNotPossible = cause => false;
		plugin.DirectTapListenerOnStartWaiting();
		plugin.DirectTapListenerOnShow();
		plugin.DirectTapListenerOnShowNotPossible("?");
		plugin.DirectTapListenerOnShowNotPossibleOnFinish("3");
		plugin.DirectTapListenerOnDismiss("?");
		plugin.DirectTapListenerOnReceiveAds("not json");
		plugin.DirectTapListenerOnFailedToReceiveAds("?");
		Assert.False(Application.quitCalled);
		Assert.Empty(heard);
	}
}
