/*
 * Hosts the app's slide-out menu as the Master page and swaps the Detail page to match a chosen
 * menu entry, a push message or the default page after login. The constructor registers the page
 * with the app context and subscribes to MessagingCenter messages. ConfigureDetailPageAsync must
 * run next to create the menu, hook its selection handler and show the first page. Every route
 * goes through NavigateToMenuPageAsync, which wraps the resolved page in a themed NavigationPage,
 * handles logout and the external site, then rebuilds the menu. DelayMenuHide hides the menu page
 * a second after it closes unless it has been reopened.
 */
namespace RALRIVEL
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Interfaces;
    using global::Config;
    using Factories;
    using Enums;
    using WCCExtensions.Interfaces;
    using DraviRia.Extensions;
    using Xamarin.Essentials;
    using Models;
    using Extensions;
    using Views;
    using ViewModels;

    public class RootPage : MasterDetailPage, IRootPage
    {
        protected IViewFactory _viewFactory;
        protected IDialogProvider _dialogProvider;
        /// <summary>
        /// Resolved from DependencyService when the page is constructed; supplies the
        /// push-notification and group-resources switches.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();
        protected IAppContext _appContext;
        /// <summary>
        /// Source of the navigation bar background and text colors used for every Detail page.
        /// </summary>
        IThemeManager thememanager = DependencyService.Get<IThemeManager>();

        public RootPage(IViewFactory viewFactory, IDialogProvider dialogueprovider, IAppContext appContext)
        {
            _viewFactory = viewFactory;
            _dialogProvider = dialogueprovider;
            // _appContext is taken from DependencyService rather than from the constructor
            // argument, and this page is stored as its RootPage.
            _appContext = DependencyService.Get<IAppContext>();
            _appContext.RootPage = this;
            // On iOS the page shows no navigation bar; on other platforms the bar is shown without
            // a back button.
            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, false);
            }

            IsPresented = false;
            // Opening the menu makes it visible at once, while hiding is deferred to
            // DelayMenuHide. The cast expects Master to be a MenuPage.
            this.IsPresentedChanged += (sender, e) =>
            {
                MenuPage menuPage = (MenuPage)base.Master;
                if (!IsPresented)
                {
                    DelayMenuHide();
                }
                else
                    menuPage.IsVisible = IsPresented;
            };
            if (config.EnablePushNotification)
            {
                // Unsubscribing first with the same string subscriber keeps a single handler even
                // if a RootPage is constructed again. Each notification is shown as a modal alert
                // on the application's current main page, and that push is not awaited.
                MessagingCenter.Unsubscribe<string, PushNotificationModel>("PushNotification", "PushNotification");
                MessagingCenter.Subscribe<string, PushNotificationModel>("PushNotification", "PushNotification", (sender, arg) =>
                {
                    PushNotificationModel model = arg;
                    CustomDisplayAlertWithIcon customDisplayAlertWithIcon = new CustomDisplayAlertWithIcon(model.title, model.message, model.icon, true, model.action);
                    Application.Current.MainPage.Navigation.PushModalAsync(customDisplayAlertWithIcon);
                }
                );
            }
            // Push actions are subscribed whatever the push setting, and they route to the menu
            // type carried by the message.
            MessagingCenter.Unsubscribe<string, MenuType>("PushAction", "PushAction");
            MessagingCenter.Subscribe<string, MenuType>("PushAction", "PushAction", (sender, arg) =>
            {
                MenuType type = arg;
                PushAction(type);
            }
            );
        }

        /// <summary>
        /// Because this is async void, callers cannot await the navigation, and an exception thrown
        /// inside goes to the synchronization context rather than to the caller.
        /// </summary>
        public async void PushAction(MenuType menuType)
        {
            await NavigateToMenuPageAsync(menuType);
        }

        public async void ConfigureDetailPageAsync()
        {
            // Creates the menu page. Removing the handler before adding it guarantees a single
            // NavigateToMenu subscription on the menu list.
            Master = _viewFactory.Resolve<MenuPageViewModel>();
            MenuPage menuPage = (MenuPage)base.Master;
            menuPage.Menu.ItemSelected -= NavigateToMenu;
            menuPage.Menu.ItemSelected += NavigateToMenu;
            // Shows the page chosen for after login, then resets that default to HOME so later
            // calls land on the home page.
            await NavigateToMenuPageAsync(CurrentUserSingleton.DefaultNavigationAfterLogin);
            CurrentUserSingleton.DefaultNavigationAfterLogin = MenuType.HOME;
        }

        private async void NavigateToMenu(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null, as the navigation code does after each move, raises
            // ItemSelected with null; that event is ignored here.
            if (e.SelectedItem == null)
                return;
            MenuModel menuItem = (MenuModel)e.SelectedItem;
            // On Android, the clinics, stores and farmers markets entries go through
            // ClinicsStores, which checks location permission first.
            if (Device.RuntimePlatform == "Android")
            {
                if (menuItem.Type == MenuType.CLINICS || menuItem.Type == MenuType.STORES || menuItem.Type == MenuType.FARMERSMARKETS)
                {
                    ClinicsStores(menuItem.Type);
                    return;
                }
            }
            await NavigateToMenuPageAsync(menuItem.Type);
        }


        private async void ClinicsStores(MenuType menuType)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    IAppHelper appHelper = DependencyService.Get<IAppHelper>();
                    // When the platform says a permission rationale should be shown, the user is
                    // told to enable location in phone settings and no page opens.
                    if (appHelper.ShouldShowRequestPermission(PermissionType.LOCATION))
                    {
                        await _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextgotophonesettingsandenableLocationpermissiontoallowmapaccess[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                        return;
                    }
                    // If permission is refused, the menu is closed and replaced with a new one,
                    // which also clears the highlighted entry, and navigation stops.
                    bool permission = await appHelper.CheckPermission(PermissionType.LOCATION);
                    if (!permission)
                    {
                        IsPresented = false;
                        Master = _viewFactory.Resolve<MenuPageViewModel>();
                        MenuPage menu = (MenuPage)base.Master;
                        menu.Menu.SelectedItem = null;
                        DelayMenuHide();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Any exception from the permission checks is swallowed and navigation continues, so a
            // failing check still opens the page.
            await NavigateToMenuPageAsync(menuType);
        }

        /// <summary>
        /// Flips IsPresented; closing the menu this way also triggers the delayed hide through
        /// IsPresentedChanged.
        /// </summary>
        public void OnToggleMenu()
        {
            this.IsPresented = !this.IsPresented;
        }

        public async Task NavigateToMenuPageAsync(MenuType menuType)
        {
            // Forces a full garbage collection before each new Detail page is built.
            GC.Collect();
           
            NavigationPage page = null;
            Page detailPage;

            Color navigationBarBackground = thememanager.NavigationBarBackgroundColor;

            Color navigationBackground = Color.Transparent;
            Color navigationBarText = thememanager.NavigationBarTextColor;
            // A null menu type returns before any state changes. After this, CurrentUser must be
            // non-null, because its flag is reset on every route.
            if (menuType == null)
                return;

            CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = false;
            // Logout first closes the menu and clears the selection. With a logged-in user,
            // IsAlertShown stops a second confirmation dialog from opening while one is pending,
            // and whatever the answer the method returns without changing Detail. Only when no
            // user is logged in does it fall through to show Home and drop the user.
            if (menuType == MenuType.LOGOUT)
            {
                IsPresented = false;
                MenuPage menu = (MenuPage)base.Master;
                menu.Menu.SelectedItem = null;
                if (!_appContext.IsLoggedIn)
                {
                    _appContext.IsAlertShown = true;
                }
                else
                {
                    if (!_appContext.IsAlertShown)
                    {
                        _appContext.IsAlertShown = true;
                        // On Yes, the user is cleared and IsLoggedIn is set false on both the
                        // field's context and the one from DependencyService. isLoggedIn is then
                        // persisted as "0" before the property change is raised. IsAlertShown
                        // stays true.
                        if (await _dialogProvider.DisplayAlert(BaseConfiguration.TextConfirm[BaseConfiguration.LangNum], BaseConfiguration.TextWouldyouliketologout[BaseConfiguration.LangNum], BaseConfiguration.TextYes[BaseConfiguration.LangNum], BaseConfiguration.TextNo[BaseConfiguration.LangNum]))
                        {
                            MobileApp.Instance();
                            CurrentUserSingleton.Instance.CurrentUser = null;
                            _appContext.IsLoggedIn = false;
                            DependencyService.Get<IAppContext>().IsLoggedIn = false;
                            _appContext.IsAlertShown = true;
                            Application.Current.Properties["isLoggedIn"] = "0";
                            await Application.Current.SavePropertiesAsync();
                            OnPropertyChanged("IsLoggedIn");
                            return;
                        }
                        // Answering No re-arms the dialog so the next logout asks again.
                        _appContext.IsAlertShown = false;
                    }
                    return;
                }

                // Reached only when no user is logged in: Home becomes Detail with a transparent
                // background.
                page = new NavigationPage(_viewFactory.Resolve<HomePageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                page.BackgroundColor = navigationBackground;
                Detail = page;

                // Each branch clears CurrentUser, and the three social login types also set
                // IsLoggedIn false on the MobileApp instance. UserLoginType is read before any
                // clearing, so CurrentUser must still be set here.
                if (CurrentUserSingleton.Instance.CurrentUser.UserLoginType == UserLoginType.FACEBOOK)
                {
                    MobileApp app = MobileApp.Instance();
                    CurrentUserSingleton.Instance.CurrentUser = null;
                    app.IsLoggedIn = false;
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.UserLoginType == UserLoginType.GOOGLE)
                {
                    MobileApp app = MobileApp.Instance();
                    CurrentUserSingleton.Instance.CurrentUser = null;
                    app.IsLoggedIn = false;
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.UserLoginType == UserLoginType.TWITTER)
                {
                    MobileApp app = MobileApp.Instance();
                    CurrentUserSingleton.Instance.CurrentUser = null;
                    app.IsLoggedIn = false;
                }
                else
                {
                    MobileApp.Instance();
                    CurrentUserSingleton.Instance.CurrentUser = null;
                }
            }
            else if (menuType == MenuType.WICHEALTH)
            {
                // The site opens outside the app: iOS uses the Essentials Launcher, Android uses
                // Device.OpenUri, and other platforms open nothing. Detail is left as it was and
                // only the menu closes.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        await Launcher.OpenAsync(new Uri("https://wichealth.org"));
                        break;
                    case Device.Android:
                        Device.OpenUri(new Uri("https://wichealth.org"));
                        break;
                }
                IsPresented = false;
                DelayMenuHide();
            }
            else
            {
                // Each remaining branch wraps one resolved page in a NavigationPage with the theme
                // bar colors. Most use the bar color as the page background, while UploadDocuments
                // uses transparent.
                if (menuType == MenuType.MYAPPOINTMENTS)
                {
                    page = new NavigationPage(_viewFactory.Resolve<MyAppointmentsPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.MYBENEFITS)
                {
                    // Resets the benefit date selection and sets NextRetrieveDateTime to one day
                    // before now, before the benefits page is created.
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = false;
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
                    page = new NavigationPage(_viewFactory.Resolve<MyBenefitsPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.CLINICS)
                {
                    Page clinicsPage = _viewFactory.Resolve<ClinicsPageViewModel>();
                    page = new NavigationPage(clinicsPage) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.NOTIFICATIONS)
                {
                    page = new NavigationPage(_viewFactory.Resolve<BroadcastMessagesPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.CHANGEPASSWORD)
                {
                    page = new NavigationPage(_viewFactory.Resolve<ChangePasswordPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.UploadDocuments)
                {
                    // The static IsUploadDocumentInstruction setting picks the instruction page
                    // over the upload page.
                    if (BaseConfiguration.IsUploadDocumentInstruction)
                    {
                        page = new NavigationPage(_viewFactory.Resolve<SubmitDocumentPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                        page.BackgroundColor = navigationBackground;
                        Detail = page;
                    }
                    else
                    {
                        page = new NavigationPage(_viewFactory.Resolve<UploadDocumentsPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                        page.BackgroundColor = navigationBackground;
                        Detail = page;
                    }
                }
                else if (menuType == MenuType.STORES)
                {
                    // Stores and farmers markets share StoresPageViewModel. Only the static
                    // FarmersMarketsOnly flag, set before the page is resolved, tells them apart.
                    BaseConfiguration.FarmersMarketsOnly = false;
                    page = new NavigationPage(_viewFactory.Resolve<StoresPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.FARMERSMARKETS)
                {
                    BaseConfiguration.FarmersMarketsOnly = true;
                    page = new NavigationPage(_viewFactory.Resolve<StoresPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.UPC)
                {
                    page = new NavigationPage(_viewFactory.Resolve<UPCScanPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.UPCCamera)
                {
                    page = new NavigationPage(_viewFactory.Resolve<CustomUPCOverlayPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    Detail = page;
                }
                else if (menuType == MenuType.WICRESOURCES)
                {
                    // EnableGroupResources from the configuration chooses the grouped resources
                    // page over the plain one.
                    if (config.EnableGroupResources)
                    {
                        page = new NavigationPage(_viewFactory.Resolve<RALRIVELGroupResourcesPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                        page.BackgroundColor = navigationBarBackground;
                        Detail = page;
                    }
                    else
                    {
                        page = new NavigationPage(_viewFactory.Resolve<RALRIVELResourcesPageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                        page.BackgroundColor = navigationBarBackground;
                        Detail = page;
                    }
                }
                else
                {
                    // Any other type, HOME included, shows the home page.
                    page = new NavigationPage(_viewFactory.Resolve<HomePageViewModel>()) { BarBackgroundColor = navigationBarBackground, BarTextColor = navigationBarText };
                    page.BackgroundColor = navigationBarBackground;
                    detailPage = page;
                    Detail = detailPage;
                }
                // A new menu page replaces Master after every navigation, so the handler is
                // attached to a fresh list. Clearing SelectedItem afterwards lets the same entry
                // be tapped again, and NavigateToMenu ignores the resulting null selection.
                IsPresented = false;
                Master = _viewFactory.Resolve<MenuPageViewModel>();
                MenuPage menu = (MenuPage)base.Master;
                menu.Menu.ItemSelected += NavigateToMenu;
                menu.Menu.SelectedItem = null;
                DelayMenuHide();
            }

        }
        /// <summary>
        /// Waits one second, then hides the menu page only if it is still closed, so reopening it
        /// within that second keeps it visible. The cast expects Master to be a VisualElement.
        /// </summary>
        protected async void DelayMenuHide()
        {
            await Task.Delay(1000);
            if (!IsPresented)
                ((VisualElement)base.Master).IsVisible = false;
        }
    }
}
