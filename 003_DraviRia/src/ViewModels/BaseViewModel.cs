/*
 * Holds the services each page's view model is built with and runs its web-service calls. A page's
 * view model overrides AppendPayLoad to give a request's values. ProcessWebServiceRequest clears
 * the error flags, takes those values, sends the call through Send, which maps each request kind
 * to an IService method and name, and turns empty answers and WCCException failures into null. A
 * failure leaves the exception in _error and its type flagged in IsShowingErrorForType for the
 * page to read; an expired session also logs the user out, with one alert. The rest are theme
 * values for bindings, alerts, back navigation and empty hooks for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Config;
using Core;
using DraviRia.Extensions;
using Enums;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Exceptions;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The base of every page's view model: the services it is given, the web-service request each page makes
    /// through AppendPayLoad, the alerts, and the navigation hooks the app's view models override.
    /// </summary>
    public class BaseViewModel : CoreViewModel
    {
        /// <summary>
        /// These stay null with the parameterless constructor, so members that use them need the
        /// full one.
        /// </summary>
        protected INavigator _navigation;
        protected IService _webservice;
        protected IDialogProvider _dialogProvider;
        protected IViewFactory _viewFactory;
        protected IThemeManager _themeManager;
        protected IAnalyticsReport _iAnalyticsReport;
        protected IAppContext _iAppContext;
        /// <summary>
        /// The last WCCException caught by ProcessWebServiceRequest; ShowError and
        /// FacebookShowError clear it once their alert is dismissed.
        /// </summary>
        protected Exception _error;

        bool _isBusy;
        string _title;
        string _activeEBTCard;
        /// <summary>
        /// Starts at the theme's static height; a page can set it later.
        /// </summary>
        double _deviceStatusNavHeight = BaseThemeManager.DeviceStatusNavHeightD;

        public BaseViewModel()
        {
        }

        public BaseViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
        {
            _navigation = navigator;
            _webservice = service;
            _dialogProvider = dialogProvider;
            _viewFactory = viewFactory;
            _themeManager = themeManager;
            _iAnalyticsReport = analyticsreport;
            _iAppContext = appContext;
        }

        /// <summary>Keyed by ExceptionType.Value: true when the last web-service request failed that way.</summary>
        public Dictionary<int, bool> IsShowingErrorForType { get; } = ExceptionType.All.ToDictionary(t => t.Value, t => false);

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        /// <summary>The screen's name in the first language, for analytics.</summary>
        public string FaTitle { get; set; }
        public string ActiveEBTCard { get => _activeEBTCard; set => SetProperty(ref _activeEBTCard, value); }
        public double DeviceStatusNavHeight { get => _deviceStatusNavHeight; set => SetProperty(ref _deviceStatusNavHeight, value); }
        /// <summary>
        /// false when there is no app context, so a view model built without services counts as
        /// logged out.
        /// </summary>
        public bool IsLoggedIn => _iAppContext != null && _iAppContext.IsLoggedIn;
        public int langNum => BaseConfiguration.LangNum;

        /// <summary>
        /// Read from _themeManager on each get, so these need the full constructor; the
        /// BaseThemeManager sizes below are static and don't.
        /// </summary>
        public Color NavigationBarBackground => _themeManager.NavigationBarBackgroundColor;
        public Color NavigationBarTextColor => _themeManager.NavigationBarTextColor;
        public Color EntryTextColor => _themeManager.TextFieldEntryTextColor;
        public Color HyperLinkColor => _themeManager.HyperLinkColor;
        public string FontFamily => _themeManager.FontFamily;
        public double FontSizeSmallR => BaseThemeManager.FontRSmallD;
        public double FontSizeXXLarge => BaseThemeManager.FontXXLargeD;
        public double TextSize2 => BaseThemeManager.TextSize2D;
        public Color BenefitCellColor => _themeManager.BenefitCellColor;
        public Color DarkButtonTextColor => _themeManager.DarkButtonTextColor;
        public Color EntryColorBackground => _themeManager.TextFieldEntryBackgroundColor;
        public double FontSize => BaseThemeManager.FontNormalD;
        public double FontSizeLarge => BaseThemeManager.FontLargeD;
        public double FontSizeMedium => BaseThemeManager.FontMediumD;
        public double FontSizeSmall1R => BaseThemeManager.FontSmall1D;
        public double FontSizeXLarge => BaseThemeManager.FontXLargeD;
        public Color FrameBackgroundColor => _themeManager.FrameBackgroundColor;
        public Color GradientColorTop => _themeManager.GradientTopColor;
        public Color LightBorderColor => _themeManager.LightBorderColor;
        public Color LightButtonTextColor => _themeManager.LightButtonTextColor;
        public Color PlaceholderTextColor => _themeManager.PlaceholderTextColor;
        public double Size40D => BaseThemeManager.Size40D;
        public Color LightButtonBackgroundColor => _themeManager.LightButtonEnabledBackgroundColor;

        /// <summary>Opens or closes the side menu.</summary>
        public ICommand MenuSelectedItemCommand => new Command(() => _iAppContext.RootPage?.OnToggleMenu());

        /// <summary>
        /// The bool that OnBackButtonPressed returns is discarded here.
        /// </summary>
        public ICommand BackButtonCommand => new Command(() => OnBackButtonPressed());

        #region Hooks the pages' view models override

        /// <summary>Runs when the page appears; the session times out here after TimeoutMinutes without a page change.</summary>
        public virtual void refresh()
        {
            // Overrides should call base so the timeout check still runs.
            BaseConfiguration.CheckForTimeout();
        }

        /// <summary>The request values of that web-service request.</summary>
        public virtual RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            // An empty payload still sends the request; an override that returns null stops
            // ProcessWebServiceRequest before anything is sent.
            return new RequestParams();
        }

        /// <summary>Navigates for the library's view models; the app's view models override it where they navigate.</summary>
        public virtual void WCCPush(NavigationType type)
        {
        }

        /// <summary>The hardware back button: back a page before login, else to the default menu page.</summary>
        public virtual bool OnBackButtonPressed()
        {
            if (!IsLoggedIn || _iAppContext.RootPage == null)
            {
                _iAppContext.RootNavigation.PopAsync();
            }
            else
            {
                // A logged-in user with a root page goes to the default menu page, not the
                // previous page.
                DefaultMenuNavigation();
            }
            // Reports the press as handled in both cases.
            return true;
        }

        /// <summary>
        /// The base versions do nothing; a page's view model overrides the ones its page calls.
        /// </summary>
        public virtual void UPCLookUp() { }
        public virtual void UPCSubmit() { }
        public virtual void ValidateUser() { }
        public virtual void ChangePassword() { }
        public virtual void Save() { }
        public virtual void GetAnalyticsStatuses() { }
        public virtual void GetBenefitURL() { }
        public virtual void GetBenefitMonths() { }
        /// <summary>
        /// Returns a completed task, so awaiting the base version finishes at once.
        /// </summary>
        public virtual Task GetMonthBenefits() { return Task.CompletedTask; }
        public virtual void GetResourceLinks() { }
        public virtual void GetBroadcastMessages() { }

        #endregion

        #region Web service

        /// <summary>
        /// Sends that request with the values AppendPayLoad gives and returns its answer as the typed array the
        /// caller casts to, or null when there is nothing, no payload, or the request failed (IsShowingErrorForType then says how).
        /// </summary>
        public async Task<object[]> ProcessWebServiceRequest(WebServiceRequestType requestType)
        {
            // The flags are cleared before every request, so they describe only the latest one;
            // the keys are copied first so the loop doesn't enumerate the dictionary it writes to.
            foreach (var key in IsShowingErrorForType.Keys.ToList())
            {
                IsShowingErrorForType[key] = false;
            }
            // Comes from the subclass override; null means there is nothing to send.
            var payload = AppendPayLoad(requestType);
            if (payload == null)
            {
                return null;
            }
            try
            {
                object[] result = await Send(requestType, payload);
                if (requestType == WebServiceRequestType.GETAPPVERSION && result != null)
                {
                    // App version answers are also copied into the configuration before being
                    // returned.
                    KeepSupportedVersions((MobileSParams[])result);
                }
                // An empty array becomes null, so callers check only for null; a search that finds
                // nothing returns the same null as a failure, and the flags tell the two apart.
                return result == null || result.Length == 0 ? null : result;
            }
            catch (WCCException e)
            {
                // Only WCCException is caught; any other exception reaches the caller.
                _error = e;
                // The key is the type's Value, matching the keys built from ExceptionType.All.
                IsShowingErrorForType[e.Type.Value] = true;
                if (e is WCCSessionExpiredException)
                {
                    // The logout runs before the null is returned.
                    await LogOutExpiredSession();
                }
                return null;
            }
        }

        /// <summary>CHANGEPASSWORD: the answer, or null when the password was not changed.</summary>
        public async Task<object> ProcessUserWebServiceRequest(WebServiceRequestType requestType)
        {
            // Returns the same array, or null, as ProcessWebServiceRequest, typed as object.
            return await ProcessWebServiceRequest(requestType);
        }

        async Task<object[]> Send(WebServiceRequestType requestType, RequestParams payload)
        {
            // Each kind maps to an IService method and the name sent with it; the two release-note
            // kinds share GetReleaseNotes and three kinds share GetSParams, told apart only by the
            // name. An unlisted kind throws ArgumentOutOfRangeException, which is not a
            // WCCException and so reaches the caller.
            switch (requestType)
            {
                case WebServiceRequestType.VALIDATEUSER: return await _webservice.ValidateUser(payload, "ValidateUser");
                case WebServiceRequestType.CHANGEPASSWORD: return await _webservice.ChangePassword(payload, "ChangePassword");
                case WebServiceRequestType.CURRENTMONTHBENEFITS: return await _webservice.GetCurrentBenefits(payload, "GetCurrentBenefits");
                case WebServiceRequestType.MYBENEFITSMONTHS: return await _webservice.GetBenefitMonths(payload, "GetBenefitMonths");
                case WebServiceRequestType.MYBENEFITSBYMONTH: return await _webservice.GetBenefitsForMonth(payload, "GetFutureBenefits");
                case WebServiceRequestType.UPCSCAN: return await _webservice.UPCScan(payload, "UPCScan");
                case WebServiceRequestType.UPCSTATUS: return await _webservice.UPCStatus(payload, "UPCStatus");
                case WebServiceRequestType.UPCSUBMIT: return await _webservice.SubmitUPC(payload, "SubmitUPC");
                case WebServiceRequestType.UPLOADDOCUMENT: return await _webservice.UploadDocument(payload, "UploadDocument");
                case WebServiceRequestType.RESOURCELINKS: return await _webservice.GetResourceLinks(payload, "GetResourceLinks");
                case WebServiceRequestType.GETBROADCASTMESSAGES: return await _webservice.GetBroadcastMessages(payload, "GetBroadcastMessages");
                case WebServiceRequestType.GETVERSIONINFORMATION: return await _webservice.GetReleaseNotes(payload, "GetVersionInformation");
                case WebServiceRequestType.GETVERSIONTITLESICONS: return await _webservice.GetReleaseNotes(payload, "GetVersionTitlesIcons");
                case WebServiceRequestType.GETAPPVERSION: return await _webservice.GetSParams(payload, "GetAppVersion");
                case WebServiceRequestType.GETANALYTICSSTATUSES: return await _webservice.GetSParams(payload, "GetAnalyticsStatuses");
                case WebServiceRequestType.GETBENEFITURL: return await _webservice.GetSParams(payload, "GetBenefitURL");
                case WebServiceRequestType.GETCLINICS: return await _webservice.GetClinics(payload, "GetClinics");
                case WebServiceRequestType.GETSTORES: return await _webservice.GetStores(payload, "GetStores");
                case WebServiceRequestType.GEOADDRESS: return await _webservice.GeoAddress(payload, "GeoAddress");
                case WebServiceRequestType.GETAPPOINTMENTS: return await _webservice.GetAppointments(payload, "GetAppointments");
                default: throw new ArgumentOutOfRangeException(nameof(requestType));
            }
        }

        /// <summary>The minimum and latest app versions the web service supports, for ApplicationVerionValidator.</summary>
        static void KeepSupportedVersions(MobileSParams[] parameters)
        {
            // The configuration is obtained through DependencyService.
            var config = DependencyService.Get<IConfiguration>();
            foreach (var parameter in parameters)
            {
                // Other parameter names are ignored, and a name that is missing keeps its earlier
                // value.
                if (parameter.SParamName == "MobileAppMinimumSupportedVersion")
                {
                    config.WebServiceMinimumSupportedAppVersion = parameter.SParamValue;
                }
                else if (parameter.SParamName == "MobileAppLatestVersion")
                {
                    config.WebServiceLatestSupportedAppVersion = parameter.SParamValue;
                }
            }
            // The check time is recorded even when neither parameter came back.
            config.LastCheckedApplicationVersionDate = DateTime.Now;
        }

        /// <summary>The web service refused the session token: tell the user once and go back to the login page.</summary>
        async Task LogOutExpiredSession()
        {
            // Returns early without a context, when nobody is logged in, or when a logout is
            // already running, so several requests expiring together show a single alert.
            if (_iAppContext == null || !_iAppContext.IsLoggedIn || _iAppContext.IsAppLoggingOut)
            {
                return;
            }
            // Set before the alert is awaited, so requests that fail while it is open stop at the
            // check above.
            _iAppContext.IsAppLoggingOut = true;
            await _dialogProvider.DisplayAlert(BaseConfiguration.TextAlert[BaseConfiguration.LangNum],
                DependencyService.Get<IMessages>().TextForLoginSessionExpired, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            // The user is cleared only after the alert is dismissed.
            CurrentUserSingleton.Instance.CurrentUser = null;
            _iAppContext.IsLoggedIn = false;
        }

        #endregion

        #region Alerts and navigation

        protected void ShowValidationError(string message)
        {
            // Not awaited, so this returns before the alert is dismissed.
            _dialogProvider.DisplayAlert(BaseConfiguration.TextAlert[BaseConfiguration.LangNum], message, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
        }

        /// <summary>INFO shows the message; FORCEUPDATE says this version is no longer supported and opens the app store.</summary>
        protected async void ShowAlert(string message, AlertType type)
        {
            if (type == AlertType.FORCEUPDATE)
            {
                var config = DependencyService.Get<IConfiguration>();
                await _dialogProvider.DisplayAlert(BaseConfiguration.TextNotSupportedAppVersionTitle[BaseConfiguration.LangNum], message, BaseConfiguration.TextUpdate[BaseConfiguration.LangNum]);
                // After the alert is dismissed, the app store opens on iOS and Google Play on
                // every other platform.
                await Launcher.OpenAsync(Device.RuntimePlatform == Device.iOS ? config.iTunesAppStoreURL : config.GooglePlayStoreURL);
            }
            else
            {
                await _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], message, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }

        protected virtual async void ShowError(string message)
        {
            // The message is the alert's title and the body is empty.
            await _dialogProvider.DisplayAlert(message, "", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            _error = null;
        }

        /// <summary>A social sign-in failed: shows why.</summary>
        protected async void FacebookShowError()
        {
            // With no stored error, the alert's body gets a null message.
            await _dialogProvider.DisplayAlert(BaseConfiguration.TextError[BaseConfiguration.LangNum], _error?.Message, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            _error = null;
        }

        /// <summary>Shows the page of the menu item the app opens by default (after login, on back).</summary>
        public void DefaultMenuNavigation()
        {
            // Not awaited; needs a RootPage.
            _iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);
        }

        /// <summary>Asks the phone for that permission.</summary>
        protected async Task RequestPermission(ApplicationPermissionType permission, bool isShowSettings)
        {
            // Permission kinds not listed here do nothing.
            switch (permission)
            {
                case ApplicationPermissionType.Location: await PermissionsManager.RequestLocationPermissions(); break;
                case ApplicationPermissionType.Photos: await PermissionsManager.RequestPhotoLibraryPermissions(); break;
                case ApplicationPermissionType.Camera: await PermissionsManager.RequestCameraPermission(); break;
                case ApplicationPermissionType.Notifications: await PermissionsManager.RequestNotificationPermissions(); break;
                case ApplicationPermissionType.Calendar: await PermissionsManager.RequestCalendarPermissions(); break;
            }
        }

        #endregion

        /// <summary>For the view models that are IDisposable: they hold nothing to release (MessagingCenter keeps them weakly).</summary>
        public void Dispose()
        {
        }
    }
}
