/*
 * Supplies the view model for the document submission page: it returns itself from GetViewModel
 * and hands every injected service to its base class, which holds the page's shared behaviour.
 */
using Autofac;
using Enums;
using Factories;
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;

namespace RALRIVEL.ViewModels
{
    public class SubmitDocumentPageViewModel : BaseSubmitDocumentPageViewModel, ISubmitDocumentPageViewModel
    {
        /// <summary>
        /// The interface caller receives this same instance typed as object.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }
        public SubmitDocumentPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }
        public override async void WCCPush(NavigationType type)
        {
        }
    }
}
