/*
 * Supplies only the title of the stores map; the base view model does everything else, and the
 * constructors just reach it.
 */
using Interfaces;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Services;
using Factories;

namespace RALRIVEL.ViewModels
{
    /// <summary>The grocers map (menu "RALRIVEL Grocers"), or the farmers markets (menu "Farmers Markets").</summary>
    public class StoresPageViewModel : BaseStoresPageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }

        public StoresPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }

        public StoresPageViewModel()
        {
        }

        /// <summary>
        /// FarmersMarketsOnly true gives the shared farmers markets text, false gives the app's own
        /// grocers text; either way it is the LangNum entry, so LangNum 1 reads the second entry.
        /// </summary>
        protected override string PageTitle => global::Config.BaseConfiguration.FarmersMarketsOnly
            ? global::Config.BaseConfiguration.TextFarmersMarkets[global::Config.BaseConfiguration.LangNum]
            : Config.Configuration.TextRALRIVELGrocers[global::Config.BaseConfiguration.LangNum];
    }
}
