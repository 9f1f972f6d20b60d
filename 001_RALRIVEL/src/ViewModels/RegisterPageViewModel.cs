/*
 * Register page view model that passes its seven injected services unchanged to the base class and
 * adds no behaviour of its own.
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
    public class RegisterPageViewModel : BaseRegisterPageViewModel , IRegisterPageViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }
        /// <summary>
        /// Arguments reach the base constructor in the same order they arrive, and the body adds
        /// nothing.
        /// </summary>
        public RegisterPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) 
        {

        }

        public RegisterPageViewModel() : base()
        {

        }
       
        #endregion

        #region Methods
        /// <summary>
        /// Defers entirely to base.refresh, so a refresh behaves exactly as in
        /// BaseRegisterPageViewModel.
        /// </summary>
        public override void refresh()
        {
            base.refresh();
        }
        #endregion       
    }
}
