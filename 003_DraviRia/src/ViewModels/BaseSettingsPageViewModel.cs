/*
 * Backs a settings page: localized labels, device and push diagnostics, a language picker and a
 * service-environment picker. Every localized label is read from Config.BaseConfiguration at the
 * index given by LNum, and the LangNum setter re-raises change notifications for all of them so
 * bindings redraw in the new language. refresh copies current configuration into the bindable
 * properties, works out the environment index, stores it and raises the static selection events.
 * Save validates the URL and effective date code, writes the URL, key, language and environment to
 * application properties and secure storage, then pops the page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Models;
using Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using WCCMobileServiceAgent.Services;
using Services;
using DraviRia.ViewModels;
using Factories;
namespace DraviRia.ViewModels
{
    public class BaseSettingsPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Language number kept as a string; "-1" means follow the device language. It is parsed
        /// with Convert.ToInt16, so a non-numeric value makes LNum and Language throw
        /// FormatException.
        /// </summary>
        protected string _langNum = "0";
        protected string _url;
        protected string _effDateCode;
        string _bundleID;
        string _logText;

        string _deviceUDID;
        string _registrationId;
        string _rawDeviceToken;
        string _lastRawDeviceTokenTime;

        string _pushToken;
        string _iosPushToken;
        string _androidPushToken;

        /// <summary>
        /// Resolved once when the object is built; AppVersion, XlineLength and XlineHeight read
        /// from it.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();
        bool notchIsAvailable;

        bool _showNonProdSettings;
        string _showLanguageSettings;
        /// <summary>
        /// Picker position, one higher than the language number: position 0 stands for "-1" (device
        /// language).
        /// </summary>
        int _selectedLangIndex = 0;
        int _selectedShowAzureIndex = 0;
        string _selectedLoginName = "";
        /// <summary>
        /// Environment picker position: 0 DEV, 1 TEST, 2 UAT, 3 PROD. It starts at 2, so IsUATEnv
        /// is true until refresh sets the real value.
        /// </summary>
        int _selectedLoginIndex = 2;

        bool _isNonProdBuildSetUpShow;
        bool _isPushTokenShow;

        /// <summary>
        /// Each label indexes its array with LNum, which is 0, 1 or DevLangNum. Every array needs
        /// an entry at all three positions.
        /// </summary>
        public string TextEnvironmentType { get { return Config.BaseConfiguration.TextSelect[LNum] + " " + Config.BaseConfiguration.TextEnvironment[LNum]; } }
        public string TextEnvironment { get { return Config.BaseConfiguration.TextEnvironment[LNum]; } }
        public string TextVersion { get { return Config.BaseConfiguration.TextVersion[LNum]; } }
        public string TextURL { get { return Config.BaseConfiguration.TextURL[LNum]; } }
        public string TextEffectiveDateCode { get { return Config.BaseConfiguration.TextEffectiveDateCode[LNum]; } }
        public string TextPadding { get { return Config.BaseConfiguration.TextPadding[LNum]; } }
        public string TextHeader { get { return Config.BaseConfiguration.TextHeader[LNum]; } }
        public string TextFooter { get { return Config.BaseConfiguration.TextFooter[LNum]; } }
        public string TextFont { get { return Config.BaseConfiguration.TextFont[LNum]; } }
        public string TextNavigationMode { get { return Config.BaseConfiguration.TextNavigationMode[LNum]; } }
        public string TextSave { get { return Config.BaseConfiguration.TextSave[LNum]; } }
        public string TextLanguage { get { return Config.BaseConfiguration.TextLanguage[LNum]; } }
        public string TextShowAzure { get { return Config.BaseConfiguration.TextShowAzure[LNum]; } }
        public string TextSelectLanguage { get { return Config.BaseConfiguration.TextSelectLanguage[LNum]; } }

        /// <summary>
        /// Fixed English text with no translation. LangNum still raises change events for these
        /// labels.
        /// </summary>
        public string TextUDID { get { return "UDID"; } }
        public string TextPushToken { get { return "Push Token"; } }
        public string TextRegistrationId { get { return "Registration ID"; } }
        public string TextAzureLog { get { return "Azure Log"; } }

        public string CurrentEnvironment { get { return Config.BaseConfiguration.CurrentServiceEnvironment.Name; } }

        /// <summary>
        /// Example: version 2.1 and build 57 give "v 2.1 ( " + the localized build word + " 57 )".
        /// </summary>
        public string AppVersion { get { return "v " + config.CurrentAppVersion + " ( " + Config.BaseConfiguration.TextBuild[LNum] + " " + config.CurrentAppBuildNumber + " )"; } }

        /// <summary>
        /// The four flags compare the raw picker position with fixed numbers. An index outside 0 to
        /// 3 leaves all four false.
        /// </summary>
        public bool IsDevEnv { get { return _selectedLoginIndex.Equals(0); } }
        public bool IsTestEnv { get { return _selectedLoginIndex.Equals(1); } }
        public bool IsUATEnv { get { return _selectedLoginIndex.Equals(2); } }
        public bool IsProdEnv { get { return _selectedLoginIndex.Equals(3); } }

        /// <summary>
        /// True only when the second entry of the show-Azure picker is chosen.
        /// </summary>
        public bool ShowAzure { get { return _selectedShowAzureIndex.Equals(1); } }

        /// <summary>
        /// Static, so shared by every instance. The empty delegate lets the events be raised with
        /// no subscriber without a NullReferenceException. refresh raises the language and
        /// environment events.
        /// </summary>
        public static event SetLanguageSelection OnSetLanguageSelection = delegate { };
        public static event SetShowAzureSelection OnSetShowAzureSelection = delegate { };
        public static event SetEnvironmentSelection OnSetEnvironmentSelection = delegate { };

        public string XDevHeight { get { return Config.BaseConfiguration.DevHeight.ToString(); } }
        public string XDevWidth { get { return Config.BaseConfiguration.DevWidth.ToString(); } }
        public string XDMDensity { get { return Config.BaseConfiguration.DMDensity.ToString(); } }
        public string XDMScaledDensity { get { return Config.BaseConfiguration.DMScaledDensity.ToString(); } }
        public string XScaleHeight { get { return Config.BaseConfiguration.ScaleHeight.ToString(); } }
        public string XScaleWidth { get { return Config.BaseConfiguration.ScaleWidth.ToString(); } }
        public string XFontScale { get { return Config.BaseConfiguration.FontScale.ToString(); } }
        public string XReverseScale { get { return Config.BaseConfiguration.ReverseScale.ToString(); } }
        /// <summary>
        /// Ratio of scaled density to density, the same factor XlineHeight applies on Android.
        /// </summary>
        public string XScaleUL { get { return (Config.BaseConfiguration.DMScaledDensity / Config.BaseConfiguration.DMDensity).ToString(); } }
        public string XScaleH { get { return ((1.0f / 1)).ToString(); } }
        /// <summary>
        /// Base width is 50 on iOS and 53 elsewhere, scaled and then truncated. Example: Android
        /// with scale 1.5 gives 53 × 1.5 = 79.5, shown as "79".
        /// </summary>
        public string XlineLength { get { return ((int)((Device.RuntimePlatform == Device.iOS ? 50 : 53) * config.GetScaleWidth())).ToString(); } }
        /// <summary>
        /// Always 18 on iOS. Elsewhere it is 18 times the density ratio, truncated. Example: ratio
        /// 1.15 gives 20.7, shown as "20".
        /// </summary>
        public string XlineHeight { get { return ((int)(18 * (Device.RuntimePlatform == Device.iOS ? 1 : (config.GetDMScaledDensity() / config.GetDMDensity())))).ToString(); } }

        public string BundleID
        {
            get { return _bundleID; }
            set
            {
                _bundleID = value;
                OnPropertyChanged("BundleID");
            }
        }

        public string LogText
        {
            get { return _logText; }
            set
            {
                _logText = value;
                OnPropertyChanged("LogText");
            }
        }

        /// <summary>
        /// These diagnostic values are copied from Config.BaseConfiguration in refresh. The setters
        /// only store and notify.
        /// </summary>
        public string DeviceUDID
        {
            get { return _deviceUDID; }
            set
            {
                _deviceUDID = value;
                OnPropertyChanged("DeviceUDID");
            }
        }

        public string RegistrationId
        {
            get { return _registrationId; }
            set
            {
                _registrationId = value;
                OnPropertyChanged("RegistrationId");
            }
        }

        public string RawDeviceToken
        {
            get { return _rawDeviceToken; }
            set
            {
                _rawDeviceToken = value;
                OnPropertyChanged("RawDeviceToken");
            }
        }

        public string LastRawDeviceTokenTime
        {
            get { return _lastRawDeviceTokenTime; }
            set
            {
                _lastRawDeviceTokenTime = value;
                OnPropertyChanged("LastRawDeviceTokenTime");
            }
        }

        public string PushToken
        {
            get { return _pushToken; }
            set
            {
                _pushToken = value;
                OnPropertyChanged("PushToken");
            }
        }

        public string iOSPushToken
        {
            get { return _iosPushToken; }
            set
            {
                _iosPushToken = value;
                OnPropertyChanged("iOSPushToken");
            }
        }

        public string AndroidPushToken
        {
            get { return _androidPushToken; }
            set
            {
                _androidPushToken = value;
                OnPropertyChanged("AndroidPushToken");
            }
        }

        /// <summary>
        /// Read-only display text for the current language choice. Only the "-1" (device language)
        /// case looks at DevLang. Any other value shows the name and code at LNum.
        /// </summary>
        public string Language
        {
            get
            {
                if (Convert.ToInt16(_langNum) == -1)
                {
                    int lnum = -1;
                    // Checks only the first two language codes and keeps the last one that
                    // prefixes DevLang. lnum only picks which message is built; both messages
                    // index by DevLangNum.
                    for (int i = 0; i < 2; i++)
                    {
                        if (Config.BaseConfiguration.DevLang.StartsWith(Config.BaseConfiguration.LangCodeList[i]))
                        {
                            lnum = i;
                        }
                    }
                    // No supported code prefixes the device language, so the raw DevLang and the
                    // localized not-available text are appended.
                    if (lnum == -1)
                    {
                        return Config.BaseConfiguration.TextDevice[Config.BaseConfiguration.DevLangNum] + ": " + Config.BaseConfiguration.LangList[Config.BaseConfiguration.DevLangNum] + " (" + Config.BaseConfiguration.LangCodeList[Config.BaseConfiguration.DevLangNum] + ") (" + Config.BaseConfiguration.DevLang + " " + Config.BaseConfiguration.Textnotavail[Config.BaseConfiguration.DevLangNum] + ")";
                    }
                    else
                    {
                        return Config.BaseConfiguration.TextDevice[Config.BaseConfiguration.DevLangNum] + ": " + Config.BaseConfiguration.LangList[Config.BaseConfiguration.DevLangNum] + " (" + Config.BaseConfiguration.LangCodeList[Config.BaseConfiguration.DevLangNum] + ")";
                    }
                }
                else
                {
                    return Config.BaseConfiguration.LangList[LNum] + " (" + Config.BaseConfiguration.LangCodeList[LNum] + ")";
                }
            }
        }

        public string EffDateCode
        {
            get { return _effDateCode; }
            set
            {
                _effDateCode = value;
                OnPropertyChanged("EffDateCode");
            }
        }

        /// <summary>
        /// Changing the language recomputes Title. It then re-raises every property whose text
        /// depends on LNum. A new localized property must be added to this list, or it will keep
        /// showing the old language.
        /// </summary>
        public string LangNum
        {
            get { return _langNum; }
            set
            {
                _langNum = value;
                Title = Config.BaseConfiguration.TextSettings[LNum];
                OnPropertyChanged("LangNum");
                OnPropertyChanged("AppVersion");
                OnPropertyChanged("IsDevEnv");
                OnPropertyChanged("IsTestEnv");
                OnPropertyChanged("IsUATEnv");
                OnPropertyChanged("IsProdEnv");
                OnPropertyChanged("ShowAzure");

                OnPropertyChanged("XDevHeight");
                OnPropertyChanged("XDevWidth");
                OnPropertyChanged("XDMDensity");
                OnPropertyChanged("XDMScaledDensity");
                OnPropertyChanged("XScaleHeight");
                OnPropertyChanged("XScaleWidth");
                OnPropertyChanged("XFontScale");
                OnPropertyChanged("XReverseScale");
                OnPropertyChanged("XScaleUL");
                OnPropertyChanged("XScaleH");
                OnPropertyChanged("XlineLength");
                OnPropertyChanged("XlineHeight");

                OnPropertyChanged("TextEnvironmentType");
                OnPropertyChanged("TextEnvironment");
                OnPropertyChanged("TextVersion");
                OnPropertyChanged("TextURL");
                OnPropertyChanged("TextEffectiveDateCode");
                OnPropertyChanged("TextPadding");
                OnPropertyChanged("TextHeader");
                OnPropertyChanged("TextFooter");
                OnPropertyChanged("TextFont");
                OnPropertyChanged("TextNavigationMode");
                OnPropertyChanged("TextSave");
                OnPropertyChanged("TextLanguage");
                OnPropertyChanged("TextShowAzure");
                OnPropertyChanged("TextSelectLanguage");

                OnPropertyChanged("TextUDID");
                OnPropertyChanged("TextPushToken");
                OnPropertyChanged("TextRegistrationId");
                OnPropertyChanged("TextAzureLog");
            }
        }

        /// <summary>
        /// Clamps the stored number to the two supported languages. Example: "1" gives 1, while
        /// "-1" or "5" gives DevLangNum.
        /// </summary>
        public int LNum
        {
            get
            {
                var num = Convert.ToInt16(_langNum);
                return ((num < 0 || num > 1)) ? Config.BaseConfiguration.DevLangNum : num;
            }
        }
        public bool ShowNonProdSettings
        {
            get { return _showNonProdSettings; }
            set
            {
                _showNonProdSettings = value;
                OnPropertyChanged("ShowNonProdSettings");
            }
        }
        public string ShowLanguageSettings
        {
            get { return _showLanguageSettings; }
            set
            {
                _showLanguageSettings = value;
                OnPropertyChanged("ShowLanguageSettings");
            }
        }
        /// <summary>
        /// Sets LangNum to the picker position minus one. Positions 0, 1 and 2 become "-1", "0" and
        /// "1". The full relabelling in the LangNum setter runs before this property's own
        /// notification.
        /// </summary>
        public int SelectedLangIndex
        {
            get { return _selectedLangIndex; }
            set
            {
                _selectedLangIndex = value;
                LangNum = string.Format("{0}", _selectedLangIndex - 1);
                OnPropertyChanged("SelectedLangIndex");
            }
        }
        /// <summary>
        /// ShowAzure is derived from this index, so it is notified as well.
        /// </summary>
        public int SelectedShowAzureIndex
        {
            get { return _selectedShowAzureIndex; }
            set
            {
                _selectedShowAzureIndex = value;

                OnPropertyChanged("ShowAzure");
                OnPropertyChanged("SelectedShowAzureIndex");
            }
        }
        public string SelectedLoginName
        {
            get { return _selectedLoginName; }
            set
            {
                _selectedLoginName = value;

                OnPropertyChanged("SelectedLoginName");
            }
        }
        /// <summary>
        /// No range check happens here. Save falls back to 0 when the index is outside
        /// EnvironmentCodeList.
        /// </summary>
        public int SelectedLoginIndex
        {
            get { return _selectedLoginIndex; }
            set
            {
                _selectedLoginIndex = value;

                OnPropertyChanged("IsDevEnv");
                OnPropertyChanged("IsTestEnv");
                OnPropertyChanged("IsUATEnv");
                OnPropertyChanged("IsProdEnv");
                OnPropertyChanged("SelectedLoginIndex");
            }
        }
        public bool IsNonProdBuildSetUpShow
        {
            get { return _isNonProdBuildSetUpShow; }
            set
            {
                _isNonProdBuildSetUpShow = value;
                OnPropertyChanged("IsNonProdBuildSetUpShow");
            }
        }
        public bool IsPushTokenShow
        {
            get { return _isPushTokenShow; }
            set
            {
                _isPushTokenShow = value;
                OnPropertyChanged("IsPushTokenShow");
            }
        }

        /// <summary>
        /// The base constructor receives the services, and the same instances are then stored again
        /// in the protected fields. The title uses language 0 until the SelectedLangIndex
        /// assignment runs LangNum and recomputes Title in the configured language. The two
        /// MessagingCenter subscriptions register a string literal, not this instance, as
        /// subscriber. Messages "SettingsPage" and "SettingsPageCleanup", with string sender and
        /// arguments, run refresh and cleanup.
        /// </summary>
        public BaseSettingsPageViewModel(
            INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager,
            IAnalyticsReport analyticsreport,
            IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)  //pass the values over to the base class.
        {

            ShowNonProdSettings = Config.BaseConfiguration.ShowNonProdSettings;
            Title = Config.BaseConfiguration.TextSettings[0];

            _navigation = navigator;
            _viewFactory = viewFactory;
            _webservice = service;
            _dialogProvider = dialogProvider;

            SelectedLangIndex = Config.BaseConfiguration._langNum + 1;

            MessagingCenter.Subscribe<string, string>("Refresh", "SettingsPage", (sender, arg) => { refresh(); });
            MessagingCenter.Subscribe<string, string>("Cleanup", "SettingsPageCleanup", (sender, arg) => { cleanup(); });
        }
        /// <summary>
        /// Skips all setup: there are no message subscriptions, Title is unset and
        /// ShowNonProdSettings stays false.
        /// </summary>
        public BaseSettingsPageViewModel()
        {
        }
        /// <summary>
        /// FaTitle is set before base.refresh runs. Then configuration is copied in, the
        /// environment index is resolved, stored and announced, and properties are saved.
        /// </summary>
        public override void refresh()
        {
            FaTitle = Config.BaseConfiguration.TextSettings[0];

            base.refresh();

            IConfiguration conf = DependencyService.Get<IConfiguration>();
            IHelper hp = DependencyService.Get<IHelper>();
            ISecureStorage securestorage = DependencyService.Get<ISecureStorage>();

            EffDateCode = Config.BaseConfiguration.EffDateCode;
            // Setting LangNum directly relabels the page but leaves _selectedLangIndex as it was.
            // Listeners learn the picker position from OnSetLanguageSelection below.
            LangNum = Config.BaseConfiguration._langNum.ToString();
            ShowNonProdSettings = Config.BaseConfiguration.ShowNonProdSettings;

            // A string flag: the language choice is hidden while a user is logged in.
            ShowLanguageSettings = _iAppContext.IsLoggedIn ? "false" : "true";

            RegistrationId = Config.BaseConfiguration.RegistrationId;
            PushToken = Config.BaseConfiguration.PushToken;
            AndroidPushToken = Config.BaseConfiguration.AndroidPushToken;
            iOSPushToken = Config.BaseConfiguration.iOSPushToken;
            LastRawDeviceTokenTime = Config.BaseConfiguration.LastRawDeviceTokenTime;
            RawDeviceToken = Config.BaseConfiguration.RawDeviceToken;

            // The picker position is the language number plus one, the same offset
            // SelectedLangIndex uses.
            OnSetLanguageSelection(Config.BaseConfiguration._langNum + 1);

            // A PROD default build selects the last environment and hides the non-production and
            // push-token sections. Other builds show them, and the push token appears only if push
            // notifications are enabled.
            if (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.PROD))
            {
                SelectedLoginIndex = Config.BaseConfiguration.EnvironmentCodeList.Length - 1;
                IsNonProdBuildSetUpShow = false;
                IsPushTokenShow = false;
            }
            else
            {
                IsNonProdBuildSetUpShow = true;
                IsPushTokenShow = conf.EnablePushNotification;
                // A stored "environment.type" wins when present and non-empty. Otherwise the
                // default environment maps to 0 to 3, falling back to 2 (UAT). Example: default
                // TEST with nothing stored gives 1.
                if (Application.Current.Properties.ContainsKey("environment.type"))
                {
                    if (!String.IsNullOrEmpty(Application.Current.Properties["environment.type"].ToString()))
                    {
                        // Save stores the index as a string, for example "2", which converts back
                        // to 2.
                        SelectedLoginIndex = Convert.ToInt32(Application.Current.Properties["environment.type"]);
                    }
                    else
                    {
                        SelectedLoginIndex = (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.DEV)) ? 0 :
                        (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.TEST)) ? 1 :
                        (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.UAT)) ? 2 :
                        (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.PROD)) ? 3 : 2;
                    }
                }
                else
                {
                    SelectedLoginIndex = (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.DEV)) ? 0 :
                    (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.TEST)) ? 1 :
                    (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.UAT)) ? 2 :
                    (Config.BaseConfiguration._default_Environment.Equals(Enums.ServiceEnvironment.PROD)) ? 3 : 2;
                }
            }
            // Maps the index back to an environment: 0 DEV, 1 TEST, 2 UAT, and any other value
            // PROD. In the PROD branch, an EnvironmentCodeList of length 4 gives index 3, which
            // maps to PROD.
            Config.BaseConfiguration.CurrentServiceEnvironment = (SelectedLoginIndex == 0 ? Enums.ServiceEnvironment.DEV :
                           (SelectedLoginIndex == 1 ? Enums.ServiceEnvironment.TEST : (SelectedLoginIndex == 2 ? Enums.ServiceEnvironment.UAT : Enums.ServiceEnvironment.PROD)));
            // The index is written to secure storage on every refresh, even if Save is never
            // pressed.
            securestorage.SetValue("environment.type", SelectedLoginIndex.ToString());

            int index = Convert.ToInt32(SelectedLoginIndex);
            OnSetEnvironmentSelection(index);

            // Not awaited, because refresh is synchronous. The save finishes in the background
            // while refresh continues.
            Application.Current.SavePropertiesAsync();

            BundleID = Config.BaseConfiguration.BundleID;
            LogText = Config.BaseConfiguration.LogText;
        }

        /// <summary>
        /// Runs on the "SettingsPageCleanup" message; it does nothing.
        /// </summary>
        void cleanup()
        {

        }

        /// <summary>
        /// The settings page adds no request parameters for any request type.
        /// </summary>
        public override RequestParams AppendPayLoad(Enums.WebServiceRequestType requestType)
        {
            RequestParams rp = new RequestParams();
            return rp;
        }

        /// <summary>
        /// Standard Base64 text. Example: bytes 0x4D 0x61 0x6E give "TWFu". A null array throws
        /// ArgumentNullException.
        /// </summary>
        public static string Base64Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public void GetListOfEnvironment()
        {
            IsBusy = true;

            IsBusy = false;
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. SaveCommand and
        /// ShowError both call it fire-and-forget.
        /// </summary>
        public override async void Save()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextSettings[0], "OnSaveButtonPress");

            IConfiguration conf = DependencyService.Get<IConfiguration>();
            IHelper hp = DependencyService.Get<IHelper>();
            ISecureStorage securestorage = DependencyService.Get<ISecureStorage>();

            // Reassigning through the setter re-raises the four environment flags with the current
            // value.
            SelectedLoginIndex = _selectedLoginIndex;
            int index = Convert.ToInt32(SelectedLoginIndex);
            // Falls back to index 0 when out of range. Example: with four environments, -1 or 7
            // becomes 0.
            if (index < 0 || index > Config.BaseConfiguration.EnvironmentCodeList.Length - 1)
            {
                index = 0;
            }

            // The keys are removed before Add, because Add throws ArgumentException on a key that
            // already exists. Column 0 of the URL table is the base URL and column 1 the web
            // service key. Both are written before the checks below, so they stay stored even if
            // validation fails.
            Application.Current.Properties["ApplicationBaseURL"] = "";
            Application.Current.Properties["WebServiceKey"] = "";
            Application.Current.Properties.Remove("ApplicationBaseURL");
            Application.Current.Properties.Remove("WebServiceKey");
            Application.Current.Properties.Add("ApplicationBaseURL", conf.GetListEnvironmentURLs()[index, 0]);
            Application.Current.Properties.Add("WebServiceKey", conf.GetListEnvironmentURLs()[index, 1]);
            securestorage.SetValue("ApplicationBaseURL", conf.GetListEnvironmentURLs()[index, 0]);
            securestorage.SetValue("WebServiceKey", conf.GetListEnvironmentURLs()[index, 1]);

            // An empty URL or effective date code shows an error and returns before language and
            // environment are persisted. These messages index by Config.BaseConfiguration.LangNum,
            // not by LNum.
            if (string.IsNullOrEmpty(conf.GetListEnvironmentURLs()[index, 0]))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextURL[Config.BaseConfiguration.LangNum]);
                return;
            }
            if (string.IsNullOrEmpty(EffDateCode))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextEffectiveDateCode[Config.BaseConfiguration.LangNum]);
                return;
            }
            Config.BaseConfiguration.EffDateCode = EffDateCode;
            Config.BaseConfiguration.LangNum = Convert.ToInt16(_langNum);
            // Round-trips through the picker setter. Example: "-1" gives position 0, which sets
            // LangNum back to "-1", so the language is unchanged but every label is notified.
            SelectedLangIndex = Convert.ToInt16(_langNum) + 1;

            // The language goes in as stored in configuration; the environment index is stored as
            // a string, which is what refresh parses.
            Application.Current.Properties["login.langnum"] = Config.BaseConfiguration._langNum;
            Application.Current.Properties["environment.type"] = SelectedLoginIndex.ToString();
            // Awaited, so the properties are saved before the page is popped.
            await Application.Current.SavePropertiesAsync();

            if (Device.RuntimePlatform == Device.iOS)
            {
                Config.BaseConfiguration.AndroidPushToken = AndroidPushToken;
            }
            else
            {
                Config.BaseConfiguration.iOSPushToken = iOSPushToken;
            }

            // Returns to the previous page once everything above has been saved.
            await _navigation.PopAsync();
        }

        /// <summary>
        /// A new Command is built on each read. Execution starts Save and does not wait for it.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(() =>
                {
                    Save();
                });
            }
        }

        /// <summary>
        /// Clears the log both in shared configuration and in the bound property, so the page and
        /// later reads agree.
        /// </summary>
        public ICommand ClearLogCommand
        {
            get
            {
                return new Command(() =>
                {
                    Config.BaseConfiguration.LogText = "";
                    LogText = "";
                });
            }
        }

        /// <summary>
        /// Does nothing when there is no pending error. Otherwise it offers Try Again or Cancel in
        /// the configured language. _error is cleared before retrying, so a new failure from Save
        /// can set it again. Try Again returns true and runs Save once more.
        /// </summary>
        async void ShowError()
        {
            if (_error == null)
            {
                return;
            }
            var result = await _dialogProvider.DisplayAlert(_error.Message, "", Config.BaseConfiguration.TextTryAgain[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCancel[Config.BaseConfiguration.LangNum]);

            _error = null;

            if (result)
            {
                Save();
            }
        }


    }
}
