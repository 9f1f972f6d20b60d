/*
 * Navigation picks its stack afresh on every call. Once signed in it uses the Detail stack of a
 * master-detail root; otherwise it uses the sign-in stack. Every push asks the view factory for a
 * new page and view model. Alerts run on the main thread and show on whatever page is the current
 * main page.
 */
using System.Threading.Tasks;
using Factories;
using Interfaces;
using Xamarin.Forms;

namespace Services
{
    /// <summary>Pushes onto the logged-in RootPage's Detail stack, else onto the login stack (RootNavigation).</summary>
    public class Navigator : INavigator
    {
        readonly IAppContext _appContext;
        readonly IViewFactory _viewFactory;

        public Navigator(IAppContext appContext, IViewFactory viewFactory)
        {
            _appContext = appContext;
            _viewFactory = viewFactory;
        }

        /// <summary>
        /// Both conditions must hold. A signed-in app whose root page is not a MasterDetailPage
        /// still falls back to RootNavigation.
        /// </summary>
        INavigation Navigation => _appContext.IsLoggedIn && _appContext.RootPage is MasterDetailPage rootPage
            ? rootPage.Detail.Navigation
            : _appContext.RootNavigation.Navigation;

        public Task PushAsync<TViewModel>() where TViewModel : class => Navigation.PushAsync(_viewFactory.Resolve<TViewModel>());
        public Task PopAsync() => Navigation.PopAsync();
        public Task PopModalAsync() => Navigation.PopModalAsync();
        public Task PopToRootAsync() => Navigation.PopToRootAsync();
    }

    /// <summary>Alerts on the page the user sees.</summary>
    public class DialogProvider : IDialogProvider
    {
        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, cancel));
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, accept, cancel));
        }
    }
}
