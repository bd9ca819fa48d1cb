/*
 * Connects game scripts to a Java ad wrapper class on Android. Nested builder classes collect
 * settings into a Config, the private static methods turn it into a single-quoted key:value string
 * and call the wrapper's static methods, and the public DirectTapListener methods take the
 * wrapper's string callbacks, parse them and raise the static C# events. Awake, on an Android
 * device only, renames the host GameObject to the class name, registers that name with the wrapper
 * and keeps the object across scene loads, so callbacks have one fixed target. Every call shares
 * one Java class handle, created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DirectTapPluginAndroid : MonoBehaviour {

    // Additional parameters to pass to the Start method
    public const int FullScreenOrientationAuto = 1;
    public const int FullScreenOrientationPortrait = 2;
    public const int FullScreenOrientationLandscape = 3;

    // Icon Orientation
    public const string IconOrientationHorizontal = "'horizontal'";
    /// <summary>
    /// Both orientation and position values carry their own single quotes, so they drop into the
    /// config string as they are. ConvertToJSON compares settings with these exact strings, so a
    /// bare vertical or top without quotes is left out.
    /// </summary>
    public const string IconOrientationVertical = "'vertical'";

    // Icon Positions
    public const string IconPositionTop = "'top'";
    public const string IconPositionBottom = "'bottom'";
    public const string IconPositionLeft = "'left'";
    public const string IconPositionRight = "'right'";
    public const string IconPositionTopLeft = "'top-left'";
    public const string IconPositionTopRight = "'top-right'";
    public const string IconPositionBottomLeft = "'bottom-left'";
    public const string IconPositionBottomRight = "'bottom-right'";

    // Banner Position
    public const string BannerPositionTop = "'top'";
    public const string BannerPositionBottom = "'bottom'";

    // Possible Show Causes
    public const int
            ShowErrorNoApplication = 0,
            ShowErrorGUI = 1,
            ShowNoticeAppliAllInstalled = 2,
            ShowNoticeNotLoaded = 3;

    // Possible Get Causes
    public const int
            GetErrorNoApplication = 0,
            GetNoticeAppliAllInstalled = 2;

    // Possible Dismiss Causes
    public const int
            DismissBackButton = 0,
            DismissCloseButton = 1,
            DismissFinishButton = 2,
            DismissOutside = 3,
            DismissOpenUrl = 4,
            DismissDownload = 5,
            DismissMethodCall = 6;

    // Typed Ads and Banner
    private const int
            TypeBanner = 3,
            TypeLargeBanner = 4,
            TypeLandscapeBanner = 5,
            TypeAdsIcon = 11,
            TypeAdsRectangle = 12,
            TypeAdsBanner = 13,
            TypeAdsLargeBanner = 14,
            TypeAdsLandscapeBanner = 15;


    /// <summary>
    /// Shared handle on the Java wrapper class; read it only through the DirectTap property, which
    /// creates it on first use.
    /// </summary>
    private static AndroidJavaClass directTap;

    /// <summary>
    /// Consulted only when a finish-screen show fails: it gets the parsed cause code and returns
    /// whether the app should quit. Left null, the app quits.
    /// </summary>
    public static Func<int, bool> isQuitOnShowNotPossible;

    /// <summary>
    /// Copies one Java ad object into C# fields: each getter is called once in the constructor, so
    /// later reads never cross into Java. The private fields are not exposed; they are kept so Tap
    /// can hand them back.
    /// </summary>
    public class DirectTapAd {

        private readonly int CampaignId;
        private readonly String DownloadUrl;
        private readonly int CampaignType;
        private readonly String Data;
        private readonly String ImpressionId;

        public readonly String Name;
        public readonly String Description;
        public readonly String Category;
        public readonly String PackageName;
        public readonly String ImageUrl;
        public readonly String Rating;
        public readonly String RatingImageUrl;
        public readonly List<String> ScreenShotUrlList;

        public DirectTapAd(AndroidJavaObject androidDirectTapAd) {
            CampaignId = androidDirectTapAd.Call<int>("getCampaignId");
            DownloadUrl = androidDirectTapAd.Call<String>("getDownloadUrl");
            CampaignType = androidDirectTapAd.Call<int>("getCampaignType");
            Data = androidDirectTapAd.Call<String>("getData");
            ImpressionId = androidDirectTapAd.Call<String>("getImpressionId");
            Name = androidDirectTapAd.Call<String>("getName");
            Description = androidDirectTapAd.Call<String>("getDescription");
            Category = androidDirectTapAd.Call<String>("getCategory");
            PackageName = androidDirectTapAd.Call<String>("getPackageName");
            ImageUrl = androidDirectTapAd.Call<String>("getImageUrl");
            Rating = androidDirectTapAd.Call<String>("getRating");
            RatingImageUrl = androidDirectTapAd.Call<String>("getRatingImageUrl");
            ScreenShotUrlList = new List<String>();
            // Screenshot URLs come back as a Java list and are read with size and get; an empty
            // list leaves ScreenShotUrlList empty but not null.
            AndroidJavaObject androidScreenShotList = androidDirectTapAd.Call<AndroidJavaObject>("getListScreenShotsUrl");
            int androidScreenShotCount = androidScreenShotList.Call<int>("size");
            for (int i = 0; i < androidScreenShotCount; i++) {
                ScreenShotUrlList.Add(androidScreenShotList.Call<String>("get", i));
            }
        }

        public void Tap() {
            // Nothing is read again from the Java object here; the values captured at construction
            // go to tapAds.
            DirectTap.CallStatic("tapAds", DownloadUrl, CampaignId, PackageName, ImpressionId, CampaignType, Data);
        }
    }

    /// <summary>
    /// Builder for the start call: each setter fills the Config or the test flag and returns the
    /// same Starter for chaining, and Start hands code, config string and flag to the wrapper. Only
    /// orientation and icon fields can be set here; the others stay at their defaults and are left
    /// out of the string.
    /// </summary>
    public class Starter {

        private string applicationCode;
        private bool testMode;
        private Config configuration = new Config();

        public Starter(string applicationCode) {
            this.applicationCode = applicationCode;
        }

        public Starter SetFullScreenOrientation(int fullScreenOrientation) {
            configuration.fullScreenOrientation = fullScreenOrientation;
            return this;
        }

        public Starter SetIconOrientation(string iconOrientation) {
            configuration.iconOrientation = iconOrientation;
            return this;
        }

        public Starter SetIconPosition(string iconPosition) {
            configuration.iconPosition = iconPosition;
            return this;
        }

        public Starter SetIconSize(int iconSize) {
            configuration.iconSize = iconSize;
            return this;
        }

        public Starter SetIconNumber(int iconNumber) {
            configuration.iconNumber = iconNumber;
            return this;
        }

        public Starter SetTestMode(bool testMode) {
            this.testMode = testMode;
            return this;
        }

        public void Start() {
            DirectTapPluginAndroid.Start(applicationCode, configuration, testMode);
        }
    }

    /// <summary>
    /// Show forwards both flags as set, each false unless a setter changed it. The static Dismiss
    /// shares dismissFullScreen with FinishScreen and differs only in passing false.
    /// </summary>
    public class FullScreen {

        bool useListener;
        bool noWait;

        public FullScreen SetUseListener(bool useListener) {
            this.useListener = useListener;
            return this;
        }

        public FullScreen SetNoWait(bool noWait) {
            this.noWait = noWait;
            return this;
        }

        public void Show() {
            DirectTapPluginAndroid.ShowFullScreen(useListener, noWait);
        }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissFullScreen(false);
        }
    }

    /// <summary>
    /// Mirrors FullScreen but calls showFinishScreen; its Dismiss passes true to the same
    /// dismissFullScreen call, whose flag is named onFinish.
    /// </summary>
    public class FinishScreen {

        bool useListener;
        bool noWait;

        public FinishScreen SetUseListener(bool useListener) {
            this.useListener = useListener;
            return this;
        }

        public FinishScreen SetNoWait(bool noWait) {
            this.noWait = noWait;
            return this;
        }

        public void Show() {
            DirectTapPluginAndroid.ShowFinishScreen(useListener, noWait);
        }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissFullScreen(true);
        }
    }

    /// <summary>
    /// Show sends the collected Config. The static members act without a Config, and ChangePosition
    /// hands its string to the wrapper as given, so a value there skips the check that
    /// ConvertToJSON applies.
    /// </summary>
    public class Icon {

        private Config configuration = new Config();

        public Icon SetIconOrientation(string iconOrientation) {
            configuration.iconOrientation = iconOrientation;
            return this;
        }

        public Icon SetIconPosition(string iconPosition) {
            configuration.iconPosition = iconPosition;
            return this;
        }

        public Icon SetIconSize(int iconSize) {
            configuration.iconSize = iconSize;
            return this;
        }

        public Icon SetIconNumber(int iconNumber) {
            configuration.iconNumber = iconNumber;
            return this;
        }

        public Icon SetRefreshTimeInterval(long refreshTimeInterval) {
            configuration.refreshTimeInterval = refreshTimeInterval;
            return this;
        }

        public void Show() {
            DirectTapPluginAndroid.ShowIcon(configuration);
        }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissIcon();
        }

        public static void MakeVisible(bool visible) {
            DirectTapPluginAndroid.MakeIconVisible(visible);
        }

        public static void ChangePosition(string iconPosition) {
            DirectTapPluginAndroid.ChangeIconPosition(iconPosition);
        }

        public static void Refresh() {
            DirectTapPluginAndroid.RefreshIcon();
        }
    }

    /// <summary>
    /// Pairs a banner type code, fixed by each subclass constructor, with a Config. The setters
    /// return BannerBase, so a chain started on a subclass still reaches Show.
    /// </summary>
    public abstract class BannerBase {

        private Config configuration = new Config();
        private int typeBanner = TypeBanner;

        public BannerBase(int typeBanner) {
            this.typeBanner = typeBanner;
        }

        public BannerBase SetBannerFitScreenWidth(bool bannerFitScreenWidth) {
            configuration.bannerFitScreenWidth = bannerFitScreenWidth;
            return this;
        }

        public BannerBase SetBannerPosition(string bannerPosition) {
            configuration.bannerPosition = bannerPosition;
            return this;
        }

        public BannerBase SetRefreshTimeInterval(long refreshTimeInterval) {
            configuration.refreshTimeInterval = refreshTimeInterval;
            return this;
        }

        public void Show() {
            // The Config becomes a string only here, so setters called after Show take effect only
            // on the next Show.
            DirectTapPluginAndroid.ShowBanner(typeBanner, configuration);
        }
    }

    /// <summary>
    /// Each banner subclass fixes one type code, and its static members pass that same code, so
    /// Dismiss, MakeVisible, ChangePosition and Refresh name banners of that kind.
    /// </summary>
    public class Banner : BannerBase {

        public Banner() : base(TypeBanner) { }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeBanner);
        }

        public static void MakeVisible(bool visible) {
            DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeBanner, visible);
        }

        public static void ChangePosition(string bannerPosition) {
            DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeBanner, bannerPosition);
        }

        public static void Refresh() {
            DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeBanner);
        }
    }

    public class LargeBanner : BannerBase {

        public LargeBanner() : base(TypeLargeBanner) { }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeLargeBanner);
        }

        public static void MakeVisible(bool visible) {
            DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeLargeBanner, visible);
        }

        public static void ChangePosition(string bannerPosition) {
            DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeLargeBanner, bannerPosition);
        }

        public static void Refresh() {
            DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeLargeBanner);
        }
    }

    public class LandscapeBanner : BannerBase {

        public LandscapeBanner() : base(TypeLandscapeBanner) { }

        public static void Dismiss() {
            DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeLandscapeBanner);
        }

        public static void MakeVisible(bool visible) {
            DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeLandscapeBanner, visible);
        }

        public static void ChangePosition(string bannerPosition) {
            DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeLandscapeBanner, bannerPosition);
        }

        public static void Refresh() {
            DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeLandscapeBanner);
        }
    }

    /// <summary>
    /// Unlike the banner classes it has no Show: Get sends the type code and a Config, in which
    /// only adNumber can be set, to getAds and returns nothing.
    /// </summary>
    public abstract class Ads {

        private Config configuration;
        private int typeAds;

        public Ads(int typeAds) {
            configuration = new Config();
            this.typeAds = typeAds;
        }

        public Ads SetAdNumber(int adNumber) {
            configuration.adNumber = adNumber;
            return this;
        }

        public void Get() {
            DirectTapPluginAndroid.Get(typeAds, configuration);
        }
    }

    /// <summary>
    /// Each Ads subclass only chooses the type code sent to getAds, 11 to 15 in the order declared
    /// above.
    /// </summary>
    public class AdsIcon : Ads {

        public AdsIcon() : base(TypeAdsIcon) { }
    }

    public class AdsRectangle : Ads {

        public AdsRectangle() : base(TypeAdsRectangle) { }
    }

    public class AdsBanner : Ads {

        public AdsBanner() : base(TypeAdsBanner) { }
    }


    public class AdsLargeBanner : Ads {

        public AdsLargeBanner() : base(TypeAdsLargeBanner) { }
    }

    public class AdsLandscapeBanner : Ads {

        public AdsLandscapeBanner() : base(TypeAdsLandscapeBanner) { }
    }

    //Events --------------------

    public static event Action onStartWaiting;
    /// <summary>
    /// Raised only from the DirectTapListener methods below, and only when a handler is subscribed;
    /// the int argument is the parsed cause string, or a fallback constant when parsing fails.
    /// </summary>
    public static event Action onShow;
    public static event Action<int> onShowNotPossible;
    public static event Action<int> onDismiss;
    public static event Action<List<DirectTapAd>> onReceiveAds;
    public static event Action<int> onFailedToReceiveAds;

    //Android call---------------

    private static AndroidJavaClass DirectTap {
        get {
            // Created once and cached in directTap; every later call reuses it.
            if (directTap == null) {
                Debug.Log("DIRECTTAP_UNITY Loading DirectTap Unity wrapper");

                //このAndroidJavaClassのインスタンス化はAwake()内では出来ない。そのため、getter内で行う
                directTap = new AndroidJavaClass("com.directtap.UnityWrapper");
            }
            return directTap;
        }
    }

    void Awake() {
        // only run this for Android builds
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor) {
            // The type name becomes the object name, which is then registered through
            // setHandlerName as the target for callbacks to the listener methods below.
            gameObject.name = GetType().ToString();

            SetCallbackHandler(gameObject.name);
            Debug.Log("DIRECTTAP_UNITY Wrapper sends message to " + gameObject.name);

            // Keeps the object alive across scene loads, so the registered name still finds it.
            DontDestroyOnLoad(this);
        }
    }
    //---------------

    private static void SetCallbackHandler(String handlerName) {
        // Called from Awake with the renamed object's name.
        DirectTap.CallStatic("setHandlerName", handlerName);
    }

    /// <summary>
    /// A null Config sends a null string, while a Config with nothing set sends an empty string,
    /// because ConvertToJSON then returns string.Empty. The same handling repeats in ShowIcon,
    /// ShowBanner and Get.
    /// </summary>
    private static void Start(String applicationCode, Config config, bool testMode) {
        String jsonString = null;
        if (config != null) {
            jsonString = config.ConvertToJSON();
        }
        DirectTap.CallStatic("start", applicationCode, jsonString, testMode);
    }

    private static void ShowFullScreen(bool useListener, bool noWait) {
        DirectTap.CallStatic("showFullScreen", useListener, noWait);
    }

    private static void ShowFinishScreen(bool useListener, bool noWait) {
        DirectTap.CallStatic("showFinishScreen", useListener, noWait);
    }

    /// <summary>
    /// One wrapper call closes both kinds of screen; onFinish is true from FinishScreen.Dismiss and
    /// false from FullScreen.Dismiss.
    /// </summary>
    private static void DismissFullScreen(bool onFinish) {
        DirectTap.CallStatic("dismissFullScreen", onFinish);
    }

    private static void ShowIcon(Config config) {
        String jsonString = null;
        if (config != null) {
            jsonString = config.ConvertToJSON();
        }
        DirectTap.CallStatic("showIcon", jsonString);
    }

    private static void DismissIcon() {
        DirectTap.CallStatic("dismissIcon");
    }

    private static void MakeIconVisible(bool visible) {
        DirectTap.CallStatic("makeIconVisible", visible);
    }

    private static void ChangeIconPosition(string iconPosition) {
        DirectTap.CallStatic("changeIconPosition", iconPosition);
    }

    private static void RefreshIcon() {
        DirectTap.CallStatic("refreshIcon");
    }

    /// <summary>
    /// The type code tells the wrapper which banner kind the config applies to.
    /// </summary>
    private static void ShowBanner(int typeBanner, Config config) {
        String jsonString = null;
        if (config != null) {
            jsonString = config.ConvertToJSON();
        }
        DirectTap.CallStatic("showBanner", typeBanner, jsonString);
    }

    private static void DismissBanner(int typeBanner) {
        DirectTap.CallStatic("dismissBanner", typeBanner);
    }

    private static void MakeBannerVisible(int typeBanner, bool visible)
    {
        DirectTap.CallStatic("makeBannerVisible", typeBanner, visible);
    }

    private static void ChangeBannerPosition(int typeBanner, string bannerPosition) {
        DirectTap.CallStatic("changeBannerPosition", typeBanner, bannerPosition);
    }

    private static void RefreshBanner(int typeBanner) {
        DirectTap.CallStatic("refreshBanner", typeBanner);
    }

    private static void Get(int typeAds, Config config) {
        String jsonString = null;
        if (config != null) {
            jsonString = config.ConvertToJSON();
        }
        DirectTap.CallStatic("getAds", typeAds, jsonString);
    }
    //Android listener---------------

    public void DirectTapListenerOnStartWaiting() {
        // Each listener does nothing when its event has no subscriber, so a callback arriving
        // before anyone subscribes is dropped.
        if (onStartWaiting != null) {
            onStartWaiting();
        }
    }

    public void DirectTapListenerOnShow() {
        if (onShow != null) {
            onShow();
        }
    }

    public void DirectTapListenerOnShowNotPossibleOnFinish(string cause) {
        Debug.Log("DIRECTTAP_UNITY Wrapper called onShowNotPossible in finish context : cause [" + cause + "]");
        if (onShowNotPossible != null) {
            // An unparsable cause falls back to ShowErrorNoApplication; for example cause "x" is
            // logged and onShowNotPossible(0) is raised.
            int code = ShowErrorNoApplication;
            try {
                // Convert.ToInt32 gives 0 for a null string without throwing, so a null cause
                // reads as code 0.
                code = Convert.ToInt32(cause);
            } catch (Exception) {
                Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
            onShowNotPossible(code);
        }
        // Quitting is the default: the app quits when no predicate is set, when it returns true,
        // or when parsing the cause or the predicate throws, since the catch leaves the flag true.
        bool quitOnShowNotPossible = true;
        if (isQuitOnShowNotPossible != null) {
            try {
                // The cause is parsed again here because the event block above runs only when
                // someone subscribed.
                quitOnShowNotPossible = isQuitOnShowNotPossible(Convert.ToInt32(cause));
            } catch (Exception) {
                Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
        }
        if (quitOnShowNotPossible) {
            Application.Quit();
        }
    }

    public void DirectTapListenerOnShowNotPossible(string cause) {
        if (onShowNotPossible != null) {
            // Same parse-and-fallback as the finish variant, but this one never quits the app.
            int code = ShowErrorNoApplication;
            try {
                code = Convert.ToInt32(cause);
            } catch (Exception) {
                Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
            onShowNotPossible(code);
        }
    }

    public void DirectTapListenerOnDismiss(string cause) {
        if (onDismiss != null) {
            // Here the fallback is DismissCloseButton (1), not 0: cause "abc" is logged and
            // onDismiss(1) is raised.
            int code = DismissCloseButton;
            try {
                code = Convert.ToInt32(cause);
            } catch (Exception) {
                Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
            onDismiss(code);
        }
    }

    public void DirectTapListenerOnReceiveAds(string dtAdsJsonString) {
        if (onReceiveAds != null) {
            // The raw string goes back to the wrapper, which builds a Java list of ad objects;
            // each entry is then copied into a DirectTapAd. An empty list still raises
            // onReceiveAds, with an empty List.
            AndroidJavaObject androidDtAdsList = DirectTap.CallStatic<AndroidJavaObject>("buildListAdFromJson", dtAdsJsonString);
            List<DirectTapAd> adList = new List<DirectTapAd>();

            int androidListSize = androidDtAdsList.Call<int>("size");
            for (int i = 0; i < androidListSize; i++) {
                adList.Add(new DirectTapAd(androidDtAdsList.Call<AndroidJavaObject>("get", i)));
            }
            onReceiveAds(adList);
        }
    }

    public void DirectTapListenerOnFailedToReceiveAds(string cause) {
        if (onFailedToReceiveAds != null) {
            // An unparsable cause falls back to GetErrorNoApplication (0).
            int code = GetErrorNoApplication;
            try {
                code = Convert.ToInt32(cause);
            } catch (Exception) {
                Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
            onFailedToReceiveAds(code);
        }
    }

    /// <summary>
    /// Settings bag shared by all builders; zero, null and false mean not set, and such fields are
    /// left out of the string.
    /// </summary>
    protected class Config {

        /// <summary>
        /// Keys, like the values they pair with, already include their single quotes.
        /// </summary>
        protected const string JsonKeyFullScreenOrientation = "'fullscreenOrientation'";
        protected const string JsonKeyIconOrientation = "'iconOrientation'";
        protected const string JsonKeyIconPosition = "'iconPosition'";
        protected const string JsonKeyIconSize = "'iconSize'";
        protected const string JsonKeyIconNumber = "'iconNumber'";
        protected const string JsonKeyBannerPosition = "'bannerPosition'";
        protected const string JsonKeyBannerFitScreenWidth = "'bannerFitScreenWidth'";
        protected const string JsonKeyRefreshTimeInterval = "'refreshTimeInterval'";
        protected const string JsonKeyAdNumber = "'adNumber'";

        public int fullScreenOrientation;
        public string iconOrientation;
        public string iconPosition;
        public int iconNumber;
        public int iconSize;
        public string bannerPosition;
        public bool bannerFitScreenWidth;
        public long refreshTimeInterval;
        public int adNumber;

        public string ConvertToJSON() {
            string jsonString = string.Empty;
            // A Config with nothing set returns string.Empty, not "{}". Any set field opens the
            // braces even if it is rejected later: fullScreenOrientation 7 alone gives "{}".
            if (fullScreenOrientation != 0
                    || iconOrientation != null
                    || iconPosition != null
                    || iconNumber != 0
                    || iconSize != 0
                    || bannerPosition != null
                    || bannerFitScreenWidth
                    || refreshTimeInterval != 0
                    || adNumber != 0) {

                jsonString += "{";

                // Only 1, 2 and 3 are written; this key comes first, so it never needs a leading
                // comma.
                if (fullScreenOrientation == FullScreenOrientationAuto
                        || fullScreenOrientation == FullScreenOrientationPortrait
                        || fullScreenOrientation == FullScreenOrientationLandscape) {
                    jsonString += JsonKeyFullScreenOrientation + ":" + fullScreenOrientation;
                }

                if (iconOrientation != null) {
                    if (iconOrientation.Equals(IconOrientationHorizontal) || iconOrientation.Equals(IconOrientationVertical)) {
                        // Length <= 1 means only the opening brace is present, so no comma yet.
                        // For example iconNumber 3 and iconSize 2 give "{'iconNumber':3,
                        // 'iconSize':2}"; keys follow this code order, not the order of setter
                        // calls.
                        jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyIconOrientation + ":" + iconOrientation;
                    }
                }

                if (iconPosition != null) {
                    string[] iconPositions = { IconPositionTop, IconPositionBottom, IconPositionLeft, IconPositionRight,
			    		IconPositionTopLeft, IconPositionTopRight, IconPositionBottomLeft, IconPositionBottomRight };
                    // Only the eight quoted position constants pass; any other string is silently
                    // left out.
                    if (iconPositions.Contains(iconPosition)) {
                        jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyIconPosition + ":" + iconPosition;
                    }
                }

                if (iconNumber != 0) {
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyIconNumber + ":" + iconNumber;
                }

                if (iconSize != 0) {
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyIconSize + ":" + iconSize;
                }

                if (bannerPosition != null) {
                    // Unlike the icon settings, the banner position is written as given, with no
                    // check against the constants.
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyBannerPosition + ":" + bannerPosition;
                }

                if (bannerFitScreenWidth) {
                    // The flag is written as the quoted string 'true'; false is never written.
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyBannerFitScreenWidth + ":" + "'true'";
                }

                if (refreshTimeInterval != 0) {
                    // The interval is written as a plain number without quotes, so 30000 gives
                    // 'refreshTimeInterval':30000.
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyRefreshTimeInterval + ":" + refreshTimeInterval;
                }

                if (adNumber != 0) {
                    // adNumber is the only field Ads can set, so for Get the string is either
                    // empty or holds just this key.
                    jsonString += (jsonString.Length <= 1 ? string.Empty : ", ") + JsonKeyAdNumber + ":" + adNumber;
                }
                jsonString += "}";
            }
            return jsonString;
        }
    }
}
