using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The base of the flat resource-links page. This app shows the grouped page instead
    /// (Configuration.EnableGroupResources), so the flat page is never opened.
    /// </summary>
    public class BaseRALRIVELResourcesPageViewModel : BaseViewModel
    {
        public BaseRALRIVELResourcesPageViewModel()
        {
        }

        public BaseRALRIVELResourcesPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }
    }
}
