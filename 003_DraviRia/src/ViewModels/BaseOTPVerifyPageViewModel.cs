/*
 * View model for a one-time-password verification page that sets its page titles from the
 * language-indexed text tables in BaseConfiguration. The constructor registers two MessagingCenter
 * handlers so that a "Refresh" message re-runs refresh and the empty cleanup. refresh sets FaTitle
 * before calling the base refresh and sets Title after it.
 */
using System;
using Config;
using Factories;
using Interfaces;
using WCCExtensions;
using WCCExtensions.Interfaces;
using Enums;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Services;

namespace DraviRia.ViewModels
{
    public class BaseOTPVerifyPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The parameterless constructor registers no message handlers and sets no title.
        /// </summary>
        public BaseOTPVerifyPageViewModel()
        {

        }

        public BaseOTPVerifyPageViewModel(INavigator navigator,
                                          IService service,
                                          IDialogProvider dialogProvider,
                                          IViewFactory viewFactory,
                                          IThemeManager themeManager,
                                          IAnalyticsReport analyticsreport,
                                          IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = BaseConfiguration.TextEmail[BaseConfiguration.LangNum];

            MessagingCenter.Subscribe<string, string>("Refresh", "BaseOTPVerifyPageViewModel", (sender, arg) =>
            {
                refresh();
            });

            // Listens to the same "Refresh" message under a separate subscriber key, so every
            // "Refresh" sent from a string sender also runs cleanup.
            MessagingCenter.Subscribe<string, string>("Refresh", "BaseOTPVerifyPageViewModelCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        public override void refresh()
        {
            FaTitle = BaseConfiguration.TextAddCard[0];
            base.refresh();
            Title = BaseConfiguration.TextAddCard[BaseConfiguration.LangNum];

        }

        private void cleanup()
        {

        }
    }
}
