using System;
using DraviRia.Config;
using DraviRia.Factories;
using DraviRia.Interfaces;
using DraviRia.Model;
using TELMEVOExtensions;
using TELMEVOExtensions.Interfaces;
using DraviRia.Enums;
using TELMEVOMobileServiceAgent.Services;
using Xamarin.Forms;
using DraviRia.Services;

namespace DraviRia.ViewModels
{
    public class BaseOTPVerifyPageViewModel : BaseViewModel
    {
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
