/*
 * Holds application configuration for a Xamarin.Forms app in one abstract base class. It mixes
 * several kinds of values: per-instance settings and feature flags; static runtime state shared by
 * every page; values read and written through an ISecureStorage service resolved from
 * DependencyService on each access; and two-element string tables where index 0 is English and
 * index 1 is Spanish. LangNum and EnviNumb validate their indexes and fall back to numbers derived
 * from the DevLang and Environment prefixes. Each construction starts a location refresh, whose
 * event handler writes CurrentLocation, and an Android notification permission check.
 */
using Core;
using Enums;
using DraviRia.Extensions;
using Interfaces;
using WCCExtensions.Interfaces;
using System;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Position = Xamarin.Forms.Maps.Position;

namespace Config
{
    /// <summary>
    /// Subclasses supply concrete values by assigning the protected fields and auto-properties and
    /// by overriding the virtual Get methods and HTML helpers. Static members are shared by every
    /// instance and every subclass. Instance members belong to whichever configuration object a
    /// caller holds.
    /// </summary>
    public abstract class BaseConfiguration
    {
        /// <summary>
        /// Static yet protected, so a subclass assigns it and every instance then reports it
        /// through the read-only DefaultMapLocation getter. Until assigned it holds the default
        /// Position value.
        /// </summary>
        protected static Position _defaultMapLocation;
        /// <summary>
        /// The string settings start as empty strings rather than null. Their public wrappers
        /// therefore return "" until a subclass or caller assigns them, so string methods can be
        /// called on the result without a null check.
        /// </summary>
        protected string _applicationName = "";
        protected string _ebtDigits17 = "";
        protected string _analyticsiOSAPIKey = "";
        protected string _analyticsAndroidAPIKey = "";
        protected string _facebookClientID = "";
        protected string _facebookAccessTokenURL = "";
        protected string _googleiOSClientID = "";
        protected string _googleAndroidClientID = "";
        protected string _googleAndroidRedirectUri = "";
        protected string _googleDiscoveryEndPoint = "";
        protected string _twitterConsumerKey = "";
        protected string _twitterConsumerSecret = "";
        protected string _twitterCallBackURL = "";
        protected string _appleCallBackURLScheme = "";
        /// <summary>
        /// The four UPC image buffers stay null until set. They live only in memory on this
        /// instance and, unlike the storage-backed properties, are lost when the object or process
        /// goes away.
        /// </summary>
        private byte[] _upcNutrionInfoImageByteArray;
        private byte[] _upcProductImageByteArray;
        private byte[] _upcPackageSizeImageByteArray;
        private byte[] _upcIngredientsImageByteArray;
        /// <summary>
        /// A plain public static field that the LastRawDeviceTokenTime property also wraps, so the
        /// field and the property read and write the same value. It is not persisted, unlike
        /// _pushToken, which goes to secure storage.
        /// </summary>
        public static string _lastRawDeviceTokenTime;
        public static string _rawDeviceToken;
        /// <summary>
        /// Each instance starts with the FIREBASE push type. The PushNotification property reads
        /// and replaces it for that instance only.
        /// </summary>
        protected PushNotificationType _pushNotification = PushNotificationType.FIREBASE;
        protected bool _registeredPushNotification = false;
        /// <summary>
        /// Readonly and initialized inline, so it keeps this value for the life of the process.
        /// Nothing here can switch it at runtime.
        /// </summary>
        public static readonly NetworkEnvironmentType CurrentEnvironment = NetworkEnvironmentType.ONLINE;
        /// <summary>
        /// Public mutable statics from here on hold cross-page UI state: selections, flags and
        /// measured screen metrics. They reset to their initializers on each process start, and any
        /// page can overwrite what another page set.
        /// </summary>
        public static System.Collections.Generic.List<MobileBenefitList> BenefitsMonthsList;
        public static bool IsUploadDocumentInstruction;
        public static bool IsNextPage;
        public static bool MapPinClick;
        public static string BenefitStartDate;
        public static string BenefitEndDate;
        public static bool IsCancel;
        public static bool IsCamera;
        public static bool IsGallery;
        public static bool IsDevice;
        public static string Content_Base;
        /// <summary>
        /// The screen and scale metrics default to 0 until assigned. The virtual getters further
        /// down, such as GetScaleWidth and GetFontScale, return these same statics, so a read
        /// before assignment yields 0.
        /// </summary>
        public static int DevHeight;
        public static int DevWidth;
        public static float DMDensity;
        public static float DMScaledDensity;
        public static float ScaleHeight;
        public static float ScaleWidth;
        public static float FontScale;
        public static float ReverseScale;
        public static int TileSpacing;
        public static int TileMinimumSpacing;
        public static int TileDefaultSize;
        public static bool IsPasswordVisible;
        public static string BackgroundColor;
        public static string TabName;
        protected static string _logText = "";
        protected static string _bundleID = "";
        /// <summary>
        /// Starts true. Like the other public statics it can be changed by any caller for the rest
        /// of the process.
        /// </summary>
        public static bool AndroidV1Register = true;
        public static string PreLoginScannedUPCCode = "";
        /// <summary>
        /// Static field initializers run in textual order, but this one reads a property whose
        /// getter returns a constant. It therefore always starts at PROD whatever the declaration
        /// order. Afterwards it is an ordinary writable static.
        /// </summary>
        public static ServiceEnvironment CurrentServiceEnvironment = _default_Environment;
        public static string NavigationMode = "<device>";
        /// <summary>
        /// These offsets feed HeaderOffset and FooterOffset below. Because they are writable
        /// statics, changing them changes the padding every later caller receives.
        /// </summary>
        public static int _default_HeaderOffset = 45;
        public static int _default_FooterOffset = 25;
        /// <summary>
        /// Null until the Environment setter runs. DevEnviNum calls StartsWith on this value, so
        /// Environment must be assigned before EnviNumb has to fall back to DevEnviNum.
        /// </summary>
        private static string _environment;

        /// <summary>
        /// A getter rather than a field, so it can be read during static initialization in any
        /// order and always yields PROD.
        /// </summary>
        public static ServiceEnvironment _default_Environment { get { return ServiceEnvironment.PROD; } }

        /// <summary>
        /// Resolves IHelper through DependencyService on every read and returns 45 (the current
        /// _default_HeaderOffset) when IsPaddingNeeded is true, otherwise 0. A platform without
        /// padding therefore gets no header offset regardless of _default_HeaderOffset.
        /// </summary>
        public static int HeaderOffset
        {
            get
            {
                return DependencyService.Get<IHelper>().IsPaddingNeeded ? _default_HeaderOffset : 0;
            }
        }

        /// <summary>
        /// Reports the same IsPaddingNeeded flag that HeaderOffset tests. A caller can therefore
        /// decide whether to apply an offset without reading the number.
        /// </summary>
        public static bool EnableHeaderOffset
        {
            get
            {
                return DependencyService.Get<IHelper>().IsPaddingNeeded;
            }
        }

        /// <summary>
        /// Same pattern as HeaderOffset, using IsFooterNeeded. It returns _default_FooterOffset
        /// (initially 25) when a footer is needed and 0 otherwise.
        /// </summary>
        public static int FooterOffset
        {
            get
            {
                return DependencyService.Get<IHelper>().IsFooterNeeded ? _default_FooterOffset : 0;
            }
        }

        public static bool EnableFooterOffset
        {
            get
            {
                return DependencyService.Get<IHelper>().IsFooterNeeded;
            }
        }

        /// <summary>
        /// Chosen purely from the BundleID suffix. For example, a bundle ID ending in ".np" yields
        /// STAGE, and any other value yields PROD, including the initial "" because "" does not end
        /// with ".np". BundleID must be set before this is read for the stage case to apply.
        /// </summary>
        public static AzureEnvironment CurrentAzureEnvironment
        {
            get
            {
                if (BundleID.EndsWith(".np"))
                {
                    return AzureEnvironment.STAGE;
                }
                return AzureEnvironment.PROD;
            }
        }

        /// <summary>
        /// Instance-level but backed by the shared "AppVersion" storage key, so every instance sees
        /// the same value. The setter routes the value through string.Format("{0}", value), which
        /// stores "" when value is null. The static storage properties below pass their value
        /// straight through instead.
        /// </summary>
        protected string _appVersion
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("AppVersion");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("AppVersion", string.Format("{0}", value));
            }
        }

        /// <summary>
        /// Like the other storage-backed statics below, this performs a DependencyService lookup
        /// and a storage call on every get and set, with no caching. The value therefore survives
        /// app restarts, and the storage key string must stay unchanged for values saved earlier to
        /// be found.
        /// </summary>
        public static string _currentappVersion
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("CurrentAppVersion");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("CurrentAppVersion", value);
            }
        }

        /// <summary>
        /// Kept under its own "CurrentAppBuildNumber" key, separate from the version. The
        /// previous-version pair below uses two more keys, so current and previous values can be
        /// stored side by side.
        /// </summary>
        public static string _currentappbuildnumber
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("CurrentAppBuildNumber");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("CurrentAppBuildNumber", value);
            }
        }

        public static string _previousAppVersion
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("PreviousAppVersion");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PreviousAppVersion", value);
            }
        }

        public static string _previousAppBuildNumber
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("PreviousAppBuildNumber");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PreviousAppBuildNumber", value);
            }
        }

        /// <summary>
        /// A raw string from storage. Any comparison against app versions is left to callers,
        /// because nothing here parses it.
        /// </summary>
        public static string _minRelease
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("MinRelease");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("MinRelease", value);
            }
        }

        /// <summary>
        /// Read and written through secure storage, while the init vector, hash algorithm name,
        /// iteration count and key size beside it are plain static fields. Only the pass phrase and
        /// the salt persist across launches.
        /// </summary>
        public static string WebServiceAPIPassPhrase
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("WebServiceAPIPassPhrase");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("WebServiceAPIPassPhrase", value);
            }
        }

        /// <summary>
        /// Plain writable statics. These fields return to their inline values on every launch, and
        /// any assignment affects every later reader in the process.
        /// </summary>
        public static string WebServiceAPIInitVector = "@1B2c3D4e5F6g7H8";
        public static string WebServiceAPIHashAlgorithm = "MD5";
        /// <summary>
        /// Stored under the "WebServiceAPISaltValue" key and, like the pass phrase, fetched from
        /// storage on every read.
        /// </summary>
        public static string WebServiceAPISaltValue
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("WebServiceAPISaltValue");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("WebServiceAPISaltValue", value);
            }
        }
        /// <summary>
        /// Integer settings read together with the storage-backed pass phrase and salt. The
        /// starting values are 2 iterations and a key size of 256.
        /// </summary>
        public static int WebServiceAPIPasswordIterations = 2;
        public static int WebServiceAPIKeySize = 256;
        /// <summary>
        /// The logo and device dimensions start at 0 until a caller assigns measured values.
        /// </summary>
        public static int LogoImageHeight = 0;
        public static int DeviceHeight = 0;
        public static int DeviceWidth = 0;
        public static string EffDateCode = "202508";

        /// <summary>
        /// The storage key is "WebServiceKey", not the property name. Renaming the property is
        /// harmless, but changing the key string would orphan values already saved. The instance
        /// property WebServiceAPIKey reads and writes through this one.
        /// </summary>
        public static string _webServiceAPIKey
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("WebServiceKey");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("WebServiceKey", value);
            }
        }

        /// <summary>
        /// Persisted under "ParticipantTribePrefix" and exposed to instances through
        /// ParticipantTribePrefix, so all instances share the stored value.
        /// </summary>
        public static string _participantTribePrefix
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("ParticipantTribePrefix");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("ParticipantTribePrefix", value);
            }
        }

        public static string _publicKey
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("PublicKey");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PublicKey", value);
            }
        }

        public static string _publicKeyURL
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("PublicKeyURL");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PublicKeyURL", value);
            }
        }

        /// <summary>
        /// bool.TryParse leaves value false when the stored text is missing or unparseable, so the
        /// flag reads as false until written. The setter stores "True" or "False" via
        /// string.Format, which TryParse reads back without regard to case.
        /// </summary>
        public static bool _publicKeyAuthenticationIsRequired
        {
            get
            {
                bool value;
                bool.TryParse(DependencyService.Get<ISecureStorage>().GetValue("PublicKeyAuthenticationIsRequired"), out value);
                return value;
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PublicKeyAuthenticationIsRequired", string.Format("{0}", value));
            }
        }

        /// <summary>
        /// Same persisted-bool pattern. A value of true written before the app closes is still true
        /// on the next launch until something writes false.
        /// </summary>
        public static bool _publicKeyAuthenticationInProgress
        {
            get
            {
                bool value;
                bool.TryParse(DependencyService.Get<ISecureStorage>().GetValue("PublicKeyAuthenticationInProgress"), out value);
                return value;
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PublicKeyAuthenticationInProgress", string.Format("{0}", value));
            }
        }

        /// <summary>
        /// The static auto-properties here are not persisted and start false on every launch. Their
        /// instance wrappers, such as DisableSSLVerify, write into these statics, so setting them
        /// through one configuration object changes them for all.
        /// </summary>
        public static bool _disableSSLVerify { get; set; }
        public static bool _enableAppVersionUpdate { get; set; }
        public static bool _enableAppReview { get; set; }
        public static bool _enableLanguageToggle { get; set; }
        /// <summary>
        /// Protected instance auto-properties, unlike the statics above. Each configuration object
        /// has its own copy, they start false or null, and they are exposed through public wrappers
        /// further down.
        /// </summary>
        protected bool _enableUPCSubmit { get; set; }
        protected bool _enableAppointmentmethod { get; set; }
        protected bool _enableCircleImage { get; set; }
        protected bool _enableNutritionEducation { get; set; }
        protected bool _enableIBCLC { get; set; }
        protected bool _enablePushNotification { get; set; }
        protected bool _enableCountForStoreTypes { get; set; }
        protected bool _enableHelpForStoreTypes { get; set; }

        protected string _iTunesRALRIVELSmartAppStoreURL { get; set; }
        protected string _googleRALRIVELSmartPlayStoreURL { get; set; }

        protected bool _disableAppointmentsWhatToBringInfo { get; set; }

        protected bool _enableGroupResources { get; set; }

        protected bool _enableUPCSubmit4Q { get; set; }

        /// <summary>
        /// Starts at 0 and is exposed as NumberOfMinutesBetweenVersionCheck. It is separate from
        /// _lastCheckedApplicationVersionDate, which persists, so the interval itself does not
        /// survive a restart.
        /// </summary>
        protected int _numberOfMinutesBetweenVersionCheck { get; set; }

        /// <summary>
        /// The setter formats the DateTime with the current culture's default pattern, which keeps
        /// whole seconds only. For example, a value set at 12:00:05.750 reads back as 12:00:05.
        /// When the stored text is absent or fails to parse under the current culture, TryParse
        /// leaves value at DateTime.MinValue; the result flag is not used.
        /// </summary>
        public static DateTime _lastCheckedApplicationVersionDate
        {
            get
            {
                DateTime value;
                bool result = DateTime.TryParse(DependencyService.Get<ISecureStorage>().GetValue("LastCheckedApplicationVersionDate"), out value);
                return value;
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("LastCheckedApplicationVersionDate", string.Format("{0}", value));
            }
        }

        protected string _iTunesAppStoreURL { get; set; }

        protected string _googlePlayStoreURL { get; set; }

        /// <summary>
        /// Protected and storage-backed, with the same string.Format step as _appVersion. A null
        /// assignment is stored as "". The public wrapper WebServiceMinimumSupportedAppVersion sits
        /// further down.
        /// </summary>
        protected string _webServiceMinimumSupportedAppVersion
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("WebServiceMinimumSupportedAppVersion");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("WebServiceMinimumSupportedAppVersion", string.Format("{0}", value));
            }
        }

        protected string _webServiceLatestSupportedAppVersion
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("WebServiceLatestSupportedAppVersion");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("WebServiceLatestSupportedAppVersion", string.Format("{0}", value));
            }
        }

        /// <summary>
        /// The current and previous tokens and registration IDs sit under separate keys
        /// ("PushToken" and "OldPushToken", "RegistrationId" and "OldRegistrationId"). Both the new
        /// and the prior value can therefore be kept at once, for example to compare them after a
        /// refresh.
        /// </summary>
        public static string _pushToken
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("PushToken");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("PushToken", value);
            }
        }

        public static string _oldPushToken
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("OldPushToken");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("OldPushToken", value);
            }
        }

        public static string _registrationId
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("RegistrationId");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("RegistrationId", value);
            }
        }

        public static string _oldRegistrationId
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("OldRegistrationId");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("OldRegistrationId", value);
            }
        }

        /// <summary>
        /// The key is spelled "iOSPushToken" while the property is _iosPushToken. Code reading the
        /// stored value directly must use the key's spelling.
        /// </summary>
        public static string _iosPushToken
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("iOSPushToken");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("iOSPushToken", value);
            }
        }

        public static string _androidPushToken
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("AndroidPushToken");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("AndroidPushToken", value);
            }
        }

        /// <summary>
        /// Kept as a string in storage. Callers that count logins must parse it and write the new
        /// count back themselves, since no arithmetic happens here.
        /// </summary>
        public static string _applicationLoginCount
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("ApplicationLoginCount");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("ApplicationLoginCount", value);
            }
        }

        public static string _appReviewDialogueCount
        {
            get
            {
                return DependencyService.Get<ISecureStorage>().GetValue("AppReviewDialogueCount");
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("AppReviewDialogueCount", value);
            }
        }

        /// <summary>
        /// Same culture-formatted DateTime round trip as _lastCheckedApplicationVersionDate. An
        /// unset or unparseable value reads as DateTime.MinValue.
        /// </summary>
        public static DateTime _appReviewStartDate
        {
            get
            {
                DateTime value;
                bool result = DateTime.TryParse(DependencyService.Get<ISecureStorage>().GetValue("AppReviewStartDate"), out value);
                return value;
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("AppReviewStartDate", string.Format("{0}", value));
            }
        }

        /// <summary>
        /// Persisted bool. An unset key reads as false, so the scan animation counts as enabled
        /// until something stores true.
        /// </summary>
        public static bool _disableUPCScanAnimation
        {
            get
            {
                bool value;
                bool.TryParse(DependencyService.Get<ISecureStorage>().GetValue("DisableUPCScanAnimation"), out value);
                return value;
            }
            set
            {
                DependencyService.Get<ISecureStorage>().SetValue("DisableUPCScanAnimation", string.Format("{0}", value));
            }
        }

        protected bool _isAppEnteringFromBackground { get; set; }

        protected string _pendingCleanupPage { get; set; }
        protected bool _enableSocialLogins { get; set; }
        protected bool _enableLoginUPCScan { get; set; }

        protected bool _enableZeroRemainingBenefitBalance { get; set; }

        protected bool _enableSortZeroBenefitBalance { get; set; }

        protected bool _enableBenefitsSplitScreen { get; set; }

        protected bool _enableGreyedOutBenefitTiles { get; set; }

        protected bool _enableAppointmentCellAdjust { get; set; }

        /// <summary>
        /// Static, although EnableUploadDocumentSubmit wraps it as an instance property. Setting it
        /// through any instance changes it for all. UploadDocumentsURL below reads it only once,
        /// during type initialization.
        /// </summary>
        protected static bool _enableUploadDocumentSubmit { get; set; }

        protected static bool _enableUploadSignDocumentSubmit { get; set; }

        protected bool _enableCustomBenefitUPCScanNavigation { get; set; }

        protected bool _enableOnBoardingPermissions { get; set; }

        protected bool _enableOnBoardingReleaseNote { get; set; }

        /// <summary>
        /// The plain wrappers from here on give public get and set access to the protected fields
        /// and auto-properties above, with no validation or conversion.
        /// </summary>
        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        /// <summary>
        /// An instance property over the static storage-backed _webServiceAPIKey. A write through
        /// any configuration object is persisted and seen by every other instance.
        /// </summary>
        public string WebServiceAPIKey
        {
            get { return _webServiceAPIKey; }
            set { _webServiceAPIKey = value; }
        }

        public string AnalyticsiOSAPIKey
        {
            get { return _analyticsiOSAPIKey; }
            set { _analyticsiOSAPIKey = value; }
        }

        public string AnalyticsAndroidAPIKey
        {
            get { return _analyticsAndroidAPIKey; }
            set { _analyticsAndroidAPIKey = value; }
        }

        public string FacebookClientID
        {
            get { return _facebookClientID; }
            set { _facebookClientID = value; }
        }

        public string FacebookAccessTokenURL
        {
            get { return _facebookAccessTokenURL; }
            set { _facebookAccessTokenURL = value; }
        }

        public string GoogleiOSClientID
        {
            get { return _googleiOSClientID; }
            set { _googleiOSClientID = value; }
        }

        public string GoogleAndroidClientID
        {
            get { return _googleAndroidClientID; }
            set { _googleAndroidClientID = value; }
        }

        public string GoogleAndroidRedirectUri
        {
            get { return _googleAndroidRedirectUri; }
            set { _googleAndroidRedirectUri = value; }
        }

        public string GoogleDiscoveryEndPoint
        {
            get { return _googleDiscoveryEndPoint; }
            set { _googleDiscoveryEndPoint = value; }
        }

        public string TwitterConsumerKey
        {
            get { return _twitterConsumerKey; }
            set { _twitterConsumerKey = value; }
        }

        public string TwitterConsumerSecret
        {
            get { return _twitterConsumerSecret; }
            set { _twitterConsumerSecret = value; }
        }

        public string TwitterCallBackURL
        {
            get { return _twitterCallBackURL; }
            set { _twitterCallBackURL = value; }
        }

        public string AppleCallBackURLScheme
        {
            get { return _appleCallBackURLScheme; }
            set { _appleCallBackURLScheme = value; }
        }

        /// <summary>
        /// Static wrappers over static fields. LogText and BundleID therefore behave like global
        /// variables, and BundleID is what CurrentAzureEnvironment inspects.
        /// </summary>
        public static string LogText
        {
            get { return _logText; }
            set { _logText = value; }
        }

        public static string BundleID
        {
            get { return _bundleID; }
            set { _bundleID = value; }
        }

        public string EBTDigits17
        {
            get { return _ebtDigits17; }
            set { _ebtDigits17 = value; }
        }

        /// <summary>
        /// Read-only here. A subclass sets the static _defaultMapLocation, and every instance then
        /// reports that same position.
        /// </summary>
        public Position DefaultMapLocation
        {
            get
            {
                return _defaultMapLocation;
            }
        }

        /// <summary>
        /// The PublicKey-related wrappers here pass straight through to the static storage
        /// properties. Assigning through an instance therefore persists the value under
        /// "PublicKey", "PublicKeyURL" and the two flag keys.
        /// </summary>
        public string PublicKey
        {
            get
            {
                return _publicKey;
            }
            set
            {
                _publicKey = value;
            }
        }

        public string PublicKeyURL
        {
            get
            {
                return _publicKeyURL;
            }
            set
            {
                _publicKeyURL = value;
            }
        }

        public bool PublicKeyAuthenticationIsRequired
        {
            get
            {
                return _publicKeyAuthenticationIsRequired;
            }
            set
            {
                _publicKeyAuthenticationIsRequired = value;
            }
        }

        public bool PublicKeyAuthenticationInProgress
        {
            get
            {
                return _publicKeyAuthenticationInProgress;
            }
            set
            {
                _publicKeyAuthenticationInProgress = value;
            }
        }

        /// <summary>
        /// CurrentAppVersion uses the "CurrentAppVersion" key while AppVersion uses "AppVersion".
        /// They are independent stored values even though the names are close.
        /// </summary>
        public string CurrentAppVersion
        {
            get
            {
                return _currentappVersion;
            }
            set
            {
                _currentappVersion = value;
            }
        }

        public string CurrentAppBuildNumber
        {
            get
            {
                return _currentappbuildnumber;
            }
            set
            {
                _currentappbuildnumber = value;
            }
        }

        /// <summary>
        /// The getters return the array reference held in the field. A caller that modifies the
        /// returned array changes the bytes this configuration holds.
        /// </summary>
        public byte[] UPCProductImageByteArray
        {
            get { return _upcProductImageByteArray; }
            set { _upcProductImageByteArray = value; }
        }

        public byte[] UPCNutrionInfoImageByteArray
        {
            get { return _upcNutrionInfoImageByteArray; }
            set { _upcNutrionInfoImageByteArray = value; }
        }

        public byte[] UPCPackageSizeImageByteArray
        {
            get { return _upcPackageSizeImageByteArray; }
            set { _upcPackageSizeImageByteArray = value; }
        }

        public byte[] UPCIngredientsImageByteArray
        {
            get { return _upcIngredientsImageByteArray; }
            set { _upcIngredientsImageByteArray = value; }
        }

        public string WebServiceMinimumSupportedAppVersion
        {
            get
            {
                return _webServiceMinimumSupportedAppVersion;
            }
            set
            {
                _webServiceMinimumSupportedAppVersion = value;
            }
        }

        public string WebServiceLatestSupportedAppVersion
        {
            get
            {
                return _webServiceLatestSupportedAppVersion;
            }
            set
            {
                _webServiceLatestSupportedAppVersion = value;
            }
        }

        /// <summary>
        /// An instance wrapper over a static auto-property. The value is shared by all instances
        /// and resets to false on each launch.
        /// </summary>
        public bool DisableSSLVerify
        {
            get
            {
                return _disableSSLVerify;
            }
            set
            {
                _disableSSLVerify = value;
            }
        }

        public bool EnableAppVersionUpdate
        {
            get
            {
                return _enableAppVersionUpdate;
            }
            set
            {
                _enableAppVersionUpdate = value;
            }
        }

        public bool EnableSocialLogins
        {
            get { return _enableSocialLogins; }
            set { _enableSocialLogins = value; }
        }

        public bool EnableLoginUPCScan
        {
            get { return _enableLoginUPCScan; }
            set { _enableLoginUPCScan = value; }
        }

        public bool EnableAppReview
        {
            get
            {
                return _enableAppReview;
            }
            set
            {
                _enableAppReview = value;
            }
        }

        public bool EnableLanguageToggle
        {
            get
            {
                return _enableLanguageToggle;
            }
            set
            {
                _enableLanguageToggle = value;
            }
        }

        /// <summary>
        /// The interval lives in memory per instance while the last-checked date persists. A caller
        /// comparing the two can build a time limit from them, for example 60 minutes added to the
        /// stored date.
        /// </summary>
        public int NumberOfMinutesBetweenVersionCheck
        {
            get { return _numberOfMinutesBetweenVersionCheck; }
            set { _numberOfMinutesBetweenVersionCheck = value; }
        }
        public DateTime LastCheckedApplicationVersionDate
        {
            get { return _lastCheckedApplicationVersionDate; }
            set { _lastCheckedApplicationVersionDate = value; }
        }

        public string iTunesAppStoreURL
        {
            get { return _iTunesAppStoreURL; }
            set { _iTunesAppStoreURL = value; }
        }

        public string GooglePlayStoreURL
        {
            get { return _googlePlayStoreURL; }
            set { _googlePlayStoreURL = value; }
        }

        /// <summary>
        /// Wraps the public static _lastRawDeviceTokenTime field. Code may use either the field or
        /// this property; both touch the same value.
        /// </summary>
        public static string LastRawDeviceTokenTime
        {
            get { return _lastRawDeviceTokenTime; }
            set { _lastRawDeviceTokenTime = value; }
        }

        public static string RawDeviceToken
        {
            get { return _rawDeviceToken; }
            set { _rawDeviceToken = value; }
        }

        /// <summary>
        /// Static wrappers over the storage-backed token and registration properties. Each read and
        /// write here goes to secure storage.
        /// </summary>
        public static string PushToken
        {
            get
            {
                return _pushToken;
            }
            set
            {
                _pushToken = value;
            }
        }
        public static string OldPushToken
        {
            get
            {
                return _oldPushToken;
            }
            set
            {
                _oldPushToken = value;
            }
        }

        public static string RegistrationId
        {
            get
            {
                return _registrationId;
            }
            set
            {
                _registrationId = value;
            }
        }
        public static string OldRegistrationId
        {
            get
            {
                return _oldRegistrationId;
            }
            set
            {
                _oldRegistrationId = value;
            }
        }
        public static string iOSPushToken
        {
            get
            {
                return _iosPushToken;
            }
            set
            {
                _iosPushToken = value;
            }
        }
        public static string AndroidPushToken
        {
            get
            {
                return _androidPushToken;
            }
            set
            {
                _androidPushToken = value;
            }
        }

        public bool EnableUPCSubmit
        {
            get { return _enableUPCSubmit; }
            set { _enableUPCSubmit = value; }
        }

        /// <summary>
        /// Instance syntax over a static flag. Turning upload-document submission on through one
        /// configuration object turns it on for every object.
        /// </summary>
        public bool EnableUploadDocumentSubmit
        {
            get { return _enableUploadDocumentSubmit; }
            set { _enableUploadDocumentSubmit = value; }
        }

        public bool EnableUploadSignDocumentSubmit
        {
            get { return _enableUploadSignDocumentSubmit; }
            set { _enableUploadSignDocumentSubmit = value; }
        }

        public bool EnableAppointmentMethod
        {
            get { return _enableAppointmentmethod; }
            set { _enableAppointmentmethod = value; }
        }

        public bool EnableCircleImage
        {
            get { return _enableCircleImage; }
            set { _enableCircleImage = value; }
        }

        public bool EnableIBCLC
        {
            get { return _enableIBCLC; }
            set { _enableIBCLC = value; }
        }

        public bool EnableNutritionEducation
        {
            get { return _enableNutritionEducation; }
            set { _enableNutritionEducation = value; }
        }

        public bool EnablePushNotification
        {
            get { return _enablePushNotification; }
            set { _enablePushNotification = value; }
        }
        /// <summary>
        /// Returns this instance's push type, which starts as FIREBASE.
        /// </summary>
        public PushNotificationType PushNotification
        {
            get { return _pushNotification; }
            set { _pushNotification = value; }
        }
        public bool RegisteredPushNotification
        {
            get
            {
                return _registeredPushNotification;
            }
            set
            {
                _registeredPushNotification = value;
            }
        }

        public bool EnableCountForStoreTypes
        {
            get { return _enableCountForStoreTypes; }
            set { _enableCountForStoreTypes = value; }
        }

        public bool EnableHelpForStoreTypes
        {
            get { return _enableHelpForStoreTypes; }
            set { _enableHelpForStoreTypes = value; }
        }

        public bool EnableGroupResources
        {
            get { return _enableGroupResources; }
            set { _enableGroupResources = value; }
        }

        public bool EnableUPCSubmit4Q
        {
            get { return _enableUPCSubmit4Q; }
            set { _enableUPCSubmit4Q = value; }
        }

        /// <summary>
        /// In-memory per instance. It is not persisted, so it is false for a newly constructed
        /// configuration.
        /// </summary>
        public bool IsAppEnteringFromBackground
        {
            get { return _isAppEnteringFromBackground; }
            set { _isAppEnteringFromBackground = value; }
        }

        public string iTunesRALRIVELSmartAppStoreURL
        {
            get { return _iTunesRALRIVELSmartAppStoreURL; }
            set { _iTunesRALRIVELSmartAppStoreURL = value; }
        }

        public string GoogleRALRIVELSmartPlayStoreURL
        {
            get { return _googleRALRIVELSmartPlayStoreURL; }
            set { _googleRALRIVELSmartPlayStoreURL = value; }
        }

        /// <summary>
        /// Returns the raw stored text for the login count. A missing value is whatever the storage
        /// service returns for an absent key.
        /// </summary>
        public string ApplicationLoginCount
        {
            get
            {
                return _applicationLoginCount;
            }
            set
            {
                _applicationLoginCount = value;
            }
        }

        public string AppReviewDialogueCount
        {
            get
            {
                return _appReviewDialogueCount;
            }
            set
            {
                _appReviewDialogueCount = value;
            }
        }

        /// <summary>
        /// Reads DateTime.MinValue when nothing parseable has been stored, so callers can use that
        /// value to detect an unset start date.
        /// </summary>
        public DateTime AppReviewStartDate
        {
            get { return _appReviewStartDate; }
            set { _appReviewStartDate = value; }
        }

        public bool DisableAppointmentsWhatToBringInfo
        {
            get { return _disableAppointmentsWhatToBringInfo; }
            set { _disableAppointmentsWhatToBringInfo = value; }
        }

        public bool DisableUPCScanAnimation
        {
            get
            {
                return _disableUPCScanAnimation;
            }
            set
            {
                _disableUPCScanAnimation = value;
            }
        }

        /// <summary>
        /// The setter is declared before the getter. Accessor order has no effect in C#.
        /// </summary>
        public string ParticipantTribePrefix
        {
            set { _participantTribePrefix = value; }
            get { return _participantTribePrefix; }
        }

        public string PendingCleanupPage
        {
            get { return _pendingCleanupPage; }
            set { _pendingCleanupPage = value; }
        }

        public bool EnableZeroRemainingBenefitBalance
        {
            get { return _enableZeroRemainingBenefitBalance; }
            set { _enableZeroRemainingBenefitBalance = value; }
        }

        public bool EnableSortZeroBenefitBalance
        {
            get { return _enableSortZeroBenefitBalance; }
            set { _enableSortZeroBenefitBalance = value; }
        }

        public bool EnableBenefitsSplitScreen
        {
            get { return _enableBenefitsSplitScreen; }
            set { _enableBenefitsSplitScreen = value; }
        }

        public bool EnableGreyedOutBenefitTiles
        {
            get { return _enableGreyedOutBenefitTiles; }
            set { _enableGreyedOutBenefitTiles = value; }
        }

        public bool EnableAppointmentCellAdjust
        {
            get { return _enableAppointmentCellAdjust; }
            set { _enableAppointmentCellAdjust = value; }
        }

        public bool EnableCustomBenefitUPCScanNavigation
        {
            get { return _enableCustomBenefitUPCScanNavigation; }
            set { _enableCustomBenefitUPCScanNavigation = value; }
        }

        public bool EnableOnBoardingPermissions
        {
            get { return _enableOnBoardingPermissions; }
            set { _enableOnBoardingPermissions = value; }
        }

        public bool EnableOnBoardingReleaseNote
        {
            get { return _enableOnBoardingReleaseNote; }
            set { _enableOnBoardingReleaseNote = value; }
        }

        /// <summary>
        /// A static flag with a static wrapper. It can be read without an instance and starts false
        /// each launch.
        /// </summary>
        protected static bool _enableTemporaryLanguageFix { get; set; }

        public static bool EnableTemporaryLanguageFix
        {
            get { return _enableTemporaryLanguageFix; }
            set { _enableTemporaryLanguageFix = value; }
        }

        public string PreviousAppVersion
        {
            get { return _previousAppVersion; }
            set { _previousAppVersion = value; }
        }

        public string PreviousAppBuildNumber
        {
            get { return _previousAppBuildNumber; }
            set { _previousAppBuildNumber = value; }
        }

        public string MinRelease
        {
            get { return _minRelease; }
            set { _minRelease = value; }
        }

        /// <summary>
        /// These wrappers refer to auto-properties declared further down. Member order does not
        /// matter in C#.
        /// </summary>
        public bool EnableExternalBrowserForHTTPContent
        {
            get { return _enableExternalBrowserForHTTPContent; }
            set { _enableExternalBrowserForHTTPContent = value; }
        }

        public bool EnableExternalBrowserForPDFContent
        {
            get { return _enableExternalBrowserForPDFContent; }
            set { _enableExternalBrowserForPDFContent = value; }
        }

        public bool EnableAutoNavigateForExternalContent
        {
            get { return _enableAutoNavigateForExternalContent; }
            set { _enableAutoNavigateForExternalContent = value; }
        }

        /// <summary>
        /// An instance wrapper over the static _disablePDFUpload, so the setting is shared by all
        /// instances.
        /// </summary>
        public bool DisablePDFUpload
        {
            get { return _disablePDFUpload; }
            set { _disablePDFUpload = value; }
        }

        protected bool _enableExternalBrowserForHTTPContent { get; set; }
        protected bool _enableExternalBrowserForPDFContent { get; set; }
        protected bool _enableAutoNavigateForExternalContent { get; set; }

        protected static bool _disablePDFUpload { get; set; }

        /// <summary>
        /// Only this class and its subclasses can set the flag, since it is protected with no
        /// public wrapper. It decides the result of TextTypeTextOrHtml.
        /// </summary>
        protected static bool _enableHtmlLabels { get; set; }

        /// <summary>
        /// Returns TextType.Html when _enableHtmlLabels is true and TextType.Text otherwise. Labels
        /// bound to this switch rendering mode with the flag. A subclass can also override the
        /// choice.
        /// </summary>
        public virtual TextType TextTypeTextOrHtml
        {
            get
            {
                return _enableHtmlLabels ? TextType.Html : TextType.Text;
            }
        }

        /// <summary>
        /// The base HTML helpers return their text argument unchanged and ignore size, color and
        /// tag. For example, AddHtmlBody("Hi", "18", "red") returns "Hi". A subclass that overrides
        /// them can add or strip markup without callers changing.
        /// </summary>
        public virtual string AddHtmlHead(string text = "")
        {
            return text;
        }

        public virtual string AddHtmlBody_NL(string text = "", string size = "14", string color = "")
        {
            return text;
        }

        public virtual string AddHtmlBody(string text = "", string size = "14", string color = "")
        {
            return text;
        }

        public virtual string AddHtmlSpan_NL(string text = "", string size = "14", string color = "")
        {
            return text;
        }

        public virtual string AddHtmlSpan(string text = "", string size = "14", string color = "")
        {
            return text;
        }

        public virtual string AddHtmlTable(string text = "", string tag = "td", string size = "14", string color = "")
        {
            return text;
        }

        /// <summary>
        /// The Remove variants also return the input unchanged here. Stripping markup only happens
        /// in an override.
        /// </summary>
        public virtual string RemoveHtml_NL(string text = "")
        {
            return text;
        }

        public virtual string RemoveHtml_NL2(string text = "")
        {
            return text;
        }

        public virtual string RemoveHtml(string text = "")
        {
            return text;
        }

        /// <summary>
        /// Returns "\n" for either TextType in the base class. An override may choose a different
        /// line break for HTML text.
        /// </summary>
        public virtual string TextNL(TextType type)
        {
            return "\n";
        }

        /// <summary>
        /// Not virtual, so every subclass builds the same kind of source: a new HtmlWebViewSource
        /// whose Html is the given text, "" by default.
        /// </summary>
        public HtmlWebViewSource FormHtmlSource(string text = "")
        {
            return new HtmlWebViewSource() { Html = text };
        }

        /// <summary>
        /// Wraps the protected storage-backed _appVersion. Writes go to the "AppVersion" key after
        /// string.Format.
        /// </summary>
        public string AppVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }

        /// <summary>
        /// When TimeoutMinutes is 0, the expiry test is skipped. Otherwise, if the last navigation
        /// plus TimeoutMinutes is earlier than now, the current user's UserToken is cleared when a
        /// user exists. Every call then restamps LastNavDateTime, so the window measures time
        /// between calls. For example, with a 15-minute timeout, a call 20 minutes after the last
        /// one clears the token, while a call after 10 minutes does not.
        /// </summary>
        public static void CheckForTimeout()
        {
            if (!TimeoutMinutes.Equals(0) && (LastNavDateTime.AddMinutes(TimeoutMinutes) < DateTime.Now))
            {
                LastNavDateTime = DateTime.Now;
                if (CurrentUserSingleton.Instance.CurrentUser != null)
                {
                    CurrentUserSingleton.Instance.CurrentUser.UserToken = "";
                }
            }
            LastNavDateTime = DateTime.Now;
        }

        /// <summary>
        /// Lower-cases first, then replaces each digit 0–9 with the uppercase letters A–J. The
        /// inserted letters are not lower-cased again and, being letters, are never replaced again.
        /// For example, "3F0A9" becomes "3f0a9" and then "DfAaJ". A null argument throws on
        /// ToLower.
        /// </summary>
        public static string NumberToAlpha(string deviceToken)
        {
            return deviceToken.ToLower().Replace("0", "A").Replace("1", "B").Replace("2", "C").Replace("3", "D").Replace("4", "E").Replace("5", "F").Replace("6", "G").Replace("7", "H").Replace("8", "I").Replace("9", "J");
        }

        /// <summary>
        /// Returns LangNum, so the result is already range-checked. An override can impose a
        /// different language index.
        /// </summary>
        public virtual int GetLangNum()
        {
            return LangNum;
        }

        /// <summary>
        /// Set when the type is initialized. The first CheckForTimeout measures from then until the
        /// first navigation.
        /// </summary>
        public static DateTime LastNavDateTime = DateTime.Now;

        /// <summary>
        /// 0 disables the expiry test in CheckForTimeout. Any positive value is a number of
        /// minutes.
        /// </summary>
        public static int TimeoutMinutes = 0;

        public static bool ShowNonProdSettings = false;

        public static bool RememberLoginUserName = true;
        public static bool RememberLoginPassword = true;
        public static bool IsOTPRefresh = false;

        /// <summary>
        /// Valid indexes run from 0 to Lang.Count minus 1, that is 0 or 1. The setter stores -1 for
        /// anything outside that range, and the getter then falls back to DevLangNum. For example,
        /// setting 5 stores -1, and a later read returns 1 if DevLang is "es". Setting 1 reads back
        /// 1.
        /// </summary>
        public static int LangNum
        {
            get
            {
                if (_langNum < 0 || _langNum >= ((int)Lang.Count))
                {
                    return DevLangNum;
                }
                return _langNum;
            }
            set
            {
                _langNum = value;
                if (_langNum < 0 || _langNum >= ((int)Lang.Count))
                {
                    _langNum = -1;
                }
            }
        }

        /// <summary>
        /// Public, so it can be written without the setter's normalization. The getter's range
        /// check still redirects any out-of-range value to DevLangNum.
        /// </summary>
        public static int _langNum = -1;
        /// <summary>
        /// The order must match the Lang enum: en is 0 and es is 1. Every two-element text array
        /// uses the same index, so [LangNum] picks English at 0 and Spanish at 1. Count is the
        /// enum's last member and so equals the number of languages.
        /// </summary>
        public static readonly string[] LangCodeList = { Lang.en.ToString(), Lang.es.ToString() };
        public enum Lang : int { en, es, Count };
        /// <summary>
        /// Display names in the same index order as LangCodeList.
        /// </summary>
        public static readonly string[] LangList = new string[] { "English", "Español" };
        /// <summary>
        /// Image names chosen per language by the same index, for example ShowIcon[1] for Spanish.
        /// </summary>
        public static readonly string[] ShowIcon = { "show", "show_es" };
        public static readonly string[] HideIcon = { "hide", "hide_es" };

        private static string _devLang = "en";

        /// <summary>
        /// The setter keeps only the part before the first underscore. For example, "es_US" becomes
        /// "es" and "en" stays "en". Assigning null throws on Split.
        /// </summary>
        public static string DevLang
        {
            get { return _devLang; }
            set { _devLang = value.Split('_')[0]; }
        }

        /// <summary>
        /// Checks every language code, and the last prefix match wins. With no match the result
        /// stays 0. For example, DevLang "es" skips "en", matches "es" and gives 1, while "fr"
        /// gives 0 (English).
        /// </summary>
        public static int DevLangNum
        {
            get
            {
                var number = 0;
                for (var i = 0; i < (int)Lang.Count; ++i)
                    if (DevLang.StartsWith(LangCodeList[i])) number = i;
                return number;
            }
        }

        /// <summary>
        /// Starts at 0, unlike _langNum, which starts at -1. EnviNumb therefore returns index 0
        /// (DEV in EnvironmentCodeList) until it is set, without consulting DevEnviNum.
        /// </summary>
        public static int _enviNumb = 0;

        /// <summary>
        /// Valid indexes run from 0 to EnvironmentCodeList.Count() minus 1, which is 0 to 3. An
        /// out-of-range assignment stores -1, and reads then fall back to DevEnviNum. That fallback
        /// needs Environment to have been assigned first.
        /// </summary>
        public static int EnviNumb
        {
            get
            {
                if (_enviNumb < 0 || _enviNumb >= EnvironmentCodeList.Count())
                {
                    return DevEnviNum;
                }
                return _enviNumb;
            }
            set
            {
                _enviNumb = value;
                if ((_enviNumb < 0) || (_enviNumb >= EnvironmentCodeList.Count()))
                {
                    _enviNumb = -1;
                }
            }
        }

        /// <summary>
        /// The positions are the EnviNumb values: DEV 0, TEST 1, UAT 2, PROD 3. Reordering the
        /// array changes what a stored index means.
        /// </summary>
        public static readonly string[] EnvironmentCodeList = { ServiceEnvironment.DEV.Name, ServiceEnvironment.TEST.Name, ServiceEnvironment.UAT.Name, ServiceEnvironment.PROD.Name };

        /// <summary>
        /// Tests the Environment string against each code, and the last prefix match wins;
        /// otherwise the result is 0. For example, Environment "UAT_2" is trimmed by its setter to
        /// "UAT" and gives 2. StartsWith is called on Environment, so it must be non-null.
        /// </summary>
        public static int DevEnviNum
        {
            get
            {
                var number = 0;
                for (var i = 0; i < EnvironmentCodeList.Count(); ++i)
                    if (Environment.StartsWith(EnvironmentCodeList[i])) number = i;
                return number;
            }
        }

        /// <summary>
        /// Like DevLang, it keeps the text before the first underscore, and a null assignment
        /// throws on Split.
        /// </summary>
        public static string Environment
        {
            get { return _environment; }
            set { _environment = value.Split('_')[0]; }
        }

        /// <summary>
        /// The virtual text getters return the shared static arrays themselves. readonly only fixes
        /// which array the field holds, so callers must treat the returned arrays as read-only or
        /// the change reaches every other user. Subclasses override these to supply different
        /// wording.
        /// </summary>
        public virtual string[] GetTextEntryisNULL()
        {
            return TextEntryisNULL;
        }

        public virtual string[] GetTextEntry_ToLowerisNULL()
        {
            return TextEntry_ToLowerisNULL;
        }

        public virtual string[] GetTextEmail_IsMatchvalue_ToLowerTest()
        {
            return TextEmail_IsMatchvalue_ToLowerTest;
        }

        public virtual string[] GetTextCannothavespaces()
        {
            return TextCannothavespaces;
        }

        public virtual string[] GetTextSpliton_AT()
        {
            return TextSpliton_AT;
        }
        /// <summary>
        /// Declared next to its getter rather than in the alphabetical table below. It is indexed
        /// by language in the same way.
        /// </summary>
        public static readonly string[] TextSpliton_AT = { "Split on @", "Dividido en @" };

        public virtual string[] GetTextNo_AT_found()
        {
            return TextNo_AT_found;
        }

        public virtual string[] GetTextMultiple_AT_s()
        {
            return TextMultiple_AT_s;
        }

        public virtual string[] GetTextSpliton_P()
        {
            return TextSpliton_P;
        }
        public static readonly string[] TextSpliton_P = { "Split on .", "Dividido en ." };

        public virtual string[] GetTextNo_P_foundintextafterthe_AT()
        {
            return TextNo_P_foundintextafterthe_AT;
        }

        public virtual string[] GetText_P_P_found()
        {
            return Text_P_P_found;
        }

        public virtual string[] GetText_U_U_found()
        {
            return Text_U_U_found;
        }

        public virtual string[] GetText_D_D_found()
        {
            return Text_D_D_found;
        }

        public virtual string[] GetTextCannotstartwitha_P()
        {
            return TextCannotstartwitha_P;
        }

        public virtual string[] GetText_P_notvalidrightbeforethe_AT()
        {
            return Text_P_notvalidrightbeforethe_AT;
        }

        /// <summary>
        /// The text contains string.Format placeholders {0} and {1}, so a caller formats it with
        /// two arguments, for example the offending text and its position.
        /// </summary>
        public virtual string[] GetText_0_atposition_1_notvalid()
        {
            return Text_0_atposition_1_notvalid;
        }

        /// <summary>
        /// The loop error messages also use {0} and {1}. The caller supplies the position and the
        /// detail when formatting.
        /// </summary>
        public virtual string[] GetTextErrorduringcharactervalidateloop1_C_pos_0_C_1()
        {
            return TextErrorduringcharactervalidateloop1_C_pos_0_C_1;
        }

        public virtual string[] GetTextNocharactersbetween_AT_and_P()
        {
            return TextNocharactersbetween_AT_and_P;
        }

        public virtual string[] GetTextCannotendwitha_P()
        {
            return TextCannotendwitha_P;
        }

        public virtual string[] GetText_D_Cannotberightafterthe_AT()
        {
            return Text_D_Cannotberightafterthe_AT;
        }

        public virtual string[] GetTextCannotendwitha_D()
        {
            return TextCannotendwitha_D;
        }

        public virtual string[] GetText_P_D_isnotvalidafterthe_AT()
        {
            return Text_P_D_isnotvalidafterthe_AT;
        }

        public virtual string[] GetText_D_P_isnotvalidafterthe_AT()
        {
            return Text_D_P_isnotvalidafterthe_AT;
        }

        public virtual string[] GetTextErrorduringcharactervalidateloop2_C_pos_0_C_1()
        {
            return TextErrorduringcharactervalidateloop2_C_pos_0_C_1;
        }

        public virtual string[] GetTextErrorduringtestfor_0_C_1()
        {
            return TextErrorduringtestfor_0_C_1;
        }

        public virtual string[] GetTextErrorinEmailInvalidReasons_C_0()
        {
            return TextErrorinEmailInvalidReasons_C_0;
        }

        public virtual string[] GetTextperson()
        {
            return Textperson;
        }

        public virtual string[] Getextphone()
        {
            return Textphone;
        }

        public virtual string[] GetTextonline()
        {
            return Textonline;
        }

        public virtual string[] GetTextvideo()
        {
            return Textvideo;
        }

        /// <summary>
        /// Written by the locationObtained handler whenever the location service reports a fix. It
        /// keeps the last position until the next one arrives.
        /// </summary>
        public static Position CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
            set
            {
                _currentLocation = value;
            }
        }

        /// <summary>
        /// Starts as a default Position, so CurrentLocation holds that value until the first fix is
        /// reported.
        /// </summary>
        private static Position _currentLocation = new Position();

        /// <summary>
        /// With the initial 0, every Refreshloc after setup requests a new location, because
        /// lastSetloc plus 0 minutes is never later than now.
        /// </summary>
        protected static int _locRefreshInterval = 0;

        static DateTime lastSetloc = DateTime.Now.AddMinutes(-5);

        /// <summary>
        /// Static and null until GetlocPermission resolves the location service. Once set, it stays
        /// set, and both GetlocPermission and Refreshloc rely on that to skip setup.
        /// </summary>
        static IMyLocation loc;

        /// <summary>
        /// Declared async void, so callers cannot await it, and every exception ends in the empty
        /// catch. On Android it returns without resolving the service when
        /// ShouldShowRequestPermission is true or CheckPermission yields false. Other platforms
        /// reach the resolve step with no await, so loc is set before Initloc's next check. On
        /// Android the await can return control to Initloc first, leaving loc null there until a
        /// later Refreshloc.
        /// </summary>
        async static void GetlocPermission()
        {
            try
            {
                if (loc != null)
                {
                    return;
                }
                if (Device.RuntimePlatform == "Android")
                {
                    var appHelperInstance = DependencyService.Get<IAppHelper>();
                    if (appHelperInstance.ShouldShowRequestPermission(PermissionType.LOCATION))
                    {
                        return;
                    }
                    var initPermission = await appHelperInstance.CheckPermission(PermissionType.LOCATION);
                    if (!initPermission)
                    {
                        return;
                    }
                }
                loc = DependencyService.Get<IMyLocation>();
                // Removing the handler before adding it keeps exactly one subscription, even if
                // this code ever runs again on the same service instance.
                loc.locationObtained -= locationObtained;
                loc.locationObtained += locationObtained;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Tries setup only while loc is null, then asks for a location if setup has produced a
        /// service. lastSetloc is stamped after the try block, so it is updated even when setup
        /// throws or permission is refused.
        /// </summary>
        private static void Initloc()
        {
            try
            {
                if (loc == null)
                {
                    GetlocPermission();
                }
                if (loc != null)
                {
                    loc.ObtainMyLocation();
                }
            }
            catch (Exception e)
            {
            }
            lastSetloc = DateTime.Now;
        }

        /// <summary>
        /// Builds a Position from the event's lat and lng and stores it in CurrentLocation. This is
        /// the only path from the location service into that property.
        /// </summary>
        private static void locationObtained(object sender, ILocationEventArgs e)
        {
            var Latitude = e.lat;
            var Longtitude = e.lng;
            CurrentLocation = new Position(Latitude, Longtitude);
        }

        /// <summary>
        /// When the service is not yet resolved, runs Initloc and returns, so the interval check
        /// only applies after setup. Otherwise it requests a location when lastSetloc plus
        /// _locRefreshInterval minutes is at or before now. For example, with an interval of 5
        /// minutes and a last request at minute 0, a call at minute 3 does nothing and a call at
        /// minute 5 requests a location.
        /// </summary>
        public static void Refreshloc()
        {
            if (loc == null)
            {
                Initloc();
                return;
            }
            if (lastSetloc.AddMinutes(_locRefreshInterval) <= DateTime.Now)
            {
                loc.ObtainMyLocation();
                lastSetloc = DateTime.Now;
            }
        }

        /// <summary>
        /// Acts only on Android. It returns early when ShouldShowRequestPermission is true or when
        /// CheckPermission yields false, and records nothing either way. On other platforms the
        /// body does nothing. Being async void, it is not awaited by the constructor, and
        /// exceptions are swallowed.
        /// </summary>
        async static void GetNotificationsPermission()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    var appHelperInstance = DependencyService.Get<IAppHelper>();
                    if (appHelperInstance.ShouldShowRequestPermission(PermissionType.NOTIFICATIONS))
                    {
                        return;
                    }
                    var initPermission = await appHelperInstance.CheckPermission(PermissionType.NOTIFICATIONS);
                    if (!initPermission)
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// These getters return the base tables. A subclass overrides any of them to supply its own
        /// wording, such as the empty-string entries like TextStateRALRIVELLogo.
        /// </summary>
        public virtual string[] GetTextStateRALRIVELLogo()
        {
            return TextStateRALRIVELLogo;
        }

        public virtual string[] GetTextUPCNotRALRIVELApproved1()
        {
            return TextUPCNotRALRIVELApproved1;
        }

        public virtual string[] GetTextUPCNotRALRIVELApproved3()
        {
            return TextUPCNotRALRIVELApproved3;
        }

        public virtual string[] GetTextUPCNotRALRIVELApproved4()
        {
            return TextUPCNotRALRIVELApproved4;
        }

        public virtual string[] GetTextZalvenexRALRIVELServicesHelpdesk()
        {
            return TextZalvenexRALRIVELServicesHelpdesk;
        }

        public virtual string[] GetThisinstitutionisanequalopportunityprovider()
        {
            return TextThisinstitutionisanequalopportunityprovider;
        }

        /// <summary>
        /// The method name and the returned array differ. This returns TextUPCDisclaimer, which is
        /// an instance field holding empty strings until reassigned.
        /// </summary>
        public virtual string[] GetTextUPCNotApprovedDisclaimer()
        {
            return TextUPCDisclaimer;
        }

        public virtual string[] GetTextRALRIVELApproved()
        {
            return TextRALRIVELApproved;
        }

        public virtual string[] GetTextNotRALRIVELApproved()
        {
            return TextNotRALRIVELApproved;
        }

        public virtual string[] GetTextUPCApprovedButNoBenefits()
        {
            return TextUPCApprovedButNoBenefits;
        }

        public virtual string[] GetTexteRALRIVELCustomerService()
        {
            return TexteRALRIVELCustomerService;
        }

        public virtual string[] GetTexteRALRIVELCardNumber()
        {
            return TexteRALRIVELCardNumber;
        }

        public virtual string[] GetTextBenefitEndDate()
        {
            return TextBenefitEndDate;
        }

        public virtual string[] GetTextRedeemBy()
        {
            return TextRedeemBy;
        }

        public virtual string[] GetTextRemainingQuantity()
        {
            return TextRemainingQuantity;
        }

        public virtual string[] GetTextPleasewaitwhilewecheckthatproductcode()
        {
            return TextPleasewaitwhilewecheckthatproductcode;
        }

        public virtual string[] GetTextYourpasswordmusthave()
        {
            return TextYourpasswordmusthave;
        }

        public virtual string[] GetTextEmail()
        {
            return TextEmail;
        }

        public virtual string[] GetTextEnter()
        {
            return TextEnter;
        }

        public virtual string[] GetTextPassword()
        {
            return TextPassword;
        }

        public virtual string[] GetTextConfirmPassword()
        {
            return TextConfirmPassword;
        }

        public virtual string[] GetTextMailingAddressZipCode()
        {
            return TextMailingAddressZipCode;
        }

        public virtual string[] GetTextmailingaddresszipcode()
        {
            return Textmailingaddresszipcode;
        }

        public virtual string[] GetTextRegistrationSuccessful()
        {
            return TextRegistrationSuccessful;
        }

        public virtual string[] GetTextHome()
        {
            return TextHome;
        }

        public virtual string[] GetTextUPCScan()
        {
            return TextUPCScan;
        }

        public virtual string[] GetTextAddressZip()
        {
            return TextAddressZip;
        }

        public virtual string[] GetTextaddresszip()
        {
            return Textaddresszip;
        }

        public virtual string[] GetTextSlideToZoomInOut()
        {
            return TextSlideToZoomInOut;
        }

        public virtual string[] GetTextCardholderBirthDate()
        {
            return TextCardholderBirthDate;
        }

        /// <summary>
        /// GetTextEnter1, GetTextEnterCPass, GetTextEnterRALRIVEL and GetTextEnterDOB all return
        /// the same TextEnter array in the base class. Only overrides give them different text.
        /// </summary>
        public virtual string[] GetTextEnter1()
        {
            return TextEnter;
        }

        public virtual string[] GetTextEnterCPass()
        {
            return TextEnter;
        }

        public virtual string[] GetTextRALRIVELStoresinmyarea()
        {
            return TextRALRIVELStoresinmyarea;
        }

        public virtual string[] GetTextRALRIVELClinicsInMyArea()
        {
            return TextRALRIVELClinicsInMyArea;
        }

        public virtual string[] GetTextEnterRALRIVEL()
        {
            return TextEnter;
        }

        public virtual string[] GetTextEnterDOB()
        {
            return TextEnter;
        }

        /// <summary>
        /// The returned array is named differently from the method: this returns
        /// TextNutritionEducationusingFamilyID.
        /// </summary>
        public virtual string[] GetTextFamilyID()
        {
            return TextNutritionEducationusingFamilyID;
        }

        /// <summary>
        /// Returns TextUser, the same array used for the user label.
        /// </summary>
        public virtual string[] GetUserID()
        {
            return TextUser;
        }

        public virtual string[] GetStateVendorEmailID()
        {
            return TextStateVendorEmailID;
        }

        public virtual string[] GetTextPleaseremembertohave()
        {
            return TextPleaseremembertohave;
        }

        public virtual string[] GetTextChangePasswordIsFailed()
        {
            return TextChangePasswordIsFailed;
        }

        public virtual string[] GetTextValidNewPassword()
        {
            return TextValidNewPassword;
        }

        public virtual string[] GetTextvalidnewpassword()
        {
            return Textvalidnewpassword;
        }

        /// <summary>
        /// Returns the per-language icon names ShowIcon and HideIcon, indexed by the language
        /// number like the text tables.
        /// </summary>
        public virtual string[] GetShowIcon()
        {
            return ShowIcon;
        }

        public virtual string[] GetHideIcon()
        {
            return HideIcon;
        }

        /// <summary>
        /// The layout getters return the static metric fields. Tile and scale values are 0 until
        /// assigned, while ScaleLimitMin and ScaleLimitMax start at 1.
        /// </summary>
        public virtual int GetTileSpacing()
        {
            return TileSpacing;
        }

        public virtual int GetTileMinimumSpacing()
        {
            return TileMinimumSpacing;
        }

        public virtual int GetTileDefaultSize()
        {
            return TileDefaultSize;
        }

        public virtual float GetScaleWidth()
        {
            return ScaleWidth;
        }

        public virtual float GetFontScale()
        {
            return FontScale;
        }

        public virtual float GetReverseScale()
        {
            return ReverseScale;
        }

        public virtual float GetDMDensity()
        {
            return DMDensity;
        }

        public virtual float GetDMScaledDensity()
        {
            return DMScaledDensity;
        }

        public virtual float GetScaleLimitMin()
        {
            return ScaleLimitMin;
        }

        public virtual float GetScaleLimitMax()
        {
            return ScaleLimitMax;
        }

        /// <summary>
        /// Instance fields rather than static readonly, so each configuration object, or its
        /// constructor in a subclass, can replace these arrays. The getters return whatever array
        /// the instance holds at the time.
        /// </summary>
        public string[] TextRedeemBy = { "", "" };
        public string[] TextZalvenexRALRIVELServicesHelpdesk = { "", "" };
        public string[] TextThisinstitutionisanequalopportunityprovider = { "This institution is an equal opportunity provider", "Esta institución es un proveedor de igualdad de oportunidades" };
        public string[] TextUPCDisclaimer = { "", "" };

        /// <summary>
        /// Every construction calls Refreshloc and GetNotificationsPermission. Because loc is
        /// static, only the first construction that succeeds in resolving the service performs
        /// setup; later ones just request a location when the refresh interval has passed. The
        /// permission check is started but not awaited.
        /// </summary>
        public BaseConfiguration()
        {
            Refreshloc();
            GetNotificationsPermission();
        }

        /// <summary>
        /// Per-language logo image names, indexed like the text tables: 0 for English and 1 for
        /// Spanish.
        /// </summary>
        public static readonly string[] LoginLogoImageURL = { "login_logo.png", "login_logo_es.png" };
        public static readonly string[] HomeLogoImageURL = { "home_logo.png", "home_logo_es.png" };
        public static readonly string BiometricPermissionImageURL = ("fingerprint.png");
        /// <summary>
        /// Each table from here is a two-element {English, Spanish} array read as Table[LangNum].
        /// For example, TextAccount[1] is "Cuenta". Adding a language means inserting a member
        /// before Count in Lang and adding an element to every table, or indexing past the end will
        /// throw.
        /// </summary>
        public static readonly string[] TextAccount = { "Account", "Cuenta" };
        public static readonly string[] TextAddCard = { "Add Card", "Agregar Tarjeta" };
        public static readonly string[] TextAddScreenshot = { "Attach Screenshot", "Adjuntar captura de pantalla" };
        public static readonly string[] TextAddedSuccessfully = { "Added Successfully", "Agregado exitosamente" };
        public static readonly string[] TextAddress = { "Address", "Habla a" };
        public static readonly string[] TextAddressZipForSearch = { "Address/Zip", "dirección/código postal" };
        public static readonly string[] TextAddressinformationisnotavailable = { "Address information is not available", "La dirección no está disponible" };
        public static readonly string[] TextAddressZip = { "Address/Zip", "Dirección/Código Postal" };
        public static readonly string[] Textaddresszip = { "Address/Zip", "dirección/código postal" };
        public static readonly string[] TextAlert = { "Alert", "Alerta" };
        public static readonly string[] TextAlreadyActiveEBT = { "This card is already active", "Esta tarjeta ya está activa" };
        public static readonly string[] TextAmIEligibile = { "Am I Eligible?", "¿Soy Elegible?" };
        public static readonly string[] TextAmount = { "Amount", "Cantidad" };
        public static readonly string[] TextandNotVerified = { "and Not Verified", "y No Verificado" };
        public static readonly string[] Textandnotnerified = { "and Not Verified", "y no verificado" };
        public static readonly string[] TextandVerified = { "and Verified", "y Verificado" };
        public static readonly string[] Textandverified = { "and Verified", "y verificado" };
        public static readonly string[] TextApplyFilters = { "Apply Filters", "Aplicar filtros" };
        public static readonly string[] TextAppUName = { "Mobile App User ID (email) ", "ID de usuario de la aplicación móvil (correo electrónico)" };
        public static readonly string[] TextAppointmentDate = { "Appointment Date", "Fecha de cita" };
        public static readonly string[] TextAppointmentDateTime = { "Appointment Date/Time", "Fecha/hora de cita" };
        public static readonly string[] TextAppointments = { "Appointments", "Citas" };
        public static readonly string[] TextAppointmentinfonotavailable = { "Appointment info not available", "La información de cita no esta disponible" };
        public static readonly string[] TextAppointmentRequests = { "Appointment Requests", "Solicitud de Cita" };
        public static readonly string[] TextAppointmentsarenotavailableforselectedclinic = { "Appointments are not available for selected clinic", "No hay espacio disponible en la clínica seleccionada" };
        public static readonly string[] TextAR = { "AR", "RA" };
        public static readonly string[] TextAreyouSureMakeActive = { "Are you sure want to make this card as active?", "¿Estás seguro de que quieres que esta tarjeta esté activa?" };
        public static readonly string[] TextAreyouSureMakeDefault = { "Are you sure want to make this card as default?", "¿Estás seguro de que quieres que esta tarjeta esté activa?" };
        public static readonly string[] TextAreyouSureRemove = { "Are you sure want to remove this Family?", "¿Seguro que quieres eliminar a esta familia?" };
        public static readonly string[] TextAtleastCharters = { "At least 50 or more characters are required", "Se requieren al menos 50 o más caracteres" };
        public static readonly string[] TextAuthenticate = { "Authenticate", "Autenticar" };
        public static readonly string[] TextAuthenticateToAccess = { "RALRIVEL2Go uses permission to restrict unauthorized users from accessing the app", "RALRIVEL2Go usa permiso para restringir el acceso de usuarios no autorizados a la aplicación" };
        public static readonly string[] TextAuthorizedRepresentative = { "Authorized Representative", "Representante Autorizado" };
        /// <summary>
        /// A format string. {0} is the offending text and {1} its position, filled in by the caller
        /// with string.Format.
        /// </summary>
        public static readonly string[] Text_0_atposition_1_notvalid = { "{0} at position {1} not valid", "{0} en la posición {1} no válido" };
        public static readonly string[] TextBack = { "Back", "Atrás" };
        public static readonly string[] TextBenefitEndDate = { "Benefit End", "Fecha de finalización del beneficio" };
        public static readonly string[] TextBenefitImage = { "Benefit Image", "Imagen del beneficio" };
        public static readonly string[] TextBenefits = { "Benefits", "Beneficios" };
        public static readonly string[] TextBenefitsarenotavailable = { "Benefits are not available", "Los beneficios no están disponibles" };
        public static readonly string[] TextBenefitStart = { "Benefit Start ", "Fecha de inicio del beneficio" };
        public static readonly string[] TextBirthDate = { "Birth Date", "Fecha de nacimiento" };
        public static readonly string[] Textbirthdate = { "Birth Date", "fecha de nacimiento" };
        public static readonly string[] TextBirthDatecannotcefuturedate = { "Birth Date cannot be future date", "La fecha de nacimiento no puede ser una fecha futura" };
        public static readonly string[] TextButton = { "Button", "Botón" };
        public static readonly string[] TextBiometric = { "Biometric", "Biometric" };
        /// <summary>
        /// The {0} placeholder takes the biometric method name, and both language slots hold the
        /// same English text.
        /// </summary>
        public static readonly string[] TextBiometricsAuthPermissionDescription = { "Use {0} to gain quicker access to your account", "Use {0} to gain quicker access to your account" };
        public static readonly string[] TextBiometricsAuthPermissionTitle = { "{0} for \"RALRIVEL2Go\"", "{0} for \"RALRIVEL2Go\"" };
        public static readonly string[] TextBrand = { "Brand", "Marca" };
        public static readonly string[] TextBrandsarenotavailable = { "Brands are not available", "Las marcas no están disponibles" };
        public static readonly string[] TextBuild = { "Build", "Compilación" };
        public static readonly string[] Textbutnobenefitsissued = { "but no benefits were issued for this type of product", "pero no se emitieron beneficios para este tipo de producto" };
        public static readonly string[] TextClinicsarenotavailable = { "Clinics are not available", "Las clínicas no están disponibles" };
        public static readonly string[] TextCall = { "Call", "Llamada" };
        public static readonly string[] TextCamera = { "Camera", "Cámara" };
        public static readonly string[] TextCameraAccessPermission = { "Your camera is used to scan the barcodes of RALRIVEL food items", "Su cámara se utiliza para escanear los códigos de barras de los alimentos de RALRIVEL" };
        public static readonly string[] TextCancel = { "Cancel", "Cancelar" };
        public static readonly string[] TextCardholderBirthDate = { "Cardholder Birth Date", "Fecha de nacimiento del titular de la tarjeta\u00A0" };
        public static readonly string[] TextChangePassword = { "Change Password", "Cambiar contraseña" };
        public static readonly string[] TextChangePasswordIsFailed = { "Your changed password has failed. Please try again.", "Su contraseña cambiada ha fallado. Vuelva a intentarlo." };
        public static readonly string[] TextClickheretoexpand = { "Click on the Resource Title to expand", "Haga clic en el título del recurso para expandir" };
        public static readonly string[] TextClinic = { "Clinic", "Clínica" };
        public static readonly string[] TextClinics = { "Clinics", "Clínicas" };
        public static readonly string[] TextClinicsarenotavailableinthatlocation = { "Clinics are not available in that location", "No hay clínicas disponibles en esa ubicación" };
        public static readonly string[] TextClose = { "Close", "Cerrar" };
        public static readonly string[] TextConfirm = { "Confirm", "Confirmar" };
        public static readonly string[] TextConfirmPassword = { "Confirm Password", "Confirmar contraseña" };
        public static readonly string[] Textconfirmpassword = { "Confirm Password", "confirmar contraseña" };
        public static readonly string[] TextContinue = { "Continue", "Continuar" };
        public static readonly string[] TextCurrent = { "Current", "actual" };
        public static readonly string[] TextCurrentPassword = { "Current Password", "Contraseña actual" };
        public static readonly string[] Textcurrentpassword = { "Current Password", "contraseña actual" };
        public static readonly string[] TextCalendar = { "Calendar", "Calendar" };
        public static readonly string[] TextCalendarAccessPermission = { "Your Calendar is used to show RALRIVEL Appointments", "Su calendario se utiliza para mostrar las citas de RALRIVEL" };
        public static readonly string[] TextCameradeniedpermission = { "Your camera is used to scan the barcodes of RALRIVEL food items", "Su cámara se utiliza para escanear los códigos de barras de los alimentos de RALRIVEL" };
        public static readonly string[] TextCameraPermission = { "Camera Permission", "Permiso de cámara" };
        public static readonly string[] TextCameraPermissionDenied = { "Please check and give access to device camera in phone Settings", "Verifique y dé acceso a la cámara del dispositivo en la configuración del teléfono" };
        public static readonly string[] TextCannotLogIn = { "Cannot Login", "No puedes ingresar" };
        public static readonly string[] TextCardNumber = { "Card Number", "Número de tarjeta" };
        public static readonly string[] TextCell = { "Cell", "Móvil" };
        public static readonly string[] TextChangePasswordisunsuccessful = { "Change Password is unsuccessful", "Cambiar contraseña no tiene éxito" };

        public static readonly string[] TextCharactersRemaining = { "Remaining", "restantes" };
        public static readonly string[] TextPleasecheckyouremailforUpdatedConfirmationCode = { "Please check you email for Updated Confirmation Code.", "Por favor verifique su correo electrónico para Obtener Código de Confirmación Actualizado." };
        public static readonly string[] TextcheckyourFacebookaccount = { "check your Facebook account", "comprueba tu Facebook cuenta" };
        public static readonly string[] TextcheckyourGoogleaccount = { "check your Google account", "revise su cuenta de Google" };
        public static readonly string[] TextcheckyourTwitteraccount = { "check your Twitter account", "revise su cuenta de Twitter" };

        public static readonly string[] TextClass = { "Class", "Clase" };
        public static readonly string[] TextClasses = { "Classes", "Clases" };
        public static readonly string[] TextClickExpand = { "Click on the resource Title to expand", "Haga clic en el título del recurso para expandir" };
        public static readonly string[] TextClientName = { "Client Name", "nombre del cliente" };
        public static readonly string[] TextClinicinformationisnotavailable = { "Clinic information is not available", "La información de clínica no está disponible" };
        public static readonly string[] TextClinicwithPhone = { "Clinic w/Phone", "Clínica con Teléfono" };
        public static readonly string[] TextCodeResent = { "Code Resent", "Código reenviado" };
        public static readonly string[] Textcompletefamilyinformationfirst = { "complete family information first", "complete la información de familia primero" };
        public static readonly string[] TextConfirmationCode = { "Confirmation Code", "Código de confirmación" };
        public static readonly string[] TextConfirmationCodeRegistrationSuccessful = { "Confirmation Code is verified and Registration Successful", "Código de Confirmación está verificado y Registro Exitoso" };
        public static readonly string[] ConfirmUploadDocument = { "Confirm Document", "Confirmar documento" };
        public static readonly string[] TextCongratulations = { "Congratulations!", "¡Felicidades!" };
        public static readonly string[] TextContainer = { "Container", "Envase" };
        public static readonly string[] TextContainers = { "Containers", "Contenedores" };
        public static readonly string[] TextContinuetoconnecttoaprovider = { "Continue to connect to a provider", "Continuar conectando con un proveedor" };
        public static readonly string[] TextCurrentActiveaccount = { "Current Active family account:", "Cuenta familiar activa actual:" };
        public static readonly string[] TextCustompinnotfound = { "Custom pin not found", "PIN personalizado no encontrado" };

        public static readonly string[] TextCannothavespaces = { "Cannot have spaces", "No puede tener espacios" };
        public static readonly string[] TextCannotstartwitha_P = { "Cannot start with a .", "No se puede empezar con un ." };
        public static readonly string[] TextCannotendwitha_P = { "Cannot end with a .", "No puede terminar con un ." };
        public static readonly string[] Text_D_Cannotberightafterthe_AT = { "- Cannot be right after the @", "- No puede estar justo después de @" };
        public static readonly string[] TextCannotendwitha_D = { "Cannot end with a -", "No puede terminar con un -" };

        public static readonly string[] TextDevice = { "Device", "Dispositivo" };
        public static readonly string[] TextDeviceNotSupportedForCamera = { "Your device does not have a camera to scan a UPC", "Su dispositivo no tiene una cámara para escanear un UPC" };
        public static readonly string[] TextDirections = { "Directions", "Direcciones" };
        public static readonly string[] TextDateEntered = { "Date Entered", "Fecha Ingresada" };
        public static readonly string[] TextDebug = { "Debug", "Depurar" };
        public static readonly string[] TextDefaultCard = { "Default card", "Tarjeta predeterminada" };
        public static readonly string[] TextDefaultSuccessful = { "Default account updated successfully", "Cuenta predeterminada actualizada correctamente" };
        public static readonly string[] TextDescription = { "Description", "Descripción" };
        public static readonly string[] TextDeviceNotSupportedForFlash = { "Your device does not have a flash", "Tu dispositivo no tiene flash" };
        public static readonly string[] TextDeviceNotSupportedForFrontCamera = { "Your device does not have a front camera", "Tu dispositivo no tiene una cámara frontal" };
        public static readonly string[] TextDeviceNotSupportedForRearCamera = { "Your device does not have a rear camera", "Tu dispositivo no tiene una cámara trasera" };
        public static readonly string[] TextDocumentformatisnotsupported = { "Document format is not supported.", "El formato del documento no es compatible." };

        public static readonly string[] TextEducationalmessagesarenotavailable = { "Educational messages are not available", "Los mensajes educativos no están disponibles" };
        public static readonly string[] TextEducationalMessagesView = { "Educational Messages View", "Mensajes educativos" };
        public static readonly string[] TextEligibleImage = { "Eligible Image", "Imagen elegible" };
        public static readonly string[] TextEmail = { "Email", "Correo electrónico" };
        public static readonly string[] Textemail = { "Email", "correo electrónico" };
        public static readonly string[] TextEmailisnotavailable = { "Email is not available", "Correo electrónico no está disponible" };
        public static readonly string[] TextEnter = { "Enter", "Ingresar" };
        public static readonly string[] Textenter = { "enter", "ingresar" };
        public static readonly string[] TextEnter2 = { "Enter", "ingresar" };
        public static readonly string[] TextEnvironment = { "Environment", "Ambiente\u00A0" };
        public static readonly string[] TextError = { "Error", "Error" };
        public static readonly string[] TexteRALRIVELCardNumber = { "RALRIVEL Card Number", "Número de tarjeta de RALRIVEL" };
        public static readonly string[] TexteWICcardnumber = { "RALRIVEL Card Number", "número de tarjeta de RALRIVEL" };
        public static readonly string[] TextExistingRALRIVELParticipantsRegister = { "Register for RALRIVEL mobile app access", "Registrarse para acceder a la aplicación móvil de RALRIVEL" };
        public static readonly string[] TextEBTActive = { "Now this card is being active, browse appointments, benefits, stores and clinics", "Ahora esta tarjeta está activa, busque citas, beneficios, tiendas y clínicas" };
        public static readonly string[] TextEBTNotVerify = { "This EBT Card is not verified yet, Please verify it to view benefits and appointments", "Esta tarjeta EBT aún no está verificada. Verifíquela para ver los beneficios y las citas." };
        public static readonly string[] TextEFGGrocer = { "EFG - Exempt Formula Grocer", "EFG - Exento de Fórmula Exenta" };
        public static readonly string[] TextEffectiveDateCode = { "Effective\nDate\nCode", "Código de\nFecha de\nVigencia" };
        public static readonly string[] TextEmailConfirmationCodeVerification = { "A new code was sent to the email address that you provided.  Please enter that code to verify your email.", "Se envió un nuevo código a la dirección de correo electrónico que proporcionó. Ingrese ese código para verificar su correo electrónico." };
        public static readonly string[] TextEnable = { "Enable", "Enable" };
        /// <summary>
        /// {0} appears twice in the message. string.Format fills both places from the same single
        /// argument.
        /// </summary>
        public static readonly string[] TextEnableBiometricsNotConfiguredMessage = { "Please configure {0} in system settings to enable {0}", "Please configure {0} in system settings to enable {0}" };
        public static readonly string[] TextEnableBiometricsNotConfiguredTitle = { "Configure {0}", "Configure {0}" };
        public static readonly string[] TextEndDate = { "End Date", "Fecha de Finalización" };
        public static readonly string[] TextEndTime = { "End Time", "Hora Final" };
        public static readonly string[] TextEnterConfirmationCode = { "Enter Confirmation Code", "Introducir Código de Confirmación" };
        public static readonly string[] TextenterConfirmationCode = { "enter Confirmation Code", "introducir Código de Confirmación" };
        public static readonly string[] TexteRALRIVELCustomerService = { "eRALRIVEL Customer Service", "Servicio al cliente de eRALRIVEL" };

        public static readonly string[] TextEntryisNULL = { "Entry is NULL", "Entrada es NULA" };
        public static readonly string[] TextEntry_ToLowerisNULL = { "Entry.ToLower() is NULL", "Entry.ToLower() es NULA" };
        public static readonly string[] TextEmail_IsMatchvalue_ToLowerTest = { "Email.IsMatch(value.ToLower()) Test", "Email.IsMatch(value.ToLower()) Prueba" };
        public static readonly string[] TextErrorduringcharactervalidateloop1_C_pos_0_C_1 = { "Error during character validate loop 1: pos={0}: {1}", "Error durante el ciclo de validación de caracteres 1: pos={0}: {1}" };
        public static readonly string[] TextErrorduringcharactervalidateloop2_C_pos_0_C_1 = { "Error during character validate loop 2: pos={0}: {1}", "Error durante el ciclo de validación de caracteres 2: pos={0}: {1}" };
        public static readonly string[] TextErrorduringtestfor_0_C_1 = { "Error during test for {0}: {1}", "Error durante la prueba de {0}: {1}" };
        public static readonly string[] TextErrorinEmailInvalidReasons_C_0 = { "Error in EmailInvalidReasons(): {0}", "Error en EmailInvalidReasons(): {0}" };

        public static readonly string[] TextFailedToGetResponseFromTheServer = { "Something went wrong. Make sure you are connected to the internet and try again", "Algo salió mal. Asegúrese de que está conectado a internet e inténtelo de nuevo" };
        public static readonly string[] TextFilterLanguageLabel = { "English", "Español" };
        public static readonly string[] TextFailedToRegister = { "Failed to register", "Falla al registrarse" };
        public static readonly string[] TextFailure = { "Failure", "Falla" };
        public static readonly string[] TextFor = { "For", "Para" };
        public static readonly string[] TextForgotPassword = { "Forgot Password", "Olvidó contraseña" };
        public static readonly string[] textForUnAuthorizedAccess = { "Cannot connect to server", "No es posible conectar con el servidor" };
        public static readonly string[] TextFuture = { "Future", "Futuro" };
        public static readonly string[] TextFutureBenefitMonthsAreNotAvailable = { "Future benefit months are not available", "Los meses de los beneficios futuros no están disponibles" };
        public static readonly string[] TextFaceID = { "Face ID", "Face ID" };
        public static readonly string[] TextFailed = { "Failed", "Fallido" };
        public static readonly string[] TextFailedAddAccount = { "Failed to adding account", "Error al agregar cuenta" };
        public static readonly string[] TextFailedFeedbackSubmit = { "Failed to submit feedback", "Error al enviar comentarios" };
        public static readonly string[] TextFailedToSubmitUPC = { "Submit UPC was unsuccessful.,", "Enviar UPC no tuvo éxito." };
        public static readonly string[] TextFailuretocancelappointment = { "Failure to cancel appointment", "Fallo de cancelación de cita" };
        public static readonly string[] TextFailuretosavefamilyinfo = { "Failure to save family info", "Fallo al guardar la información familiar" };
        public static readonly string[] TextFailuretoselectimagefromdevice = { "Failure to select images from device", "Error al seleccionar imágenes del dispositivo" };
        /// <summary>
        /// Unlike the readonly tables, these are plain static fields. Whole arrays can be replaced
        /// at runtime and every later reader sees the new ones.
        /// </summary>
        public static string[] TextFallbackMessage1 = new string[] { "Unable to connect to RALRIVEL EBT", "No se puede conectar a RALRIVEL EBT" };
        public static string[] TextFallbackMessage2 = new string[] { "Contact XXX-XXX-XXXX to find out about your current RALRIVEL benefits", "Comuníquese con XXX-XXX-XXXX para conocer sus beneficios actuales de RALRIVEL" };
        public static readonly string[] TextFamilyInfo = new string[] { "Family Info", "Información familiar" };
        public static readonly string[] TextFamilyinformationhaschanged = new string[] { "Family Information has changed,\nPlease go to Manage EBT Account to reverify or remove the account(s).", "La información familiar ha cambiado,\nVaya a Administrar cuenta EBT para volver a verificar o eliminar las cuentas." };
        public static readonly string[] TextFamilyinformationnotupdated = new string[] { "Family information not updated", "La información familiar no fue actualizada" };
        public static readonly string[] TextFamilyIDorClientID = new string[] { "Family ID or Client ID ", "Family ID o Client ID" };
        public static readonly string[] TextFarmer = new string[] { "Farmer", "Granjero" };
        public static readonly string[] TextFMFarmer = new string[] { "Farmer", "Agrícola" };
        public static readonly string[] TextFMFarmer2 = new string[] { "Farmer", "Agricola" };
        public static readonly string[] TextFarmersMarket = new string[] { "Farmers' Market", "Mercado agrícola" };
        public static readonly string[] TextFarmersMarkets = new string[] { "Farmers' Markets", "Mercados agrícolas" };
        public static readonly string[] TextFarmersMarketBenefits = new string[] { "Farmers' Market Benefits", "Beneficios del mercado agrícola" };
        public static readonly string[] TextFarmersMarketNPOnly = new string[] { "Farmers' Market (NP Only)", "Mercado agrícola (NP solamente)" };
        public static readonly string[] TextFeedback = new string[] { "Feedback", "Realimentación" };
        public static readonly string[] TextFeedbackDescriptionLabelText = new string[] { "Description", "Descripción" };
        public static readonly string[] TextFeedbackDescriptionMaximumAllowedText = new string[] { "Max allowed characters", "Máximo de caracteres permitidos" };
        public static readonly string[] TextFeedbackDescriptionRemainingAllowedText = new string[] { "Remaining characters", "Caracteres restantes" };
        public static readonly string[] TextFeedbackDescriptionValidation = new string[] { "Please enter description", "Introduzca la descripción" };
        public static readonly string[] TextFeedbackSelectType = new string[] { "Select Type", "seleccione tipo" };
        public static readonly string[] TextFeedbackSelectTypeComplaint = new string[] { "Complaint", "Queja" };
        public static readonly string[] TextFeedbackSelectTypeExistingFeature = new string[] { "Existing Feature", "Función existente" };
        public static readonly string[] TextFeedbackSelectTypeLabelText = new string[] { "Reason", "Razón" };
        public static readonly string[] TextFeedbackSelectTypeNewFeature = new string[] { "New Feature", "Nueva caracteristica" };
        public static readonly string[] TextFeedbackSelectTypeOther = new string[] { "Other", "Otro" };
        public static readonly string[] TextFeedbackSelectTypeSuggestion = new string[] { "Suggestion", "Sugerencia" };
        public static readonly string[] TextFeedbackSelectTypeValidation = new string[] { "Please select reason", "Por favor, seleccione la razón" };
        public static readonly string[] TextFilemustcontains = new string[] { "File must contains", "El archivo debe contener" };
        public static readonly string[] TextFileUpload = new string[] { "File Upload", "Subir archivo" };
        public static readonly string[] TextFingerprint = new string[] { "Fingerprint", "Huella dactilar" };
        public static readonly string[] TextFont = new string[] { "Font", "Fuente" };
        public static readonly string[] TextFoodDescription = new string[] { "Food Description", "Descripción de alimento" };
        public static readonly string[] TextFooter = new string[] { "Footer", "Pie de página" };
        public static readonly string[] TextForceUpdate = new string[] { "Failure", "Fracaso" };
        public static readonly string[] TextForeRALRIVELTransactionDisputes = new string[] { "For eRALRIVEL Transaction Dispute,", "Para disputa de transacciones" };
        public static readonly string[] TextFound = new string[] { "Found", "Encontró" };
        public static readonly string[] TextFutureAppointments = new string[] { "Future Appointments", "Próximas citas" };
        public static readonly string[] TextFutureBenefits = new string[] { "Future Benefits", "Beneficios futuros" };

        public static readonly string[] Text_P_P_found = { ".. found", ".. encontró" };
        public static readonly string[] Text_U_U_found = { "__ found", "__ encontró" };
        public static readonly string[] Text_D_D_found = { "-- found", "-- encontró" };

        public static readonly string[] TextgotophonesettingsandenableLocationpermissiontoidentifydevicecurrentlocation = { "go to phone settings and enable Location permission to identify device current location", "vaya a la configuración del teléfono y habilite el permiso de ubicación para identificar la ubicación actual" };
        public static readonly string[] TextGrocer = { "Grocer", "Tienda" };
        public static readonly string[] TextgotophonesettingsandenableCamerapermissiontoallowscanning = { "go to phone settings and enable Camera permission to allow scanning", "vaya a la configuración del teléfono y habilite el permiso de la cámara para permitir el escaneo" };
        public static readonly string[] TextgotophonesettingsandenableLocationpermissiontoallowmapaccess = { "go to phone settings and enable Location permission to allow map access", "vaya a la configuración del teléfono y habilite el permiso de ubicación para permitir el acceso al mapa" };
        public static readonly string[] TextgotophonesettingsandenableAllFilesAccesspermissiontoallowfilesaccess = { "go to phone settings and enable All Files Access permission to allow file access", "vaya a la configuración del teléfono y habilite el permiso de acceso a todos los archivos para permitir el acceso a los archivos" };
        public static readonly string[] TextgotophonesettingsandenableNotificationspermissiontoallownotificationstobereceived = { "go to phone settings and enable Notifications permission to allow notifications to be received", "vaya a la configuración del teléfono y habilite el permiso de notificaciones para permitir que se reciban notificaciones\n" };
        public static readonly string[] TextGroceryw_Pharmacyinside = { "Grocery w/ Pharmacy inside", "Tienda con Farmacia dentro" };
        public static readonly string[] TextHideFilters = { "Hide Filters", "Ocultar filtros" };
        public static readonly string[] TextHome = { "Home", "Inicio" };
        public static readonly string[] TextHeader = { "Header", "Encabezamiento" };
        public static readonly string[] TextHeading = { "Please enter the below information and select type of tutorial or continue to find PCs", "Ingrese la información a continuación y seleccione el tipo de tutorial o continúe buscando PC" };
        public static readonly string[] TextHello = { "Hello", "Hola" };
        public static readonly string[] TextHide = { "Hide", "Ocultar" };
        public static readonly string[] TextHospital = { "Hospital", "Hospital" };
        public static readonly string[] TextHospitalWithPhone = { "Hospital w/Phone", "Hospital con Teléfono" };
        public static readonly string[] TextHouseholdInformationNotAvailable = { "Household information not available", "Información sobre el hogar no disponible" };

        public static readonly string[] TextIagreetotermsandconditions = { "I agree to terms and conditions", "Acepto los términos y condiciones" };
        public static readonly string[] TextInternetConnectionisnotavailable = { "Please ensure your device is connected to the internet", "Por favor, asegúrese de que su dispositivo esté conectado a internet" };
        public static readonly string[] TextInternetReachabilityVerificationUnAvailable = { "Please ensure your device is connected to the internet", "Por favor, asegúrese de que su dispositivo esté conectado a internet" };
        public static readonly string[] TextInvalidlogincredentials = { "Invalid login credentials", "Credenciales de acceso inválidas" };
        public static readonly string[] TextInvalidserviceresponse = { "Invalid service response", "Respuesta de servicio inválida" };
        public static readonly string[] TextInfo = { "Info", "Información" };
        public static readonly string[] TextInvalidUPC = { "This is not a valid UPC barcode. Please try again.", "Este no es un código de barras UPC válido. Inténtelo de nuevo." };
        public static readonly string[] TextIs = { "is", "es" };
        public static readonly string[] TextIssuedQuantity = { "Issued Quantity", "Cantidad emitida" };
        public static readonly string[] TextIBCLC = { "IBCLC", "IBCLC" };
        public static readonly string[] TextIfCapCheckFlagIsY1 = { "This formula is being sent from the formula distribution center", "Esta fórmula se envía desde el centro de distribución de fórmulas" };
        public static readonly string[] TextIfCapCheckFlagIsY2 = { "contact your clinic with questions", "comuníquese con su clínica con preguntas" };
        public static readonly string[] TextImage = { "Image", "Imagen" };
        public static readonly string[] TextInPersonAppointment = { "In-Person Appointment", "Cita en persona" };
        public static readonly string[] TextIncomeGuidelinesinformationisnotavailable = { "Income guidelines information is not available", "La información sobre las directrices de ingresos no está disponible" };
        public static readonly string[] TextIncomeType = { "Income Type", "Tipo de Ingreso" };
        public static readonly string[] TextinMMDDYYFormat = { "in (mm/dd/yyyy) format", "en (mm/dd/aaaa) formato" };
        public static readonly string[] InstructionHeader = { "To submit a UPC review by the Garvivik state RALRIVEL office, Please follow these simple steps", "Para enviar una revisión UPC por parte de la oficina de RALRIVEL del estado de Garvivik, siga estos sencillos pasos" };
        public static readonly string[] TextIssueType = { "Select issue type", "Seleccionar tipo de problema" };
        public static readonly string[] Text_P_D_isnotvalidafterthe_AT = { ".- is not valid after the @", ".- no es válido después de @" };
        public static readonly string[] Text_D_P_isnotvalidafterthe_AT = { "-. is not valid after the @", "-. no es válido después de @" };

        public static readonly string[] TextLoginsessionexpired = { "Your session has expired. Please login again", "Su sesión ha terminado. Por favor vuelva a iniciar sesión" };
        public static readonly string[] TextLanguage = { "Language", "Idioma" };
        public static readonly string[] TextLocation = { "Location", "Ubicación" };
        public static readonly string[] TextLocationAccess = { "Location", "Ubicación" };
        public static readonly string[] TextLocationAccessPermission = { "Your location is used to show nearby RALRIVEL Clinics & RALRIVEL Stores", "Su ubicación se utiliza para mostrar las clínicas y las tiendas de RALRIVEL cercanas" };
        public static readonly string[] TextLogin = { "Login", "Iniciar sesión" };
        public static readonly string[] TextloginAgain = { "login again", "vuelva a iniciar sesión" };
        public static readonly string[] TextLogout = { "Logout", "Cerrar sesión" };
        public static readonly string[] LabelDescription = { "Description", "descripción" };
        public static readonly string[] LabelDocumentSize = { "Size:", "Talla:" };
        public static readonly string[] LabelDocumentName = { "Name:", "Nombre:" };
        public static readonly string[] LabelDocumentType = { "Type:", "Tipo:" };
        public static readonly string[] TextLanguageCode = { "Language Code", "Código de Idioma" };
        public static readonly string[] Textlater = { "later", "más tarde" };
        public static readonly string[] TextLblResend = { "Resend              ", "Reenviar        " };
        public static readonly string[] TextLoadMore = { "More Messages", "Más mensajes" };
        public static readonly string[] TextLoading = { "Loading......", "Cargando......" };
        public static readonly string[] TextLocationDeniedPermission = { "Your location is used to show nearby RALRIVEL Clinics & RALRIVEL Stores", "Su ubicación se utiliza para mostrar las clínicas RALRIVEL cercanas y las tiendas RALRIVEL." };
        public static readonly string[] TextLocationpermissionisdenied = { "Location permission is denied.", "Se denegó el permiso de ubicación." };
        public static readonly string[] TextLoggedInWith = { "Logged in with", "Iniciar sesión con" };
        public static readonly string[] TextLoginType = { "Login Type", "Tipo de inicio de sesión" };

        public static readonly string phoneFlashOFFImage = ("phone_flash_off.png");
        public static readonly string phoneFlashONImage = ("phone_flash_on.png");
        public static readonly string phoneCameraFLIPImage = ("flip_camera.png");

        public static readonly string RegisterPageIcon = ("registerscreen_logo.png");
        public static readonly string FacebookButtonImageURL = ("facebook_signin.png");
        public static readonly string GoogleButtonImageURL = ("google_signin.png");
        public static readonly string TwitterButtonImageURL = ("twitter_signin.png");
        public static readonly string AppleButtonImageURL = ("AppleSignIn_White_Square.png");

        public static readonly string[] TextMailingAddressZipCode = { "Mailing Address Zip Code", "Dirección postal y código postal" };
        public static readonly string[] Textmailingaddresszipcode = { "Mailing Address Zip Code", "dirección postal y código postal" };
        public static readonly string[] TextMap = { "Map", "Mapa" };
        public static readonly string[] TextMaximum = { "Maximum", "Máximo" };
        public static readonly string[] TextMenu = { "Menu", "Menú" };
        public static readonly string[] TextMiles = { "miles", "millas" };
        public static readonly string[] TextMinimum = { "Minimum", "Mínimo" };
        public static readonly string[] TextMakeDefault = { "Make Default", "Hacer por defecto" };
        public static readonly string[] TextMalformedJSONindiscoverydoc = { "Malformed JSON in discovery doc", "JSON malformado en el documento de descubrimiento" };
        public static readonly string[] TextManageEBTAccount = { "Manage EBT Account", "Administrar cuenta EBT" };
        public static readonly string[] TextMaps = { "Maps", "Mapas" };

        /// <summary>
        /// Static readonly initializers run in textual order, so each derived value here must stay
        /// below the ones it uses. OneKB is 1000 (decimal, not 1024), OneMB is 1,000,000, and
        /// MaxAllowedXMB is 5 × 1,000,000 = 5,000,000 bytes. Moved above its inputs, a value would
        /// be computed from zeros.
        /// </summary>
        public static readonly long MaxAllowedX = 5;
        public static readonly long OneKB = 1000;
        public static readonly long OneMB = OneKB * OneKB;
        public static readonly long MaxAllowedXMB = MaxAllowedX * OneMB;
        /// <summary>
        /// Built once at type initialization by concatenation. For example, the English slot
        /// becomes "Max Allowed 5 MB". Changing MaxAllowedX afterwards is impossible because it is
        /// readonly, so the text and the limit stay consistent.
        /// </summary>
        public static readonly string[] TextMaxAllowedXMB = { ("Max Allowed " + MaxAllowedX + " MB"), ("Máx Permitido " + MaxAllowedX + " MB") };
        public static readonly string[] TextMaxDocumentFileSizeXMB = { ("Max Document File Size " + MaxAllowedX + "MB"), ("Tamaño Máx de Archivo de Documento " + MaxAllowedX + "MB") };

        public static readonly string[] Textmissingsourceeventinfoin = { "missing source event info in", "falta la información del evento fuente en" };
        public static readonly string[] TextMobileLoginype = { "MobileApp Login", "Inicio de sesión de la aplicación móvil" };
        public static readonly string[] TextMultiple_AT_s = { "Multiple @s", "Múltiples @s" };

        public static readonly string[] TextNavigationMode = { "Navigation Mode", "Modo de navegación" };
        public static readonly string[] TextNewPassword = { "New Password", "Nueva contraseña" };
        public static readonly string[] Textnewpassword = { "New Password", "nueva contraseña" };
        public static readonly string[] TextNewPasswordandConfirmPassworddidntmatch = { "New Password and Confirm Password didn't match", "La nueva contraseña y la contraseña de confirmacíon no son iguales" };
        public static readonly string[] TextNewVersionAvailable = { "New Version Available", "Nueva versión disponible" };
        public static readonly string[] TextNextAppointmentOn = { "Next Appointment On", "Próxima cita el" };
        public static readonly string[] TextNo = { "No", "No" };
        public static readonly string[] TextNobenefitsareavailable = { "No benefits are available", "No hay beneficios disponibles" };
        public static readonly string[] TextNonotificationsareavailable = { "No notifications are available", "No hay notificaciones disponibles" };
        public static readonly string[] TextNophonenumberavailablefor = { "No phone number available for", "No hay un número de teléfono disponible para" };
        public static readonly string[] TextNotifications = { "Notifications", "Notificaciones" };
        public static readonly string[] TextNotificationsAccessPermission = { "Notifications are sent to inform you about new benefits and appointments", "Se envían notificaciones para informarle sobre nuevos beneficios y citas" };
        public static readonly string[] TextNotSupportedAppVersionMessage = { "The current version of this app is not supported. Please update to the latest version if you wish to continue using the app.", "La versión actual de esta aplicación no es compatible. Actualice a la última versión si desea seguir utilizando la aplicación." };
        public static readonly string[] TextNotSupportedAppVersionTitle = { "Version Not Supported", "Versión no compatible" };
        public static readonly string[] TextNotRALRIVELAuthorized = { "Not RALRIVEL Approved", "No aprobado por RALRIVEL" };

        public static readonly string[] TextNameOfTheParticipantTheCallsIsFor = { "Name of the Participant the call is for", "Nombre del Participante para el que se llama." };

        public static readonly string[] TextNewNotificationMessage = { "You have a new notification. Please login to app to find out more.", "Tienes una nueva notificación. Inicie sesión en la aplicación para obtener más información." };
        public static readonly string[] TextNext = { "Next", "Siguiente" };
        public static readonly string[] TextNextMonth = { "Next Month", "Próximo Mes" };
        public static readonly string[] TextNickName = { "Card Nickname (Optional)", "Apodo de la tarjeta (opcional)" };
        public static readonly string[] Textnoavailablediscoverydoc = { "no available discovery doc", "no hay documentos de descubrimiento disponibles" };
        public static readonly string[] TextNoCall = { "No Call", "Ninguna Llamada" };
        public static readonly string[] TextNoclassesareavailable = { "No classes are available", "No hay clases disponibles" };
        public static readonly string[] TextNoPhone = { "No Phone?", "¿Sin teléfono?" };
        public static readonly string[] Textnotavail = { "not avail", "no disponible" };
        public static readonly string[] TextNocameraavailable = { "No camera available.", "No hay cámara disponible." };
        public static readonly string[] TextNotAgree = { "I do not agree to terms and conditions", "No estoy de acuerdo con los términos y condiciones" };
        public static readonly string[] TextNotEligibleImage = { "Not Eligible Image", "Imagen No Elegible" };
        public static readonly string[] TextNewFeatures = { "New Features", "Nuevas Características" };
        public static readonly string[] TextNotEligibleItem = { "Not Eligible Item", "Artículo No Elegible" };
        public static readonly string[] TextNotVerified = { "Not Verified", "No Verificado" };
        public static readonly string[] TextNotRALRIVELApproved = { "Not RALRIVEL Approved", "No Aprobado por RALRIVEL" };
        public static readonly string[] TextNotificationregistrationfailed = { "Notification registration failed!", "¡Error en el registro de notificación!" };
        public static readonly string[] TextNotificationsDeniedPermission = { "Notifications are sent to inform you about new benefits and appointments", "Se envían notificaciones para informarle sobre nuevos beneficios y citas" };
        public static readonly string[] TextNotificationspermissionisdenied = { "Notifications permission is denied.", "Se deniega el permiso de notificaciónes." };
        public static readonly string[] TextNutritionEducation = { "Nutrition Education", "Educación nutricional" };
        public static readonly string[] TextNutritionEducationAlertMessage = { "Complete your online nutrition education by", "Complete su educación nutricional en línea de la siguiente manera" };
        public static readonly string[] TextNutritionEducationusingFamilyID = { "using Family ID", "usando Family ID" };

        public static readonly string[] TextNo_AT_found = { "No @ found", "No se encontró @" };
        public static readonly string[] TextNo_P_foundintextafterthe_AT = { "No . found in text after the @", "No . encontrado en el texto después de @" };
        public static readonly string[] Text_P_notvalidrightbeforethe_AT = { ". not valid right before the @", "\n. no es válido justo antes de @" };
        public static readonly string[] TextNocharactersbetween_AT_and_P = { "No characters between @ and .", "No hay caracteres entre @ y ." };

        public static readonly string[] TextOnlineEdAppointment = { "Online Ed Appointment", "Educatión en linea" };
        public static readonly string[] Textonline = { "online", "online" };
        public static readonly string[] TextOK = { "OK", "OK" };
        public static readonly string[] TextOther = { "Other", "Otro" };
        public static readonly string[] TextOrSignInWith = { "OR", "O" };
        public static readonly string[] TextOtherProfileInformationisnotavailable = { "Other Profile information is not available", "Otra información de Perfil no está disponible" };

        public static readonly string[] TextPadding = { "Padding", "Relleno" };
        public static readonly string[] TextPleasecontactRALRIVELClinictoresolveissue = { "Please contact RALRIVEL Clinic to resolve issue.", "Comuníquese con la Clínica RALRIVEL para resolver el problema." };
        public static readonly string[] Textperson = { "person", "person" };
        public static readonly string[] Textphone = { "phone", "phone" };
        public static readonly string[] TextPassword = { "Password", "Contraseña" };
        public static readonly string[] Textpassword = { "Password", "contraseña" };
        public static readonly string[] TextPasswordchangedsuccessfully = { "Password changed successfully", "La contraseña fué cambiada exitosamente" };
        public static readonly string[] TextPasswordhasbeenchangedsuccessfully = { "Password has been changed successfully", "La contraseña se ha cambiado exitosamente" };
        public static readonly string[] TextPhone = { "Phone", "Teléfono" };
        public static readonly string[] TextPlease = { "Please", "Por favor" };
        public static readonly string[] TextPushAppointment = { "appointment", "cita" };
        public static readonly string[] TextPushBenefit = { "benefits", "beneficios" };
        public static readonly string[] TextPackageSize = { "Package Size", "Tamaño del Paquete" };
        public static readonly string[] TextParticipantName = { "Participant Name", "Nombre del Participante" };
        public static readonly string[] TextParticipantsInformationisnotavailable = { "Participants information is not available", "La información de participantes no está disponible" };
        public static readonly string[] TextPasscode = { "Passcode", "Passcode" };
        public static readonly string[] TextPastAppointments = { "Past Appointments", "Citas pasadas" };
        public static readonly string[] TextPayPeriod = { "Pay Period", "Período de pago" };
        public static readonly string[] TextPermission = { "Permission", "Permission" };
        public static readonly string[] TextPharmacyOnly = { "Pharmacy Only", "Solo farmacia" };
        public static readonly string[] TextPhoneAppointment = { "Phone Appointment", "Por teléfono" };
        public static readonly string[] TextPhoneInformationisnotavailable = { "Phone information is not available", "La información de teléfono no está disponible" };
        public static readonly string[] TextPhoneNumber = { "Phone Number", "Número de teléfono" };
        public static readonly string[] TextPhoneType = { "Phone Type", "Tipo de telefono" };
        public static readonly string[] TextPhotoGalleryAccessPermission = { "Your gallery is being used for submit UPC and Upload files.", "Su galería se está utilizando para enviar archivos UPC y cargar." };
        public static readonly string[] TextPhotoLibrary = { "Photo Library", "Biblioteca de fotos" };
        public static readonly string[] PlaceHolderText = { ("Please enter the description"), ("Por favor ingrese la descripción") };
        public static readonly string[] TextPleaseenterAddressZip = { "Please enter Address/Zip", "Escriba dirección/código postal" };
        public static readonly string[] TextPleaseenterDescription = { "Please enter Description", "Por favor ingrese la descripción" };
        public static readonly string[] TextPleaseenteradescriptionofthedocumentyouaresubmitting = { "Please enter a description of the document you are submitting.", "Ingrese una descripción del documento que está enviando." };
        public static readonly string[] TextPleaseopenGooglePlaystoreandsearchforgovIN = { "Please open Google Playstore & search for gov.IN.", "Abra Google Playstore & busque gov.IN." };
        public static readonly string[] TextPleasewaitwhilewecheckthatproductcode = { "Please wait while we check that product code", "Por favor espere mientras verificamos el código del producto" };
        public static readonly string[] TextPreferred = { "Preferred", "Preferido" };
        public static readonly string[] TextPrevious = { "Previous", "Anterior" };
        public static readonly string[] TextPreviousMonth = { "Previous Month", "Mes Anterior" };
        public static readonly string[] TextPrintFormsInformationisnotavailable = { "Print forms information is not available", "La información de formularios de impresión no está disponible" };
        public static readonly string[] TextProcessed = { "Processed", "Procesada" };
        public static readonly string[] TextProfileInformationNotAvailable = { "Profile information not available", "La información del perfil no está disponible" };
        public static readonly string[] TextProviderList = { "Provider list", "Lista de proveedores" };

        public static readonly string[] TextRadius = { "Radius", "Radio" };
        public static readonly string[] TextRegister = { "Register", "Registro" };
        public static readonly string[] TextRegistrationFailed = { "Registration Failed", "Falla en el registro" };
        public static readonly string[] TextRegistrationSuccessful = { "Registration Successful", "Registro exitoso" };
        public static readonly string[] TextRemainingQuantity = { "Remaining Quantity", "Cantidad disponible" };
        public static readonly string[] Textremembertobring = { "remember to bring", "recuerde traer" };
        public static readonly string[] TextRemindMeLater = { "Remind Me Later", "Recuérdeme más tarde" };
        public static readonly string[] TextResourceLinks = { "Resource Links", "Enlaces de recursos" };
        public static readonly string[] TextRatingSubmit = { "Thanks for rating. Please do submit questions or comments below.", "Gracias por la calificación. Por favor envíe sus preguntas o comentarios a continuación." };
        public static readonly string[] TextReasonToConnectWithAnIBCLC = { "Reason to connect with an IBCLC", "Razón para conectarse con un IBCLC" };
        public static readonly string[] TextPleaseremembertohave = { "* Please have each person's listed items ready for RALRIVEL staff. ", "Por favor tenga los documentos listados de cada persona listos para el personal de RALRIVEL.\u00A0" };
        public static readonly string[] TextRemove = { "Remove", "Eliminar" };
        public static readonly string[] TextRemoveSuccessful = { "Card is removed", "Tarjeta retirada" };
        public static readonly string[] TextReport = { "Report", "Informar" };
        public static readonly string[] TextReportIssue = { "Note ( information about the issue ) ", "Nota ( información sobre el problema )" };
        public static readonly string[] TextReportIssues = { "Report Issue", "Informar problema" };
        public static readonly string[] TextReportedIsFailed = { "Report submit is Failed,", "El envío del informe ha fallado," };
        public static readonly string[] TextReportedSuccessfully = { "Report submmitted successfully", "Informe enviado correctamente" };
        public static readonly string[] TextRequestAppointment = { "Request Appointment", "Solicitar Cita" };
        public static readonly string[] TextResend = { "Resend", "Reenviar" };
        public static readonly string[] TextResume = { "Resume", "Currículum" };
        public static readonly string[] TextRetake = { "Retake", "Volver a tomar" };
        public static readonly string[] ReviewFileText = { ("Step 2: Review File"), ("Paso 2: Revisar archivo") };
        public static readonly string[] ReviewPictureText = { ("Step 2: Review Picture"), ("Paso 2: revisar la imagen") };
        public static readonly string[] TextReUpload = { "Select Again", "Seleccionar de nuevo" };

        public static readonly string[] TextSelectyourTribe = { "Select your Tribe", "Seleccione su tribu" };
        public static readonly string[] TextSave = { "Save", "Guardar" };
        public static readonly string[] Textscan = { "Scan", "Escanear" };
        public static readonly string[] TextScannerBottom = { "Barcode will automatically scan\nTap screen to focus if needed", "Código de barras escaneará automáticamente\nTocar la pantalla para enfocar si es necesario" };
        public static readonly string[] TextScannerTop = { "\n\n Place the red line over the barcode to scan", "\n\n Coloque la línea roja sobre el código de barras para escanear" };
        public static readonly string[] TextScanNewItem = { "Scan a New Item", "Escanear un artículo nuevo" };
        public static readonly string[] TextSearch = { "Search", "Buscar" };
        public static readonly string[] TextSelect = { "Select ", "Seleccionar" };
        public static readonly string[] TextSelectLanguage = { "Select language", "Seleccionar el idioma" };
        public static readonly string[] TextSelectOnlyLanguage = { "Select only one language", "Seleccionar solo un idioma" };
        public static readonly string[] TextSettings = { "Settings", "Configuraciones" };
        public static readonly string[] TextShowAzure = { "Show Azure", "Mostrar Azure" };
        public static readonly string[] TextShowFilters = { "Show Filters", "Mostrar filtros" };
        public static readonly string[] TextSlideToZoomInOut = { "Slide to Zoom in/out", "Deslice para acercar/alejar" };

        public static readonly string[] TextStores = { "Stores", "Tiendas" };
        public static readonly string[] TextStoresAreNotAvailable = { "Stores are not available", "Las tiendas no están disponibles" };
        public static readonly string[] TextStoresAreNotAvailableinthatlocation = { "Stores are not available in that location", "No hay tiendas disponibles en esa ubicación" };
        public static readonly string[] TextSavedFamilyInfoSuccessfully = { "Saved Family Info Successfully", "Información de Familia guardada exitosamente" };
        public static readonly string[] TextSavedFeedbackSuccessfully = { "Saved Feedback Successfully", "Comentarios guardados con éxito" };
        public static readonly string[] TextScanAgain = { "Scan Again", "Escanea otra vez" };
        public static readonly string[] TextScreenCrashed = { "Screen crashed", "Pantalla bloqueada" };
        public static readonly string[] TextScreenshot = { "Screenshot", "Captura de pantalla" };
        public static readonly string[] TextSelectEBTCard = { "Select EBT Card", "Seleccionar tarjeta EBT" };
        public static readonly string[] TextSelectIssueType = { "Issue Type", "Tipo de problema" };
        public static readonly string[] TextSelectStore = { "Store Selection", "Selección de tienda" };
        public static readonly string[] TextSelectTribe = { "Select Tribe", "Seleccione tribu" };
        public static readonly string[] TextSelected = { "Selected", "Seleccionado" };
        public static readonly string[] TextSelectedCardNotVerified = { "Selected card is not verified. Please try selecting a different card", "La tarjeta seleccionada no está verificada. Intenta seleccionar una tarjeta diferente" };
        public static readonly string[] SelectUploadDocumentOption = { ("Step 1: Select Upload Method"), ("Paso 1: Seleccione Método de carga") };
        public static readonly string[] TextShouldnotcall_subscribedtwice = { "Should not call _subscribed twice", "No debería llamar _subscribed dos veces" };
        public static readonly string[] TextShow = { "Show ", "Mostrar " };
        public static readonly string[] TextShowRALRIVELOfficeHours = { "Show RALRIVEL Office Hours", "Mostrar el horario de oficina de RALRIVEL" };
        public static readonly string[] TextSignandUploadDocument = { "Sign and Upload Document", "Firmar y Subir Documento" };
        public static readonly string[] TextSignInWithFacebook = { ("Sign in with Facebook"), ("Iniciar sesión usando Facebook") };
        public static readonly string[] TextSignInWithGoogle = { ("Sign in with Google"), ("Iniciar sesión usando Google") };
        public static readonly string[] TextSignInWithTwitter = { ("Sign in with Twitter"), ("Iniciar sesión usando Twitter") };
        public static readonly string[] TextSkip = { "Skip", "Saltar" };
        public static readonly string[] TextStart = { "Start", "comienzo" };
        public static readonly string[] TextStartDate = { "Start Date", "Fecha de Inicio" };
        public static readonly string[] TextStartOver = { "Start Over", "Comenzar de nuevo" };
        public static readonly string[] TextStartTime = { "Start Time", "Hora de Inicio" };

        public static readonly string[] TextStateVendorEmailID = { "", "" };
        public static readonly string[] TextStateRALRIVELLogo = { "", "" };
        public static readonly string[] TextSubmit = { "Submit", "Enviar" };
        public static readonly string[] TextSubmitDescriptionLabel = { "Please enter description:", "Por favor ingrese la descripción:" };
        public static readonly string[] SubmitDocument = { ("Submit Document"), ("Enviar documento") };
        public static readonly string[] TextSubmitDoument = { ("Submit Document"), ("Enviar documento") };
        public static readonly string[] SubmitDoumentPageText = { ("Step 3: Add Description and Submit"), ("Paso 3: agregue una descripción y envíe") };
        public static readonly string[] TextSubmitInstruction1 = { "Take a picture of the product", "Tome una foto del producto" };
        public static readonly string[] TextSubmitInstruction2 = { "Take a picture of the Nutrition Label", "Tome una foto de la etiqueta nutricional" };
        /// <summary>
        /// TextSubmitInstruction22, and TextSubmitInstruction3 below, hold the same array object as
        /// TextSubmitInstruction2, not a copy. Each must appear after the array it points to, or it
        /// would capture null during initialization.
        /// </summary>
        public static readonly string[] TextSubmitInstruction22 = TextSubmitInstruction2;
        public static readonly string[] TextSubmitInstruction24 = { "Take a picture of the package size", "Toma una foto del tamaño del paquete" };
        public static readonly string[] TextSubmitInstruction3 = TextSubmitInstruction22;
        public static readonly string[] TextSubmitInstruction3A = { "Enter product description", "Ingrese la descripción del producto" };
        public static readonly string[] TextSubmitInstruction4 = { "Take a picture of the ingredients", "Toma una foto de los ingredientes" };
        /// <summary>
        /// Copies the two strings of TextSubmitInstruction3A into a new array, so it is a separate
        /// object with the same text.
        /// </summary>
        public static readonly string[] TextSubmitInstructionDescription = { TextSubmitInstruction3A[0], TextSubmitInstruction3A[1] };
        public static readonly string[] TextSubmitUPC = { "Submit UPC", "Enviar UPC" };
        public static readonly string[] TextSuccess = { "Success", "Éxito" };
        public static readonly string[] TextSuccessfullyCompletedClass = { "You have successfully completed this lesson. Please contact your RALRIVEL clinic with questions. Thank you!", "Ha completado con éxito esta lección. Comuníquese con su clínica de RALRIVEL si tiene preguntas. ¡Gracias!" };
        public static readonly string[] SuccessMessageText = { ("Your Document Was Submitted Successfully"), ("Su documento se envió correctamente") };

        public static readonly string[] TextTheselectaccountisalreadyactive = { "The select account is already active", "La cuenta seleccionada ya está activa" };
        public static readonly string[] TextThereisanewversionavailable = { "There is a new version of the app available! Would you like to update to the latest version now?", "¡Hay una nueva versión de la aplicación disponible! ¿Desea actualizar a la última versión ahora?" };
        public static readonly string[] Textto = { "to", "a" };
        public static readonly string[] TextTryAgain = { "Try Again", "Inténtelo de nuevo" };
        public static readonly string[] Texttryagain = { "try again", "inténtelo de nuevo" };
        public static readonly string[] TextTryagain = { "Try Again!", "¡Inténtelo de nuevo!" };
        public static readonly string[] TextTermsandConditions = { "Terms and Conditions", "Términos y Condiciones" };
        public static readonly string[] TextTextMsgs = { "Text Msgs", "Mensajes de Texto" };
        public static readonly string[] TextTheAuthStateinstanceismissingintheintent = { "The AuthState instance is missing in the intent", "La instancia de AuthState falta en el intento" };
        public static readonly string[] TextTheNetworkProviderdoesnotexistorisnotenabled = { "The Network Provider does not exist or is not enabled!", "¡El proveedor de red no existe o no está habilitado!" };
        public static readonly string[] TextThereisanappointmentalreadyscheduled = { "There is an appointment already scheduled", "Ya hay una cita programada" };
        public static readonly string[] TextThisitemisWICapprovedbutyoudonothaveenoughbenefitslefttobuyit = { "This item is RALRIVEL approved, but you do not have enough benefits left to buy it", "Este artículo está aprobado, pero a usted no le quedan suficientes beneficios para comprarlo" };
        public static readonly string[] TextTitleToAccess = { "{0} for \"RALRIVEL2Go\"", "{0} para \"RALRIVEL2Go\"" };
        public static readonly string[] TextTouchID = { "Touch ID", "Touch ID" };
        public static readonly string[] TextTribeName = { "Select Tribe name", "Seleccione el nombre de la tribu" };

        public static readonly string[] TextUPCApprovedButNoBenefits = { "RALRIVEL Approved", "Aprobado por RALRIVEL" };
        public static readonly string[] TextUPCApprovedButNoBenefitsAvailable = { "No Benefits Issued For This Product", "No se emitieron beneficios para este producto" };
        public static readonly string[] TextUPCApprovedButNoBenefitsFamily = { "Your Family Was Not Issued Benefits for This Product", "Su familia no recibió beneficios para este producto" };
        public static readonly string[] TextUPCCode = { "UPC Code", "Código UPC" };
        public static readonly string[] TextUsed = { "Used", "Usado" };
        public static readonly string[] TextUser = { "User", "Usuario" };
        public static readonly string[] TextUPCIngredients = { "Ingredients", "Ingredientes" };
        public static readonly string[] TextUPCLoginRequired = { "Please log in to see your RALRIVEL benefit balance.", "Inicie sesión para ver el saldo de sus beneficios de RALRIVEL." };
        public static readonly string[] TextUPCNotRALRIVELApproved1 = { "If you think the food should be RALRIVEL approved, you can take a picture of the food item label (back and front) and send it to ", "Si cree que un alimento debe ser aprobado por RALRIVEL, puede tomar una foto de la etiqueta del alimento (por delante y por el reverso) y enviarla a:" };
        /// <summary>
        /// Writable static rather than readonly, so the whole array can be replaced. The English
        /// text is joined from two literals into one string.
        /// </summary>
        public static string[] TextUPCNotRALRIVELApproved3 = { "If you think this is a RALRIVEL approved Item, "
            + "submit UPC and two photos at the link below:",
            "Si cree que este es un artículo aprobado por RALRIVEL, envíe UPC y dos fotos en el siguiente enlace:" };
        public static string[] TextUPCNotRALRIVELApproved4 = { "Please submit pictures of the front label, the nutrition label, and the UPC code with your request", "Envíe imágenes de la etiqueta frontal, la etiqueta nutricional y el código UPC con su solicitud" };
        public static readonly string[] TextUPCNutrionInfo = { "Nutrition information", "Información nutricional" };
        public static readonly string[] TextUPCPackageSize = { "Package Size", "Tamaño del Paquete" };
        public static readonly string[] TextUPCProduct = { "Product", "Producto" };
        /// <summary>
        /// These titles are built once at type initialization by prefixing a step number to the
        /// instruction arrays above. For example, UPCScreen1Title[0] becomes "1. Take a picture of
        /// the product". They must stay after those arrays; otherwise indexing a still-null array
        /// would throw during type initialization.
        /// </summary>
        public static readonly string[] UPCScreen1Title = { "1. " + TextSubmitInstruction1[0], "1. " + TextSubmitInstruction1[1] };
        public static readonly string[] UPCScreen2Title = { "2. " + TextSubmitInstruction2[0], "2. " + TextSubmitInstruction2[1] };
        public static readonly string[] UPCScreen22Title = { "2. " + TextSubmitInstruction22[0], "2. " + TextSubmitInstruction22[1] };
        public static readonly string[] UPCScreen24Title = { "2. " + TextSubmitInstruction24[0], "2. " + TextSubmitInstruction24[1] };
        public static readonly string[] UPCScreen3Title = { "3. " + TextSubmitInstruction3[0], "3. " + TextSubmitInstruction3[1] };
        public static readonly string[] UPCScreen4Title = { "4. " + TextSubmitInstruction4[0], "4. " + TextSubmitInstruction4[1] };
        /// <summary>
        /// The step numbers in these two titles are fixed literals. The 2Q text says step 3 and the
        /// 4Q text says step 5, and neither is derived from the screen arrays.
        /// </summary>
        public static readonly string[] UPCScreenSubmit2QTitle = { "3. Submit UPC Information", "3. Enviar Información UPC" };
        public static readonly string[] UPCScreenSubmit4QTitle = { "5. Submit UPC Information", "5. Enviar Información UPC" };
        public static readonly string[] TextUPCSubmitAlertMessage = { "TextUPCSubmitAlertMessage", "TextUPCSubmitAlertMessage" };
        public static readonly string[] TextUPCSubmitRejected = { "This product was reviewed by the State Nutritionist and is not RALRIVEL approved.", "Este producto fue revisado por el nutricionista estatal y no está aprobado por RALRIVEL." };
        public static readonly string[] TextUPCSubmittedSuccessfully = { "UPC has been submitted successfully", "UPC ha sido enviado con éxito" };
        public static readonly string[] TextUPCSubmittedSuccessfullyAnotherSubmission = { "UPC has been submitted successfully. Would you like to submit another UPC?", "UPC ha sido enviado con éxito" };
        public static readonly string[] TextUploadComplete = { "Upload complete", "Carga completa" };
        public static readonly string[] TextUploadDocumentSuccessfully = { "Document has been submitted sucessfully.", "El documento se ha enviado correctamente." };
        public static readonly string[] TextUse = { "Use", "Use" };
        public static readonly string[] TextURL = { "URL", "URL" };
        public static readonly string[] TextUnableToSelectDefault = { "Selected card is not verified. Please select another card", "La tarjeta seleccionada no está verificada. Por favor seleccione otra tarjeta" };
        public static readonly string[] TextUnableVerifyAccount = { "Unable to verify your account at this time, Please try later", "No se puede verificar su cuenta en este momento, intente más tarde" };
        public static readonly string[] TextUnabletoopen = { "Unable to open.", "No se puede abrir." };
        public static readonly string[] TextUpdate = { "Update", "Actualizar" };
        public static readonly string[] TextUploadDocument = { "Upload Document", "Subir Documento" };
        public static readonly string[] TextUploadDocumentCheck = { "Don't show this page again", "No mostrar esta página de nuevo" };
        public static readonly string[] TextUploadDocumentInstr = { "Follow these 3 Simple Steps to Upload Your Document", "Siga estos 3 sencillos pasos para cargar su documento" };
        public static readonly string[] TextUploadDocumentStep1 = { "Select the Method", "Seleccione el método" };
        public static readonly string[] TextUploadDocumentStep2 = { "Take a Picture, Select a Photo or Upload a File.", "Tome una foto, seleccione una foto o cargue un archivo." };
        public static readonly string[] TextUploadDocumentStep3 = { "Enter Description and Submit", "Ingrese la descripción y envíe" };
        public static readonly string[] TextUploadDocumentSubStep1 = { "Select Upload method.", "Seleccione Método de carga." };
        public static readonly string[] TextUploadGalleryPicture = { "Select a Photo", "Seleccionar una foto" };
        public static readonly string[] TextUploadMyDevice = { "Upload a File", "Cargar un archivo" };
        public static readonly string[] TextUploadTakeApicture = { "Take a Picture", "Toma una foto" };
        public static readonly string[] TextUploaddocumentfailed = { "Upload document failed.", "No se pudo cargar el documento." };

        public static readonly string[] Textvideo = { "video", "video" };
        public static readonly string[] TextValidAddress = { "Valid Address", "Dirección válida" };
        public static readonly string[] Textvalidaddress = { "Valid Address", "dirección válida" };
        public static readonly string[] TextValidConfirmPassword = { "Valid Confirm Password", "Confirmación de contraseña válida" };
        public static readonly string[] Textvalidconfirmpassword = { "Valid Confirm Password", "confirmación de contraseña válida" };
        public static readonly string[] TextValidEmail = { "Valid Email", "Correo electrónico válido" };
        public static readonly string[] Textvalidemail = { "Valid Email", "correo electrónico válido" };
        public static readonly string[] TextValidUserDetails = { "Valid User Details", "Detalles de usuario válidos" };
        public static readonly string[] Textvaliduserdetails = { "Valid User Details", "detalles de usuario válidos" };

        public static readonly string[] TextVersion = { "Version", "Versión" };
        public static readonly string[] TextView = { "View", "Ver" };

        public static readonly string[] TextValidConfirmationCode = { "a 4 digits valid Confirmation Code", "un Código de Confirmación válido de 4 dígitos" };
        public static readonly string[] TextValidCurrentPassword = { "Valid Current Password", "Contraseña Actual Válida" };
        public static readonly string[] TextValidNewPassword = { "Valid New Password", "Contraseña nueva válida" };
        public static readonly string[] Textvalidnewpassword = { "Valid New Password", "contraseña nueva válida" };
        public static readonly string[] TextValidPassword = { "Valid Password", "Contraseña Válida" };
        public static readonly string[] TextViewFarmersMarketBenefits = { "View Farmers' Market Benefits", "Ver los beneficios del mercado agrícola" };
        public static readonly string[] TextViewTutorial = { "View Tutorial", "Ver tutorial" };
        public static readonly string[] TextVendorPhone = { "Vendor Hotline", "Vendedor Línea directa" };
        public static readonly string[] TextVerified = { "Verified", "Verificado" };
        public static readonly string[] TextVerifiedSuccessfully = { "Account Verified Successfully", "Cuenta verificada con éxito" };
        public static readonly string[] TextVerify = { "Verify", "Verificar" };
        public static readonly string[] TextVerifyConfirmationCode = { "Verify Confirmation Code", "Verificar Código de Confirmación" };
        public static readonly string[] TextVideoAppointment = { "Video Appointment", "Por video" };
        public static string[] TextUPCApprovedButNoBenefitsAvailable2 = { "No Benefits Issued For This Product", "No se emitieron beneficios para este producto" };
        public static string[] TextUPCScan = { "UPC Scan", "UPC Escaneo" };

        public static readonly string[] TextWelcome = { "Welcome", "Bienvenido" };
        public static readonly string[] TextRALRIVELAuthorized = { "RALRIVEL Approved", "Aprobado por RALRIVEL" };
        public static readonly string[] TextRALRIVELClinicsInMyArea = { "RALRIVEL Clinics in my area", "Clínicas de RALRIVEL en mi área" };
        public static readonly string[] TextRALRIVELResourceLinks = { "RALRIVEL Resource Links", "RALRIVEL enlaces de recursos" };
        public static readonly string[] TextRALRIVELStoresinmyarea = { "RALRIVEL Stores in my area", "Tiendas de comida de RALRIVEL\u00A0" };
        public static readonly string[] TextWouldyouliketologout = { "Would you like to logout?", "¿Quiere cerrar sesión?" };
        public static readonly string[] TextRALRIVELApproved = { "RALRIVEL Approved", "Aprobado por RALRIVEL" };
        public static readonly string[] TextWhatsNew = { "What's New", "Qué hay de Nuevo" };
        public static readonly string[] TextWhatIsRALRIVEL = { "What is RALRIVEL?", "¿Qué es RALRIVEL?" };
        public static readonly string[] TextWork = { "Work", "Trabajo" };

        /// <summary>
        /// Row 0 is empty so a month number from 1 to 12 indexes directly, and the second index is
        /// the language. For example, MonthName[3, 1] is "Marzo" and MonthName[12, 0] is
        /// "December". Month 0 yields "".
        /// </summary>
        public static readonly string[,] MonthName = new string[13, 2]
        {
            { "", "" },
            { "January", "Enero" },
            { "February", "Febrero" },
            { "March", "Marzo" },
            { "April", "Abril" },
            { "May", "Mayo" },
            { "June", "Junio" },
            { "July", "Julio" },
            { "August", "Agosto" },
            { "September", "Septiembre" },
            { "October", "Octubre" },
            { "November", "Noviembre" },
            { "December", "Diciembre" }
        };

        public static readonly string[] TextYouraccountisnotactive = { "Your account is not active.", "Su cuenta no está activa." };
        public static readonly string[] TextYes = { "Yes", "Sí" };
        public static readonly string[] TextYoudonthaveanyappointmentsavailable = { "You have no appointments scheduled", "No tiene citas programadas" };
        public static readonly string[] TextYournextappointmentisnotavailable = { "Your next appointment is not available", "Su próxima cita no está disponible" };
        public static readonly string[] YouAreDoneText = { ("You are done!"), ("¡Estás listo!") };
        public static readonly string[] TextYoucantremoveaccount = { "You must make another account the default before you can delete this account", "Debe hacer que otra cuenta sea la predeterminada para poder eliminar esta cuenta" };
        public static readonly string[] TextYourfutureappointmentsarenotavailable = { "Your future appointments are not available", "Tus citas futuras no están disponibles" };
        public static readonly string[] TextYourpasswordmusthave = { "Your password must:\n- Be between 8 to 20 characters\n- Contain at least 1 lowercase and 1 uppercase letter\n- Contain at least one number (0-9)", "Su contraseña debe:\n- Tener entre 8 y 20 caracteres\n- Contener al menos 1 letra minúscula y 1 letra mayúscula\n- Contener al menos un número (0-9)" };
        public static readonly string[] TextYourWICCPappointmentisnotavailable = { "Your RALRIVEL CP appointment is not available", "Su cita de RALRIVEL CP no está disponible" };
        public static readonly string[] TextYourdevicedoesnotcurrentlysupportthisfunctionality = { "Your device does not currently support this functionality.", "Su dispositivo actualmente no es compatible con esta funcionalidad." };
        public static readonly string[] TextZipInformationisnotavailable = { "Zip information is not available", "La información de zip no está disponible" };

        /// <summary>
        /// Image file names kept as writable statics, so a subclass or startup code can swap an
        /// image for every page at once.
        /// </summary>
        public static string LinksImageURL = ("web.png");
        public static string HomePageMenu1ImageURL = ("Appointments.png");
        public static string HomePageMenu2ImageURL = ("Benefits.png");
        public static string HomePageMenu3ImageURL = ("menu_upc.png");
        public static string HomePageMenu4ImageURL = ("Clinics.png");
        public static string HomePageMenu5ImageURL = ("Stores.png");
        public static string HomePageMenu6ImageURL = ("Logout.png");
        public static string SettingsImageURL = ("settings_white.png");

        public static string PushnotificationFilename = ("menu_pushnotification");
        public static string PushnotificationImageURL = ("menu_pushnotification.png");
        public static string HamburgerImageURL = "hamburger.png";
        public static string SideMenuStoresImageURL = ("menu_stores.png");
        public static string SideMenuFarmersMarketsImageURL = ("menu_farmers_markets.png");
        public static string SideMenuClinicsImageURL = ("menu_clinics.png");
        public static string SideMenuAppointmentsImageURL = ("menu_calender.png");
        public static string SideMenuHomeImageURL = ("menu_home.png");
        public static string SideMenuBenefitsImageURL = ("menu_benefits.png");
        public static string SideMenuPushNotificationImageURL = ("menu_pushnotification2.png");
        public static string SideMenuChangePasswordImageURL = ("menu_changepassword.png");
        public static string SideMenuLinksImageURL = ("menu_web.png");
        public static string SideMenuLogoutImageURL = ("menu_logout.png");

        public static string NutritionEducationImageURL = ("NutritionEducation.png");
        /// <summary>
        /// Both of these conditionals are evaluated once, during type initialization. At that point
        /// the static flags still hold their default false, so each field starts as "". A later
        /// write to _enableUploadDocumentSubmit or _enableUploadSignDocumentSubmit leaves these
        /// fields as they are unless they are reassigned.
        /// </summary>
        public static string UploadDocumentsURL = _enableUploadDocumentSubmit ? "submit_document_black.png" : "";
        public static string UploadSignDocumentsURL = _enableUploadSignDocumentSubmit ? "sign_document_ca.png" : "";
        /// <summary>
        /// Shared upload state: the document data, type, name and size as strings. They start as ""
        /// and pass from one page to the next through these statics.
        /// </summary>
        public static string UploadDocumentsBase64 = "";
        public static string UploadDocumentsFileType = "";
        public static string UploadDocumentsFileName = "";
        public static string UploadDocumentsFileSize = "";
        public static string DocIcon = ("upload_document_icon.png");
        public static string SuccessIcon = ("success_check_mark.png");
        public static string LogoutImageURL = ("Logout.png");
        public static string IBCLCImageURL = ("NutritionEducation.png");
        public static string CallImageURL = ("Call.png");
        public static string NoCallImageURL = ("NoCall.png");
        public static string MapImageURL = ("Map.png");
        public static string MapCallImageURL = ("MapCall.png");
        public static string WarningIcon = ("warning.png");
        public static string MapIcon = ("current_location.png");
        public static string CallIcon = ("Call_black.png");

        public static string PhoneRingIcon = ("phone_appoinment.png");
        public static string VideoCameraIcon = ("video_appointment.png");
        public static string PersonIcon = ("inperson_appointment.png");
        public static string OnlineEdIcon = ("inperson_appointment.png");

        public static string Clinicemail = "";
        public static readonly string checked_checkbox = "";
        public static readonly string unchecked_checkbox = "";
        public static readonly string checked_checkbox_small = "";
        public static readonly string unchecked_checkbox_small = "";
        public static readonly string checked_radio = "";
        public static readonly string unchecked_radio = "";

        /// <summary>
        /// Clinic and store search limits. Each has a default radius of 5 and a maximum of 30, and
        /// a result count between 1 and 50. DynamicDefaultRadius starts false.
        /// </summary>
        public static bool DynamicDefaultRadius = false;
        public static int MaxClinicRadius = 30;
        public static int DefaultClinicRadius = 5;
        public static int MinClinics = 1;
        public static int MaxClinics = 50;

        public static int MaxStoreRadius = 30;
        public static int DefaultStoreRadius = 5;
        public static int MinStores = 1;
        public static int MaxStores = 50;

        /// <summary>
        /// LogValueFactor is computed once as 1.0 / 0.5 = 2.0, the reciprocal of LogScaleFactor. It
        /// must stay below LogScaleFactor so the divisor is initialized first.
        /// </summary>
        public static readonly double LogScaleFactor = 0.5;
        public static readonly double LogValueFactor = 1.0 / LogScaleFactor;

        /// <summary>
        /// Readonly, so it stays 0 for the life of the process.
        /// </summary>
        public static readonly int BenefitRefreshMinutes = 0;
        /// <summary>
        /// Plain writable statics holding reference screen sizes and densities. ScaleLimitMin and
        /// ScaleLimitMax both start at 1 and are what GetScaleLimitMin and GetScaleLimitMax return.
        /// </summary>
        public static int StdHeightA = 2560;
        public static int StdWidthA = 1440;
        public static float ScaleLimitMin = 1f;
        public static float ScaleLimitMax = 1f;
        public static float StdDMDensityA = 3.5f;
        public static float StdDMScaledDensity = 3.5f;
        public static int StdHeightI = 667;
        public static int StdWidthI = 375;

        /// <summary>
        /// PinColor and FilterLabel both have 20 entries, paired by index. For example, index 2
        /// gives "pin_red" with label "02". Colors repeat, so a color alone does not identify its
        /// index, and an index above 19 is out of range for both arrays.
        /// </summary>
        public static readonly string[] PinColor = { "pin_pink", "pin_green", "pin_red", "pin_blue", "pin_purple", "pin_blue", "pin_purple", "pin_pink", "pin_pink", "pin_pink", "pin_pink", "pin_pink", "pin_red", "pin_pink", "pin_red", "pin_pink", "pin_pink", "pin_pink", "pin_pink", "pin_pink" };
        public static string[] FilterLabel = { "00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19" };

        /// <summary>
        /// Starts false and is writable by any caller for the rest of the process.
        /// </summary>
        public static bool FarmersMarketsOnly = false;
    }
}
