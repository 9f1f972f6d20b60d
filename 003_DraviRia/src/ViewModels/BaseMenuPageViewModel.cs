/*
 * Holds the side menu's state. User, names and items are settable, with change notices for
 * binding. The menu and welcome texts are read from BaseConfiguration by LangNum on every get. A
 * "MenuPage" message from a string sender reruns refresh.
 */
using Config;
using Core;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The side menu: a welcome line for the signed-in user and the menu's items; refreshed when the menu page appears.
    /// </summary>
    public class BaseMenuPageViewModel : BaseViewModel
    {
        MobileUser _currentUser;
        string _userName;
        string _welcomeName;
        MenuItemList _items2;

        public BaseMenuPageViewModel()
        {
        }

        public BaseMenuPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // Title is set once here, in the language current at construction. TextMenu follows
            // later language changes, but Title does not until something sets it again.
            Title = TextMenu;
            MessagingCenter.Subscribe<string, string>("Refresh", "MenuPage", (sender, arg) => refresh());
        }

        public MobileUser CurrentUser { get => _currentUser; set => SetProperty(ref _currentUser, value); }
        public string UserName { get => _userName; set => SetProperty(ref _userName, value); }
        public string WelcomeName { get => _welcomeName; set => SetProperty(ref _welcomeName, value); }
        public MenuItemList Items2 { get => _items2; set => SetProperty(ref _items2, value); }
        public string TextMenu => BaseConfiguration.TextMenu[BaseConfiguration.LangNum];
        public string TextWelcome => BaseConfiguration.TextWelcome[BaseConfiguration.LangNum];

        /// <summary>The text in capitals.</summary>
        protected string UCase(string text)
        {
            // A null text becomes an empty string. ToUpper with no arguments uses the current
            // culture.
            return (text ?? "").ToUpper();
        }
    }
}
