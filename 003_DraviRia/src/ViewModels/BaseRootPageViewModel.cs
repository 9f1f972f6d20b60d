using System;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Essentials;

using DraviRia.Services;
using DraviRia.Config;
using DraviRia.Interfaces;
using TELMEVOMobileServiceAgent.Models;
using TELMEVOMobileServiceAgent.Exceptions;
using TELMEVOMobileServiceAgent.Services;
using DraviRia.Factories;
using DraviRia.Enums;
using DraviRia.ExtendedViews;
using DraviRia.Extensions;
using TELMEVOExtensions.Interfaces;

namespace DraviRia.ViewModels
{
    public class BaseRootPageViewModel : BaseViewModel
    {
        public BaseRootPageViewModel(Services.INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;

            IConfiguration config = DependencyService.Get<IConfiguration>();
            Title = config.GetTextStateRALRIVEL()[DraviRia.Config.BaseConfiguration.LangNum];



            _webservice = service;
            _dialogProvider = dialogProvider;

            MessagingCenter.Subscribe<string, string>("FBLogout", "FBLogout", (sender, arg) =>
            {
                appContext.IsLoggedIn = false;
                OnPropertyChanged("IsLoggedIn");
                appContext.RootNavigation.PopToRootAsync();
            });
            MessagingCenter.Subscribe<string, string>("GoogleLogout", "GoogleLogout", (sender, arg) =>
            {
                appContext.IsLoggedIn = false;
                OnPropertyChanged("IsLoggedIn");
                appContext.RootNavigation.PopToRootAsync();
            });
        }

        public BaseRootPageViewModel()
        {
        }
    }
}
