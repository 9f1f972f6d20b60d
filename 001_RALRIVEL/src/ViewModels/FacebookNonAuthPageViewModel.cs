/*
 * Binds the shared Facebook non-auth view model to IFacebookNonAuthPageViewModel. It exposes this
 * instance through GetViewModel and forwards the interface's access token and profile-request
 * command to the base members.
 */
using System.Windows.Input;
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
    public class FacebookNonAuthPageViewModel : BaseFacebookNonAuthPageViewModel, IFacebookNonAuthPageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }
        public FacebookNonAuthPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager,IAnalyticsReport analyticsreport,IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }
        public FacebookNonAuthPageViewModel()
        {

        }
        /// <summary>
        /// Explicit implementation, reachable only through the interface. Reads and writes go
        /// straight to base.AccessToken with no added logic.
        /// </summary>
        string IFacebookNonAuthPageViewModel.AccessToken
        {
            get { return base.AccessToken; }
            set { base.AccessToken = value; }
        }
        /// <summary>
        /// Read-only through the interface; returns whatever command the base class currently
        /// holds.
        /// </summary>
        ICommand IFacebookNonAuthPageViewModel.FacebookProfileRequestCommand
        {
            get { return base.FacebookProfileRequestCommand; }
        }
    }
}
