/*
 * Settings page view model built the same way as the other page view models: injected services go
 * straight to BaseSettingsPageViewModel, and GetViewModel returns the instance itself.
 */
using Interfaces;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Services;

namespace RALRIVEL.ViewModels
{
    public class SettingsPageViewModel : BaseSettingsPageViewModel , ISettingsPageViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }

        public SettingsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {

        }

        /// <summary>
        /// Builds without services and leaves all setup to the base parameterless constructor.
        /// </summary>
        public SettingsPageViewModel() : base()
        {

        }

        #endregion
    }
}
