/*
 * Onboarding permissions page view model that forwards its injected services to its base class and
 * adds one navigation hook. A push with the login navigation type rebuilds the application through
 * the Autofac bootstrapper, with IsBusy raised while that runs. Other navigation types only switch
 * IsBusy on and off.
 */
using Interfaces;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using RALRIVEL.Views;
using Services;
using DraviRia;

namespace RALRIVEL.ViewModels
{
    public class OnBoardingPermissionsPageViewModel : BaseOnBoardingPermissionsPageViewModel, IAppVersionTrackingDetailsPageViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }
        public OnBoardingPermissionsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, IAnalyticsReport analyticsreport, Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {

        }

        public OnBoardingPermissionsPageViewModel() : base()
        {

        }
        #endregion

        #region Methods

        /// <summary>
        /// Declared async void but contains no await, so the whole body runs synchronously before
        /// the call returns.
        /// </summary>
        public async override void WCCPush(Enums.NavigationType type)
        {
            IsBusy = true;
            // Types are matched by their Value rather than by reference, so any NavigationType
            // whose Value equals LOGINNAVIGATION's triggers the rebase.
            if (type.Value == Enums.NavigationType.LOGINNAVIGATION.Value)
            {
                ((Bootstrapping.AutofacBootstrapper)Bootstrapper.Instance).RebaseApplication(false);
            }
            IsBusy = false;          
        }

        #endregion       
    }
}
