/*
 * Adds IBroadcastMessagesPageViewModel and the GetViewModel accessor to
 * BaseBroadcastMessagesPageViewModel; all behaviour comes from the base class, which receives the
 * injected services through the constructor.
 */
using Config;
using Services;
using WCCExtensions;
using DraviRia.Extensions;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bootstrapping;
using WCCExtensions.Interfaces;

using Factories;
using Interfaces;

namespace RALRIVEL.ViewModels
{
    public class BroadcastMessagesPageViewModel : BaseBroadcastMessagesPageViewModel, IBroadcastMessagesPageViewModel
    {
        /// <summary>
        /// Returns this instance so interface-typed callers can obtain the concrete object.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }

        #region Constructors
        public BroadcastMessagesPageViewModel(
            INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager,
            IAnalyticsReport analyticsreport,
            IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) { }

        /// <summary>
        /// Parameterless constructor that passes no services to the base class.
        /// </summary>
        public BroadcastMessagesPageViewModel() { }
        #endregion
    }
}
