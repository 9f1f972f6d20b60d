/*
 * Supplies only the title for the clinics map; everything else comes from
 * BaseClinicsPageViewModel, and both constructors just reach the base.
 */
using Interfaces;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Services;
using Factories;

namespace RALRIVEL.ViewModels
{
    /// <summary>The WIC clinics map ("RALRIVEL Locations"); before login it opens from the login page.</summary>
    public class ClinicsPageViewModel : BaseClinicsPageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }

        public ClinicsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }

        public ClinicsPageViewModel()
        {
        }

        /// <summary>
        /// Takes the current language's entry from the app's text table; LangNum 0 reads the first
        /// entry, so the table needs an entry for every language number in use.
        /// </summary>
        protected override string PageTitle => Config.Configuration.TextRALRIVELLocations[global::Config.BaseConfiguration.LangNum];
    }
}
