/*
 * Drives the login screen. It exposes localized labels and image URLs for binding, checks and
 * submits email and password logins, and completes social logins whose provider user arrives
 * through MessagingCenter messages. The constructor subscribes handlers that route each provider's
 * user into OnFacebookButtonPress, which calls the same Login service as the password path and
 * then goes to the home or sign-up flow. refresh() restores the saved language, resolves the
 * service environment and stores its URL and key, restores the remembered user name and password,
 * and marks the app as logged out. State is shared through Application.Current.Properties, the
 * static Config.BaseConfiguration, CurrentUserSingleton and Xamarin.Essentials SecureStorage,
 * which holds the remembered password.
 */
using System;
using System.Threading.Tasks;
using WCCMobileServiceAgent.Exceptions;
using ExtendedViews;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;
using WCCExtensions.Interfaces;
using WCCExtensions.Helper;
using DraviRia.Extensions;
using System.Text.RegularExpressions;
using Enums;

namespace DraviRia.ViewModels
{

    /// <summary>
    /// Bindable login view model. Most text and URL properties index per-language arrays in
    /// Config.BaseConfiguration by LangNum, so bound views only see a language change when
    /// SetLanguageItems raises their change notifications.
    /// </summary>
    public class BaseLoginPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Backing field for IsFacebookSignup; protected so derived view models can set it without
        /// raising a notification.
        /// </summary>
        protected Boolean _isFacebookSignup;
        /// <summary>
        /// Set true when a social login request starts, and cleared again on every failure,
        /// null-response and navigation path.
        /// </summary>
        protected Boolean _isSocialLoginBusy=false;
        /// <summary>
        /// In-memory copy of the password kept in SecureStorage under "login.Password"; null means
        /// none is stored or reading it failed. The UserName setter compares Password against it to
        /// decide whether to fill or clear the field.
        /// </summary>
        private string _rememberedPassword;
        /// <summary>
        /// Resolved once when the instance is built. Only LoginTitle, EnableSocialLogins and
        /// EnableLanguageToggle read this field; the other methods resolve their own local
        /// IConfiguration.
        /// </summary>
        private Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();

        #region text properties
        /// <summary>
        /// Each getter indexes a string array by the current LangNum, so LangNum must be a valid
        /// index into every array; with LangNum 1 each label returns the array's second entry.
        /// </summary>
        public string TextOrSignInWith { get { return Config.BaseConfiguration.TextOrSignInWith[Config.BaseConfiguration.LangNum]; } }
        public string TextUPCScan { get { return Config.BaseConfiguration.TextUPCScan[Config.BaseConfiguration.LangNum]; } }
        public string TextResourceLinks { get { return Config.BaseConfiguration.TextResourceLinks[Config.BaseConfiguration.LangNum]; } }
        public string TextEmail { get { return Config.BaseConfiguration.TextEmail[Config.BaseConfiguration.LangNum]; } }
        /// <summary>
        /// Built from two entries joined by a single space, so the two word orders follow whatever
        /// each language's entries hold.
        /// </summary>
        public string TextEnteremail { get { return Config.BaseConfiguration.TextEnter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textemail[Config.BaseConfiguration.LangNum]; } }
        public string TextPassword { get { return Config.BaseConfiguration.TextPassword[Config.BaseConfiguration.LangNum]; } }
        public string TextEnterpassword { get { return Config.BaseConfiguration.TextEnter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textpassword[Config.BaseConfiguration.LangNum]; } }
        public string RegisterButtonTitle { get { return Config.BaseConfiguration.TextRegister[Config.BaseConfiguration.LangNum]; } }
        public string ForgotPasswordButtonTitle { get { return Config.BaseConfiguration.TextForgotPassword[Config.BaseConfiguration.LangNum]; } }
        public string FaceBookButtonTitle { get { return Config.BaseConfiguration.TextSignInWithFacebook[Config.BaseConfiguration.LangNum]; } }
        /// <summary>
        /// Unlike its neighbours, this title comes from the configuration service rather than the
        /// static text tables, and SetLanguageItems also copies it into Title.
        /// </summary>
        public string LoginTitle { get { return config.GetTextStateRALRIVEL()[Config.BaseConfiguration.LangNum]; } }
        public string LoginButtonTitle { get { return Config.BaseConfiguration.TextLogin[Config.BaseConfiguration.LangNum]; } }
        public string StoresTitle { get { return Config.BaseConfiguration.TextStores[Config.BaseConfiguration.LangNum]; } }
        public string ClinicsTitle { get { return Config.BaseConfiguration.TextClinics[Config.BaseConfiguration.LangNum]; } }
        #endregion

        #region url properties
        /// <summary>
        /// Only the logo URL is chosen per language; the remaining image URLs are single values
        /// shared by every language.
        /// </summary>
        public string LoginLogoImageURL { get { return Config.BaseConfiguration.LoginLogoImageURL[Config.BaseConfiguration.LangNum]; } }
        public string FaceBookButtonImageURL { get { return Config.BaseConfiguration.FacebookButtonImageURL; } }
        public string GoogleButtonImageURL { get { return Config.BaseConfiguration.GoogleButtonImageURL; } }
        public string TwitterButtonImageURL { get { return Config.BaseConfiguration.TwitterButtonImageURL; } }
        public string AppleButtonImageURL { get { return Config.BaseConfiguration.AppleButtonImageURL; } }
        public string LinksImageURL { get { return Config.BaseConfiguration.LinksImageURL; } }
        /// <summary>
        /// The clinic, store and scan tiles reuse the home page menu images 4, 5 and 3.
        /// </summary>
        public string ClinicImageURL { get { return Config.BaseConfiguration.HomePageMenu4ImageURL; } }
        public string StoreImageURL { get { return Config.BaseConfiguration.HomePageMenu5ImageURL; } }
        public string UPCScanImageURL { get { return Config.BaseConfiguration.HomePageMenu3ImageURL; } }
        #endregion

        #region variable properties

        protected String _userName;
        public String UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                try
                {
                    // Null and empty values pass through untouched; anything else is trimmed
                    // before it is stored and compared.
                    value = string.IsNullOrEmpty(value) ? value : value.Trim();
                    _userName = value;
                    if (!string.IsNullOrEmpty(value) && Xamarin.Forms.Application.Current.Properties.ContainsKey("login.UserName"))
                    {
                        // The saved property is cast to String, so it must have been stored as a
                        // string for this comparison.
                        if (value.Equals((String)Xamarin.Forms.Application.Current.Properties["login.UserName"]))
                        {
                            // Nothing is filled when no password is remembered, so a typed
                            // password stays in place.
                            if (_rememberedPassword != null)
                            {
                                Password = _rememberedPassword;
                            }
                        }
                        else
                        {
                            if (_rememberedPassword != null)
                            {
                                // If Password is null here, Equals throws and the catch below
                                // absorbs it, which leaves Password unchanged while the name is
                                // still stored and announced.
                                if (Password.Equals(_rememberedPassword))
                                {
                                    Password = "";
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_rememberedPassword != null)
                        {
                            // This branch guards against a null Password before comparing, so it
                            // runs without throwing for null or empty fields.
                            if (!string.IsNullOrEmpty(Password) && Password.Equals(_rememberedPassword))
                            {
                                Password = "";
                            }
                        }
                    }
                }
                catch (Exception e) { }
                // Raised outside the try, so bindings hear of the new name even when the password
                // step threw.
                OnPropertyChanged("UserName");
            }
        }
        protected String _password;
        /// <summary>
        /// Plain backing-field property. Setting it never touches _rememberedPassword or the stored
        /// copies; those are updated only by the login and error paths.
        /// </summary>
        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Read from the configuration service on each get; no change notification is raised, so
        /// bindings see only the value present when they first read it.
        /// </summary>
        public bool EnableSocialLogins
        {
            get
            {
                return config.EnableSocialLogins;
            }
        }

        /// <summary>
        /// Public field behind IsEnableLoginUPCScan. Writing the field directly skips the change
        /// notification, while the property raises it.
        /// </summary>
        public bool _enableLoginUPCScan = false;
        public bool IsEnableLoginUPCScan
        {
            get
            {
                return _enableLoginUPCScan;
            }
            set
            {
                _enableLoginUPCScan = value;
                OnPropertyChanged("IsEnableLoginUPCScan");
            }
        }

        public bool EnableLanguageToggle
        {
            get
            {
                return config.EnableLanguageToggle;
            }
        }
        Boolean _languageSwitch;
        /// <summary>
        /// Also announces LanguageSwitchIcon, because that property is derived from this flag and
        /// would otherwise show the old image.
        /// </summary>
        public Boolean LanguageSwitch
        {
            get
            {
                return _languageSwitch;
            }
            set
            {
                _languageSwitch = value;
                OnPropertyChanged("LanguageSwitch");
                OnPropertyChanged("LanguageSwitchIcon");
            }
        }

        /// <summary>
        /// Chooses between two bundled image names from the current switch state.
        /// </summary>
        public string LanguageSwitchIcon { get { return LanguageSwitch ? "switch_on.png" : "switch_off.png"; } }
        /// <summary>
        /// The off and on labels swap with DevLangNum: when DevLangNum is 0, off reads "en" and on
        /// reads "es"; for any other value they are reversed.
        /// </summary>
        public string LanguageSwitchTextOff { get { return Config.BaseConfiguration.DevLangNum.Equals(0) ? "en" : "es"; } }
        public string LanguageSwitchTextOn { get { return Config.BaseConfiguration.DevLangNum.Equals(0) ? "es" : "en"; } }

        /// <summary>
        /// Flag with change notification. Nothing shown in this class sets it.
        /// </summary>
        public Boolean IsFacebookSignup
        {
            get
            {
                return _isFacebookSignup;
            }
            set
            {
                _isFacebookSignup = value;
                OnPropertyChanged("IsFacebookSignup");
            }
        }

        /// <summary>
        /// Bound busy indicator for social sign-in, kept apart from IsBusy because the social path
        /// clears it at different points.
        /// </summary>
        public Boolean IsSocialLoginBusy
        {
            get
            {
                return _isSocialLoginBusy;
            }
            set
            {
                _isSocialLoginBusy = value;
                OnPropertyChanged("IsSocialLoginBusy");
            }
        }

        /// <summary>
        /// Holds the user from the last login response, or the provider's user on the unregistered
        /// social path. The navigation helpers read identity fields from it.
        /// </summary>
        protected Core.MobileUser _responseUser;
        public Core.MobileUser CurrentUser
        {
            get { return _responseUser; }
            set
            {
                _responseUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }

        /// <summary>
        /// Status line shown while a social login is checked; it is emptied on every exit from that
        /// flow.
        /// </summary>
        protected string _socialSignin;
        public string SocialSignIn
        {
            get { return _socialSignin; }
            set
            {
                _socialSignin = value;
                OnPropertyChanged("SocialSignIn");
            }
        }

        /// <summary>
        /// Raised by the "SocialProcess" message and cleared by the social login outcomes and by
        /// RegisterCommand and TwitterCommand.
        /// </summary>
        protected bool _isSocialSignInProcess = false;
        public bool IsSocialSignInProcess
        {
            get { return _isSocialSignInProcess; }
            set
            {
                _isSocialSignInProcess = value;
                OnPropertyChanged("IsSocialSignInProcess");
            }
        }

        /// <summary>
        /// Taken from the theme manager of the base view model on each read.
        /// </summary>
        public Color GradientColor { get { return _themeManager.BodyMenuItemsBackgroundColor; } }
        #endregion
        /// <summary>
        /// Plain platform check, exposed so XAML can bind to it; refresh re-raises its
        /// notification.
        /// </summary>
        public bool IsiOS => Device.RuntimePlatform == "iOS";
        /// <summary>
        /// Passes every service to the base class, starts the benefit URL fetch, then registers
        /// MessagingCenter handlers. In each Subscribe call the first argument is the subscriber
        /// key (a string literal, not this instance) and the second is the message name. A
        /// publisher must use a string sender, the same message name and the same argument type, or
        /// the handler is not invoked.
        /// </summary>
        public BaseLoginPageViewModel(
            Services.INavigator navigator,
            WCCMobileServiceAgent.Services.IService service,
            Interfaces.IDialogProvider dialogProvider,
            Factories.IViewFactory viewFactory,
            Interfaces.IThemeManager themeManager,
            WCCExtensions.Interfaces.IAnalyticsReport analyticsreport,
            Interfaces.IAppContext appContext
            )
            : base(
                  navigator: navigator,
                  service: service,
                  dialogProvider: dialogProvider,
                  viewFactory: viewFactory,
                  themeManager: themeManager,
                  analyticsreport: analyticsreport,
                  appContext: appContext
                  )
        {
            // GetBenefitURL is async void, so the constructor continues while the request is in
            // flight and the result lands in Config.BaseConfiguration later.
            GetBenefitURL();
            IsSocialLoginBusy = false;
            // Resets the shared static counter to zero each time a login view model is built.
            CurrentUserSingleton.VideoFixCount = 0;
            // Makes HOME the default menu for the app context from here on.
            appContext.DefaultMenuType = MenuType.HOME;
            var config = Xamarin.Forms.DependencyService.Get<Interfaces.IConfiguration>();
            // This local IConfiguration shadows the field of the same name for the rest of the
            // constructor.
            IsEnableLoginUPCScan = config.EnableLoginUPCScan;
            var helper = Xamarin.Forms.DependencyService.Get<Interfaces.IHelper>();
            if (helper != null)
            {
                var d = helper.DeviceNotchIsAvailable;
            }
            // A "LoginPage" message with a string sender reruns refresh(), which reloads language,
            // environment and remembered credentials.
            MessagingCenter.Subscribe<string, string>("Refresh", "LoginPage", (sender, arg) =>
            {
                refresh();
            });

            // A "LoginPageCleanup" message hides the scan option until the next refresh reads the
            // setting again.
            MessagingCenter.Subscribe<string, string>("Cleanup", "LoginPageCleanup", (sender, arg) =>
            {
                cleanup();
            });

            // Each provider handler stamps the matching login type onto the received user before
            // calling OnFacebookButtonPress. That type later supplies the LoginType request value
            // and the "Verifying via" text.
            MessagingCenter.Subscribe<string, Core.MobileUser>("FBLogin", "FBUser", (sender, arg) =>
            {
                Core.MobileUser responseUser = arg;
                responseUser.UserLoginType = UserLoginType.FACEBOOK;
                OnFacebookButtonPress(responseUser);
            });

            // Handles a provider that returned no usable email. TWITTER and GOOGLE get their own
            // account hint; every other type, APPLE included, gets the Facebook account hint. The
            // alert is not awaited, and the three social flags are reset afterwards so the screen
            // leaves its busy state.
            MessagingCenter.Subscribe<string, Core.MobileUser>("SocialProcessFail", "SocialProcessFail", (sender, arg) =>
            {
                Core.MobileUser responseUser = arg;

                if (responseUser.UserLoginType == UserLoginType.TWITTER)
                {
                    _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextError[Config.BaseConfiguration.LangNum],
                         Config.BaseConfiguration.TextEmailisnotavailable[Config.BaseConfiguration.LangNum] + ". " + Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextcheckyourTwitteraccount[Config.BaseConfiguration.LangNum],
                          Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                }
                else if (responseUser.UserLoginType == UserLoginType.GOOGLE)
                {
                    _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextError[Config.BaseConfiguration.LangNum],
                         Config.BaseConfiguration.TextEmailisnotavailable[Config.BaseConfiguration.LangNum] + ". " + Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextcheckyourGoogleaccount[Config.BaseConfiguration.LangNum],
                          Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                }
                else
                {
                    _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextError[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextEmailisnotavailable[Config.BaseConfiguration.LangNum] + ". " + Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextcheckyourFacebookaccount[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                }

                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            });

            // Lets the platform layer turn the social progress view on or off directly with a bool
            // argument.
            MessagingCenter.Subscribe<string, bool>("SocialProcess", "SocialProcess", (sender, arg) =>
            {
                bool viewLoadingStatus = arg;
                IsSocialSignInProcess = viewLoadingStatus;
            });

            // The Google, Twitter and Apple handlers all run the same shared social path as
            // Facebook; only the login type differs.
            MessagingCenter.Subscribe<string, Core.MobileUser>("GoogleLogin", "GoogleUser", (sender, arg) =>
            {
                Core.MobileUser responseUser = arg;
                responseUser.UserLoginType = UserLoginType.GOOGLE;
                OnFacebookButtonPress(responseUser);
            });

            MessagingCenter.Subscribe<string, Core.MobileUser>("TwitterLogin", "TwitterUser", (sender, arg) =>
            {
                Core.MobileUser responseUser = arg;
                responseUser.UserLoginType = UserLoginType.TWITTER;
                OnFacebookButtonPress(responseUser);
            });

            MessagingCenter.Subscribe<string, Core.MobileUser>("AppleLogin", "AppleUser", (sender, arg) =>
            {
                Core.MobileUser responseUser = arg;
                responseUser.UserLoginType = UserLoginType.APPLE;
                OnFacebookButtonPress(responseUser);
            });

            // Any of the four provider logout messages drops the shared current user; none of them
            // touches this view model's fields.
            MessagingCenter.Subscribe<String, String>("FBLogout", "FBLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;
            });

            MessagingCenter.Subscribe<String, String>("GoogleLogout", "GoogleLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;
            });

            MessagingCenter.Subscribe<String, String>("TwitterLogout", "TwitterLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;
            });

            MessagingCenter.Subscribe<String, String>("AppleLogout", "AppleLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;
            });
        }

        /// <summary>
        /// Empty; calling it has no effect.
        /// </summary>
        protected void show()
        {

        }
        /// <summary>
        /// Runs only the field initializers and the base parameterless constructor. No services are
        /// passed in and no message handlers are registered, so messages never reach an instance
        /// built this way.
        /// </summary>
        public BaseLoginPageViewModel()
        {
        }
        /// <summary>
        /// Runs on the "LoginPageCleanup" message.
        /// </summary>
        private void cleanup()
        {
            IsEnableLoginUPCScan = false;
        }
        /// <summary>
        /// Static, so every login view model shares the same subscribers. The empty default handler
        /// means SetLanguageItems can raise the event even when nothing else is attached.
        /// </summary>
        public static event RefreshShowHideIcon OnRefreshShowHideIcon = () =>
        {
        };
        /// <summary>
        /// Starts two fetches without awaiting them (the Apple sign-in URL and the analytics flags)
        /// and clears Password before base.refresh. It then restores the language and relabels,
        /// picks the service environment and writes its URL and key, restores the user name, and
        /// loads the remembered password. Finally it marks the app as not logged in.
        /// </summary>
        public override void refresh()
        {
            // Not awaited, so refresh goes on while the app-version parameters download.
            AppleSignInURLRefreshAsync();

            GetAnalyticsStatuses();

            // Always uses the first language entry, so this title does not follow LangNum.
            FaTitle = Config.BaseConfiguration.TextLogin[0];
            // Cleared first, so a password left from an earlier visit cannot survive unless the
            // remembered-password load refills it.
            Password = "";


            base.refresh();


            // The saved value is unboxed with an (int) cast, so it must have been stored as an
            // int; LanguageToggleCommand stores it that way.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.langnum"))
                Config.BaseConfiguration.LangNum = (int)Xamarin.Forms.Application.Current.Properties["login.langnum"];
            // The switch is on only when LangNum is exactly 1.
            LanguageSwitch = Config.BaseConfiguration.LangNum.Equals(1);
            SetLanguageItems();

            var config = Xamarin.Forms.DependencyService.Get<Interfaces.IConfiguration>();

            var securestorage = Xamarin.Forms.DependencyService.Get<Interfaces.ISecureStorage>();
            var helper = Xamarin.Forms.DependencyService.Get<Interfaces.IHelper>();

            // The setter already raises the notification; the next line raises it once more.
            IsEnableLoginUPCScan = config.EnableLoginUPCScan;
            OnPropertyChanged("IsEnableLoginUPCScan");
            OnPropertyChanged("IsiOS");
            // Clears the shared location text and the selected broadcast messages on each visit to
            // the login page.
            CurrentUserSingleton.GeoAddress = "";
            CurrentUserSingleton.GeoAddress2 = "";
            CurrentUserSingleton.isRefreshMessages = false;
            if (CurrentUserSingleton.selectedBroadcastMessages != null)
            {
                CurrentUserSingleton.selectedBroadcastMessages.Clear();
            }
            if (config != null)
            {
                // Chooses the row index into the environment URL table. If the default is PROD,
                // the index is the last position of EnvironmentCodeList, whatever was saved.
                // Otherwise a non-empty saved "environment.type" property is parsed as an int;
                // when it is missing or empty, the default maps DEV 0, TEST 1, UAT 2, PROD 3, and
                // anything else 2. For example, default TEST with nothing saved gives 1, and
                // default DEV with a saved "2" gives 2.
                var dev = Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD) ? Config.BaseConfiguration.EnvironmentCodeList.Length - 1 : Xamarin.Forms.Application.Current.Properties.ContainsKey("environment.type") ? (!string.IsNullOrEmpty(Xamarin.Forms.Application.Current.Properties["environment.type"].ToString()) ? Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["environment.type"]) : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.DEV) ? 0 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.TEST) ? 1 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.UAT) ? 2 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD) ? 3 : 2) : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.DEV) ? 0 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.TEST) ? 1 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.UAT) ? 2 : Config.BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD) ? 3 : 2;
                // Turns the index back into an environment: 2 UAT, 1 TEST, 0 DEV, and any other
                // value, including 3 or a higher last index, PROD.
                Config.BaseConfiguration.CurrentServiceEnvironment = dev == 2 ? ServiceEnvironment.UAT : dev == 1 ? ServiceEnvironment.TEST : dev == 0 ? ServiceEnvironment.DEV : ServiceEnvironment.PROD;
                var isDeviceHasTopNotch = helper.DeviceNotchIsAvailable;
                // On either platform the height is Size40D when the device reports a top notch,
                // otherwise DeviceStatusNavHeightD, truncated to int.
                DeviceStatusNavHeight = Device.RuntimePlatform == "iOS" ? (isDeviceHasTopNotch ? (int)Size40D : (int)Config.BaseThemeManager.DeviceStatusNavHeightD) : (isDeviceHasTopNotch ? (int)Size40D : (int)Config.BaseThemeManager.DeviceStatusNavHeightD);

                // Row dev of the URL table supplies the base URL in column 0 and the service key
                // in column 1, so dev must be a valid row of that table.
                securestorage.SetValue("ApplicationBaseURL", config.GetListEnvironmentURLs()[dev, 0]);
                securestorage.SetValue("WebServiceKey", config.GetListEnvironmentURLs()[dev, 1]);
                // The chosen index is written to secure storage as a string, while the choice
                // above reads the Application properties dictionary.
                securestorage.SetValue("environment.type", dev.ToString());
                // Not awaited; the properties write finishes in the background.
                Xamarin.Forms.Application.Current.SavePropertiesAsync();
                config.ApplicationBaseURL = config.GetListEnvironmentURLs()[dev, 0];
                // Resets the shared alert and logging-out flags so the next session starts without
                // them.
                _iAppContext.IsAlertShown = false;
                _iAppContext.IsAppLoggingOut = false;
            }

            // The user name goes back through the UserName setter, which may fill or clear
            // Password using the _rememberedPassword value cached by an earlier load. The load
            // below then refreshes that cache.
            if (Config.BaseConfiguration.RememberLoginUserName)
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.UserName"))
                {
                    UserName = (String)Xamarin.Forms.Application.Current.Properties["login.UserName"];
                }
                else
                {
                    // When no user name is saved, the scan animation flag is turned back on
                    // through a freshly resolved IConfiguration.
                    var config1 = DependencyService.Get<Interfaces.IConfiguration>();
                    config1.DisableUPCScanAnimation = false;
                }
            }
            // Not awaited. The flag tells the load whether to put the remembered password into the
            // field once it is read.
            LoadRememberedPasswordAsync(Config.BaseConfiguration.RememberLoginPassword);

            // Marks the stored session as logged out each time the login page refreshes, and saves
            // the change without awaiting it.
            Xamarin.Forms.Application.Current.Properties["isLoggedIn"] = "0";
            Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Moves any password still kept in the plain properties dictionary into SecureStorage,
        /// deletes the plain copy, and then reads SecureStorage into _rememberedPassword. When
        /// fillPassword is true and a password was found, it is placed in Password.
        /// </summary>
        private async Task LoadRememberedPasswordAsync(bool fillPassword)
        {
            try
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.Password"))
                {
                    var stored = Xamarin.Forms.Application.Current.Properties["login.Password"] as string;
                    if (!string.IsNullOrEmpty(stored))
                    {
                        // Only a non-empty older copy is carried over; an empty one is simply
                        // dropped.
                        await Xamarin.Essentials.SecureStorage.SetAsync("login.Password", stored);
                    }
                    // Removing and saving here means the move happens only once; later calls go
                    // straight to the SecureStorage read.
                    Xamarin.Forms.Application.Current.Properties.Remove("login.Password");
                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                }
                // Comes back null when nothing is stored under the key, which the checks that
                // follow treat as no remembered password.
                _rememberedPassword = await Xamarin.Essentials.SecureStorage.GetAsync("login.Password");
            }
            catch (Exception)
            {
                // Any failure in the move or the read counts as having no remembered password, so
                // the field is not filled.
                _rememberedPassword = null;
            }
            if (fillPassword && _rememberedPassword != null)
            {
                Password = _rememberedPassword;
            }
        }

        /// <summary>
        /// Writes the password to SecureStorage and updates the cache only after the write
        /// succeeds. If the write throws, the exception is absorbed and the cache keeps its
        /// previous value.
        /// </summary>
        private async Task StoreRememberedPasswordAsync(string password)
        {
            try
            {
                await Xamarin.Essentials.SecureStorage.SetAsync("login.Password", password);
                _rememberedPassword = password;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the cache before removing the stored copy, so the in-memory value is gone even if
        /// Remove throws.
        /// </summary>
        private void ForgetRememberedPassword()
        {
            _rememberedPassword = null;
            try
            {
                Xamarin.Essentials.SecureStorage.Remove("login.Password");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the localized login title into Title, then raises a change for every text
        /// property and the logo URL so bound views re-read them under the new LangNum. It finally
        /// raises the static OnRefreshShowHideIcon event.
        /// </summary>
        private void SetLanguageItems()
        {
            var config = DependencyService.Get<Interfaces.IConfiguration>();
            Title = config.GetTextStateRALRIVEL()[Config.BaseConfiguration.LangNum];
            OnPropertyChanged("TextOrSignInWith");
            OnPropertyChanged("TextUPCScan");
            OnPropertyChanged("TextResourceLinks");
            OnPropertyChanged("TextEmail");
            OnPropertyChanged("TextEnteremail");
            OnPropertyChanged("TextPassword");
            OnPropertyChanged("TextEnterpassword");
            OnPropertyChanged("RegisterButtonTitle");
            OnPropertyChanged("ForgotPasswordButtonTitle");
            OnPropertyChanged("FaceBookButtonTitle");
            OnPropertyChanged("LoginTitle");
            OnPropertyChanged("LoginButtonTitle");
            OnPropertyChanged("StoresTitle");
            OnPropertyChanged("ClinicsTitle");
            OnPropertyChanged("LoginLogoImageURL");
            OnRefreshShowHideIcon();
        }

        /// <summary>
        /// On Android the app helper closes the app. Returning true on every platform marks the
        /// back press as handled, so the page is never popped from here.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
                DependencyService.Get<WCCExtensions.Interfaces.IAppHelper>().CloseApp();
            return true;
        }
        /// <summary>
        /// Requests the app-version parameter rows and stores the "MobileAppAppleSignInURL" value
        /// under the "config.AppleAuthURL" property, saving right away; all other rows are skipped.
        /// The response is cast to an array of MobileSParams.
        /// </summary>
        public async Task AppleSignInURLRefreshAsync()
        {
            var configurations = await this.ProcessWebServiceRequest(Enums.WebServiceRequestType.GETAPPVERSION);
            if (configurations != null)
            {
                foreach (var row in (Core.MobileSParams[])configurations)
                {
                    var config = Xamarin.Forms.DependencyService.Get<Interfaces.IConfiguration>();
                    if (row.SParamName == "MobileAppAppleSignInURL")
                    {
                        Xamarin.Forms.Application.Current.Properties["config.AppleAuthURL"] = row.SParamValue;
                        await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Password login. It clears the shared user, then checks in order for an empty name, a
        /// non-email name, an empty password and the password rules, stopping at the first failure
        /// with a message. It then sends the login request and, on success, fills CurrentUser and
        /// the singleton, counts the login, saves or drops the remembered name and password, and
        /// sets IsLoggedIn. It is async void, so callers cannot await it.
        /// </summary>
        protected async void OnLoginButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextLogin[0], nameof(OnLoginButtonPress));
            // Cleared before any checks, so even a rejected attempt leaves no current user.
            CurrentUserSingleton.Instance.CurrentUser = null;

            if (string.IsNullOrEmpty(UserName))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textemail[Config.BaseConfiguration.LangNum]);
                return;
            }
            if (!UserName.IsEmail())
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textvalidemail[Config.BaseConfiguration.LangNum]);
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textpassword[Config.BaseConfiguration.LangNum]);
                return;
            }
            // The password needs at least one digit, one uppercase A-Z letter and a run of 8 to 20
            // characters. That last pattern is unanchored, so it matches any password of 8 or more
            // characters. For example, "Abcdefg1" passes, "abcdefg1" fails for lack of a capital,
            // and "Abc1" fails on length.
            var containNumber = new Regex("[0-9]+");
            var containCapitalized = new Regex("[A-Z]+");
            var containEightPlaces = new Regex(@".{8,20}");
            if (!(containNumber.IsMatch(Password) && containCapitalized.IsMatch(Password) && containEightPlaces.IsMatch(Password)))
            {
                ShowValidationError(Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                return;
            }

            IsBusy = true;

            WCCMobileServiceAgent.Models.RequestParams requestParams = new WCCMobileServiceAgent.Models.RequestParams();
            // The bytes returned by MD5.GetMd5Bytes for the entered password are Base64-encoded
            // and sent in place of the password text.
            var passwordEncoded = Base64Encode(MD5.GetMd5Bytes(Password));

            var config = DependencyService.Get<Interfaces.IConfiguration>();
            var helper = DependencyService.Get<Interfaces.IHelper>();

            // The lowercased email is sent as both the login ID and the login email.
            requestParams.Add("LoginID", UserName.ToLower());
            requestParams.Add("LoginEmail", UserName.ToLower());
            requestParams.Add("LoginPassword", passwordEncoded);
            requestParams.Add("LoginType", Enums.UserLoginType.WCCMOBILE.Value.ToString());
            // Sends version and build joined by a dot; for example, version "2.1" and build 45
            // give "2.1.45".
            requestParams.Add("Version", string.Format("{0}.{1}", config.CurrentAppVersion.ToString(), config.CurrentAppBuildNumber.ToString()));
            requestParams.Add("DeviceType", Device.RuntimePlatform == "iOS" ? Enums.DeviceType.IOS.Value.ToString() : Enums.DeviceType.ANDROID.Value.ToString());
            // A missing push token or registration id is sent as an empty string rather than left
            // out.
            requestParams.Add("PushToken", Config.BaseConfiguration.PushToken == null ? "" : Config.BaseConfiguration.PushToken);
            requestParams.Add("OldPushToken", Config.BaseConfiguration.OldPushToken == null ? "" : Config.BaseConfiguration.OldPushToken);
            requestParams.Add("RegistrationId", Config.BaseConfiguration.RegistrationId == null ? "" : Config.BaseConfiguration.RegistrationId);
            requestParams.Add("OldRegistrationId", Config.BaseConfiguration.OldRegistrationId == null ? "" : Config.BaseConfiguration.OldRegistrationId);
            requestParams.Add("OSVersion", string.Format("{0}", DeviceInfo.VersionString));
            requestParams.Add("DeviceModel", string.Format("{0}-{1}", DeviceInfo.Manufacturer, DeviceInfo.Model));
            Core.MobileUser responseUser = null;

            try
            {
                // A null response ends the attempt without any message; the finally block still
                // clears IsBusy.
                responseUser = await _webservice.Login(
                    paramsK: requestParams,
                    requestType: "Login",
                    AllowMultipleSameUserSessions: false, isSocialLogin: false);
                if (responseUser == null)
                {
                    return;
                }
                // The response object becomes CurrentUser and receives the typed name, the
                // password and the WCCMOBILE type before it is published to CurrentUserSingleton
                // for other pages.
                CurrentUser = responseUser;
                CurrentUser.isRefresh = true;
                CurrentUser.UserName = UserName;
                CurrentUser.UserID = UserName;
                CurrentUser.Password = Password;
                CurrentUser.UserLoginType = UserLoginType.WCCMOBILE;
                CurrentUserSingleton.Instance.CurrentUser = CurrentUser;
                CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;
                if (responseUser == null)
                {
                    return;
                }
                // The login counter is kept as a string. Null becomes "1", and otherwise the value
                // is parsed and incremented, so "4" becomes "5". A value that does not parse is
                // read as 0 and becomes "1".
                if (config.ApplicationLoginCount == null)
                {
                    config.ApplicationLoginCount = "1";
                }
                else
                {
                    int appLoginCount;
                    int.TryParse(config.ApplicationLoginCount, out appLoginCount);
                    appLoginCount = appLoginCount + 1;
                    config.ApplicationLoginCount = string.Format("{0}", appLoginCount);
                }

                // Whether the name is kept for the next visit depends only on the
                // RememberLoginUserName setting.
                if (Config.BaseConfiguration.RememberLoginUserName)
                {
                    Xamarin.Forms.Application.Current.Properties["login.UserName"] = UserName;
                }
                else
                {
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.UserName"))
                    {
                        Xamarin.Forms.Application.Current.Properties.Remove("login.UserName");
                    }
                }

                // The password is saved to or removed from SecureStorage according to the
                // RememberLoginPassword setting.
                if (Config.BaseConfiguration.RememberLoginPassword)
                {
                    await StoreRememberedPasswordAsync(Password);
                }
                else
                {
                    ForgetRememberedPassword();
                }
                // Any older plain copy is removed in either case, so only SecureStorage can hold
                // the password after a login.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.Password"))
                {
                    Xamarin.Forms.Application.Current.Properties.Remove("login.Password");
                }

                await Xamarin.Forms.Application.Current.SavePropertiesAsync();

                // After a successful login the current tokens become the old ones, so the next
                // request reports them as OldPushToken and OldRegistrationId.
                Config.BaseConfiguration.OldPushToken =
                    Config.BaseConfiguration.PushToken;
                Config.BaseConfiguration.OldRegistrationId =
                    Config.BaseConfiguration.RegistrationId;

                var appContext = Xamarin.Forms.DependencyService.Get<Interfaces.IAppContext>();
                // Sets the flag on the app context resolved through DependencyService, then
                // empties both fields so the next visit to the page starts blank.
                appContext.IsLoggedIn = true;
                _iAppContext.IsAlertShown = false;
                UserName = "";
                Password = "";
            }
            catch (WCCLoginException exln)
            {
                _error = exln;
                ShowError();
            }
            catch (FormatException fex)
            {
                _error = fex;
                ShowError();
            }
            catch (Exception ex)
            {
                _error = ex;
                ShowError();
            }
            finally
            {
                // IsBusy is cleared on every exit, including the early return for a null response.
                IsBusy = false;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Standard Base64 encoding of the given bytes; Convert.ToBase64String throws
        /// ArgumentNullException for null input.
        /// </summary>
        public static string Base64Encode(byte[] plainText)
        {
            return System.Convert.ToBase64String(plainText);
        }
        /// <summary>
        /// Shared social login for every provider. It checks the app version, sets the busy flags
        /// and status text, and sends a Login request with the provider's ID, email and login type
        /// and an encoded empty password. The outcome is recorded in navigationType, and after the
        /// finally block only the authorized and unauthorized outcomes lead to navigation.
        /// </summary>
        protected async void OnFacebookButtonPress(Core.MobileUser fbUser)
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextLogin[0], nameof(OnFacebookButtonPress));
            if (!ApplicationVerionValidator.IsMinimumSupported())
            {
                ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                return;
            }
            IsBusy = true;
            IsSocialLoginBusy = true;
            // Capitalizes the first letter of the login type's Name, so a type named "apple" reads
            // "Verifying  via Apple". An empty Name would throw on the [0] index.
            SocialSignIn = "Verifying  via " + fbUser.UserLoginType.Name[0].ToString().ToUpper() + fbUser.UserLoginType.Name.Substring(1);
            CurrentUserSingleton.Instance.CurrentUser = null;
            var navigationType = LoginResponseType.None;

            Core.MobileUser responseUser = null;
            try
            {
                WCCMobileServiceAgent.Models.RequestParams requestParams = new WCCMobileServiceAgent.Models.RequestParams();
                var config = DependencyService.Get<Interfaces.IConfiguration>();
                var helper = DependencyService.Get<Interfaces.IHelper>();
                // An empty password is encoded the same way as the password login, so the request
                // carries the same fields.
                var password = String.Empty;
                var passwordEncoded = Base64Encode(MD5.GetMd5Bytes(password));

                requestParams.Add("LoginType", fbUser.UserLoginType.Value.ToString());
                requestParams.Add("LoginPassword", passwordEncoded);
                requestParams.Add("LoginID", fbUser.UserID);
                // A provider user without a name sends an empty login email instead of throwing on
                // ToLower.
                requestParams.Add("LoginEmail", fbUser.UserName == null ? "" : fbUser.UserName.ToLower());
                requestParams.Add("Version", string.Format("{0}.{1}", config.AppVersion.ToString(), config.CurrentAppBuildNumber.ToString()));
                requestParams.Add("DeviceType", Device.RuntimePlatform == "iOS" ? Enums.DeviceType.IOS.Value.ToString() : Enums.DeviceType.ANDROID.Value.ToString());
                requestParams.Add("PushToken", Config.BaseConfiguration.PushToken == null ? "" : Config.BaseConfiguration.PushToken);
                requestParams.Add("OldPushToken", Config.BaseConfiguration.OldPushToken == null ? "" : Config.BaseConfiguration.OldPushToken);
                requestParams.Add("RegistrationId", Config.BaseConfiguration.RegistrationId == null ? "" : Config.BaseConfiguration.RegistrationId);
                requestParams.Add("OldRegistrationId", Config.BaseConfiguration.OldRegistrationId == null ? "" : Config.BaseConfiguration.OldRegistrationId);
                requestParams.Add("OSVersion", string.Format("{0}", DeviceInfo.VersionString));
                requestParams.Add("DeviceModel", string.Format("{0}-{1}", DeviceInfo.Manufacturer, DeviceInfo.Model));
                responseUser = await
                            _webservice.Login(
                                paramsK: requestParams, requestType: "Login", AllowMultipleSameUserSessions: false, isSocialLogin: false);
                // A null response resets the social flags and returns without navigating; IsBusy
                // is cleared by the finally block.
                if (responseUser == null)
                {
                    IsSocialLoginBusy = false;
                    SocialSignIn = "";
                    IsSocialSignInProcess = false;
                    return;
                }
                CurrentUser = responseUser;
                // The name is taken from the provider's Email, while the ID and login type come
                // from the provider user.
                CurrentUser.UserName = fbUser.Email;
                CurrentUser.UserID = fbUser.UserID;
                CurrentUser.UserLoginType = fbUser.UserLoginType;
                Config.BaseConfiguration.OldPushToken =
                  Config.BaseConfiguration.PushToken;
                Config.BaseConfiguration.OldRegistrationId =
                    Config.BaseConfiguration.RegistrationId;
                // Marks the login as authorized, which leads to HomePageNavigation after the
                // finally block.
                navigationType = LoginResponseType.RALRIVELLoginAuthorized;
            }
            catch (WCCNotAvailableException wcna)
            {
                _error = wcna;
                navigationType = LoginResponseType.SocialLoginError;
                FacebookShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            catch (WCCLoginException exln)
            {
                _error = exln;
                navigationType = LoginResponseType.RALRIVELLoginUnAuthorized;
                CurrentUser = fbUser;
                if (fbUser.UserName == null)
                {
                    ShowError();
                    return;
                }
            }
            catch (FormatException fex)
            {
                _error = fex;
                navigationType = LoginResponseType.RALRIVELLoginError;
                ShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            catch (Exception ex)
            {
                navigationType = LoginResponseType.RALRIVELLoginError;
                _error = ex;
                ShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            finally
            {
                IsBusy = false;
            }
            // Only the authorized and unauthorized results lead anywhere; every other value ends
            // the flow on the login page.
            switch (navigationType)
            {
                case LoginResponseType.RALRIVELLoginUnAuthorized:
                    VerificationPageNavigation();
                    break;
                case LoginResponseType.RALRIVELLoginAuthorized:
                    HomePageNavigation();
                    break;

            }
        }

        /// <summary>
        /// Copies the login type, ID and email into the CurrentUserSingleton statics for the
        /// sign-up page, then pushes sign-up and resets the social flags and entry fields. Unlike
        /// HomePageNavigation it does not set CurrentUserSingleton.Instance.CurrentUser.
        /// </summary>
        protected async void VerificationPageNavigation()
        {
            CurrentUser.isRefresh = true;
            CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;
            CurrentUserSingleton.CurrentLoginUserID = CurrentUser.UserID;
            CurrentUserSingleton.CurrentLoginUserEmail = CurrentUser.Email;
            WCCPush(Enums.NavigationType.SIGNUPNAVIGATION);
            IsSocialLoginBusy = false;
            SocialSignIn = "";
            IsSocialSignInProcess = false;
            _iAppContext.IsSocialLoginProcess = false;
            UserName = "";
            Password = "";
        }
        /// <summary>
        /// Publishes CurrentUser to the singleton and counts the login the same way as the password
        /// path. It saves or drops the typed user name by setting, clears the social flags, and
        /// finally sets IsLoggedIn and raises its notification.
        /// </summary>
        protected async void HomePageNavigation()
        {
            CurrentUser.isRefresh = true;
            CurrentUserSingleton.Instance.CurrentUser = CurrentUser;
            CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;
            var netplat = Device.RuntimePlatform;
            if (netplat == "iOS" && CurrentUser.UserLoginType == UserLoginType.GOOGLE)
            {
                // Waits 2000 ms before going on, only on iOS and only for GOOGLE logins.
                await Task.Delay(2000);
            }
            var config = DependencyService.Get<Interfaces.IConfiguration>();
            if (config.ApplicationLoginCount == null)
            {
                config.ApplicationLoginCount = "1";
            }
            else
            {
                int appLoginCount;
                int.TryParse(config.ApplicationLoginCount, out appLoginCount);
                appLoginCount = appLoginCount + 1;
                config.ApplicationLoginCount = string.Format("{0}", appLoginCount);
            }
            if (Config.BaseConfiguration.RememberLoginUserName)
            {
                Xamarin.Forms.Application.Current.Properties["login.UserName"] = UserName;
            }
            else
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("login.UserName"))
                {
                    Xamarin.Forms.Application.Current.Properties.Remove("login.UserName");
                }
            }
            // Not awaited, so the rest of the method continues before the properties are written.
            Xamarin.Forms.Application.Current.SavePropertiesAsync();

            _iAppContext.IsAlertShown = false;
            IsSocialLoginBusy = false;
            SocialSignIn = "";
            IsSocialSignInProcess = false;
            _iAppContext.IsSocialLoginProcess = false;

            // IsLoggedIn is set only after the busy flags are cleared, and "IsLoggedIn" is raised
            // for any binding on this view model.
            _iAppContext.IsLoggedIn = true;
            OnPropertyChanged("IsLoggedIn");
            UserName = "";
            Password = "";
        }

        #region commands

        /// <summary>
        /// Each get builds a new Command. The version check comes first, so an unsupported app
        /// shows the force-update alert and never reaches the login checks.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    OnLoginButtonPress();
                });
            }
        }

        public Command UpdateUI { get; set; }

        /// <summary>
        /// Clears the entry fields and the social flags and sets the login type to WCCMOBILE before
        /// pushing sign-up, so sign-up starts as a password registration.
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    IsSocialSignInProcess = false;
                    UserName = "";
                    Password = "";
                    CurrentUserSingleton.CurrentLoginType = Enums.UserLoginType.WCCMOBILE;
                    _iAppContext.IsSocialLoginProcess = false;
                    WCCPush(Enums.NavigationType.SIGNUPNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Navigates straight to the next-appointment page without the app version check the other
        /// commands make.
        /// </summary>
        public ICommand AppointmentTemp
        {
            get
            {
                return new Command(async () =>
                {
                    WCCPush(Enums.NavigationType.MYNEXTAPPOINTMENTNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Sets the login type to WCCMOBILE before pushing the forgot-password page.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    CurrentUserSingleton.CurrentLoginType = Enums.UserLoginType.WCCMOBILE;
                    WCCPush(Enums.NavigationType.FORGOTPASSWORDNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Flips the switch, then picks LangNum from the new state and DevLangNum; for example,
        /// with DevLangNum 0, turning the switch on sets LangNum 1. The stored value is read from
        /// _langNum after LangNum is assigned, and refresh later casts it back to int.
        /// SetLanguageItems then relabels the page.
        /// </summary>
        public ICommand LanguageToggleCommand
        {
            get
            {
                return new Command(async () =>
                {
                    LanguageSwitch = !LanguageSwitch;
                    if (_languageSwitch)
                        Config.BaseConfiguration.LangNum = Config.BaseConfiguration.DevLangNum.Equals(0) ? 1 : -1;
                    else
                        Config.BaseConfiguration.LangNum = Config.BaseConfiguration.DevLangNum.Equals(0) ? -1 : 0;

                    Xamarin.Forms.Application.Current.Properties["login.langnum"] = Config.BaseConfiguration._langNum;
                    Xamarin.Forms.Application.Current.SavePropertiesAsync();

                    SetLanguageItems();
                });
            }
        }

        public ICommand SettingsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    WCCPush(Enums.NavigationType.SETTINGSNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Sets and clears IsBusy within the same synchronous call and resets the social-process
        /// flags; it starts no login itself.
        /// </summary>
        public ICommand TwitterCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    IsBusy = true;
                    IsSocialSignInProcess = false;
                    _iAppContext.IsSocialLoginProcess = false;
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// On Android, if the platform says a permission rationale is due, it shows a settings hint
        /// and stops; otherwise it requests location permission and stops when that fails. Any
        /// exception in these checks is absorbed and navigation goes ahead. Other platforms skip
        /// the checks.
        /// </summary>
        public ICommand ClinicsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }

                    try
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            var appHelper = DependencyService.Get<IAppHelper>();
                            if (appHelper.ShouldShowRequestPermission(Enums.PermissionType.LOCATION))
                            {
                                ShowAlert($"{Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum]} {Config.BaseConfiguration.TextgotophonesettingsandenableLocationpermissiontoallowmapaccess[Config.BaseConfiguration.LangNum]}.", AlertType.INFO);
                                return;
                            }
                            else
                            if (!await appHelper.CheckPermission(Enums.PermissionType.LOCATION))
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                    WCCPush(Enums.NavigationType.CLINICSNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Runs the same Android location checks as ClinicsCommand before opening the stores page.
        /// </summary>
        public ICommand StoresCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    try
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            var appHelper = DependencyService.Get<IAppHelper>();
                            if (appHelper.ShouldShowRequestPermission(Enums.PermissionType.LOCATION))
                            {
                                ShowAlert($"{Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum]} {Config.BaseConfiguration.TextgotophonesettingsandenableLocationpermissiontoallowmapaccess[Config.BaseConfiguration.LangNum]}.", AlertType.INFO);
                                return;
                            }
                            else
                            if (!await appHelper.CheckPermission(Enums.PermissionType.LOCATION))
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                    // The static filter is reset before each push, so this entry point always
                    // opens the stores page with FarmersMarketsOnly set to false.
                    Config.BaseConfiguration.FarmersMarketsOnly = false;
                    WCCPush(Enums.NavigationType.STORESNAVIGATION);
                });
            }
        }

        public ICommand ResourcesLinksCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    WCCPush(Enums.NavigationType.WICRESOURCESNAVIGATION);
                });
            }
        }

        /// <summary>
        /// This command only navigates; the login call itself runs in the "FBUser" message handler
        /// registered in the constructor.
        /// </summary>
        public ICommand FacebookSignInCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    WCCPush(Enums.NavigationType.FACEBOOKNONAUTHNAVIGATION);
                });
            }
        }

        /// <summary>
        /// After the version check, all camera permission and availability handling is left to
        /// CameraPermission.
        /// </summary>
        public ICommand UPCCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(Config.BaseConfiguration.TextNotSupportedAppVersionMessage[Config.BaseConfiguration.LangNum], Enums.AlertType.FORCEUPDATE);
                        return;
                    }
                    CameraPermission();
                });
            }
        }

        /// <summary>
        /// Public field holding the camera service, kept so CameraSettings can detach itself from
        /// the same instance.
        /// </summary>
        public IDeviceCamera myDevice;

        /// <summary>
        /// One-shot handler: it detaches first, so a later settings event cannot start a second
        /// scan. An available camera leads to the scan page; otherwise an alert is shown, which is
        /// not awaited.
        /// </summary>
        private void CameraSettings(object sender, IDeviceCameraEventArgs e)
        {
            myDevice.cameraSettingsObtained -= CameraSettings;
            if (e.isCameraAvailable)
            {
                scanUPC();
            }
            else
            {
                _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextDeviceNotSupportedForCamera[Config.BaseConfiguration.LangNum] + ".", Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
            }
        }
        /// <summary>
        /// Runs the same Android permission steps as the map commands, but for the camera and
        /// without a try block. It then resolves the camera service, attaches CameraSettings and
        /// asks for settings. If the service cannot be resolved, nothing further happens.
        /// </summary>
        private async void CameraPermission()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                var appHelper = DependencyService.Get<IAppHelper>();
                if (appHelper.ShouldShowRequestPermission(Enums.PermissionType.CAMERA))
                {
                    await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextgotophonesettingsandenableCamerapermissiontoallowscanning[Config.BaseConfiguration.LangNum] + ".", Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                    return;
                }
                else
                if (!await appHelper.CheckPermission(Enums.PermissionType.CAMERA))
                {
                    return;
                }
            }
            myDevice = DependencyService.Get<IDeviceCamera>();
            if (myDevice != null)
            {
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
        }

        /// <summary>
        /// Puts a new, empty MobileUser into the singleton with LOGOUT as the menu type before the
        /// camera, then pushes the scan page.
        /// </summary>
        private void scanUPC()
        {
            CurrentUserSingleton.Instance.CurrentUser = new Core.MobileUser();
            CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = Enums.MenuType.LOGOUT;
            WCCPush(Enums.NavigationType.UPCSCANNAVIGATION);
        }

        /// <summary>
        /// Shows the stored error with Try Again and Cancel. Try Again reruns the password login,
        /// even when the error came from a social login. Cancel clears Password and removes both
        /// the plain properties copy and the SecureStorage copy of the remembered password. _error
        /// is reset once the dialog closes; with no error stored, nothing is shown.
        /// </summary>
        protected async void ShowError()
        {
            if (_error == null)
            {
                return;
            }
            if (await _dialogProvider.DisplayAlert(_error.Message, "",
                    Config.BaseConfiguration.TextTryAgain[Config.BaseConfiguration.LangNum],
                    Config.BaseConfiguration.TextCancel[Config.BaseConfiguration.LangNum]))
            {
                OnLoginButtonPress();
            }
            else
            {
                Password = "";
                Xamarin.Forms.Application.Current.Properties.Remove("login.Password");
                ForgetRememberedPassword();
            }
            _error = null;
        }

        #endregion commands
        /// <summary>
        /// Applies each cached flag only when its key exists; the flag is true only when the stored
        /// value equals the string "1". Missing keys leave the analytics reporter's current values
        /// unchanged.
        /// </summary>
        public void SetAnalyticsStatuses()
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("AnalyticsReportStatus"))
                _iAnalyticsReport.AnalyticsReportStatus = Xamarin.Forms.Application.Current.Properties["AnalyticsReportStatus"].Equals("1");
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("AnalyticsScreenReportStatus"))
                _iAnalyticsReport.AnalyticsScreenReportStatus = Xamarin.Forms.Application.Current.Properties["AnalyticsScreenReportStatus"].Equals("1");
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("AnalyticsMethodReportStatus"))
                _iAnalyticsReport.AnalyticsMethodReportStatus = Xamarin.Forms.Application.Current.Properties["AnalyticsMethodReportStatus"].Equals("1"); 
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("AnalyticsServicesReportStatus"))
                _iAnalyticsReport.AnalyticsServicesReportStatus = Xamarin.Forms.Application.Current.Properties["AnalyticsServicesReportStatus"].Equals("1");
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("AnalyticsCrashReportStatus"))
                _iAnalyticsReport.AnalyticsCrashReportStatus = Xamarin.Forms.Application.Current.Properties["AnalyticsCrashReportStatus"].Equals("1");
        }
        /// <summary>
        /// Applies the cached flags at once, then asks the server. Each flag starts false, so a
        /// flag the response leaves out is turned off. When the response is null, neither the cache
        /// nor the reporter changes.
        /// </summary>
        public override async void GetAnalyticsStatuses()
        {
            SetAnalyticsStatuses();

            bool NewAnalyticsReportStatus = false;
            bool NewAnalyticsScreenReportStatus = false;
            bool NewAnalyticsMethodReportStatus = false;
            bool NewAnalyticsServicesReportStatus = false;
            bool NewAnalyticsCrashReportStatus = false;

            var configurations = await this.ProcessWebServiceRequest(Enums.WebServiceRequestType.GETANALYTICSSTATUSES);
            if (configurations != null)
            {
                foreach (var row in (Core.MobileSParams[])configurations)
                {
                    switch (row.SParamName)
                    {
                        case "AnalyticsReportStatus":
                            NewAnalyticsReportStatus = row.SParamValue.Equals("1");
                            break;
                        case "AnalyticsScreenReportStatus":
                            NewAnalyticsScreenReportStatus = row.SParamValue.Equals("1");
                            break;
                        case "AnalyticsMethodReportStatus":
                            NewAnalyticsMethodReportStatus = row.SParamValue.Equals("1");
                            break;
                        case "AnalyticsServicesReportStatus":
                            NewAnalyticsServicesReportStatus = row.SParamValue.Equals("1");
                            break;
                        case "AnalyticsCrashReportStatus":
                            NewAnalyticsCrashReportStatus = row.SParamValue.Equals("1");
                            break;
                    }
                }

                // Flags are cached as "1" or "0", the strings SetAnalyticsStatuses reads on the
                // next refresh.
                Xamarin.Forms.Application.Current.Properties["AnalyticsReportStatus"] = NewAnalyticsReportStatus ? "1" : "0";
                Xamarin.Forms.Application.Current.Properties["AnalyticsScreenReportStatus"] = NewAnalyticsScreenReportStatus ? "1" : "0";
                Xamarin.Forms.Application.Current.Properties["AnalyticsMethodReportStatus"] = NewAnalyticsMethodReportStatus ? "1" : "0";
                Xamarin.Forms.Application.Current.Properties["AnalyticsServicesReportStatus"] = NewAnalyticsServicesReportStatus ? "1" : "0";
                Xamarin.Forms.Application.Current.Properties["AnalyticsCrashReportStatus"] = NewAnalyticsCrashReportStatus ? "1" : "0";

                // The cache is saved before the new values reach the reporter.
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();

                _iAnalyticsReport.AnalyticsReportStatus = NewAnalyticsReportStatus;
                _iAnalyticsReport.AnalyticsScreenReportStatus = NewAnalyticsScreenReportStatus;
                _iAnalyticsReport.AnalyticsMethodReportStatus = NewAnalyticsMethodReportStatus;
                _iAnalyticsReport.AnalyticsServicesReportStatus = NewAnalyticsServicesReportStatus;
                _iAnalyticsReport.AnalyticsCrashReportStatus = NewAnalyticsCrashReportStatus;
            }
        }

        /// <summary>
        /// Every row with a non-empty value overwrites Content_Base whatever its name, so the last
        /// such row wins; rows "", "a" and "b" leave "b".
        /// </summary>
        public override async void GetBenefitURL()
        {
            var configurations = await this.ProcessWebServiceRequest(Enums.WebServiceRequestType.GETBENEFITURL);
            if (configurations != null)
            {
                foreach (var row in (Core.MobileSParams[])configurations)
                {
                    if (!string.IsNullOrEmpty(row.SParamValue))
                    {
                        Config.BaseConfiguration.Content_Base = row.SParamValue;
                    }
                }
            }
        }

    }


}
