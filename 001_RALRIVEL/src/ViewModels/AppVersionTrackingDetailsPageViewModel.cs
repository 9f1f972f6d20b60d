/*
 * Extends BaseAppVersionTrackingDetailsPageViewModel so that it also implements
 * IAppVersionTrackingDetailsPageViewModel, and overrides WCCPush to choose the next page from a
 * navigation type. The constructor passes all injected services to the base class unchanged.
 */
using System;
using Config;
using Services;
using WCCExtensions;
using DraviRia.Extensions;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bootstrapping;
using WCCExtensions.Interfaces;

using Factories;
using Interfaces;

namespace RALRIVEL.ViewModels
{
    public class AppVersionTrackingDetailsPageViewModel : BaseAppVersionTrackingDetailsPageViewModel, IAppVersionTrackingDetailsPageViewModel
    {
        /// <summary>
        /// Returns the instance itself, so a caller holding only the interface can reach the
        /// concrete object.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }

        #region Constructors
        public AppVersionTrackingDetailsPageViewModel(
            INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager,
            IAnalyticsReport analyticsreport,
            IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) { }

        public AppVersionTrackingDetailsPageViewModel() { }
        #endregion

        #region Methods
        /// <summary>
        /// Being async void, the caller cannot await completion or catch failures; IsBusy covers
        /// the whole navigation.
        /// </summary>
        public async override void WCCPush(Enums.NavigationType type)
        {
            IsBusy = true;

            if (type.Value == Enums.NavigationType.ONBOARDINGPERMISSIONNAVIGATION.Value)
            {
                // A stored, non-empty permission_count rebases the application instead of showing
                // the permissions page; an absent or empty entry pushes that page.
                if (Application.Current.Properties.ContainsKey("permission_count") && !string.IsNullOrEmpty(Application.Current.Properties["permission_count"].ToString()))
                {
                    ((AutofacBootstrapper)Bootstrapper.Instance).RebaseApplication(false);
                }
                else
                {
                    await _navigation.PushAsync<OnBoardingPermissionsPageViewModel>();
                }
            }
            else if (type.Value == Enums.NavigationType.LOGINNAVIGATION.Value)
            {
                await _navigation.PushAsync<LoginPageViewModel>();
            }

            // Any other navigation type falls through to here without navigating.
            IsBusy = false;
        }
        #endregion
    }
}
