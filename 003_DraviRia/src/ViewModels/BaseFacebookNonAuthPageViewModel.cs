/*
 * Drives the in-app web view used to sign in with Facebook without an existing session. refresh
 * first points UrlSource at the Facebook logout URL, then two seconds later switches it to the
 * OAuth dialog that returns an access token. Once AccessToken holds a token,
 * FacebookProfileRequestCommand fetches the profile, pops this page and reports the outcome
 * through MessagingCenter: first SocialProcess with a success flag, then FBUser or
 * SocialProcessFail carrying a MobileUser. Subscriptions made in the constructor let other code
 * trigger refresh and cleanup by message.
 */
using System;
using WCCMobileServiceAgent.Services;
using System.Windows.Input;
using Services;
using Config;
using Interfaces;
using Factories;
using WCCMobileServiceAgent.Exceptions;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using Enums;

using Xamarin.Forms;
using System.Threading.Tasks;
using Core;

namespace DraviRia.ViewModels
{
    public class BaseFacebookNonAuthPageViewModel : BaseViewModel
    {
        #region Private Fields
        private string _urlSource;
        private string _accessToken;
        private bool _makeRequest;
        private bool _isLeftArrowVisible;
        private bool _isRightArrowVisible;
        /// <summary>
        /// Shown only on iOS; it is set in both the constructor and refresh.
        /// </summary>
        private bool _isBarVisible;
        #endregion

        #region Public Properties

        public String TextAuthenticate => BaseConfiguration.TextAuthenticate[BaseConfiguration.LangNum];
        public String TextCancel => BaseConfiguration.TextCancel[BaseConfiguration.LangNum];

        /// <summary>
        /// Read from the theme manager on each access; refresh raises its change notification so a
        /// theme change reaches the view.
        /// </summary>
        public Color CancelButtonColor => _themeManager.HyperLinkColor;

        public string UrlSource
        {
            get { return _urlSource; }
            set
            {
                _urlSource = value;
                OnPropertyChanged("UrlSource");
            }
        }

        public string AccessToken
        {
            get { return _accessToken; }
            set
            {
                _accessToken = value;
                OnPropertyChanged("AccessToken");
            }
        }

        public bool MakeRequest
        {
            get { return _makeRequest; }
            set
            {
                _makeRequest = value;
                OnPropertyChanged("MakeRequest");
            }
        }

        public bool IsLeftArrowVisible
        {
            get { return _isLeftArrowVisible; }
            set
            {
                _isLeftArrowVisible = value;
                OnPropertyChanged("IsLeftArrowVisible");
            }
        }

        public bool IsRightArrowVisible
        {
            get { return _isRightArrowVisible; }
            set
            {
                _isRightArrowVisible = value;
                OnPropertyChanged("IsRightArrowVisible");
            }
        }

        public bool IsBarVisible
        {
            get { return _isBarVisible; }
            set
            {
                _isBarVisible = value;
                OnPropertyChanged("IsBarVisible");
            }
        }

        #endregion

        public BaseFacebookNonAuthPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base (navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;
            _webservice = service;
            _dialogProvider = dialogProvider;
 

            Title = "Facebook";

            // Starts busy; refresh clears this only after the OAuth dialog URL is set.
            IsBusy = true;


            if (Device.RuntimePlatform == "iOS") {
                IsBarVisible = true;
            }
            else {
                IsBarVisible = false;
            }
            IsLeftArrowVisible = false;
            IsRightArrowVisible = false;

            // Messages "FacebookNonAuthPage" and "FacebookNonAuthPageCleanup" run refresh and
            // cleanup respectively, with this instance as the subscriber.
            MessagingCenter.Subscribe<string, string>("Refresh", "FacebookNonAuthPage",
            (sender, arg) => {
                refresh();
            });

            MessagingCenter.Subscribe<string, string>("Cleanup", "FacebookNonAuthPageCleanup",
                (sender, arg) => {
                    cleanup();
                });
        }

        public override void refresh() {
            FaTitle = GetType().Name;
            base.refresh();

            // Resolved here and captured by the delayed callback below, which reads
            // FacebookClientID from it.
            Interfaces.IConfiguration configuration = DependencyService.Get<Interfaces.IConfiguration>();

            Title = "Facebook";

            OnPropertyChanged("TextAuthenticate");
            OnPropertyChanged("TextCancel");
            OnPropertyChanged("CancelButtonColor");

            if (Device.RuntimePlatform == "iOS") {
                IsBarVisible = true;
            }
            else {
                IsBarVisible = false;
            }

            // Logout
            string tsource = "https://www.facebook.com/logout.php?next=http://facebook.com&access_token=" + AccessToken;
            // The logout URL is loaded first; the OAuth dialog replaces it after the delay below.
            UrlSource = tsource;
            IsBusy = true;
                // The continuation runs after 2000 ms off the UI thread, so the UrlSource and
                // IsBusy updates are marshalled to the main thread. The dialog asks for a token
                // response with the email scope and redirects to the login_success page.
                Task.Delay(2000).ContinueWith(_ => {
                    Device.BeginInvokeOnMainThread(() => {
                        string src = "https://www.facebook.com/dialog/oauth?client_id=" +
                        configuration.FacebookClientID + "&display=popup&response_type=token&scope=email&redirect_uri=http://www.facebook.com/connect/login_success.html";
                        UrlSource = src;
                        IsBusy = false;
                        });
                });
        }

        /// <summary>
        /// Only loads the logout URL; it does not clear AccessToken or change IsBusy.
        /// </summary>
        private void cleanup() {
            string tsource = "https://www.facebook.com/logout.php?next=http://facebook.com&access_token=" + AccessToken;
            UrlSource = tsource;
        }

        #region Private Methods
        /// <summary>
        /// Declared async void and started without awaiting from FacebookProfileRequestCommand, so
        /// exceptions from the profile request are caught here rather than reaching the command. It
        /// clears CurrentUser before the request, and this method never sets it again.
        /// </summary>
        private async void OnFacebookProfileRequest() {
            _iAnalyticsReport.LogMethodEvent(FaTitle, "OnFacebookProfileRequest");

            CurrentUserSingleton.Instance.CurrentUser = null;
            IsBusy = true;
            MobileUser FacebookInfo = null;
            try {
                FacebookInfo = await _webservice.GetFacebookProfileInformation(AccessToken, "", false, false);
					// A null profile counts as a failure: send false on SocialProcess, pop the
					// page, then send an empty MobileUser as SocialProcessFail.
					if (FacebookInfo == null) {
                        MobileUser defaultMobileUser = new MobileUser();
                        MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", false);
                        await _navigation.PopAsync();

                        MessagingCenter.Send<string, MobileUser>("SocialProcessFail", "SocialProcessFail", defaultMobileUser);
                        return;
                    }
                    // Copies only the names, email and ID into a new user; the email also serves
                    // as UserName.
                    MobileUser FBuser = new MobileUser();

                    FBuser.FirstName = FacebookInfo.FirstName;
                    FBuser.LastName = FacebookInfo.LastName;
                    FBuser.Email = FacebookInfo.Email;
                    FBuser.UserName = FacebookInfo.Email;
                    FBuser.UserID = FacebookInfo.UserID;
                    // The order is status flag, then pop, then the user message, matching the
                    // failure paths.
                    MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", true);
                    await _navigation.PopAsync();

                    MessagingCenter.Send<string, MobileUser>("FBLogin", "FBUser", FBuser);
            } catch (WCCLoginException ex) {
                _error = ex;
                MobileUser fbFailed = new MobileUser();
                MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", false);
                await _navigation.PopAsync();
                MessagingCenter.Send<string, MobileUser>("SocialProcessFail", "SocialProcessFail", fbFailed);
            } catch (FormatException ex) {
                _error = ex;
                MobileUser fbFailed = new MobileUser();
                MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", false);
                await _navigation.PopAsync();
                MessagingCenter.Send<string, MobileUser>("SocialProcessFail", "SocialProcessFail", fbFailed);
            } catch (Exception ex) {
                _error = ex;
                MobileUser fbFailed = new MobileUser();
                MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", false);
                await _navigation.PopAsync();
                MessagingCenter.Send<string, MobileUser>("SocialProcessFail", "SocialProcessFail", fbFailed);
            } finally {
                // Runs on every path through the try, including the early return.
                IsBusy = false;
            }
            IsBusy = false;
        }
        #endregion

        #region ICommand Interface Methods

        /// <summary>
        /// These two commands let the view set and clear IsBusy directly.
        /// </summary>
        public ICommand ActivityCommand => new Command(() => {
                IsBusy = true;
            });

        public ICommand StopActivityCommand => new Command(() => {
                IsBusy = false;
            });

        /// <summary>
        /// Does not await the request; the command returns as soon as the request starts.
        /// </summary>
        public ICommand FacebookProfileRequestCommand => new Command(
            () => {
                OnFacebookProfileRequest();
            });


        /// <summary>
        /// Pops only this page and sends no SocialProcess message, unlike LoginCommand.
        /// </summary>
        public ICommand HardwareBackButtonCommand => new Command(async () => {
                await _navigation.PopAsync();
            });
        #endregion

   

    /// <summary>
    /// Leaves the services unset and registers no message subscriptions.
    /// </summary>
    public BaseFacebookNonAuthPageViewModel() { }
        // For Sign In Button
        public ICommand LoginCommand => new Command(
    
        () => {
            OnLoginCommand();
        } );
        /// <summary>
        /// Reports the social sign-in as not completed, then pops to the root of the navigation
        /// stack.
        /// </summary>
        private async void OnLoginCommand()
        {
            // Go back to Login Page
            _iAnalyticsReport.LogMethodEvent(FaTitle, "OnLoginCommand");
            MessagingCenter.Send<string, bool>("SocialProcess", "SocialProcess", false);
            await _navigation.PopToRootAsync();
        }

    }
}
