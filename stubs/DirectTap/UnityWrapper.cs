// Plain stand-in for the DirectTap ad service's Android wrapper, written from the calls of
// DirectTapPluginAndroid: it prints each call and, like a device offline, has no ads; its answers go
// to the registered handler object by SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace com.directtap {

	public static class UnityWrapper {
		const string ShowNoticeNotLoaded = "3";
		const string GetErrorNoApplication = "0";
		static string handlerName;

		static void Print(string method, params object[] args) {
			Console.WriteLine("DirectTap " + method + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}

		static void Answer(string method, string text) {
			GameObject handler = GameObject.Find(handlerName);
			if (handler != null) {
				handler.SendMessage(method, text);
			}
		}

		public static void setHandlerName(string name) {
			Print(nameof(setHandlerName), name);
			handlerName = name;
		}

		public static void start(string applicationCode, string options, bool testMode) {
			Print(nameof(start), applicationCode, options, testMode);
		}

		public static void showFullScreen(bool useListener, bool noWait) {
			Print(nameof(showFullScreen), useListener, noWait);
			if (useListener) {
				Answer("DirectTapListenerOnShowNotPossible", ShowNoticeNotLoaded);
			}
		}

		public static void showFinishScreen(bool useListener, bool noWait) {
			Print(nameof(showFinishScreen), useListener, noWait);
			if (useListener) {
				Answer("DirectTapListenerOnShowNotPossibleOnFinish", ShowNoticeNotLoaded);
			}
		}

		public static void dismissFullScreen(bool onFinish) {
			Print(nameof(dismissFullScreen), onFinish);
		}

		public static void showIcon(string options) {
			Print(nameof(showIcon), options);
		}

		public static void dismissIcon() {
			Print(nameof(dismissIcon));
		}

		public static void makeIconVisible(bool visible) {
			Print(nameof(makeIconVisible), visible);
		}

		public static void changeIconPosition(string position) {
			Print(nameof(changeIconPosition), position);
		}

		public static void refreshIcon() {
			Print(nameof(refreshIcon));
		}

		public static void showBanner(int type, string options) {
			Print(nameof(showBanner), type, options);
		}

		public static void dismissBanner(int type) {
			Print(nameof(dismissBanner), type);
		}

		public static void makeBannerVisible(int type, bool visible) {
			Print(nameof(makeBannerVisible), type, visible);
		}

		public static void changeBannerPosition(int type, string position) {
			Print(nameof(changeBannerPosition), type, position);
		}

		public static void refreshBanner(int type) {
			Print(nameof(refreshBanner), type);
		}

		public static void getAds(int type, string options) {
			Print(nameof(getAds), type, options);
			Answer("DirectTapListenerOnFailedToReceiveAds", GetErrorNoApplication);
		}

		public static void tapAds(string downloadUrl, int campaignId, string packageName, string impressionId, int campaignType, string data) {
			Print(nameof(tapAds), downloadUrl, campaignId, packageName, impressionId, campaignType, data);
		}

		public static List<Ad> buildListAdFromJson(string json) {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return document.RootElement.EnumerateArray().Select(e => new Ad(e.Clone())).ToList();
			}
		}

		/// <summary>One ad of the list, read through the getters that the wrapper calls.</summary>
		public class Ad {
			readonly JsonElement json;

			public Ad(JsonElement json) {
				this.json = json;
			}

			JsonElement? Value(string key) {
				return json.TryGetProperty(key, out JsonElement value) ? value : null;
			}

			public int getCampaignId() => Value("campaignId")?.GetInt32() ?? 0;
			public string getDownloadUrl() => Value("downloadUrl")?.GetString();
			public int getCampaignType() => Value("campaignType")?.GetInt32() ?? 0;
			public string getData() => Value("data")?.GetString();
			public string getImpressionId() => Value("impressionId")?.GetString();
			public string getName() => Value("name")?.GetString();
			public string getDescription() => Value("description")?.GetString();
			public string getCategory() => Value("category")?.GetString();
			public string getPackageName() => Value("packageName")?.GetString();
			public string getImageUrl() => Value("imageUrl")?.GetString();
			public string getRating() => Value("rating")?.GetString();
			public string getRatingImageUrl() => Value("ratingImageUrl")?.GetString();
			public List<string> getListScreenShotsUrl() => Value("listScreenShotsUrl")?.EnumerateArray().Select(u => u.GetString()).ToList() ?? new List<string>();
		}
	}
}
