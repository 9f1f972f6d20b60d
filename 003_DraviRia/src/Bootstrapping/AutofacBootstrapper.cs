/*
 * Run builds the Autofac container in a fixed order: ConfigureContainer registers services, the
 * container is built, the resolved IViewFactory is handed to the subclass's RegisterViews, and the
 * built container then goes to ConfigureApplication. An override of ConfigureContainer that skips
 * the base call leaves IViewFactory unregistered, so the Resolve in Run fails.
 */
using Autofac;
using DraviRia;
using Factories;
using Interfaces;
using Services;
using WCCExtensions;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;

namespace Bootstrapping
{
    /// <summary>
    /// Builds the app's Autofac container: the library's services here, the app's view models and pages in
    /// the app's own bootstrapper, which also maps each view model to its page.
    /// </summary>
    public abstract class AutofacBootstrapper : BaseBootstrapper
    {
        /// <summary>
        /// Stays null until Run has built the container.
        /// </summary>
        protected IContainer Container { get; private set; }

        public void Run()
        {
            var builder = new ContainerBuilder();
            ConfigureContainer(builder);
            Container = builder.Build();
            // Resolving needs a built container, so views can only be registered after Build.
            RegisterViews(Container.Resolve<IViewFactory>());
            ConfigureApplication(Container);
        }

        protected virtual void ConfigureContainer(ContainerBuilder builder)
        {
            // SingleInstance makes every resolution of these five services share one object each.
            builder.RegisterType<ViewFactory>().As<IViewFactory>().SingleInstance();
            builder.RegisterType<Navigator>().As<INavigator>().SingleInstance();
            builder.RegisterType<DialogProvider>().As<IDialogProvider>().SingleInstance();
            builder.RegisterType<MobileServiceAgent>().As<IService>().SingleInstance();
            builder.RegisterType<AnalyticsReport>().As<IAnalyticsReport>().SingleInstance();
            // With no lifetime given, Autofac calls DependencyService.Get again on each
            // resolution; what comes back depends on what the platform registered.
            builder.Register(c => Xamarin.Forms.DependencyService.Get<IThemeManager>()).As<IThemeManager>();
            builder.Register(c => Xamarin.Forms.DependencyService.Get<IAppContext>()).As<IAppContext>();
        }

        protected abstract void RegisterViews(IViewFactory viewFactory);

        protected abstract void ConfigureApplication(IContainer container);
    }
}
