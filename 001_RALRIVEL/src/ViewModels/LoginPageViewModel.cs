using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Config;
using Core;
using Enums;
using ExtendedViews;
using Extensions;
using Factories;
using Interfaces;
using Services;
using DraviRia;
using DraviRia.Extensions;
using DraviRia.ViewModels;
using WCCExtensions;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Exceptions;
using WCCMobileServiceAgent.Services;
using RALRIVEL.Views;
using Xamarin.Forms;

namespace RALRIVEL.ViewModels
{
    public class LoginPageViewModel : BaseViewModel, ILoginPageViewModel
    {
        protected bool _isFacebookSignup;
        protected bool _isSocialLoginBusy;

        protected string _userName;
        protected string _password;
        protected string _socialSignin;

        /// <summary>
        /// Holds the user exposed as CurrentUser: the service's login response on success, or the
        /// provider's own MobileUser when a social login is not yet registered on the server.
        /// </summary>
        protected MobileUser _responseUser;

        /// <summary>
        /// Resolved once per instance through DependencyService; refresh tests it for null before
        /// the environment block, while the constructor and the login paths read it directly.
        /// </summary>
        private IConfiguration config = DependencyService.Get<IConfiguration>();
        private bool _languageSwitch;
        /// <summary>
        /// Platform helper used by refresh to register for push notifications.
        /// </summary>
        private readonly IHelper helper = DependencyService.Get<IHelper>();

        /// <summary>
        /// Set by the "SocialProcess" message and set back to false whenever a social attempt ends,
        /// fails or is abandoned.
        /// </summary>
        protected bool _isSocialSignInProcess;
        /// <summary>
        /// String form of BaseConfiguration._langNum written in refresh; LNum and Language parse it
        /// back to a number, where "-1" means no explicit choice.
        /// </summary>
        protected string _langNum;

        public object GetViewModel()
        {
            return this;
        }

        /// <summary>
        /// Starts GetBenefitURL without waiting for it (it is async void), sizes the language popup
        /// from the device size and registers every MessagingCenter handler this page reacts to.
        /// </summary>
        public LoginPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(
            navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            GetBenefitURL();
            IsSocialLoginBusy = false;
            CurrentUserSingleton.VideoFixCount = 0;
            appContext.DefaultMenuType = MenuType.HOME;
            // Popup height is a third of the device height plus 50 and width is half the device
            // width minus 10; for a 900 by 400 device that gives 350 and 190, converted to
            // absolute GridLength values.
            var GridHeightValue = BaseConfiguration.DeviceHeight / 3;
            PopUpHeight = GridHeightValue + 50;

            var GridWidthValue = BaseConfiguration.DeviceWidth / 2;
            PopUpWidth = GridWidthValue - 10;

            // Each Subscribe is preceded by an Unsubscribe with the same message name and
            // subscriber key, so building the view model again replaces the earlier handler
            // instead of adding a second one that would run the flow twice.
            MessagingCenter.Unsubscribe<string, string>("Refresh", "LoginPage");
            MessagingCenter.Subscribe<string, string>("Refresh", "LoginPage", (sender, arg) => { refresh(); });
            MessagingCenter.Unsubscribe<string, string>("Cleanup", "LoginPageCleanup");
            MessagingCenter.Subscribe<string, string>("Cleanup", "LoginPageCleanup", (sender, arg) => { cleanup(); });
            MessagingCenter.Unsubscribe<string, MobileUser>("FBLogin", "FBUser");
            // Facebook login result: the provider type is stamped on the user before the shared
            // social login flow, because the request's LoginType and later navigation both read
            // it.
            MessagingCenter.Subscribe<string, MobileUser>("FBLogin", "FBUser", (sender, arg) =>
                        {
                            var fbUser = arg;

                            fbUser.UserLoginType = UserLoginType.FACEBOOK;
                            OnFacebookButtonPress(fbUser);
                        });

            MessagingCenter.Unsubscribe<string, MobileUser>("SocialProcessFail", "SocialProcessFail");
            // A provider could not supply an e-mail; the alert text names the account to check by
            // login type, Twitter and Google get their own wording and any other type, Apple
            // included, gets the Facebook wording.
            MessagingCenter.Subscribe<string, MobileUser>("SocialProcessFail", "SocialProcessFail", (sender, arg) =>
                       {
                           var Model = arg;
                           if (Model.UserLoginType == UserLoginType.TWITTER)
                           {
                               _dialogProvider.DisplayAlert(BaseConfiguration.TextError[BaseConfiguration.LangNum],
                                                      BaseConfiguration.TextEmailisnotavailable[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextcheckyourTwitteraccount[BaseConfiguration.LangNum]
                                                      , BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                           }
                           else if (Model.UserLoginType == UserLoginType.GOOGLE)
                           {
                               _dialogProvider.DisplayAlert(BaseConfiguration.TextError[BaseConfiguration.LangNum],
                                                     BaseConfiguration.TextEmailisnotavailable[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextcheckyourGoogleaccount[BaseConfiguration.LangNum]
                                                     , BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                           }
                           else
                           {
                               _dialogProvider.DisplayAlert(BaseConfiguration.TextError[BaseConfiguration.LangNum],
                                                     BaseConfiguration.TextEmailisnotavailable[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextcheckyourFacebookaccount[BaseConfiguration.LangNum]
                                                     , BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                           }
                           // Clears the social busy overlay and status text so the page becomes
                           // usable again after the alert.
                           IsSocialLoginBusy = false;
                           SocialSignIn = "";
                           IsSocialSignInProcess = false;
                       });
            MessagingCenter.Unsubscribe<string, bool>("SocialProcess", "SocialProcess");
            // Lets the platform sign-in code report whether a social sign-in is in progress; the
            // bool payload is copied straight into IsSocialSignInProcess.
            MessagingCenter.Subscribe<string, bool>("SocialProcess", "SocialProcess", (sender, arg) =>
            {
                var Model = arg;
                IsSocialSignInProcess = Model;
            });

            MessagingCenter.Unsubscribe<string, MobileUser>("GoogleLogin", "GoogleUser");
            // Google, Twitter and Apple results reuse the same social flow as Facebook, differing
            // only in the login type set on the user.
            MessagingCenter.Subscribe<string, MobileUser>("GoogleLogin", "GoogleUser", (sender, arg) =>
             {
                 var fbUser = arg;

                 fbUser.UserLoginType = UserLoginType.GOOGLE;
                 OnFacebookButtonPress(fbUser);
             });

            MessagingCenter.Unsubscribe<string, MobileUser>("TwitterLogin", "TwitterUser");
            MessagingCenter.Subscribe<string, MobileUser>("TwitterLogin", "TwitterUser", (sender, arg) =>
             {
                 var fbUser = arg;

                 fbUser.UserLoginType = UserLoginType.TWITTER;
                 OnFacebookButtonPress(fbUser);
             });

            MessagingCenter.Unsubscribe<string, MobileUser>("AppleLogin", "AppleUser");
            MessagingCenter.Subscribe<string, MobileUser>("AppleLogin", "AppleUser", (sender, arg) =>
            {
                var fbUser = arg;

                fbUser.UserLoginType = UserLoginType.APPLE;
                OnFacebookButtonPress(fbUser);
            });

            MessagingCenter.Unsubscribe<string, string>("FBLogout", "FBLogout");
            // Provider logout messages only drop the signed-in user from the singleton; they do
            // not touch stored credentials or the logged-in flags.
            MessagingCenter.Subscribe<string, string>("FBLogout", "FBLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;
            });

            MessagingCenter.Unsubscribe<string, string>("GoogleLogout", "GoogleLogout");
            MessagingCenter.Subscribe<string, string>("GoogleLogout", "GoogleLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;

            });

            MessagingCenter.Unsubscribe<string, string>("TwitterLogout", "TwitterLogout");
            MessagingCenter.Subscribe<string, string>("TwitterLogout", "TwitterLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;

            });

            MessagingCenter.Unsubscribe<string, string>("AppleLogout", "AppleLogout");
            MessagingCenter.Subscribe<string, string>("AppleLogout", "AppleLogout", (sender, arg) =>
            {
                CurrentUserSingleton.Instance.CurrentUser = null;

            });

            MessagingCenter.Unsubscribe<string, string>("DebugPush", "DebugPush");
            // Debug messages are shown as a plain alert through callAlert, which is started and
            // not awaited here.
            MessagingCenter.Subscribe<string, string>("DebugPush", "DebugPush", (sender, arg) =>
            {
                callAlert(arg);
            });

            // Push alerts are handled here only when push is enabled and the provider is Firebase
            // or Azure; each one opens a CustomDisplayAlertWithIcon as a modal page on the
            // application's current main page.
            if (config.EnablePushNotification)
            {
                if (config.PushNotification.Equals(PushNotificationType.FIREBASE) ||
                    config.PushNotification.Equals(PushNotificationType.AZURE))
                {
                    MessagingCenter.Unsubscribe<string, Extensions.PushNotificationModel>("BasePushNotification", "BasePushNotification");
                    MessagingCenter.Subscribe<string, Extensions.PushNotificationModel>("BasePushNotification", "BasePushNotification", (sender, arg) =>
                     {
                         var PushNotificationModel = arg;

                         CustomDisplayAlertWithIcon page = new CustomDisplayAlertWithIcon(PushNotificationModel.title, PushNotificationModel.message, PushNotificationModel.icon, false, PushNotificationModel.action);
                         Application.Current.MainPage.Navigation.PushModalAsync(page);
                     });
                }
            }
            // Backdates the last version check by twice the configured interval, so with a
            // 30-minute interval it reads as 60 minutes ago, earlier than one full interval.
            config.LastCheckedApplicationVersionDate = DateTime.Now.AddMinutes(((-1) * config.NumberOfMinutesBetweenVersionCheck) * 2);
        }

        /// <summary>
        /// Shows a debug text in an OK-only alert using the current language's captions.
        /// </summary>
        private async Task callAlert(string arg)
        {
            await _dialogProvider.DisplayAlert(BaseConfiguration.TextDebug[BaseConfiguration.LangNum], arg, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);

        }

        /// <summary>
        /// Logged-in users get View and Cancel buttons, and View routes by keywords found in the
        /// message body; users who are not logged in get an OK-only alert and no navigation.
        /// </summary>
        public async void ShowPushNotification(string title, string body)
        {
            var context = DependencyService.Get<IAppContext>();

            if (context.IsLoggedIn)
            {
                if (await _dialogProvider.DisplayAlert(title, body, BaseConfiguration.TextView[BaseConfiguration.LangNum], BaseConfiguration.TextCancel[BaseConfiguration.LangNum]))
                {
                    // The body is compared case-insensitively against both entries of each keyword
                    // table; benefit keywords are tested before appointment keywords, so a body
                    // holding both goes to benefits, and a body with neither goes to the home
                    // menu.
                    if (body.ToLower().Contains(BaseConfiguration.TextPushBenefit[0].ToLower()) || body.ToLower().Contains(BaseConfiguration.TextPushBenefit[1].ToLower()))
                    {
                        await context.RootPage.NavigateToMenuPageAsync(MenuType.MYBENEFITS);
                    }
                    else if (body.ToLower().Contains(BaseConfiguration.TextPushAppointment[0].ToLower()) || body.ToLower().Contains(BaseConfiguration.TextPushAppointment[1].ToLower()))
                    {
                        await context.RootPage.NavigateToMenuPageAsync(MenuType.MYAPPOINTMENTS);
                    }
                    else
                    {
                        await context.RootPage.NavigateToMenuPageAsync(MenuType.HOME);
                    }

                }

            }
            else
            {
                await _dialogProvider.DisplayAlert(title, body, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }

        }

        protected void show()
        {
        }

        public LoginPageViewModel()
        {
        }
        /// <summary>
        /// Drops any half-made language selection when the "Cleanup" message arrives, leaving both
        /// check marks and selection flags off.
        /// </summary>
        private void cleanup()
        {
            EngLangImage = "";
            SpanishLangImage = "";
            IsEngSelected = false;
            IsSpanishSelected = false;
        }
        /// <summary>
        /// Resets the page for a fresh login each time it is shown; the order matters because the
        /// language must be restored before SetLanguageItems, and the environment URL must be
        /// written before later service calls use it.
        /// </summary>
        public override void refresh()
        {
            // The Apple sign-in URL fetch is started but not waited on, so the property it writes
            // may arrive after refresh has returned.
            AppleSignInURLRefreshAsync().GetAwaiter();
            GetAnalyticsStatuses();

            FaTitle = BaseConfiguration.TextLogin[0];

            base.refresh();

            // A saved language choice overrides the current index before any text property is
            // read.
            if (Application.Current.Properties.ContainsKey("login.langnum"))
            {
                BaseConfiguration.LangNum = (int)Application.Current.Properties["login.langnum"];
            }

            OnPropertyChanged(nameof(LoginLogoImageURL));
            OnPropertyChanged(nameof(IsiOS));
            OnPropertyChanged(nameof(PopUpHeight));
            OnPropertyChanged(nameof(PopUpWidth));

            // Clears location and broadcast message state left over from a previous session.
            CurrentUserSingleton.GeoAddress = "";
            CurrentUserSingleton.GeoAddress2 = "";
            CurrentUserSingleton.isRefreshMessages = false;

            if (CurrentUserSingleton.selectedBroadcastMessages != null)
            {
                CurrentUserSingleton.selectedBroadcastMessages.Clear();
            }

            // Marks the app as logged out in persistent properties; the save is started without
            // awaiting.
            Application.Current.Properties["isLoggedIn"] = "0";
            Application.Current.SavePropertiesAsync();

            if (config != null)
            {
                var storage = DependencyService.Get<ISecureStorage>();
                int environmenttype;
                // Production builds always use the last row of the environment list; other builds
                // use a saved "environment.type" value when present and non-empty, otherwise the
                // default environment's index.
                if (BaseConfiguration._default_Environment == ServiceEnvironment.PROD)
                {
                    environmenttype = BaseConfiguration.EnvironmentCodeList.Length - 1;
                }
                else if (Application.Current.Properties.ContainsKey("environment.type"))
                {
                    if (!string.IsNullOrEmpty(Application.Current.Properties["environment.type"].ToString()))
                    {
                        environmenttype = Convert.ToInt32(Application.Current.Properties["environment.type"]);
                    }
                    else
                    {
                        // Index for the default environment: DEV 0, TEST 1, UAT 2, PROD 3,
                        // anything else 2; a non-production build set to TEST with no saved value
                        // gets 1.
                        environmenttype = BaseConfiguration._default_Environment.Equals(ServiceEnvironment.DEV) ? 0 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.TEST) ? 1 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.UAT) ? 2 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD) ? 3 : 2;
                    }
                }
                else
                {
                    environmenttype = BaseConfiguration._default_Environment.Equals(ServiceEnvironment.DEV) ? 0 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.TEST) ? 1 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.UAT) ? 2 : BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD) ? 3 : 2;
                }

                // Turns the index back into an environment: 0 DEV, 1 TEST, 2 UAT, any other value
                // PROD, so a saved "1" selects TEST and row 1 of the URL table.
                BaseConfiguration.CurrentServiceEnvironment =
                    environmenttype == 0 ? ServiceEnvironment.DEV :
                    environmenttype == 1 ? ServiceEnvironment.TEST :
                    environmenttype == 2 ? ServiceEnvironment.UAT :
                    ServiceEnvironment.PROD;
                var x = helper.DeviceNotchIsAvailable;

                // Column 0 of the chosen row is the base URL and column 1 the web service key;
                // both are stored together with the index so they stay matched.
                storage.SetValue("ApplicationBaseURL", config.GetListEnvironmentURLs()[environmenttype, 0]);
                storage.SetValue("WebServiceKey", config.GetListEnvironmentURLs()[environmenttype, 1]);
                storage.SetValue("environment.type", environmenttype.ToString());

                config.ApplicationBaseURL = config.GetListEnvironmentURLs()[environmenttype, 0];
                Application.Current.SavePropertiesAsync();

                // Push registration happens only when push is enabled and the configuration says
                // it is not yet registered, so later refreshes do not register again.
                if (config.EnablePushNotification)
                {
                    if (!config.RegisteredPushNotification)
                    {
                        helper.RegisterWithAzureNotificationHub();
                    }
                }
            }


            _iAppContext.IsAlertShown = false;
            _iAppContext.IsAppLoggingOut = false;
            // When usernames are remembered, the saved name goes through the UserName setter,
            // which can also fill in the saved password.
            if (BaseConfiguration.RememberLoginUserName)
            {
                if (Application.Current.Properties.ContainsKey("login.UserName"))
                {
                    UserName = (string)Application.Current.Properties["login.UserName"];
                }
                else
                {
                    // With username remembering on but no saved name, the UPC scan animation is
                    // switched back on.
                    config.DisableUPCScanAnimation = false;
                }
            }

            // The saved password is read from Xamarin.Essentials SecureStorage, waiting for the
            // result, and applied only when an entry exists.
            if (BaseConfiguration.RememberLoginPassword)
            {
                string storedPassword = Xamarin.Essentials.SecureStorage.GetAsync("login.Password").Result;
                if (storedPassword != null)
                {
                    Password = storedPassword;
                }
            }

            // -1 means no language has been chosen yet, so the device language index is used and
            // persisted.
            if (BaseConfiguration._langNum.Equals(-1))
            {
                BaseConfiguration.LangNum = BaseConfiguration.DevLangNum;
                Application.Current.Properties["login.langnum"] = BaseConfiguration._langNum;
                Application.Current.SavePropertiesAsync();
            }

            LangNum = BaseConfiguration._langNum.ToString();
            // "English" for index 0, or for -1 when the device language is index 0; every other
            // case, including "1", shows "Español".
            if ((LangNum == "-1" && BaseConfiguration.DevLangNum.Equals(0)) || LangNum == "0")
            {
                CurrentDeviceLanguage = "English";
            }
            else
            {
                CurrentDeviceLanguage = "Español";
            }
            // Raises all language-dependent texts and closes the language picker so each visit
            // starts with it hidden.
            SetLanguageItems();
            ShowLanguages = false;
        }

        /// <summary>
        /// Applies the tapped language from EngCommand or SpanishCommand; if both flags are set,
        /// only a validation error is shown and nothing is changed.
        /// </summary>
        private void OnToggleLanguage()
        {
            if (IsSpanishSelected && IsEngSelected)
            {
                ShowValidationError(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextSelectOnlyLanguage[BaseConfiguration.LangNum]);
            }
            else
            {
                if (IsEngSelected)
                {
                    // Both the raw index and LangNum are set to 0 and persisted, so the choice
                    // survives restarts and refresh restores it.
                    BaseConfiguration._langNum = 0;
                    BaseConfiguration.LangNum = Convert.ToInt16(0);
                    Application.Current.Properties["login.langnum"] = BaseConfiguration._langNum;
                    Application.Current.SavePropertiesAsync();
                    CurrentDeviceLanguage = "English";
                    OnPropertyChanged(nameof(LangNum));
                    OnPropertyChanged(nameof(CurrentDeviceLanguage));
                }
                else if (IsSpanishSelected)
                {
                    BaseConfiguration._langNum = 1;
                    BaseConfiguration.LangNum = Convert.ToInt16(1);
                    Application.Current.Properties["login.langnum"] = BaseConfiguration._langNum;
                    Application.Current.SavePropertiesAsync();
                    CurrentDeviceLanguage = "Español";
                    OnPropertyChanged(nameof(LangNum));
                    OnPropertyChanged(nameof(CurrentDeviceLanguage));
                }

                // Clearing the flags resets the check marks, because the image getters return
                // "done_white.png" only while their flag is set.
                IsSpanishSelected = false;
                IsEngSelected = false;
                EngLangImage = "";
                SpanishLangImage = "";

                OnPropertyChanged(nameof(EngLangImage));
                OnPropertyChanged(nameof(SpanishLangImage));
            }

            // IsBusy brackets the picker toggle and text refresh; ShowLanguages flips, so a choice
            // made from the open picker closes it.
            IsBusy = true;
            ShowLanguages = !ShowLanguages;


            // Only reachable with a mark still showing when both flags were set above; it clears
            // them so the next tap starts from a clean state.
            if (EngLangImage == "done_white.png" || SpanishLangImage == "done_white.png")
            {
                IsSpanishSelected = false;
                IsEngSelected = false;
                EngLangImage = "";
                SpanishLangImage = "";
                OnPropertyChanged(nameof(EngLangImage));
                OnPropertyChanged(nameof(SpanishLangImage));
            }



            SetLanguageItems();

            IsBusy = false;

        }
        /// <summary>
        /// Clears any leftover check marks, then raises change notifications for every text and the
        /// logo that reads BaseConfiguration.LangNum, since those properties have no setters of
        /// their own.
        /// </summary>
        public void SetLanguageItems()
        {
            if (EngLangImage == "done_white.png" || SpanishLangImage == "done_white.png")
            {
                IsEngSelected = false;
                IsSpanishSelected = false;
                EngLangImage = "";
                SpanishLangImage = "";
                OnPropertyChanged(nameof(EngLangImage));
                OnPropertyChanged(nameof(SpanishLangImage));
            }
            // Title comes from the same per-language table as LoginTitle.
            Title = config.GetTextStateRALRIVEL()[BaseConfiguration.LangNum];
            OnPropertyChanged(nameof(TextOrSignInWith));
            OnPropertyChanged(nameof(TextUPCScan));
            OnPropertyChanged(nameof(TextResourceLinks));
            OnPropertyChanged(nameof(TextEmail));
            OnPropertyChanged(nameof(TextEnteremail));
            OnPropertyChanged(nameof(TextPassword));
            OnPropertyChanged(nameof(TextEnterpassword));
            OnPropertyChanged(nameof(RegisterButtonTitle));
            OnPropertyChanged(nameof(ForgotPasswordButtonTitle));
            OnPropertyChanged(nameof(FaceBookButtonTitle));
            OnPropertyChanged(nameof(LoginTitle));
            OnPropertyChanged(nameof(LoginButtonTitle));
            OnPropertyChanged(nameof(StoresTitle));
            OnPropertyChanged(nameof(ClinicsTitle));
            OnPropertyChanged(nameof(TitleLanguageChange));
            OnPropertyChanged(nameof(TextSelectLanguage));
            OnPropertyChanged(nameof(LoginLogoImageURL));
        }

        /// <summary>
        /// On Android the back button closes the app; returning true on every platform keeps
        /// navigation from popping the login page.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == "Android")
            {
                WCCExtensions.Interfaces.IAppHelper app = DependencyService.Get<WCCExtensions.Interfaces.IAppHelper>();
                app.CloseApp();
            }
            return true;
        }

        /// <summary>
        /// Looks through the app-version parameters for "MobileAppAppleSignInURL" and saves its
        /// value as "config.AppleAuthURL"; a null response saves nothing.
        /// </summary>
        public async Task AppleSignInURLRefreshAsync()
        {
            var response = (MobileSParams[])await base.ProcessWebServiceRequest(WebServiceRequestType.GETAPPVERSION);


            if (response != null)
            {
                foreach (var item in response)
                {
                    if (item.SParamName == "MobileAppAppleSignInURL")
                    {
                        Application.Current.Properties["config.AppleAuthURL"] = item.SParamValue;
                        await Application.Current.SavePropertiesAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Direct e-mail login: check the input, send the login request, then on success fill the
        /// shared user state and persist remembered credentials; every failure is shown through
        /// ShowError.
        /// </summary>
        protected async void OnLoginButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextLogin[0], nameof(OnLoginButtonPress));

            // The previous user is dropped first, so a failed or rejected attempt leaves no
            // signed-in user in the singleton.
            CurrentUserSingleton.Instance.CurrentUser = null;

            // Checks run in order (empty e-mail, bad e-mail format, empty password) and the first
            // failure shows its message and stops.
            if (string.IsNullOrEmpty(UserName))
            {
                ShowValidationError(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textemail[BaseConfiguration.LangNum]);
                return;
            }
            else if (!FormValidation.IsEmail(UserName))
            {

                ShowValidationError(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textvalidemail[BaseConfiguration.LangNum]);
                return;
            }

            if (string.IsNullOrEmpty(Password))
            {
                ShowValidationError(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textpassword[BaseConfiguration.LangNum]);
                return;
            }

            // The password needs a digit, an uppercase letter and at least 8 characters in a row;
            // "Abcdefg1" passes, while "abcdefg1" fails for lacking an uppercase letter.
            Regex hasNumber = new Regex(@"[0-9]+");
            Regex hasUpperChar = new Regex(@"[A-Z]+");
            Regex hasMinimum8Chars = new Regex(@".{8,20}");
            if (!(hasNumber.IsMatch(Password) && hasUpperChar.IsMatch(Password) && hasMinimum8Chars.IsMatch(Password)))
            {
                ShowValidationError(BaseConfiguration.TextYourpasswordmusthave[BaseConfiguration.LangNum]);
                return;
            }

            IsBusy = true;
            // The request carries the Base64 text of the MD5 digest of the typed password.
            string base64EncodedPlainPassword = Base64Encode(WCCExtensions.Helper.MD5.GetMd5Bytes(this.Password));
            // Both login fields carry the lowercased e-mail, Version joins version and build
            // number (2.1 and 45 give "2.1.45"), and missing push tokens or registration IDs are
            // sent as empty strings.
            var requestParams = new WCCMobileServiceAgent.Models.RequestParams
            {
                {"LoginID", this.UserName.ToLower() },
                {"LoginEmail",this.UserName.ToLower() },
                {"LoginPassword",base64EncodedPlainPassword },
                {"LoginType", UserLoginType.WCCMOBILE.Value.ToString()},
                {"Version", $"{config.CurrentAppVersion.ToString()}.{config.CurrentAppBuildNumber.ToString()}"},
                {"DeviceType", Device.RuntimePlatform == "iOS" ? DeviceType.IOS.Value.ToString() : DeviceType.ANDROID.Value.ToString()},
                {"PushToken", BaseConfiguration.PushToken == null?"":BaseConfiguration.PushToken},
                {"OldPushToken", BaseConfiguration.OldPushToken == null?"":BaseConfiguration.OldPushToken},
                {"RegistrationId", BaseConfiguration.RegistrationId == null?"":BaseConfiguration.RegistrationId},
                {"OldRegistrationId", BaseConfiguration.OldRegistrationId  == null?"":BaseConfiguration.OldRegistrationId},
                {"OSVersion", $"{Xamarin.Essentials.DeviceInfo.VersionString}"},
                {"DeviceModel", $"{Xamarin.Essentials.DeviceInfo.Manufacturer}-{Xamarin.Essentials.DeviceInfo.Model}"}
            };
            MobileUser response = null;

            try
            {
                // A null response ends the attempt with no message; the finally block still clears
                // IsBusy.
                response = await _webservice.Login(requestParams, "Login", isShowSuccessAlert: false, isHandler: false);
                if (response == null) return;
                // The response is kept, but its name, ID and password are overwritten with what
                // the user typed, and the type is marked as direct login.
                CurrentUser = response;
                CurrentUser.isRefresh = true;
                CurrentUser.UserName = UserName;
                CurrentUser.UserID = UserName;
                CurrentUser.Password = Password;
                CurrentUser.UserLoginType = UserLoginType.WCCMOBILE;

                CurrentUserSingleton.Instance.CurrentUser = CurrentUser;

                CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;

                // Stored as text: null becomes "1", "4" becomes "5", and a value that does not
                // parse counts from 0, giving "1".
                if (config.ApplicationLoginCount == null) config.ApplicationLoginCount = "1";
                else
                {
                    int.TryParse(config.ApplicationLoginCount, out int i);
                    i += 1;
                    config.ApplicationLoginCount = $"{i}";
                }

                // Stores the name only when remembering is on; otherwise any earlier saved name is
                // removed so it is not offered next time.
                if (BaseConfiguration.RememberLoginUserName)
                {
                    Application.Current.Properties["login.UserName"] = UserName;
                }
                else if (Application.Current.Properties.ContainsKey("login.UserName"))
                    Application.Current.Properties.Remove("login.UserName");

                // The password goes to SecureStorage when remembering is on and is removed from it
                // otherwise.
                if (BaseConfiguration.RememberLoginPassword)
                {
                    await Xamarin.Essentials.SecureStorage.SetAsync("login.Password", Password);
                }
                else
                    Xamarin.Essentials.SecureStorage.Remove("login.Password");
                // Any copy under "login.Password" in the plain application properties is removed
                // on every successful login.
                Application.Current.Properties.Remove("login.Password");

                Application.Current.Properties["isLoggedIn"] = "1";
                await Application.Current.SavePropertiesAsync();

                // After a successful login the current push token and registration ID become the
                // "old" values sent with the next login request.
                BaseConfiguration.OldPushToken = BaseConfiguration.PushToken;
                BaseConfiguration.OldRegistrationId = BaseConfiguration.RegistrationId;
                _iAppContext.IsLoggedIn = true;
                OnPropertyChanged(nameof(IsLoggedIn));

                var app = DependencyService.Get<IAppContext>();

                _iAppContext.IsAlertShown = false;
                // Inputs are cleared after success, which through the UserName setter also clears
                // a matching saved password from the field.
                UserName = "";
                Password = "";
            }

            catch (WCCLoginException ex)
            {
                // A rejected login clears both inputs; format and other errors keep them so the
                // user can retry.
                _error = ex;
                UserName = "";
                Password = "";
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                ShowError();
            }
            catch (FormatException ex)
            {
                _error = ex;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                ShowError();
            }
            catch (Exception e)
            {
                _error = e;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                ShowError();
            }
            finally
            {
                // Runs on every path, including the early return on a null response.
                IsBusy = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Turns raw bytes, here an MD5 digest, into Base64 text for the request.
        /// </summary>
        public static string Base64Encode(byte[] plainText)
        {
            return System.Convert.ToBase64String(plainText);
        }


        /// <summary>
        /// Shared social login flow for all providers: logs in with the provider identity, then
        /// navigates home if the server accepts it, or to the signup page if the server rejects the
        /// login.
        /// </summary>
        protected async void OnFacebookButtonPress(MobileUser fbUser)
        {
            _iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextLogin[0], nameof(OnFacebookButtonPress));

            // Unsupported app versions get a force-update alert before any busy state is set.
            if (!ApplicationVerionValidator.IsMinimumSupported())
            {
                ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                return;
            }

            IsBusy = true;
            IsSocialLoginBusy = true;
            // Capitalizes the first letter of the provider name; a name of "google" gives
            // "Verifying  via Google".
            SocialSignIn = $"Verifying  via {fbUser.UserLoginType.Name[0].ToString().ToUpper() + fbUser.UserLoginType.Name.Substring(1)}";

            CurrentUserSingleton.Instance.CurrentUser = null;
            LoginResponseType loginResponseType = LoginResponseType.None;
            MobileUser RALRIVELResponse = null;

            try
            {
                WCCMobileServiceAgent.Models.RequestParams requestParams = new WCCMobileServiceAgent.Models.RequestParams();

                // Social logins carry no password, so the encoded digest of an empty string is
                // sent in its place.
                string base64EncodedPlainPassword = Base64Encode(WCCExtensions.Helper.MD5.GetMd5Bytes(""));
                requestParams.Add("LoginType", fbUser.UserLoginType.Value.ToString());
                requestParams.Add("LoginPassword", base64EncodedPlainPassword);
                // LoginID is the provider's user ID and LoginEmail the lowercased provider user
                // name; Version uses config.AppVersion here.
                requestParams.Add("LoginID", fbUser.UserID);
                requestParams.Add("LoginEmail", fbUser.UserName.ToLower());
                requestParams.Add("Version", $"{config.AppVersion.ToString()}.{config.CurrentAppBuildNumber.ToString()}");
                requestParams.Add("DeviceType", Device.RuntimePlatform == "iOS" ? DeviceType.IOS.Value.ToString() : DeviceType.ANDROID.Value.ToString());
                requestParams.Add("PushToken", BaseConfiguration.PushToken == null ? "" : BaseConfiguration.PushToken);
                requestParams.Add("OldPushToken", BaseConfiguration.OldPushToken == null ? "" : BaseConfiguration.OldPushToken);
                requestParams.Add("RegistrationId", BaseConfiguration.RegistrationId == null ? "" : BaseConfiguration.RegistrationId);
                requestParams.Add("OldRegistrationId", BaseConfiguration.OldRegistrationId == null ? "" : BaseConfiguration.OldRegistrationId);
                requestParams.Add("OSVersion", $"{Xamarin.Essentials.DeviceInfo.VersionString}");
                requestParams.Add("DeviceModel", $"{Xamarin.Essentials.DeviceInfo.Manufacturer}-{Xamarin.Essentials.DeviceInfo.Model}");

                RALRIVELResponse = await _webservice.Login(requestParams, "Login", isShowSuccessAlert: false, isHandler: false);
                // A null response leaves the social busy state on no longer than this and does no
                // navigation.
                if (RALRIVELResponse == null)
                {
                    IsSocialLoginBusy = false;
                    SocialSignIn = "";
                    IsSocialSignInProcess = false;
                    return;
                }

                CurrentUser = RALRIVELResponse;

                // The identity is taken from the provider: its Email becomes UserName, and later
                // the remembered login name.
                CurrentUser.UserName = fbUser.Email;
                CurrentUser.UserID = fbUser.UserID;
                CurrentUser.UserLoginType = fbUser.UserLoginType;

                BaseConfiguration.OldPushToken = BaseConfiguration.PushToken;
                BaseConfiguration.OldRegistrationId = BaseConfiguration.RegistrationId;

                // Only this assignment and the unauthorized catch below lead to navigation in the
                // switch that follows.
                loginResponseType = LoginResponseType.RALRIVELLoginAuthorized;
            }
            catch (WCCNotAvailableException ex)
            {
                _error = ex;
                loginResponseType = LoginResponseType.SocialLoginError;
                // A not-available error is shown through FacebookShowError and ends the social
                // busy state without navigation.
                FacebookShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            catch (WCCLoginException ex)
            {
                _error = ex;
                loginResponseType = LoginResponseType.RALRIVELLoginUnAuthorized;

                CurrentUser = fbUser;
                if (fbUser.UserName == null)
                {
                    ShowError();
                    return;
                }

            }
            catch (FormatException FE)
            {
                _error = FE;
                loginResponseType = LoginResponseType.RALRIVELLoginError;
                ShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            catch (Exception e)
            {
                // Any other failure shows the error, ends the social busy state and leaves
                // loginResponseType set so the switch does nothing.
                loginResponseType = LoginResponseType.RALRIVELLoginError;
                _error = e;
                ShowError();
                IsSocialLoginBusy = false;
                SocialSignIn = "";
                IsSocialSignInProcess = false;
            }
            finally
            {
                IsBusy = false;
            }
            // Only the authorized and unauthorized results navigate; None and the error results
            // stay on the login page.
            switch (loginResponseType)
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
        /// Copies the provider login type, ID and e-mail into the singleton for the signup flow,
        /// pushes the signup navigation and resets the social state and inputs.
        /// </summary>
        protected async void VerificationPageNavigation()
        {
            CurrentUser.isRefresh = true;
            CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;
            CurrentUserSingleton.CurrentLoginUserID = CurrentUser.UserID;
            CurrentUserSingleton.CurrentLoginUserEmail = CurrentUser.Email;

            this.WCCPush(NavigationType.SIGNUPNAVIGATION);
            IsSocialLoginBusy = false;
            SocialSignIn = "";
            IsSocialSignInProcess = false;
            _iAppContext.IsSocialLoginProcess = false;
            UserName = "";
            Password = "";
        }

        /// <summary>
        /// Finishes a social login the server accepted: publishes the user to the singleton,
        /// updates the login counter and remembered name, then marks the app context as logged in.
        /// </summary>
        protected async void HomePageNavigation()
        {
            CurrentUser.isRefresh = true;
            CurrentUserSingleton.Instance.CurrentUser = CurrentUser;
            CurrentUserSingleton.CurrentLoginType = CurrentUser.UserLoginType;
            
            // On iOS, Google logins wait two seconds before continuing.
            if (Device.RuntimePlatform == "iOS" && CurrentUser.UserLoginType == UserLoginType.GOOGLE)
            {
                await Task.Delay(2000);
            }
            
            // Same counter rule as the direct login: null becomes "1", otherwise the parsed value
            // plus one.
            if (config.ApplicationLoginCount == null) config.ApplicationLoginCount = "1";
            else
            {
                int.TryParse(config.ApplicationLoginCount, out int i);
                i += 1;
                config.ApplicationLoginCount = $"{i}";
            }

            // The remembered name here is CurrentUser.UserName, which the social flow set from the
            // provider's Email.
            if (BaseConfiguration.RememberLoginUserName)
            {
                Application.Current.Properties["login.UserName"] = CurrentUser.UserName;
            }
            else if (Application.Current.Properties.ContainsKey("login.UserName"))
                Application.Current.Properties.Remove("login.UserName");
            Application.Current.SavePropertiesAsync();

            _iAppContext.IsAlertShown = false;

            IsSocialLoginBusy = false;
            SocialSignIn = "";
            IsSocialSignInProcess = false;
            _iAppContext.IsSocialLoginProcess = false;
            _iAppContext.IsLoggedIn = true;
            OnPropertyChanged(nameof(IsLoggedIn));
            UserName = "";
            Password = "";
        }

        public Command UpdateUI
        {
            get;
            set;
        }

        /// <summary>
        /// Each read of a command property builds a new Command; the login command checks the
        /// version and then starts OnLoginButtonPress without awaiting it.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {

                return new Command(() =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }

                    OnLoginButtonPress();
                });
            }
        }

        /// <summary>
        /// Starts registration as a direct (non-social) signup: social flags are cleared and the
        /// login type is set to WCCMOBILE before the register page opens.
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {

                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }

                    IsSocialSignInProcess = false;
                    UserName = "";
                    Password = "";
                    

                    CurrentUserSingleton.CurrentLoginType = UserLoginType.WCCMOBILE;
                    _iAppContext.IsSocialLoginProcess = false;
                    await _navigation.PushAsync<RegisterPageViewModel>();
                });
            }
        }

        /// <summary>
        /// Forgot-password also sets the direct login type before opening its page.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {

                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }

                    CurrentUserSingleton.CurrentLoginType = UserLoginType.WCCMOBILE;

                    await _navigation.PushAsync<ForgotPasswordPageViewModel>();
                });
            }
        }

        /// <summary>
        /// Flips LanguageSwitch, whose setter changes and saves the language index.
        /// </summary>
        public ICommand LanguageToggleCommand
        {
            get
            {

                return new Command(async () =>
                {
                    LanguageSwitch = !LanguageSwitch;
                });
            }
        }

        private bool _showLangLayout;
        private bool _showLanguages;
        private bool isEngSelected;
        private bool isSpanishSelected;

        private bool _selectedDeviceLanguage;
        private string _currentDeviceLanguage;
        private string _engLangImage;
        private string _spanishLangImage;

        /// <summary>
        /// These texts read the current language index on each get; SetLanguageItems raises their
        /// notifications when the index changes.
        /// </summary>
        public string TextOrSignInWith { get { return BaseConfiguration.TextOrSignInWith[BaseConfiguration.LangNum]; } }
        public string TextUPCScan { get { return BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum]; } }
        public string TextResourceLinks { get { return BaseConfiguration.TextResourceLinks[BaseConfiguration.LangNum]; } }
        public string TextEmail { get { return BaseConfiguration.TextEmail[BaseConfiguration.LangNum]; } }
        public string TextEnteremail { get { return BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textemail[BaseConfiguration.LangNum]; } }
        public string TextPassword { get { return BaseConfiguration.TextPassword[BaseConfiguration.LangNum]; } }
        public string TextEnterpassword { get { return BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textpassword[BaseConfiguration.LangNum]; } }
        public string RegisterButtonTitle { get { return BaseConfiguration.TextRegister[BaseConfiguration.LangNum]; } }

        public string ForgotPasswordButtonTitle { get { return BaseConfiguration.TextForgotPassword[BaseConfiguration.LangNum]; } }



        public string FaceBookButtonTitle { get { return BaseConfiguration.TextSignInWithFacebook[BaseConfiguration.LangNum]; } }
        public string LoginTitle { get { return config.GetTextStateRALRIVEL()[BaseConfiguration.LangNum]; } }
        public string LoginButtonTitle { get { return BaseConfiguration.TextLogin[BaseConfiguration.LangNum]; } }
        /// <summary>
        /// Store and clinic titles come from the app's own Configuration tables instead of
        /// BaseConfiguration.
        /// </summary>
        public string StoresTitle { get { return RALRIVEL.Config.Configuration.TextRALRIVELGrocers[BaseConfiguration.LangNum]; } }
        public string ClinicsTitle { get { return RALRIVEL.Config.Configuration.TextRALRIVELLocations[BaseConfiguration.LangNum]; } }


        public string TitleLanguageChange { get { return BaseConfiguration.TextSave[BaseConfiguration.LangNum]; } }


        /// <summary>
        /// Social button images are single URLs, unlike the login logo, which has one URL per
        /// language.
        /// </summary>
        public string FaceBookButtonImageURL { get { return BaseConfiguration.FacebookButtonImageURL; } }
        public string GoogleButtonImageURL { get { return BaseConfiguration.GoogleButtonImageURL; } }

        public string TwitterButtonImageURL { get { return BaseConfiguration.TwitterButtonImageURL; } }

        public string AppleButtonImageURL { get { return BaseConfiguration.AppleButtonImageURL; } }

        public string LoginLogoImageURL { get { return BaseConfiguration.LoginLogoImageURL[BaseConfiguration.LangNum]; } }


        public string LinksImageURL { get { return BaseConfiguration.LinksImageURL; } }
        public string ClinicImageURL { get { return BaseConfiguration.HomePageMenu4ImageURL; } }
        public string StoreImageURL { get { return BaseConfiguration.HomePageMenu5ImageURL; } }
        public string UPCScanImageURL { get { return BaseConfiguration.HomePageMenu3ImageURL; } }

        /// <summary>
        /// Besides storing the trimmed name, the setter keeps the password field in step with the
        /// remembered credentials.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                try
                {
                    value = string.IsNullOrEmpty(value) ? value : value.Trim();
                    _userName = value;
                    string storedPassword = Xamarin.Essentials.SecureStorage.GetAsync("login.Password").Result;

                    // If the name equals the remembered one, the saved password is filled in; if
                    // it differs, or no name is remembered, a password field still showing the
                    // saved password is emptied so it is not sent for another account.
                    if (!string.IsNullOrEmpty(value) && Application.Current.Properties.ContainsKey("login.UserName"))
                    {
                        if (value.Equals((string)Application.Current.Properties["login.UserName"]))
                        {
                            if (storedPassword != null)
                            {
                                Password = storedPassword;
                            }
                        }
                        else
                        {
                            if (storedPassword != null)
                            {
                                if (Password.Equals(storedPassword))
                                {
                                    Password = "";
                                }
                            }
                        }
                    }
                    else if (storedPassword != null)
                    {
                        if (Password.Equals(storedPassword))
                        {
                            Password = "";
                        }
                    }

                }
                catch (Exception e)
                {
                }
                OnPropertyChanged(nameof(UserName));

            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public bool EnableSocialLogins
        {
            get { return config.EnableSocialLogins; }
        }

        public bool EnableLoginUPCScan
        {
            get { return config.EnableLoginUPCScan; }
        }

        public bool EnableLanguageToggle
        {
            get { return config.EnableLanguageToggle; }
        }


        /// <summary>
        /// On, the index becomes the language other than the device language (device 0 gives 1,
        /// device 1 gives 0); off, it becomes -1, meaning follow the device; the raw index is then
        /// saved.
        /// </summary>
        public bool LanguageSwitch
        {
            get { return _languageSwitch; }
            set
            {
                _languageSwitch = value;

                if (_languageSwitch)
                {
                    BaseConfiguration.LangNum = BaseConfiguration.DevLangNum.Equals(0) ? 1 : 0;
                }
                else
                {
                    BaseConfiguration.LangNum = -1;
                }

                Application.Current.Properties["login.langnum"] = BaseConfiguration._langNum;
                Application.Current.SavePropertiesAsync();


                OnPropertyChanged(nameof(LanguageSwitch));
                OnPropertyChanged(nameof(LanguageSwitchIcon));
            }
        }

        /// <summary>
        /// The icon follows the switch state, so its notification is raised together with
        /// LanguageSwitch.
        /// </summary>
        public string LanguageSwitchIcon
        {
            get
            {
                if (!LanguageSwitch)
                {
                    return "switch_off.png";
                }

                return "switch_on.png";
            }
        }

        /// <summary>
        /// Off shows the device language code and on shows the other one: a device on index 0 shows
        /// "en" off and "es" on.
        /// </summary>
        public string LanguageSwitchTextOff
        {
            get
            {
                return BaseConfiguration.DevLangNum.Equals(0) ? "en" : "es";
            }
        }

        public string LanguageSwitchTextOn
        {
            get
            {
                return BaseConfiguration.DevLangNum.Equals(0) ? "es" : "en";
            }
        }

        public string TextSelectLanguage { get { return BaseConfiguration.TextSelectLanguage[BaseConfiguration.LangNum]; } }

        public bool IsFacebookSignup
        {
            get => _isFacebookSignup;
            set
            {
                _isFacebookSignup = value;
                OnPropertyChanged(nameof(IsFacebookSignup));
            }
        }

        public bool IsSocialLoginBusy
        {
            get => _isSocialLoginBusy;
            set
            {
                _isSocialLoginBusy = value;
                OnPropertyChanged(nameof(IsSocialLoginBusy));
            }
        }

        public MobileUser CurrentUser
        {
            get => _responseUser;
            set
            {
                _responseUser = value;
                OnPropertyChanged(nameof(CurrentUser));
            }
        }

        public string SocialSignIn
        {
            get => _socialSignin;
            set
            {
                _socialSignin = value;
                OnPropertyChanged(nameof(SocialSignIn));

            }
        }

        public bool IsSocialSignInProcess { get => _isSocialSignInProcess; set { _isSocialSignInProcess = value; OnPropertyChanged(nameof(IsSocialSignInProcess)); } }

        public string LangNum
        {
            get => _langNum;
            set
            {
                _langNum = value;
                OnPropertyChanged(nameof(LangNum));
            }
        }

        /// <summary>
        /// Parses the stored index and falls back to the device language index for anything outside
        /// 0 to 1, so "-1" returns DevLangNum.
        /// </summary>
        public int LNum
        {
            get
            {
                int j = Convert.ToInt16(_langNum);
                if (j < 0 || j > 1)
                {
                    return BaseConfiguration.DevLangNum;
                }
                return j;
            }
        }

        /// <summary>
        /// Index -1 describes the device language in that language's text; otherwise the chosen
        /// language's name and code.
        /// </summary>
        public string Language
        {
            get
            {
                int k = Convert.ToInt16(_langNum);
                if (k == -1)
                {
                    int j = -1;
                    // The first two language codes are checked against the device language prefix
                    // and the last match wins; no match adds a "not available" note naming the
                    // device language.
                    for (int i = 0; i < 2; i++)
                    {
                        if (BaseConfiguration.DevLang.StartsWith(BaseConfiguration.LangCodeList[i]))
                        {
                            j = i;
                        }
                    }
                    if (j == -1)
                    {
                        return BaseConfiguration.TextDevice[BaseConfiguration.DevLangNum] + ": " + BaseConfiguration.LangList[BaseConfiguration.DevLangNum] + " (" + BaseConfiguration.LangCodeList[BaseConfiguration.DevLangNum] + ") (" + BaseConfiguration.DevLang + " " + BaseConfiguration.Textnotavail[BaseConfiguration.DevLangNum] + ")";
                    }

                    return BaseConfiguration.TextDevice[BaseConfiguration.DevLangNum] + ": " + BaseConfiguration.LangList[BaseConfiguration.DevLangNum] + " (" + BaseConfiguration.LangCodeList[BaseConfiguration.DevLangNum] + ")";
                }
                return BaseConfiguration.LangList[LNum] + " (" + BaseConfiguration.LangCodeList[LNum] + ")";
            }
        }

        /// <summary>
        /// Opens or closes the language picker without changing the language.
        /// </summary>
        public ICommand LangChangeCommand
        {
            get
            {

                return new Command(() => { ShowLanguages = !ShowLanguages; });
            }
        }

        public bool IsEngSelected
        {
            get => isEngSelected;

            set
            {
                isEngSelected = value;
                OnPropertyChanged(nameof(IsEngSelected));
            }
        }

        public bool IsSpanishSelected
        {
            get => isSpanishSelected;

            set
            {
                isSpanishSelected = value;
                OnPropertyChanged(nameof(IsSpanishSelected));
            }
        }

        /// <summary>
        /// The getter depends only on IsEngSelected, so setting this property mainly raises
        /// notifications for itself and ShowLanguages.
        /// </summary>
        public string EngLangImage
        {
            get
            {
                if (IsEngSelected)
                    return "done_white.png";
                else
                    return "";
            }

            set
            {
                _engLangImage = value;
                OnPropertyChanged(nameof(ShowLanguages));
                OnPropertyChanged(nameof(EngLangImage));
            }
        }

        /// <summary>
        /// Same pattern as EngLangImage, driven by IsSpanishSelected.
        /// </summary>
        public string SpanishLangImage
        {
            get
            {
                if (IsSpanishSelected)
                    return "done_white.png";
                else
                    return "";
            }
            set
            {
                _spanishLangImage = value;
                OnPropertyChanged(nameof(ShowLanguages));
                OnPropertyChanged(nameof(SpanishLangImage));
            }
        }

        public bool ShowLangLayout
        {
            get => _showLangLayout;
            set
            {
                _showLangLayout = value;
                OnPropertyChanged(nameof(ShowLangLayout));
            }
        }

        public bool ShowLanguages
        {
            get => _showLanguages;
            set
            {
                _showLanguages = value;
                OnPropertyChanged(nameof(ShowLanguages));
            }
        }

        public bool SelectedDeviceLanguage
        {
            get => _selectedDeviceLanguage;
            set
            {
                _selectedDeviceLanguage = value;
                OnPropertyChanged(nameof(SelectedDeviceLanguage));
            }
        }

        public string CurrentDeviceLanguage
        {
            get => _currentDeviceLanguage;
            set
            {
                _currentDeviceLanguage = value;
                OnPropertyChanged(nameof(CurrentDeviceLanguage));
            }
        }


        private GridLength _popUpHeight;
        private GridLength _popUpWidth;

        /// <summary>
        /// Set in the constructor and re-raised in refresh so the bound popup grid picks up the
        /// size.
        /// </summary>
        public GridLength PopUpHeight
        {
            get => _popUpHeight;
            set
            {
                _popUpHeight = value;
                OnPropertyChanged(nameof(PopUpHeight));
            }
        }

        public GridLength PopUpWidth
        {
            get => _popUpWidth;
            set
            {
                _popUpWidth = value;
                OnPropertyChanged(nameof(PopUpWidth));
            }
        }

        /// <summary>
        /// Setup options show on every build whose default environment is not production.
        /// </summary>
        public bool IsNonProdBuildSetUpShow { get { return !BaseConfiguration._default_Environment.Equals(ServiceEnvironment.PROD); } }

        public string TextFilterLanguageLabel1 { get { return BaseConfiguration.TextFilterLanguageLabel[0]; } }
        public string TextFilterLanguageLabel2 { get { return BaseConfiguration.TextFilterLanguageLabel[1]; } }

        /// <summary>
        /// Help window is 65 percent of the device height and the full width minus 24; an 800 by
        /// 400 device gives 520 by 376.
        /// </summary>
        public GridLength HelpWindowHeight { get { return BaseConfiguration.DeviceHeight * .65; } }
        public GridLength HelpWindowWidth { get { return BaseConfiguration.DeviceWidth - 24; } }

        public Color GradientColor => _themeManager.BodyMenuItemsBackgroundColor;

        public bool IsiOS { get { return Device.RuntimePlatform == "iOS"; } }

        /// <summary>
        /// Marks English as chosen and runs OnToggleLanguage, which applies and saves it unless
        /// Spanish is also marked.
        /// </summary>
        public ICommand EngCommand
        {
            get
            {

                return new Command(async () =>
                {
                    IsEngSelected = true;
                    EngLangImage = "done_white.png";

                    OnPropertyChanged(nameof(IsEngSelected));
                    OnPropertyChanged(nameof(EngLangImage));
                    OnPropertyChanged(nameof(TextFilterLanguageLabel1));
                    OnToggleLanguage();

                });
            }
        }

        /// <summary>
        /// Spanish counterpart of EngCommand; choosing it sets index 1.
        /// </summary>
        public ICommand SpanishCommand
        {
            get
            {

                return new Command(async () =>
                {
                    IsSpanishSelected = true;
                    SpanishLangImage = "done_white.png";

                    OnPropertyChanged(nameof(IsSpanishSelected));
                    OnPropertyChanged(nameof(SpanishLangImage));
                    OnPropertyChanged(nameof(TextFilterLanguageLabel2));
                    OnToggleLanguage();
                });
            }
        }

        /// <summary>
        /// Checks the version and resets the social sign-in flags on the page and the app context;
        /// it starts no login itself.
        /// </summary>
        public ICommand TwitterCommand
        {
            get
            {

                return new Command(() =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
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
        /// On Android, location permission is checked before the clinics map: if a rationale should
        /// be shown, the user is told to enable it in settings; if the permission check returns
        /// false, nothing opens.
        /// </summary>
        public ICommand ClinicsCommand
        {
            get
            {

                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }
                    try
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            var app = DependencyService.Get<WCCExtensions.Interfaces.IAppHelper>();
                            var v = app.ShouldShowRequestPermission(PermissionType.LOCATION);
                            if (v)
                            {
                                ShowAlert(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextgotophonesettingsandenableLocationpermissiontoallowmapaccess[BaseConfiguration.LangNum] + ".", AlertType.INFO);
                                return;
                            }

                            bool ReturnValue = await app.CheckPermission(PermissionType.LOCATION);
                            if (!ReturnValue)
                            {
                                return;
                            }

                        }
                    }
                    catch (Exception e)
                    {

                    }

                    // Exceptions from the permission checks are ignored, so the clinics page still
                    // opens when a check throws.
                    await _navigation.PushAsync<ClinicsPageViewModel>();
                });
            }
        }
        public ICommand StoresCommand
        {
            get
            {

                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }

                    try
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            var app = DependencyService.Get<WCCExtensions.Interfaces.IAppHelper>();
                            var ReturnValue = app.ShouldShowRequestPermission(PermissionType.LOCATION);
                            if (ReturnValue)
                            {
                                ShowAlert(BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextgotophonesettingsandenableLocationpermissiontoallowmapaccess[BaseConfiguration.LangNum] + ".", AlertType.INFO);
                                return;
                            }

                            ReturnValue = await app.CheckPermission(PermissionType.LOCATION);
                            if (!ReturnValue)
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }

                    // The filter is reset so the stores page lists every store type, not only
                    // farmers markets.
                    BaseConfiguration.FarmersMarketsOnly = false;
                    await _navigation.PushAsync<StoresPageViewModel>();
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
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }
                    await _navigation.PushAsync<RALRIVELGroupResourcesPageViewModel>();
                });
            }
        }
        /// <summary>
        /// Pushes the Facebook navigation for users who are not logged in; its result comes back
        /// through the "FBLogin" message.
        /// </summary>
        public ICommand FacebookSignInCommand
        {
            get
            {

                return new Command(async () =>
                {
                    if (!ApplicationVerionValidator.IsMinimumSupported())
                    {
                        ShowAlert(BaseConfiguration.TextNotSupportedAppVersionMessage[BaseConfiguration.LangNum], AlertType.FORCEUPDATE);
                        return;
                    }
                    this.WCCPush(NavigationType.FACEBOOKNONAUTHNAVIGATION);
                });
            }
        }

        /// <summary>
        /// Settings opens without the version check used by the other navigation commands.
        /// </summary>
        public ICommand SettingsCommand
        {
            get
            {

                return new Command(async () =>
                {
                    await _navigation.PushAsync<SettingsPageViewModel>();
                });
            }
        }

        /// <summary>
        /// Shows a message with a single Cancel-captioned button; the dialog is not awaited.
        /// </summary>
        protected async void ShowPush(string title, string message)
        {
            _dialogProvider.DisplayAlert(title, message, BaseConfiguration.TextCancel[BaseConfiguration.LangNum]);
        }

        /// <summary>
        /// Shows the last stored error's message with Try Again and Cancel, ignores which one is
        /// pressed, then clears it; nothing is shown when no error is stored.
        /// </summary>
        protected async void ShowError()
        {
            if (_error == null) return;
            await _dialogProvider.DisplayAlert(_error.Message, "", BaseConfiguration.TextTryAgain[BaseConfiguration.LangNum], BaseConfiguration.TextCancel[BaseConfiguration.LangNum]);
            _error = null;
        }

        /// <summary>
        /// Loads the five cached analytics switches; a switch is on only when its stored value
        /// equals "1", and switches with no stored value keep their current setting.
        /// </summary>
        public void SetAnalyticsStatuses()
        {
            if (Application.Current.Properties.ContainsKey("AnalyticsReportStatus"))
            {
                _iAnalyticsReport.AnalyticsReportStatus = Application.Current.Properties["AnalyticsReportStatus"].Equals("1");
            }
            if (Application.Current.Properties.ContainsKey("AnalyticsScreenReportStatus"))
            {
                _iAnalyticsReport.AnalyticsScreenReportStatus = Application.Current.Properties["AnalyticsScreenReportStatus"].Equals("1");
            }
            if (Application.Current.Properties.ContainsKey("AnalyticsMethodReportStatus"))
            {
                _iAnalyticsReport.AnalyticsMethodReportStatus = Application.Current.Properties["AnalyticsMethodReportStatus"].Equals("1");
            }
            if (Application.Current.Properties.ContainsKey("AnalyticsServicesReportStatus"))
            {
                _iAnalyticsReport.AnalyticsServicesReportStatus = Application.Current.Properties["AnalyticsServicesReportStatus"].Equals("1");
            }
            if (Application.Current.Properties.ContainsKey("AnalyticsCrashReportStatus"))
            {
                _iAnalyticsReport.AnalyticsCrashReportStatus = Application.Current.Properties["AnalyticsCrashReportStatus"].Equals("1");
            }

        }

        /// <summary>
        /// Applies the cached switches at once, then asks the service for current values, saves
        /// them and applies them.
        /// </summary>
        public override async void GetAnalyticsStatuses()
        {
            //get cached version
            SetAnalyticsStatuses();

            bool NewAnalyticsReportStatus = false;
            bool NewAnalyticsScreenReportStatus = false;
            bool NewAnalyticsMethodReportStatus = false;
            bool NewAnalyticsServicesReportStatus = false;
            bool NewAnalyticsCrashReportStatus = false;
            var emp = (MobileSParams[])await base.ProcessWebServiceRequest(WebServiceRequestType.GETANALYTICSSTATUSES);

            if (emp != null)
            {
                foreach (var item in emp)
                {
                    // Switches the response does not name stay false, so a response missing a name
                    // turns that kind of reporting off; unknown names are ignored.
                    switch (item.SParamName)
                    {
                        case "AnalyticsReportStatus":
                            NewAnalyticsReportStatus = item.SParamValue.Equals("1");
                            break;
                        case "AnalyticsScreenReportStatus":
                            NewAnalyticsScreenReportStatus = item.SParamValue.Equals("1");
                            break;
                        case "AnalyticsMethodReportStatus":
                            NewAnalyticsMethodReportStatus = item.SParamValue.Equals("1");
                            break;
                        case "AnalyticsServicesReportStatus":
                            NewAnalyticsServicesReportStatus = item.SParamValue.Equals("1");
                            break;
                        case "AnalyticsCrashReportStatus":
                            NewAnalyticsCrashReportStatus = item.SParamValue.Equals("1");
                            break;
                    }
                }
                // All five values are saved as "1" or "0" so the next SetAnalyticsStatuses call
                // starts from the latest server state.
                Application.Current.Properties["AnalyticsReportStatus"] = (NewAnalyticsReportStatus ? "1" : "0");
                Application.Current.Properties["AnalyticsScreenReportStatus"] = (NewAnalyticsScreenReportStatus ? "1" : "0");
                Application.Current.Properties["AnalyticsMethodReportStatus"] = (NewAnalyticsMethodReportStatus ? "1" : "0");
                Application.Current.Properties["AnalyticsServicesReportStatus"] = (NewAnalyticsServicesReportStatus ? "1" : "0");
                Application.Current.Properties["AnalyticsCrashReportStatus"] = (NewAnalyticsCrashReportStatus ? "1" : "0");
                await Application.Current.SavePropertiesAsync();
            }

            // With no response the cached values applied at the start stay in effect.
            if (emp == null) return;
            _iAnalyticsReport.AnalyticsReportStatus = NewAnalyticsReportStatus;
            _iAnalyticsReport.AnalyticsScreenReportStatus = NewAnalyticsScreenReportStatus;
            _iAnalyticsReport.AnalyticsMethodReportStatus = NewAnalyticsMethodReportStatus;
            _iAnalyticsReport.AnalyticsServicesReportStatus = NewAnalyticsServicesReportStatus;
            _iAnalyticsReport.AnalyticsCrashReportStatus = NewAnalyticsCrashReportStatus;
        }

        /// <summary>
        /// Reads the benefit content base address from the service and stores it in
        /// BaseConfiguration.Content_Base.
        /// </summary>
        public override async void GetBenefitURL()
        {
            MobileSParams[] emp = (MobileSParams[])await base.ProcessWebServiceRequest(WebServiceRequestType.GETBENEFITURL);
            if (emp != null)
            {
                
                    // Every non-empty value overwrites the previous one, so the last non-empty
                    // entry in the response wins; a response with only empty values leaves the
                    // setting unchanged.
                    foreach (var item in emp)
                    {
                        if (!string.IsNullOrEmpty(item.SParamValue))
                        {
                            BaseConfiguration.Content_Base = item.SParamValue;
                         
                        }
                    }
                
            }
        }
    }

}
