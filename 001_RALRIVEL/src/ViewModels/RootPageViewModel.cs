/*
 * Root page view model that forwards its injected services to BaseRootPageViewModel and otherwise
 * only exposes itself through GetViewModel.
 */
using Interfaces;

using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using RALRIVEL.Views;
using Services;

namespace RALRIVEL.ViewModels
{
    public class RootPageViewModel : BaseRootPageViewModel, IRootPageViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }
        public RootPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {

        }

        /// <summary>
        /// No services are passed on this path, so setup is whatever the base parameterless
        /// constructor does.
        /// </summary>
        public RootPageViewModel() : base()
        {

        }

        #endregion
    }
}
