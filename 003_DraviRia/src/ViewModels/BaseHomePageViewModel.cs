/*
 * Drives the home dashboard. Titles, the current user and the greeting are filled in by refresh,
 * which runs on RefreshCommand or when the "HomePage" message arrives. Each tile goes through the
 * root page's menu navigation, so a tile reaches the same page as its menu entry. The food-scan
 * tile first records HOME as the menu type to return to.
 */
using System.Windows.Input;
using Config;
using Core;
using DraviRia.Extensions;
using Enums;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The home dashboard: a greeting for the signed-in user and six tiles (appointments, benefits, food scan,
    /// clinics, stores, logout) that open the same pages as the side menu.
    /// </summary>
    public class BaseHomePageViewModel : BaseViewModel
    {
        /// <summary>Raised with the number of unread notifications, for the toolbar's bell.</summary>
        public static event OnNotificationChange OnNotificationChange = delegate { };

        MobileUser _currentUser;
        string _greeting;
        string _homePageMenu1Title, _homePageMenu2Title, _homePageMenu3Title, _homePageMenu4Title, _homePageMenu5Title, _homePageMenu6Title;

        public BaseHomePageViewModel()
        {
        }

        public BaseHomePageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // The subscriber key is the string "Refresh", not this instance. Any string sender
            // that sends "HomePage" with a string argument reruns refresh. The sender and the
            // argument are ignored.
            MessagingCenter.Subscribe<string, string>("Refresh", "HomePage", (sender, arg) => refresh());
        }

        public MobileUser CurrentUser { get => _currentUser; set => SetProperty(ref _currentUser, value); }
        public string Greeting { get => _greeting; set => SetProperty(ref _greeting, value); }
        public string HomePageMenu1Title { get => _homePageMenu1Title; set => SetProperty(ref _homePageMenu1Title, value); }
        public string HomePageMenu2Title { get => _homePageMenu2Title; set => SetProperty(ref _homePageMenu2Title, value); }
        public string HomePageMenu3Title { get => _homePageMenu3Title; set => SetProperty(ref _homePageMenu3Title, value); }
        public string HomePageMenu4Title { get => _homePageMenu4Title; set => SetProperty(ref _homePageMenu4Title, value); }
        public string HomePageMenu5Title { get => _homePageMenu5Title; set => SetProperty(ref _homePageMenu5Title, value); }
        public string HomePageMenu6Title { get => _homePageMenu6Title; set => SetProperty(ref _homePageMenu6Title, value); }
        /// <summary>
        /// Image addresses are read from BaseConfiguration on each get and raise no change notice.
        /// </summary>
        public string HomePageMenu1ImageURL => BaseConfiguration.HomePageMenu1ImageURL;
        public string HomePageMenu2ImageURL => BaseConfiguration.HomePageMenu2ImageURL;
        public string HomePageMenu3ImageURL => BaseConfiguration.HomePageMenu3ImageURL;
        public string HomePageMenu4ImageURL => BaseConfiguration.HomePageMenu4ImageURL;
        public string HomePageMenu5ImageURL => BaseConfiguration.HomePageMenu5ImageURL;
        public string HomePageMenu6ImageURL => BaseConfiguration.HomePageMenu6ImageURL;
        /// <summary>
        /// Only the logo varies by language, through LangNum.
        /// </summary>
        public string LogoImageURL => BaseConfiguration.HomeLogoImageURL[BaseConfiguration.LangNum];

        /// <summary>
        /// Each read of these command properties builds a new Command object.
        /// </summary>
        public ICommand AppointmentsCommand => Open(MenuType.MYAPPOINTMENTS);
        public ICommand BenefitsCommand => Open(MenuType.MYBENEFITS);
        public ICommand UPCScanCommand => new Command(async () =>
        {
            // Unlike refresh, this line does not check CurrentUser for null before using it.
            CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.HOME;
            await _iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPCCamera);
        });
        public ICommand ClinicsCommand => Open(MenuType.CLINICS);
        public ICommand StoresCommand => Open(MenuType.STORES);
        /// <summary>
        /// Opens MenuType.LOGOUT, the sixth tile, whose title comes from TextLogout.
        /// </summary>
        public ICommand FamilyInfoCommand => Open(MenuType.LOGOUT);
        public ICommand NotificationsCommand => Open(MenuType.NOTIFICATIONS);
        public ICommand RefreshCommand => new Command(refresh);

        /// <summary>
        /// The app context's RootPage must be set before any tile is tapped.
        /// </summary>
        ICommand Open(MenuType menuType) => new Command(async () => await _iAppContext.RootPage.NavigateToMenuPageAsync(menuType));

        public override void refresh()
        {
            // FaTitle always takes entry 0, and is set before base.refresh. Title takes the
            // LangNum entry after it. For example, with LangNum 1, FaTitle gets entry 0 and Title
            // gets entry 1.
            FaTitle = BaseConfiguration.TextHome[0];
            base.refresh();
            Title = BaseConfiguration.TextHome[BaseConfiguration.LangNum];
            HomePageMenu1Title = BaseConfiguration.TextAppointments[BaseConfiguration.LangNum];
            HomePageMenu2Title = BaseConfiguration.TextBenefits[BaseConfiguration.LangNum];
            HomePageMenu3Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];
            HomePageMenu4Title = BaseConfiguration.TextClinics[BaseConfiguration.LangNum];
            HomePageMenu5Title = BaseConfiguration.TextStores[BaseConfiguration.LangNum];
            HomePageMenu6Title = BaseConfiguration.TextLogout[BaseConfiguration.LangNum];
            // With no user, the greeting keeps its last value.
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            if (CurrentUser != null)
            {
                CustomGreeting(CurrentUser.FirstName, CurrentUser.LastName);
            }
        }

        /// <summary>The greeting under the logo; apps word it their own way.</summary>
        protected virtual void CustomGreeting(string FirstName, string LastName)
        {
            // For example, "Welcome", "First" and "Last" give "Welcome First Last". A null first
            // name gives two spaces in a row.
            Greeting = string.Format("{0} {1} {2}", BaseConfiguration.TextWelcome[BaseConfiguration.LangNum], FirstName, LastName);
        }
    }
}
