/*
 * Starts the app in steps driven by the AutofacBootstrapper base: ConfigureContainer fills
 * DependencyService and the Autofac builder, RegisterViews pairs each view model with its page in
 * the view factory, and ConfigureApplication uses the assembly version to pick the first page.
 * RebaseApplication later swaps MainPage between a fresh login navigation stack and the logged-in
 * RootPage. Every page built here comes from viewFactory.Resolve<TViewModel>(), so the pairs in
 * RegisterViews decide which page class appears for each view model.
 */
using System;
using Autofac;
using Bootstrapping;
using DraviRia;
using DraviRia.ViewModels;
using DraviRia.Views;
using DraviRia.Views.FB;
using DraviRia.Views.Login;
using Factories;
using Interfaces;
using RALRIVEL.Config;
using RALRIVEL.ViewModels;
using RALRIVEL.Views;
using Xamarin.Forms;

namespace RALRIVEL
{
    /// <summary>
    /// Registers the app's configuration, theme, texts, menu and storage with DependencyService, its view models
    /// and pages with Autofac, maps each view model to its page, and shows the first page: the release notes when
    /// this version runs for the first time, else the login page.
    /// </summary>
    public class Bootstrapper : AutofacBootstrapper
    {
        /// <summary>
        /// The App passed in; ConfigureApplication and RebaseApplication both replace its MainPage.
        /// </summary>
        readonly App _application;

        public Bootstrapper(App application)
        {
            _application = application;
        }

        /// <summary>
        /// The DependencyService registrations run before base.ConfigureContainer. IAppContext is
        /// one shared instance that holds this App, while the other services are registered by
        /// type.
        /// </summary>
        protected override void ConfigureContainer(ContainerBuilder builder)
        {
            DependencyService.Register<ISecureStorage, SecureStorage>();
            DependencyService.Register<IConfiguration, Configuration>();
            DependencyService.Register<IThemeManager, ThemeManager>();
            DependencyService.Register<IMessages, Messages>();
            DependencyService.Register<IMenu, Config.Menu>();
            DependencyService.RegisterSingleton<IAppContext>(new BaseAppContext { ApplicationInstance = _application });
            base.ConfigureContainer(builder);
            // Adds every type from this app's assembly and from the assembly holding BaseViewModel
            // that derives, directly or indirectly, from BaseViewModel or Page; IsSubclassOf is
            // false for a type compared with itself, so BaseViewModel and Page themselves are not
            // added.
            builder.RegisterAssemblyTypes(typeof(App).Assembly, typeof(BaseViewModel).Assembly)
                .Where(type => type.IsSubclassOf(typeof(BaseViewModel)) || type.IsSubclassOf(typeof(Page)));
        }

        /// <summary>
        /// Each pair makes viewFactory.Resolve of that view model return that page, so a new page
        /// needs a line here as well as a class the type scan above picks up.
        /// </summary>
        protected override void RegisterViews(IViewFactory viewFactory)
        {
            viewFactory.Register<RootPageViewModel, RootPage>();
            viewFactory.Register<LoginPageViewModel, BaseLoginPage>();
            viewFactory.Register<AppVersionTrackingDetailsPageViewModel, BaseAppVersionTrackingDetailsPage>();
            viewFactory.Register<OnBoardingPermissionsPageViewModel, BaseOnBoardingPermissionsPage>();
            viewFactory.Register<RegisterPageViewModel, BaseRegisterPage>();
            viewFactory.Register<ForgotPasswordPageViewModel, BaseForgotPasswordPage>();
            viewFactory.Register<SettingsPageViewModel, BaseSettingsPage>();
            viewFactory.Register<FacebookNonAuthPageViewModel, BaseFacebookNonAuthPage>();
            viewFactory.Register<MenuPageViewModel, MenuPage>();
            viewFactory.Register<HomePageViewModel, BaseHomePage>();
            viewFactory.Register<MyAppointmentsPageViewModel, MyAppointmentsPage>();
            viewFactory.Register<MyBenefitsPageViewModel, MyBenefitsPage>();
            viewFactory.Register<MyBenefitsAPLBrandPageViewModel, MyBenefitsAPLBrandPage>();
            viewFactory.Register<ClinicsPageViewModel, ClinicsPage>();
            viewFactory.Register<StoresPageViewModel, BaseStoresPage>();
            viewFactory.Register<BroadcastMessagesPageViewModel, BaseBroadcastMessagesPage>();
            viewFactory.Register<ChangePasswordPageViewModel, BaseChangePasswordPage>();
            viewFactory.Register<CustomUPCOverlayPageViewModel, BaseCustomUPCOverlayPage>();
            viewFactory.Register<UPCScanPageViewModel, UPCScanPage>();
            viewFactory.Register<SubmitUPCPageViewModel, BaseSubmitUPCPage>();
            viewFactory.Register<RALRIVELGroupResourcesPageViewModel, RALRIVELGroupResourcesPage>();
            viewFactory.Register<UploadDocumentsPageViewModel, BaseUploadDocumentsPage>();
            viewFactory.Register<SubmitDocumentPageViewModel, BaseSubmitDocumentPage>();
        }

        protected override void ConfigureApplication(IContainer container)
        {
            var config = DependencyService.Get<IConfiguration>();
            var version = typeof(App).Assembly.GetName().Version;
            config.AppVersion = config.CurrentAppVersion = $"{version.Major}.{version.Minor}";
            config.CurrentAppBuildNumber = version.Build.ToString();
            // Same version as the stored previous one: go straight to the login page through
            // RebaseApplication(false) and skip the release notes.
            if (config.PreviousAppVersion == config.CurrentAppVersion)
            {
                RebaseApplication(false);
                return;
            }
            // A new or first version shows the release notes page inside a NavigationPage, stored
            // as the context's RootNavigation just as the login stack is in RebaseApplication.
            var appContext = container.Resolve<IAppContext>();
            appContext.RootNavigation = new NavigationPage(container.Resolve<IViewFactory>().Resolve<AppVersionTrackingDetailsPageViewModel>());
            _application.MainPage = appContext.RootNavigation;
        }

        /// <summary>Logged out: the login page, in the navigation the pre-login pages push onto. Logged in: the RootPage with the menu and Home.</summary>
        public override void RebaseApplication(bool isLoggedIn)
        {
            var viewFactory = Container.Resolve<IViewFactory>();
            var appContext = Container.Resolve<IAppContext>();
            if (isLoggedIn)
            {
                // The cast holds because RegisterViews maps RootPageViewModel to RootPage.
                // ConfigureDetailPageAsync is started but not awaited, so MainPage switches to the
                // root page without waiting for its detail page.
                var rootPage = (RootPage)viewFactory.Resolve<RootPageViewModel>();
                rootPage.ConfigureDetailPageAsync();
                _application.MainPage = rootPage;
            }
            else
            {
                // Clears the logged-in root and builds a new NavigationPage on every logout, so no
                // page pushed before logout stays on the stack.
                appContext.RootPage = null;
                appContext.RootNavigation = new NavigationPage(viewFactory.Resolve<LoginPageViewModel>());
                _application.MainPage = appContext.RootNavigation;
            }
        }
    }
}
