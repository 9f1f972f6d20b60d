/*
 * A resources page view model that adds no behaviour of its own: the service constructor passes
 * every dependency to BaseRALRIVELResourcesPageViewModel, and GetViewModel returns the instance
 * itself.
 */
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Factories;
using WCCExtensions.Interfaces;

namespace RALRIVEL.ViewModels
{
	public class RALRIVELResourcesPageViewModel : BaseRALRIVELResourcesPageViewModel, IWICResourcesPageViewModel
    {

        public object GetViewModel()
        {
            return (object)this;
        }
        public RALRIVELResourcesPageViewModel(INavigator navigator,
                IService service, IDialogProvider dialogProvider,
                IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
                : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {


        }

        // Designer-Time constructor
        public RALRIVELResourcesPageViewModel()
        {            
            // The parameterless constructor sets IsBusy to true and then back to false, so a
            // design-time instance ends not busy.
            IsBusy = true;
            IsBusy = false;
        }


    }
}
