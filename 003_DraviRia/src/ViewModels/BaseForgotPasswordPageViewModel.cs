/*
 * Runs a two-step password recovery. First, the email, card number, zip code and birth date are
 * checked locally and sent as a VALIDATEUSER request, and a non-empty returned token sets
 * IsValidUser. Then the new password is checked against complexity rules and sent with that token
 * as a CHANGEPASSWORD request. AppendPayLoad supplies the parameters for both request types. Every
 * label property reads a localized array at Config.BaseConfiguration.LangNum, and refresh
 * re-raises their notifications and clears all inputs when the subscribed message arrives.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

using Services;
using WCCMobileServiceAgent.Services;
using Interfaces;
using Factories;
using WCCExtensions.Interfaces;
using ExtendedViews;
using WCCMobileServiceAgent.Models;
using Enums;

namespace DraviRia.ViewModels
{
    public class BaseForgotPasswordPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each label getter indexes its array with the current LangNum on every read, so after
        /// LangNum changes a bound view shows the new language only once refresh raises the change
        /// notification.
        /// </summary>
        public string LoginLogoImageURL
        {
            get { return Config.BaseConfiguration.HomeLogoImageURL[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEnteremail
        {
            get { return Config.BaseConfiguration.TextEmail[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEnternewpassword
        {
            get { return Config.BaseConfiguration.TextNewPassword[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEnterconfirmpassword
        {
            get { return Config.BaseConfiguration.TextConfirmPassword[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEmail
        {
            get { return Config.BaseConfiguration.TextEmail[Config.BaseConfiguration.LangNum]; }
        }

        public string TextNewPassword
        {
            get { return Config.BaseConfiguration.TextNewPassword[Config.BaseConfiguration.LangNum]; }
        }

        public string TextConfirmPassword
        {
            get { return Config.BaseConfiguration.TextConfirmPassword[Config.BaseConfiguration.LangNum]; }
        }

        public string TextChangePassword
        {
            get { return Config.BaseConfiguration.TextChangePassword[Config.BaseConfiguration.LangNum]; }
        }

        public string ForgotPasswordButtonTitle
        {
            get { return Config.BaseConfiguration.TextForgotPassword[Config.BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// This is a field initializer, so it runs for both constructors, including the
        /// parameterless one that skips the base dependencies.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();

        /// <summary>
        /// This getter and TextEntereRALRIVELCardNumber read the same array through config, so both
        /// return identical text.
        /// </summary>
        public string TexteRALRIVELCardNumber
        {
            get { return config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEntereRALRIVELCardNumber
        {
            get { return config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum]; }
        }

        public string TextCardholderBirthDate
        {
            get { return Config.BaseConfiguration.TextCardholderBirthDate[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEnterCardholderBirthDate
        {
            get { return Config.BaseConfiguration.TextCardholderBirthDate[Config.BaseConfiguration.LangNum]; }
        }

        public string TextMailingAddressZipCode
        {
            get { return Config.BaseConfiguration.TextMailingAddressZipCode[Config.BaseConfiguration.LangNum]; }
        }

        public string TextEntermailingaddresszipcode
        {
            get { return Config.BaseConfiguration.TextMailingAddressZipCode[Config.BaseConfiguration.LangNum]; }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                value = string.IsNullOrEmpty(value) ? value : value.Trim();
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        /// <summary>
        /// The backing field's name differs from the property, but it holds only the zip code
        /// entered on this page.
        /// </summary>
        private string _ralrivelFamilyID;
        public string ZipCode
        {
            get { return _ralrivelFamilyID; }
            set
            {
                _ralrivelFamilyID = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        private string _ebtCardNumber;
        public string EBTCardNumber
        {
            get { return _ebtCardNumber; }
            set
            {
                _ebtCardNumber = value;
                OnPropertyChanged(nameof(EBTCardNumber));
            }
        }

        /// <summary>
        /// The initializer does not go through the setter, so CardholderBirthDate stays null until
        /// a date is actually assigned.
        /// </summary>
        private DateTime _cardholderDayofBirth = DateTime.Now;

        public DateTime CardholderDayofBirth
        {
            get
            {
                return _cardholderDayofBirth;
            }

            set
            {
                _cardholderDayofBirth = value;
                OnPropertyChanged(nameof(CardholderDayofBirth));
                // Keeps the text field in step with the picked date. For example, 4 July 1990
                // becomes "07/04/1990", the pattern OnForgotPasswordButtonPress later parses with
                // en-US culture.
                CardholderBirthDate = CardholderDayofBirth.ToString("MM/dd/yyyy");
            }
        }

        private string _cardholderBirthDate;
        public string CardholderBirthDate
        {
            get { return _cardholderBirthDate; }
            set
            {
                _cardholderBirthDate = value;
                OnPropertyChanged(nameof(CardholderBirthDate));
            }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// This holds the first element of the VALIDATEUSER result, and AppendPayLoad sends it as
        /// "Token" with CHANGEPASSWORD.
        /// </summary>
        private string _userToken;
        public string UserToken
        {
            get { return _userToken; }
            set
            {
                _userToken = value;
                OnPropertyChanged(nameof(UserToken));
            }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                _confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }
       
        private bool _isValid;
        /// <summary>
        /// This becomes true only when validation returns a non-empty token. refresh and a
        /// successful password change set it back to false.
        /// </summary>
        public bool IsValidUser
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                OnPropertyChanged(nameof(IsValidUser));
            }
        }

        private Core.MobileUser _responseUser;
        public Core.MobileUser CurrentUser
        {
            get { return _responseUser; }
            set
            {
                _responseUser = value;
                OnPropertyChanged(nameof(CurrentUser));
            }
        }

        private bool _isDigitsVisible;

        /// <summary>
        /// The constructor subscribes before the base refresh runs. The subscription uses the
        /// string "Refresh" as the subscriber key, so any later unsubscribe has to pass that same
        /// object.
        /// </summary>
        public BaseForgotPasswordPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            IsValidUser = false;
            Title = Config.BaseConfiguration.TextForgotPassword[Config.BaseConfiguration.LangNum];

            // In this overload the second argument is the message name, so the callback fires for
            // "ForgotPasswordPage" messages sent with a string sender and a string argument.
            MessagingCenter.Subscribe<string, string>("Refresh", "ForgotPasswordPage", (sender, arg) =>
            {
                refresh();
            });
        }

        /// <summary>
        /// This constructor sets no Title and adds no message subscription, so an instance built
        /// with it is not reset by the "ForgotPasswordPage" message.
        /// </summary>
        public BaseForgotPasswordPageViewModel()
        { }

        public override void refresh()
        {
            // FaTitle uses index 0 whatever the current language is, the same fixed index the
            // analytics calls use. It is set before base.refresh runs.
            FaTitle = Config.BaseConfiguration.TextForgotPassword[0];
            base.refresh();

            // After base.refresh, every localized label is re-announced so bound views re-read it
            // with the current LangNum.
            Title = Config.BaseConfiguration.TextForgotPassword[Config.BaseConfiguration.LangNum];
            OnPropertyChanged(nameof(LoginLogoImageURL));
            OnPropertyChanged(nameof(TextEnteremail));
            OnPropertyChanged(nameof(TextEnternewpassword));
            OnPropertyChanged(nameof(TextEnterconfirmpassword));
            
            OnPropertyChanged(nameof(TextEmail));
            OnPropertyChanged(nameof(TextNewPassword));
            OnPropertyChanged(nameof(TextConfirmPassword));
            OnPropertyChanged(nameof(TextChangePassword));
            OnPropertyChanged(nameof(ForgotPasswordButtonTitle));
            OnPropertyChanged(nameof(TexteRALRIVELCardNumber));
            OnPropertyChanged(nameof(TextEntereRALRIVELCardNumber));
            OnPropertyChanged(nameof(TextCardholderBirthDate));
            OnPropertyChanged(nameof(TextEnterCardholderBirthDate));
            OnPropertyChanged(nameof(TextMailingAddressZipCode));
            OnPropertyChanged(nameof(TextEntermailingaddresszipcode));
            // IsBusy brackets the reset, and IsValidUser returns to false, which sends the page
            // back to the first step.
            IsBusy = true;
            IsValidUser = false;

            // The inputs are cleared to "" rather than null, so the later IsNullOrEmpty checks
            // still catch them. CardholderDayofBirth keeps its last value.
            UserName = "";
            EBTCardNumber = "";
            CardholderBirthDate = "";
            ZipCode = "";
            Password = "";
            ConfirmPassword = "";
            UserToken = "";

            // This is raised by a string literal rather than nameof, so the compiler does not
            // check the name.
            OnPropertyChanged("ButtonHeight");
            IsBusy = false;
        }

        /// <summary>
        /// Request types other than VALIDATEUSER and CHANGEPASSWORD get an empty parameter set.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams rm = new RequestParams();

            if (requestType == WebServiceRequestType.VALIDATEUSER)
            {
                rm.Add("LoginType", UserLoginType.WCCMOBILE.Value.ToString());
                // UserName has already passed the non-empty and email checks before ValidateUser
                // runs, so ToLower is applied to a real value. The same lowercased email goes into
                // both LoginID and LoginEmail.
                rm.Add("LoginID", UserName.ToLower());
                rm.Add("LoginEmail", UserName.ToLower());
                rm.Add("EBTCard", EBTCardNumber);
                rm.Add("ZipCode", ZipCode);
                rm.Add("BirthDate", CardholderBirthDate);
            }
            else if (requestType == WebServiceRequestType.CHANGEPASSWORD)
            {
                // The new password is hashed with MD5 and then Base64-encoded, so the 16-byte
                // digest becomes a 24-character string ending in "==". OldPassword is sent empty,
                // and the token is the only credential included.
                var md5 = Base64Encode(WCCExtensions.Helper.MD5.GetMd5Bytes(Password));
                rm.Add("Token", UserToken);
                rm.Add("OldPassword", "");
                rm.Add("NewPassword",md5);
            }

            return rm;
        }

        /// <summary>
        /// Returns standard Base64 with padding. For example, three bytes become four characters.
        /// </summary>
        public static string Base64Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Because this is async void, OnChangePasswordButtonPress returns before the request
        /// finishes and cannot catch its exceptions.
        /// </summary>
        public override async void ChangePassword()
        {
            var response = await ProcessUserWebServiceRequest(WebServiceRequestType.CHANGEPASSWORD);
            // A null response counts as failure and leaves the page and all inputs unchanged.
            if (response != null)
            {
                await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextSuccess[Config.BaseConfiguration.LangNum], 
                    Config.BaseConfiguration.TextPasswordhasbeenchangedsuccessfully[Config.BaseConfiguration.LangNum], 
                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);

                // The stored password is removed from both Application.Properties and
                // SecureStorage, then SavePropertiesAsync writes the property change to storage.
                if (Application.Current.Properties.ContainsKey("login.Password"))
                {
                    Application.Current.Properties.Remove("login.Password");
                }
                Xamarin.Essentials.SecureStorage.Remove("login.Password");

                await Application.Current.SavePropertiesAsync();

                            // Resets every field, including the token, so the page cannot reuse
                            // the token after it has been spent.
                            IsValidUser = false;

                            UserName = "";
                            EBTCardNumber = "";
                            ZipCode = "";
                            CardholderBirthDate = "";
                            Password = "";
                            ConfirmPassword = "";
                            UserToken = "";

                // The page is popped only after the alert is dismissed, because the alert is
                // awaited first.
                await _navigation.PopAsync();
            } 
            else
            {
                // The failure text is assembled from separate localized fragments joined with ". "
                // and spaces.
                await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextFailure[Config.BaseConfiguration.LangNum], 
                    config.GetTextChangePasswordIsFailed()[Config.BaseConfiguration.LangNum] + ". "
                    + Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " "
                    + Config.BaseConfiguration.Texttryagain[Config.BaseConfiguration.LangNum],
                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
               

            }
        }

        public override async void ValidateUser()
        {
            // The result is cast directly, so it must be null or a string[], and the token is read
            // from element 0.
            var ms = (string[]) await ProcessWebServiceRequest(WebServiceRequestType.VALIDATEUSER);
            if (ms != null)
            {
                UserToken = ms[0];
                // A returned array with an empty token counts as invalid credentials and shows the
                // same alert as a null result.
                IsValidUser = !string.IsNullOrEmpty(UserToken);
                if (!IsValidUser)
                {
                    await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextFailure[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                        Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum]+ " " +
                        Config.BaseConfiguration.Textvaliduserdetails[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                }
            }
            else
            {
                await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextFailure[Config.BaseConfiguration.LangNum],
                    Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textvaliduserdetails[Config.BaseConfiguration.LangNum],
                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                IsValidUser = false;
            }
        }

        /// <summary>
        /// The checks run in order, and the first failure shows one message and stops: empty
        /// password, empty confirmation, mismatch, then complexity.
        /// </summary>
        private void OnChangePasswordButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextForgotPassword[0], "OnChangePasswordButtonPress");

            if (string.IsNullOrEmpty(Password))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textnewpassword[Config.BaseConfiguration.LangNum] + ".\n" +
                    Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                return;
            }

            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textvalidconfirmpassword[Config.BaseConfiguration.LangNum] + ".\n" +
                    Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                return;
            }

            // Equals here is ordinal and case-sensitive, so "Abc" and "abc" do not match.
            if (!Password.Equals(ConfirmPassword))
            {
                ShowValidationError(Config.BaseMessages.NewPasswordAndConfirmPasswordDidntMatch[Config.BaseConfiguration.LangNum]);
                return;
            }

            // The password needs at least one digit, one uppercase and one lowercase ASCII letter,
            // and 8 to 20 characters. For example, "Passw0rd" passes, "password1" fails for lack
            // of an uppercase letter, and "Pa1" fails on length.
            var digitregex = new Regex("[0-9]+");
            var upperregex = new Regex("[A-Z]+");
            var lowerregex = new Regex("[a-z]+");
            // The dot does not match a newline, so a password containing a line break fails this
            // length test.
            var minCharacters = new Regex("^.{8,20}$");

            if (!digitregex.IsMatch(Password) || !upperregex.IsMatch(Password) || !lowerregex.IsMatch(Password)
                || !minCharacters.IsMatch(Password))
            {
                ShowValidationError(Config.BaseConfiguration.TextYourpasswordmusthave[Config.BaseConfiguration.LangNum]);
                return;
            }

            ChangePassword();
        }

        /// <summary>
        /// The checks run in order: email present, email format, card number, zip code, birth date
        /// present, birth date format, then not in the future. Only when all of them pass is
        /// ValidateUser called.
        /// </summary>
        private void OnForgotPasswordButtonPress()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextForgotPassword[0], "OnForgotPasswordButtonPress");

            if (string.IsNullOrEmpty(UserName))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textemail[Config.BaseConfiguration.LangNum]);
                return;
            }

            // IsEmail is an extension method that judges the format of the already-trimmed
            // UserName.
            if (!UserName.IsEmail())
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textvalidemail[Config.BaseConfiguration.LangNum]);
                return;
            }

            if (string.IsNullOrEmpty(EBTCardNumber))
            {

                // This local variable shadows the config field but resolves the same service
                // again.
                IConfiguration config = DependencyService.Get<IConfiguration>();

                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    config.GetTexteRALRIVELCardNumber()[Config.BaseConfiguration.LangNum]);
                return;
            }

            if (string.IsNullOrEmpty(ZipCode))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textmailingaddresszipcode[Config.BaseConfiguration.LangNum]);
                return;
            }

            if (string.IsNullOrEmpty(CardholderBirthDate))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                     Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                     Config.BaseConfiguration.Textbirthdate[Config.BaseConfiguration.LangNum]);
                return;
            }

            // Parsing is exact against MM/dd/yyyy in en-US. For example, "07/04/1990" parses,
            // while "13/01/1990" and "02/30/1990" fail because no such month or day exists.
            string[] formats = { "MM/dd/yyyy" };
            DateTime parsedDateTime;
            //If date entered is not in correct format
            if (!DateTime.TryParseExact(CardholderBirthDate, formats, new CultureInfo("en-US"), DateTimeStyles.None, out parsedDateTime))
            {
                ShowValidationError(Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textenter[Config.BaseConfiguration.LangNum] + " " +
                    Config.BaseConfiguration.Textbirthdate[Config.BaseConfiguration.LangNum] + " "
                    + Config.BaseConfiguration.TextinMMDDYYFormat[Config.BaseConfiguration.LangNum] + "\n" +
                    Config.BaseConfiguration.TextDateEntered?.ToString() + ":'" + CardholderBirthDate + "'");
                return;
            }

            //If date entered is in future
            if (DateTime.Now < parsedDateTime)
            {
                ShowValidationError(Config.BaseMessages.BirthDateCannotBeFutureDate[Config.BaseConfiguration.LangNum]);
                return;
            }

            ValidateUser();
        }

        /// <summary>
        /// Each read creates a new Command, so a binding that reads the property twice gets two
        /// separate objects.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(() => OnForgotPasswordButtonPress());
            }
        }

        public ICommand ChangePasswordCommand
        {
            get
            {
                return new Command(() => OnChangePasswordButtonPress());
            }
        }

        /// <summary>
        /// Does nothing when _error is null. Otherwise it shows the error message with retry and
        /// cancel choices.
        /// </summary>
        private async void ShowError()
        {
            if (_error == null)
                return;

            var retry = await _dialogProvider.DisplayAlert(_error.Message, "", Config.BaseConfiguration.TextTryAgain[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCancel[Config.BaseConfiguration.LangNum]);

            // _error is cleared before any retry, so a new failure during that retry can set a
            // fresh error.
            _error = null;

            if (retry)
            {
                // A retry runs the full validation sequence again against the current field
                // values.
                OnForgotPasswordButtonPress();
            }
        }



    }
}
