/*
 * Sets up the root page's view model: it keeps the injected services, takes the title from the
 * configuration's localized state text, and listens for logout messages.
 */
using System;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Essentials;

using Services;
using Config;
using Interfaces;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Exceptions;
using WCCMobileServiceAgent.Services;
using Factories;
using Enums;
using ExtendedViews;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;

namespace DraviRia.ViewModels
{
    public class BaseRootPageViewModel : BaseViewModel
    {
        public BaseRootPageViewModel(Services.INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;

            IConfiguration config = DependencyService.Get<IConfiguration>();
            Title = config.GetTextStateRALRIVEL()[Config.BaseConfiguration.LangNum];



            _webservice = service;
            _dialogProvider = dialogProvider;

            // The "FBLogout" and "GoogleLogout" subscriptions act the same way. Each marks the app
            // context logged out, raises IsLoggedIn and pops the root navigation to its first page
            // without awaiting. The subscriber key is the literal message string.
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

        /// <summary>
        /// Does no setup, so the services, title and logout subscriptions are left unset.
        /// </summary>
        public BaseRootPageViewModel()
        {
        }
    }
}
