/*
 * Connects the shared forgot-password view model to IForgotPasswordPageViewModel, passing all
 * seven services to the base constructor and exposing this instance through GetViewModel.
 */
using Factories;
using Interfaces;
using Services;
using DraviRia;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using Xamarin.Forms;
using WCCMobileServiceAgent.Services;

namespace RALRIVEL.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseForgotPasswordPageViewModel, IForgotPasswordPageViewModel
    {
        public ForgotPasswordPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager,IAnalyticsReport analyticsreport,IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager,analyticsreport,appContext)
        {            
        }
        public ForgotPasswordPageViewModel()
        {

        }
        public object GetViewModel()
        {
            return this;
        }
        /// <summary>
        /// Refresh behavior comes wholly from the base implementation; this override adds no steps.
        /// </summary>
        public override void refresh()
        {
            base.refresh();
        }
    }
}
