/*
 * Backs the change-password screen: it exposes labels picked by BaseConfiguration.LangNum, holds
 * the current, new and confirm password fields, and runs the change when ChangePasswordCommand
 * fires. The command validates the fields in OnChangePasswordButtonPress and then calls
 * ChangePassword, which hands the CHANGEPASSWORD request to the base class; AppendPayLoad supplies
 * that request's parameters as MD5 hashes. On success the saved login password is removed and the
 * app returns to the default menu. MessagingCenter messages let other code re-localize and reset
 * the page, or just clear its fields.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using XLabs.Forms.Commands;

using Config;
using Enums;
using Factories;
using Interfaces;
using Services;
using DraviRia.Extensions;

using WCCMobileServiceAgent.Services;
using WCCMobileServiceAgent.Models;
using WCCExtensions.Interfaces;


namespace DraviRia.ViewModels
{
    public class BaseChangePasswordPageViewModel : BaseViewModel
    {
        #region Fields

        string _password;
        string _confirmPassword;
        bool _isValid;
        string _currentpassword;

        #endregion

        #region Properties

        /// <summary>
        /// Computed on every get, so a language change reaches bindings only when refresh raises
        /// PropertyChanged for it.
        /// </summary>
        public string LoginLogoImageURL
        {
            get { return BaseConfiguration.HomeLogoImageURL[BaseConfiguration.LangNum]; }

        }

        /// <summary>
        /// The "Enter..." labels read the same arrays as the matching plain labels, e.g.
        /// TextEntercurrentpassword and TextCurrentPassword both read TextCurrentPassword.
        /// </summary>
        public string TextEntercurrentpassword { get { return BaseConfiguration.TextCurrentPassword[(int)BaseConfiguration.LangNum]; } }
        public string TextEnternewpassword { get { return BaseConfiguration.TextNewPassword[(int)BaseConfiguration.LangNum]; } }
        public string TextEnterconfirmpassword { get { return BaseConfiguration.TextConfirmPassword[(int)BaseConfiguration.LangNum]; } }
        public string TextCurrentPassword { get { return BaseConfiguration.TextCurrentPassword[(int)BaseConfiguration.LangNum]; } }
        public string TextNewPassword { get { return BaseConfiguration.TextNewPassword[(int)BaseConfiguration.LangNum]; } }
		public string TextConfirmPassword { get { return BaseConfiguration.TextConfirmPassword[(int)BaseConfiguration.LangNum]; } }
        public string TextChangePassword { get { return BaseConfiguration.TextChangePassword[(int)BaseConfiguration.LangNum]; } }

        public string Password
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

        public string CurrentPassword
        {
            get
            {
                return _currentpassword;
            }
            set
            {
                _currentpassword = value;
                OnPropertyChanged("CurrentPassword");
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                _confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        /// <summary>
        /// Set to true in the constructor and not changed anywhere else in this class.
        /// </summary>
        public bool IsValidUser
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
                OnPropertyChanged("IsValidUser");
            }
        }

        #endregion

        #region Constructors

        public BaseChangePasswordPageViewModel(INavigator navigator,
                                               IService service,
                                               IDialogProvider dialogProvider,
                                               IViewFactory viewFactory,
                                               IThemeManager themeManager,
                                               IAnalyticsReport analyticsreport,
                                               IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {


            Title = BaseConfiguration.TextChangePassword[BaseConfiguration.LangNum];
            IsValidUser = true;

            // MessagingCenter receives the string "Refresh" as the subscriber object, so a
            // Send<string, string> with message name "ChangePasswordPage" runs refresh, and one
            // named "ChangePasswordPageCleanup" only clears the three fields.
            MessagingCenter.Subscribe<string, string>("Refresh", "ChangePasswordPage", (sender, arg) =>
            {
                refresh();
            });

            MessagingCenter.Subscribe<string, string>("Refresh", "ChangePasswordPageCleanup", (sender, arg) =>
            {
                cleanup();
            });

        }
        /// <summary>
        /// This overload passes nothing to the base services and subscribes to no messages.
        /// </summary>
        public BaseChangePasswordPageViewModel() { }
        #endregion

        #region Override Methods

        public override void refresh()
        {
			// FaTitle always takes index 0, whatever LangNum is.
			this.FaTitle = BaseConfiguration.TextChangePassword[0];
			base.refresh();
            Title = BaseConfiguration.TextChangePassword[(int)BaseConfiguration.LangNum];
            Password = "";
            ConfirmPassword = "";
            CurrentPassword = "";
            
            
            // The label properties have no backing fields, so these notifications make bindings
            // read them again in the current language.
            OnPropertyChanged("LoginLogoImageURL");
            OnPropertyChanged("TextEntercurrentpassword");
            OnPropertyChanged("TextEnternewpassword");
            OnPropertyChanged("TextEnterconfirmpassword");
            OnPropertyChanged("TextCurrentPassword");
            OnPropertyChanged("TextNewPassword");
			OnPropertyChanged("TextConfirmPassword");
			OnPropertyChanged("TextChangePassword");

            IsBusy = false;
        }

        private void cleanup()
        {
            Password = "";
            ConfirmPassword = "";
            CurrentPassword = "";
        }
        /// <summary>
        /// Adds parameters only for CHANGEPASSWORD and returns an empty RequestParams for any other
        /// request type. Each password is MD5-hashed to bytes and then base64-encoded; the
        /// current-password value is sent twice, as CurrentPassword and OldPassword. The token is
        /// null when there is no current user.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
		{            
			RequestParams parameters = new RequestParams();

            if(requestType == WebServiceRequestType.CHANGEPASSWORD)
            {
				var md5HashOCPassword = WCCExtensions.Helper.MD5.GetMd5Bytes(this.CurrentPassword);
				var encodedOCP = Base64Encode(md5HashOCPassword);
				var md5HashNewPassword = WCCExtensions.Helper.MD5.GetMd5Bytes(this.Password);
				var encodedNP = Base64Encode(md5HashNewPassword);
				parameters.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
				parameters.Add("CurrentPassword", encodedOCP);
				parameters.Add("NewPassword", encodedNP);
				parameters.Add("OldPassword", encodedOCP);
			}
			return parameters;
		}

		public static string Base64Encode(byte[] bytes)
		{
			return System.Convert.ToBase64String(bytes);
		}        

        /// <summary>
        /// Declared async void, so the command starts it without awaiting. Any non-null result from
        /// the base request is treated as success.
        /// </summary>
        public override async void ChangePassword()
		{
                var result = await ProcessUserWebServiceRequest(WebServiceRequestType.CHANGEPASSWORD);

                if (result != null)
                {                    
                    await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextSuccess[(int)Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextPasswordchangedsuccessfully[(int)Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[(int)Config.BaseConfiguration.LangNum]);
                                
                    // The saved password is removed from both the application properties and
                    // SecureStorage, then the properties are persisted, so the old password does
                    // not stay stored.
                    if (Application.Current.Properties.ContainsKey("login.Password"))
					{
                        Application.Current.Properties.Remove("login.Password");
					}
                    Xamarin.Essentials.SecureStorage.Remove("login.Password");
                    await Application.Current.SavePropertiesAsync();
                    

					this.CurrentPassword = "";
					this.ConfirmPassword = "";
					this.Password = "";
					// Fields are cleared before leaving, so the page does not show the old values
					// when it is opened again.
					await _iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);
                }
				else
				{
					// The failure text is built from the IConfiguration message followed by the
					// localized "Please try again" words.
					var iConfiguration = DependencyService.Get<IConfiguration>();
					await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextFailure[(int)Config.BaseConfiguration.LangNum], iConfiguration.GetTextChangePasswordIsFailed()[ Config.BaseConfiguration.LangNum ] + ". " + Config.BaseConfiguration.TextPlease[(int)Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.Texttryagain[(int)Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[(int)Config.BaseConfiguration.LangNum]);
				}                
            
        }

        #endregion

        #region Status Validation

        /// <summary>
        /// Checks run in a fixed order (current entered, new entered, new meets the pattern rules,
        /// confirm entered, confirm equals new). The first failure shows its message and stops, so
        /// ChangePassword is reached only when every check passes.
        /// </summary>
        void OnChangePasswordButtonPress()
        {        
			var iConfiguration = DependencyService.Get<IConfiguration>();
			_iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextChangePassword[0], "OnChangePasswordButtonPress");
            if (string.IsNullOrEmpty(this.CurrentPassword))
            {
                ShowValidationError(BaseConfiguration.TextPlease[(int)BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textcurrentpassword[BaseConfiguration.LangNum] + ".\n" + BaseConfiguration.TextYourpasswordmusthave[BaseConfiguration.LangNum]);
                return;
			}
            if (string.IsNullOrEmpty(this.Password))
            {
                ShowValidationError(BaseConfiguration.TextPlease[(int)BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textnewpassword[BaseConfiguration.LangNum] + ".\n" + BaseConfiguration.TextYourpasswordmusthave[BaseConfiguration.LangNum]);
                return;
            }

            // The new password needs at least one digit, one uppercase and one lowercase ASCII
            // letter, and a length of 8 to 20. For example, "Abcdefg1" passes, while "abcdefg1"
            // fails because it has no uppercase letter. Since "." does not match a newline, a
            // value that contains one fails the length rule.
            Regex regexItem = new Regex("[0-9]+");
            Regex regexItem1 = new Regex("[A-Z]+");
            Regex regexItem2 = new Regex("[a-z]+");
            Regex regexItem3 = new Regex("^.{8,20}$");
            if (!regexItem.IsMatch(Password) || !regexItem1.IsMatch(Password) || !regexItem2.IsMatch(Password) || !regexItem3.IsMatch(Password))
            {
                ShowValidationError(BaseConfiguration.TextPlease[(int)BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + iConfiguration.GetTextvalidnewpassword()[BaseConfiguration.LangNum] + ".\n" + BaseConfiguration.TextYourpasswordmusthave[BaseConfiguration.LangNum]);
                return;
            }
			if (string.IsNullOrEmpty(this.ConfirmPassword))
			{
                ShowValidationError(BaseConfiguration.TextPlease[(int)BaseConfiguration.LangNum] + " " + BaseConfiguration.Textenter[BaseConfiguration.LangNum] + " " + BaseConfiguration.Textconfirmpassword[BaseConfiguration.LangNum] + ".\n" + BaseConfiguration.TextYourpasswordmusthave[BaseConfiguration.LangNum]);
				return;
			}
			// string.Equals(string) compares ordinally, so the check is case-sensitive.
			if (!this.Password.Equals(this.ConfirmPassword))
            {
                ShowValidationError(BaseMessages.NewPasswordAndConfirmPasswordDidntMatch[BaseConfiguration.LangNum]);
                return;
            }
            ChangePassword();
        }

        #endregion

        #region Override Commands

        /// <summary>
        /// The expression body builds a new Command each time the property is read.
        /// </summary>
        public ICommand ChangePasswordCommand =>
                    new Command(() =>
                    {
                        OnChangePasswordButtonPress();
                    });

        #endregion
    }
}
