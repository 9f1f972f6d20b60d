/*
 * Backs the registration screen by exposing localized labels and bound input fields, laying out
 * optional rows, and validating and submitting a signup request. The constructor and refresh read
 * CurrentUserSingleton to pick either the email/password form for WCCMOBILE logins or a prefilled
 * form for any other login type. refresh and cleanup run when MessagingCenter delivers their
 * messages. RegisterCommand calls OnRegisterButtonPress, which validates fields in a fixed order,
 * builds RequestParams and calls the service's Signup. On success it stores the user in
 * CurrentUserSingleton and persists remembered credentials; on failure it sets _error and goes
 * through ShowError, whose Try Again button reruns the whole registration.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Linq;

using Services;
using Interfaces;
using Core;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using WCCMobileServiceAgent.Exceptions;
using Factories;
using DraviRia.Extensions;
using WCCExtensions.Helper;
using Enums;
using System.Collections.Generic;
using WCCExtensions.Interfaces;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The label properties read Config.BaseConfiguration arrays indexed by LangNum on every get,
    /// so they hold no state and change on screen only when refresh raises their PropertyChanged.
    /// </summary>
    public class BaseRegisterPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns the same text as TextConfirmPassword.
        /// </summary>
        public string TextEnterconfirmpassword
        {
            get
            {
                return Config.BaseConfiguration.TextConfirmPassword[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextEnterpassword
        {
            get
            {
                return Config.BaseConfiguration.TextPassword[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextEntereRALRIVELCardNumber
        {
            get
            {
                // Joins the shared "enter" prefix and the card-number label from the
                // IConfiguration implementation with a single space.
                return Config.BaseConfiguration.TextEnter[Config.BaseConfiguration.LangNum] + " " + config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextEnterCardholderBirthDate
        {
            get
            {
                return Config.BaseConfiguration.TextBirthDate[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextEntermailingaddresszipcode
        {
            get
            {
                // Same source as TextAddress, taken through the IConfiguration service;
                // TextMailingAddressZipCode reads BaseConfiguration instead.
                return config.GetTextMailingAddressZipCode()[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextEmail
        {
            get
            {
                return Config.BaseConfiguration.TextEmail[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextPassword
        {
            get
            {
                return Config.BaseConfiguration.TextPassword[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextConfirmPassword
        {
            get
            {
                return Config.BaseConfiguration.TextConfirmPassword[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextBirthDate
        {
            get
            {
                return Config.BaseConfiguration.TextBirthDate[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextAddress
        {
            get
            {
                return config.GetTextMailingAddressZipCode()[Config.BaseConfiguration.LangNum];
            }
        }
        public string TexteRALRIVELCardNumber
        {
            get
            {
                return config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextCardNumber
        {
            get
            {
                return Config.BaseConfiguration.TextCardNumber[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextCardholderBirthDate
        {
            get
            {
                return Config.BaseConfiguration.TextCardholderBirthDate[Config.BaseConfiguration.LangNum];
            }
        }
        public string TextMailingAddressZipCode
        {
            get
            {
                return Config.BaseConfiguration.TextMailingAddressZipCode[Config.BaseConfiguration.LangNum];
            }
        }

        public string RegisterButtonTitle
        {
            get
            {
                return Config.BaseConfiguration.TextRegister[Config.BaseConfiguration.LangNum];
            }
        }

        public string RegisterPageIcon
        {
            get
            {
                // A single value not indexed by language, so refresh does not re-announce it.
                return Config.BaseConfiguration.RegisterPageIcon;
            }
        }
        string _userName;
        string _userID;
        string _password;
        string _confirmPassword;
        string _zipCode;
        string _ebtCardNumber;
        /// <summary>
        /// Starts at the current moment; CardholderBirthDate stays null until the
        /// CardholderDayofBirth setter or refresh assigns it.
        /// </summary>
        DateTime _cardholderDayofBirth = DateTime.Now;
        /// <summary>
        /// Resolved once when the instance is created; OnRegisterButtonPress resolves its own local
        /// copy and uses that.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();

        /// <summary>
        /// Set only by the full constructor; the parameterless constructor leaves it null.
        /// </summary>
        readonly IService _registerService;
        MobileUser _responseUser=null;
        private bool _isFacebookSignup;
        Enums.UserLoginType _currentUserLogin;

        /// <summary>
        /// The three row indexes are kept as strings and are always set together by the constructor
        /// and refresh, from the login type and ShowEmail.
        /// </summary>
        private string _dynamicRowNumberDOB;
        private string _dynamicRowNumberEBT;
        private string _dynamicRowNumberZip;
        private int _logoHeightRequest;
        string _cardholderBirthDate;
        string _placeholderUserName;
        string _placeholderPassword;
        private bool showEmail;
        bool _isRefreshing = false;

        public int LogoHeightRequest
        {
            get { return _logoHeightRequest; }
            set
            {
                _logoHeightRequest = value;
                OnPropertyChanged("LogoHeightRequest");
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                value = string.IsNullOrEmpty(value) ? value : value.Trim();  
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public string UserID
        {
            get { return _userID; }
            set
            {
                _userID = value;
                OnPropertyChanged("UserID");
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                _confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        public string EBTCardNumber
        {
            get { return _ebtCardNumber; }
            set
            {
                _ebtCardNumber = value;
                OnPropertyChanged("EBTCardNumber");
            }
        }

        public DateTime CardholderDayofBirth
        {
            get { return _cardholderDayofBirth; }
            set
            {
                _cardholderDayofBirth = value;
                OnPropertyChanged("CardholderDayofBirth");
                // Keeps the text field in step with the picked date, e.g. 3 July 1990 becomes
                // "07/03/1990", the pattern OnRegisterButtonPress parses with TryParseExact.
                CardholderBirthDate = CardholderDayofBirth.ToString("MM/dd/yyyy");
            }
        }

        public string CardholderBirthDate
        {
            get { return _cardholderBirthDate; }
            set
            {
                _cardholderBirthDate = value;
                OnPropertyChanged("CardholderBirthDate");
            }
        }

        public bool IsFacebookSignup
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

        public MobileUser CurrentUser
        {
            get
            {
                return _responseUser;
            }

            set
            {
                _responseUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }

        /// <summary>
        /// Its Value is what goes into the LoginType request field.
        /// </summary>
        public UserLoginType CurrentUserLogin
        {
            get
            {
                return _currentUserLogin;
            }

            set
            {
                _currentUserLogin = value;
                OnPropertyChanged("CurrentUserLogin");
            }
        }

        public string PlaceholderUserName
        {
            get
            {
                return _placeholderUserName;
            }

            set
            {
                _placeholderUserName = value;
                OnPropertyChanged("PlaceholderUserName");
            }
        }

        public string PlaceholderPassword
        {
            get
            {
                return _placeholderPassword;
            }

            set
            {
                _placeholderPassword = value;
                OnPropertyChanged("PlaceholderPassword");
            }
        }
   
        public string DynamicRowNumberDOB
        {
            get
            {
                return _dynamicRowNumberDOB;
            }

            set
            {
                _dynamicRowNumberDOB = value;
                OnPropertyChanged("DynamicRowNumberDOB");
            }
        }
        public string DynamicRowNumberZip
        {
            get
            {
                return _dynamicRowNumberZip;
            }

            set
            {
                _dynamicRowNumberZip = value;
                OnPropertyChanged("DynamicRowNumberZip");
            }
        }
        public string DynamicRowNumberEBT
        {
            get
            {
                return _dynamicRowNumberEBT;
            }

            set
            {
                _dynamicRowNumberEBT = value;
                OnPropertyChanged("DynamicRowNumberEBT");
            }
        }

        /// <summary>
        /// Decides whether the email row is shown; when it is hidden, the card, birth-date and zip
        /// rows each move up by one.
        /// </summary>
        public bool ShowEmail
        {
            get
            {
                return showEmail;
            }

            set
            {
                showEmail = value;
                OnPropertyChanged("ShowEmail");
            }
        }

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }

            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// IsRefreshing starts true and is set false only at the end of refresh, so the page reads
        /// as refreshing until the first "RegisterPage" message arrives.
        /// </summary>
        public BaseRegisterPageViewModel(INavigator navigator,IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;
            IsRefreshing = true;
            Title = Config.BaseConfiguration.TextRegister[Config.BaseConfiguration.LangNum];
            // Cleared first so the WCCMOBILE form starts empty; the other branch overwrites it.
            UserName = "";
            
            // WCCMOBILE signup shows email and password rows, so the card, birth-date and zip rows
            // sit at 3, 4 and 5.
            if (CurrentUserSingleton.CurrentLoginType == Enums.UserLoginType.WCCMOBILE)
            {
                IsFacebookSignup = false;
                DynamicRowNumberEBT = "3";
                DynamicRowNumberDOB = "4";
                DynamicRowNumberZip = "5";
                ShowEmail = true;
            }
            else
            {
                IsFacebookSignup = true;
                UserID = CurrentUserSingleton.CurrentLoginUserID;
                UserName = CurrentUserSingleton.CurrentLoginUserEmail;
                // Hides the email row when the login identifier is all digits, e.g. "5551234"; an
                // empty string also counts as all digits under Enumerable.All. This assigns the
                // backing field, so no ShowEmail notification is raised here.
                showEmail = CurrentUserSingleton.CurrentLoginUserEmail.All(char.IsDigit) ? false : true;
                // With the email row shown the three rows are 1, 2 and 3; without it they move up
                // to 0, 1 and 2.
                if (showEmail)
                {
                    DynamicRowNumberEBT = "1";
                    DynamicRowNumberDOB = "2";
                    DynamicRowNumberZip = "3";
                }
                else
                {
                    DynamicRowNumberEBT = "0";
                    DynamicRowNumberDOB = "1";
                    DynamicRowNumberZip = "2";
                }
            }
            CurrentUserLogin = CurrentUserSingleton.CurrentLoginType;

            _registerService = service;
            _dialogProvider = dialogProvider;

            // The subscriber argument is the literal string "Refresh", not this instance, and the
            // message name is "RegisterPage"; any string sender publishing that message with a
            // string argument triggers refresh.
            MessagingCenter.Subscribe<string, string>("Refresh", "RegisterPage", (sender, arg) =>
            {
                refresh();
            });
            // Same pattern: the message "RegisterPageCleanup" from a string sender runs cleanup.
            MessagingCenter.Subscribe<string, string>("Cleanup", "RegisterPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        /// <summary>
        /// Does no setup: the navigation, service and dialog fields stay unset, so the register and
        /// back actions need the full constructor.
        /// </summary>
        public BaseRegisterPageViewModel()
        {
        }

        /// <summary>
        /// Rebuilds the screen for the current login and language. It re-announces every label so
        /// bindings re-read LangNum, recomputes the row layout, clears entered values and sets
        /// placeholders, all between IsRefreshing true and false.
        /// </summary>
        public override void refresh()
        {
            // Always uses the first language entry, unlike Title, which follows LangNum.
            FaTitle = Config.BaseConfiguration.TextRegister [0];       
            base.refresh();
            IsRefreshing = true;


            Title = Config.BaseConfiguration.TextRegister[Config.BaseConfiguration.LangNum];
            OnPropertyChanged("TextEnterconfirmpassword");
            OnPropertyChanged("TextEnterpassword");
            OnPropertyChanged("TextEntereRALRIVELCardNumber");
            OnPropertyChanged("TextEnterCardholderBirthDate");
            OnPropertyChanged("TextEntermailingaddresszipcode");
            OnPropertyChanged("TextEmail");
            OnPropertyChanged("TextPassword");
            OnPropertyChanged("TextConfirmPassword");
            OnPropertyChanged("TextBirthDate");
            OnPropertyChanged("TextAddress");
            OnPropertyChanged("TexteRALRIVELCardNumber");
            OnPropertyChanged("TextCardNumber");
            OnPropertyChanged("TextCardholderBirthDate");
            OnPropertyChanged("TextMailingAddressZipCode");
            OnPropertyChanged("RegisterButtonTitle");
            OnPropertyChanged("CardholderDayofBirth");
            LogoHeightRequest = 70;

            // For WCCMOBILE the email row is forced on, so the rows land at 4, 5 and 6 here, one
            // later than the constructor's 3, 4 and 5.
            if (CurrentUserSingleton.CurrentLoginType == Enums.UserLoginType.WCCMOBILE)
            {
                IsFacebookSignup = false;
                showEmail = true;
                if (showEmail)
                {
                    DynamicRowNumberEBT = "4";
                    DynamicRowNumberDOB = "5";
                    DynamicRowNumberZip = "6";
                }
                else
                {
                    DynamicRowNumberEBT = "0";
                    DynamicRowNumberDOB = "1";
                    DynamicRowNumberZip = "2";
                }
            }
            else
            {
                IsFacebookSignup = true;
                UserID = CurrentUserSingleton.CurrentLoginUserID; 
                UserName = CurrentUserSingleton.CurrentLoginUserEmail;
                ShowEmail = CurrentUserSingleton.CurrentLoginUserEmail.All(char.IsDigit) ? false : true;
                // Same layout rule as the constructor, written as conditionals: ShowEmail true
                // gives 1, 2, 3 and false gives 0, 1, 2.
                DynamicRowNumberEBT = ShowEmail ? "1" : "0";
                DynamicRowNumberDOB = ShowEmail ? "2" : "1";
                DynamicRowNumberZip = ShowEmail ? "3" : "2";
            }
            CurrentUserLogin = CurrentUserSingleton.CurrentLoginType;
            // Clears entered values but not UserName, which keeps the external login's email or
            // whatever was typed.
            EBTCardNumber = "";
            ZipCode = "";
            // Clears the text only; CardholderDayofBirth keeps its last picked date.
            CardholderBirthDate = "";
            Password = "";
            ConfirmPassword = "";
            // Other login types get blank placeholders; WCCMOBILE gets "enter email" and "enter
            // password" prompts built from localized words.
            if (IsFacebookSignup)
            {
                PlaceholderUserName = "";
                PlaceholderPassword = "";
            }
            else
            {
                PlaceholderUserName = Config.BaseConfiguration.TextEnter[Config.BaseConfiguration.LangNum] + " "  + Config.BaseConfiguration.Textemail[Config.BaseConfiguration.LangNum];
                PlaceholderPassword = Config.BaseConfiguration.TextEnter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textpassword[Config.BaseConfiguration.LangNum];
            }
            IsRefreshing = false;
        }

        /// <summary>
        /// Wipes every entered value, including UserName, and sets IsRefreshing back to true until
        /// the next refresh. showEmail is changed on the field only, so bound views are not
        /// notified.
        /// </summary>
        void cleanup()
        {
            CardholderBirthDate = null;
            EBTCardNumber = "";
            ZipCode = "";
            CardholderBirthDate = "";
            Password = "";
            ConfirmPassword = "";
            UserName = "";
            showEmail = false;
            IsRefreshing = true;
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first failure with a localized message,
        /// before IsBusy is set; only when every check passes does it build the request and call
        /// Signup. The email and password checks apply only when IsFacebookSignup is false, while
        /// card number, birth date and zip are required for every login type.
        /// </summary>
        protected async void OnRegisterButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextRegister[0], "OnRegisterButtonPress");
            IConfiguration config = DependencyService.Get<IConfiguration>();
            IHelper helper = DependencyService.Get<IHelper>();
            if (!IsFacebookSignup)
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textemail[Config.BaseConfiguration.LangNum]);
                    return;
                }
                if (!ExtendedViews.FormValidation.IsEmail(UserName))
                {
                    ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textvalidemail[Config.BaseConfiguration.LangNum]);
                    return;
                }
                if (string.IsNullOrEmpty(Password))
                {
                    ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textpassword[Config.BaseConfiguration.LangNum] + ".\n" + Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                    return;
                }
                // Password rule: 8 to 20 characters with at least one digit, one uppercase and one
                // lowercase ASCII letter. "Abcdefg1" passes, "abcdefg1" fails for lack of an
                // uppercase letter, and "Ab1" fails on length.
                Regex digitregex = new Regex("[0-9]+");
                Regex upperregex = new Regex("[A-Z]+");
                Regex lowerregex = new Regex("[a-z]+");
                Regex passwordlengthregex = new Regex("^.{8,20}$");

                if (!(digitregex.IsMatch(Password) && upperregex.IsMatch(Password) && lowerregex.IsMatch(Password) && passwordlengthregex.IsMatch(Password)))
                {
                    ShowValidationError(Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                    return;
                }
                // Ordinal, case-sensitive comparison; a null ConfirmPassword fails it.
                if (!Password.Equals(ConfirmPassword))
                {
                    ShowValidationError(Config.BaseMessages.NewPasswordAndConfirmPasswordDidntMatch[Config.BaseConfiguration.LangNum]);
                    return;
                }
            }

            if (string.IsNullOrEmpty(EBTCardNumber))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum]);
                return;
            }
            if (string.IsNullOrEmpty(CardholderBirthDate))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textbirthdate[Config.BaseConfiguration.LangNum]);
                return;
            }

            string[] formatStrings = { "MM/dd/yyyy" };
            DateTime dtBirthDate;
            // Accepts only a two-digit month and day with a four-digit year under en-US rules, so
            // "7/3/1990" is rejected and "07/03/1990" parses. The error message echoes the entered
            // text in quotes.
            if (!DateTime.TryParseExact(CardholderBirthDate, formatStrings, new CultureInfo("en-US"), DateTimeStyles.None, out dtBirthDate))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textbirthdate[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextinMMDDYYFormat[Config.BaseConfiguration.LangNum]+"\n"+ Config.BaseConfiguration.TextDateEntered?.ToString()+":'" + CardholderBirthDate + "'");
                return;
            }
            // The parsed date is midnight, so today's date passes and only later days are
            // rejected.
            if (DateTime.Now < dtBirthDate)
            {
                ShowValidationError(Config.BaseMessages.BirthDateCannotBeFutureDate[Config.BaseConfiguration.LangNum]);
                return;
            }
            if (string.IsNullOrEmpty(ZipCode))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Textmailingaddresszipcode[Config.BaseConfiguration.LangNum]);
                return;
            }
            // Set only after validation succeeds; the finally block below clears it on every
            // outcome of the service call.
            IsBusy = true;

            RequestParams parms = new RequestParams();
            parms.Add("LoginType", this.CurrentUserLogin.Value.ToString());
            
            string secPwordMd5StrBase64 = null;
            // Other login types send the hash of an empty password with UserID as LoginID;
            // WCCMOBILE sends the hash of the typed password with the lowercased email. In both
            // cases the value is the MD5.GetMd5Bytes output, Base64-encoded.
            if (IsFacebookSignup)
            {
                secPwordMd5StrBase64 = Base64Encode(MD5.GetMd5Bytes(""));
                parms.Add("LoginID", UserID);
            }
            else
            {
                secPwordMd5StrBase64 = Base64Encode(MD5.GetMd5Bytes(Password));
                parms.Add("LoginID", UserName.ToLower());
            }
            // LoginEmail is the lowercased UserName for both kinds of signup.
            parms.Add("LoginEmail", UserName.ToLower());
            parms.Add("LoginPassword", secPwordMd5StrBase64);
            String ebtCardNumber = EBTCardNumber;
            if (!String.IsNullOrEmpty(ebtCardNumber))
            {
                // Strips double spaces, dashes and single spaces and writes the result back to the
                // bound property, so "1234 5678-9012" is both sent and shown as "123456789012".
                EBTCardNumber = EBTCardNumber.Replace("  ", "").Replace("-", "").Replace(" ", "");
            }
            parms.Add("EBTCard", EBTCardNumber);
            
            parms.Add("ZipCode", ZipCode);
            // Sends the MM/dd/yyyy text, not the parsed DateTime.
            parms.Add("BirthDate", CardholderBirthDate);
            // For example, AppVersion 2.3 with build 45 gives "2.3.45".
            parms.Add("Version", string.Format("{0}.{1}", config.AppVersion.ToString(), config.CurrentAppBuildNumber.ToString()));
			parms.Add("DeviceType", Device.RuntimePlatform == Device.iOS ? Enums.DeviceType.IOS.Value.ToString() : Enums.DeviceType.ANDROID.Value.ToString());
            // Null tokens and IDs are sent as empty strings, so each of these keys is always
            // present.
            parms.Add("PushToken", Config.BaseConfiguration.PushToken == null ? "" : Config.BaseConfiguration.PushToken);
            parms.Add("OldPushToken", Config.BaseConfiguration.OldPushToken == null ? "" : Config.BaseConfiguration.OldPushToken);
            parms.Add("RegistrationId", Config.BaseConfiguration.RegistrationId == null ? "" : Config.BaseConfiguration.RegistrationId);
            parms.Add("OldRegistrationId", Config.BaseConfiguration.OldRegistrationId == null ? "" : Config.BaseConfiguration.OldRegistrationId);
            parms.Add("OSVersion", string.Format("{0}", Xamarin.Essentials.DeviceInfo.VersionString));
            // Formatted as manufacturer and model joined by a dash.
            parms.Add("DeviceModel", string.Format("{0}-{1}", Xamarin.Essentials.DeviceInfo.Manufacturer, Xamarin.Essentials.DeviceInfo.Model));
            parms.Add("Language", Config.BaseConfiguration.LangCodeList[Config.BaseConfiguration.LangNum]);
            try
            {
                // A null user ends the method without any message; the finally block still clears
                // IsBusy.
                MobileUser responseUser = await _registerService.Signup(parms, "Signup", false, false);
                if (responseUser == null)
                {
                    return;
                }
                // The success alert is awaited before the user is stored, so the state below
                // changes only after it is dismissed.
                await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextSuccess[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextRegistrationSuccessful[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);

                CurrentUser = responseUser;
                CurrentUser.UserName = UserName;
                CurrentUser.Password = Password;
                CurrentUser.isRefresh = true;
                CurrentUser.UserLoginType = CurrentUserLogin;

                // Makes the new user the app-wide current user held by CurrentUserSingleton.
                CurrentUserSingleton.Instance.CurrentUser = CurrentUser;
                // Counts logins as text: null becomes "1", "4" becomes "5", and text that does not
                // parse counts as 0, giving "1".
                if (config.ApplicationLoginCount == null)
                    config.ApplicationLoginCount = "1";
                else
                {
                    Int32.TryParse(config.ApplicationLoginCount, out int loginCount);
                    loginCount = loginCount + 1;
                    config.ApplicationLoginCount = string.Format("{0}",loginCount);
                }
                // Records the current push token and registration ID as the old values, so the
                // next request reports them in the Old fields.
                Config.BaseConfiguration.OldPushToken = Config.BaseConfiguration.PushToken;
                Config.BaseConfiguration.OldRegistrationId = Config.BaseConfiguration.RegistrationId;
                // Credentials are remembered only when IsFacebookSignup is false. The user name
                // goes to Application properties and the password to SecureStorage, and each is
                // removed when its Remember setting is off.
                if (!IsFacebookSignup)
                {
                    if (Config.BaseConfiguration.RememberLoginUserName)
                        Application.Current.Properties["login.UserName"] = UserName;
                    else if (Application.Current.Properties.ContainsKey("login.UserName"))
                        Application.Current.Properties.Remove("login.UserName");
                    if (Config.BaseConfiguration.RememberLoginPassword)
                        await Xamarin.Essentials.SecureStorage.SetAsync("login.Password", Password);
                    else
                        Xamarin.Essentials.SecureStorage.Remove("login.Password");
                    // The "login.Password" key is dropped from Application properties either way.
                    // SavePropertiesAsync is not awaited, so the method continues before the save
                    // finishes.
                    Application.Current.Properties.Remove("login.Password");
                    Application.Current.SavePropertiesAsync();
                }

                _iAppContext.IsLoggedIn= true;
                OnPropertyChanged("IsLoggedIn");
                _iAppContext.IsAlertShown = false;
                
                // Entered values are cleared only after success; on failure they stay, so Try
                // Again can resubmit them.
                EBTCardNumber = "";
                ZipCode = "";
                CardholderBirthDate = "";
                Password = "";
                ConfirmPassword = "";
                UserName = "";
                
            }
            catch (WCCNotAvailableException e)
            {
                // Each catch stores the exception in _error before calling ShowError, which
                // returns without a dialog when _error is null.
                _error = e;
                ShowError(_error.Message);
            }
            catch (FormatException e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            catch (WCCInvalidResponseException e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            catch (Exception e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            finally
            {
                IsBusy = false;
            }
            IsBusy = false;

        }

        /// <summary>
        /// Standard Base64 of the given bytes; used for the hashed LoginPassword field.
        /// </summary>
        public static string Base64Encode(byte[] bytes)
        {
            return System.Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// Sends a login request with the same version, device and token fields as signup, but with
        /// no validation and no Language field; LoginPassword is added only for WCCMOBILE. On
        /// success it stores the user in CurrentUserSingleton, marks the context logged in and
        /// rotates the old token and registration ID as signup does.
        /// </summary>
        private async void OnLoginButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextRegister[0], "OnLoginButtonPress");
            IsBusy = true;
            RequestParams parms = new RequestParams();
            parms.Add("LoginID", UserName.ToLower());
            parms.Add("LoginEmail", UserName.ToLower());
            parms.Add("LoginType", this.CurrentUserLogin.Value.ToString());
            if (CurrentUserLogin == Enums.UserLoginType.WCCMOBILE)
            {
                string secPwordMd5StrBase64 = Base64Encode(MD5.GetMd5Bytes(Password));
                parms.Add("LoginPassword", secPwordMd5StrBase64);
            }
            IConfiguration config = DependencyService.Get<IConfiguration>();
            IHelper helper = DependencyService.Get<IHelper>();
            parms.Add("Version", string.Format("{0}.{1}", config.AppVersion.ToString(), config.CurrentAppBuildNumber.ToString()));
            parms.Add("DeviceType", Device.RuntimePlatform == Device.iOS ? Enums.DeviceType.IOS.Value.ToString() : Enums.DeviceType.ANDROID.Value.ToString());
            parms.Add("PushToken", Config.BaseConfiguration.PushToken == null ? "" : Config.BaseConfiguration.PushToken);
            parms.Add("OldPushToken", Config.BaseConfiguration.OldPushToken == null ? "" : Config.BaseConfiguration.OldPushToken);
            parms.Add("RegistrationId", Config.BaseConfiguration.RegistrationId == null ? "" : Config.BaseConfiguration.RegistrationId);
            parms.Add("OldRegistrationId", Config.BaseConfiguration.OldRegistrationId == null ? "" : Config.BaseConfiguration.OldRegistrationId);
            parms.Add("OSVersion", string.Format("{0}", Xamarin.Essentials.DeviceInfo.VersionString));
            parms.Add("DeviceModel", string.Format("{0}-{1}", Xamarin.Essentials.DeviceInfo.Manufacturer, Xamarin.Essentials.DeviceInfo.Model));
            MobileUser responseUser = null;
            try
            {
                responseUser = await _registerService.Login(parms, "Login", false, false);
                if (responseUser == null)
                {
                    return;
                }

                CurrentUser = responseUser;
                CurrentUser.UserName = UserName;

                CurrentUserSingleton.Instance.CurrentUser = CurrentUser;

                _iAppContext.IsLoggedIn = true;
                OnPropertyChanged("IsLoggedIn");
                _iAppContext.IsAlertShown = false;

                Config.BaseConfiguration.OldPushToken = Config.BaseConfiguration.PushToken;
                Config.BaseConfiguration.OldRegistrationId = Config.BaseConfiguration.RegistrationId;

            }
            catch (WCCLoginException e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            catch (FormatException e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            catch (Exception e)
            {
                _error = e;
                ShowError(_error.Message);
            }
            finally
            {
                IsBusy = false;
            }
            IsBusy = false;
        }

        #region commands

        /// <summary>
        /// Each get returns a new Command wrapping OnRegisterButtonPress; the async method is not
        /// awaited, so Execute returns at its first await.
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnRegisterButtonPress();
                });
            }
        }
         /// <summary>
         /// Each get returns a new Command that runs OnBackButton.
         /// </summary>
         public ICommand SelectedItemCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnBackButton();
                    
                });
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Logs the event, then pops the navigation stack back to its root page.
        /// </summary>
        public async void OnBackButton()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextRegister[0], "OnBackButton");
            await _navigation.PopToRootAsync();
        }
        #endregion

        /// <summary>
        /// Shows the message with Try Again and Cancel and clears _error before acting on the
        /// answer. Try Again reruns OnRegisterButtonPress with the fields as they are, which
        /// validates and submits again; this is registration no matter which method raised the
        /// error.
        /// </summary>
        protected async override void ShowError(string message)
        {
            if (_error == null)
                return;

            var response = await _dialogProvider.DisplayAlert(message, "", Config.BaseConfiguration.TextTryAgain[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCancel[Config.BaseConfiguration.LangNum]);
            _error = null;
            if (response)
            {
                OnRegisterButtonPress();
            }
        }
    }
}
