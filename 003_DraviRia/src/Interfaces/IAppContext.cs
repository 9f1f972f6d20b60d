/*
 * Declares the app state that services share. It holds the sign-in navigation stack and the root
 * page. Flags such as IsLoggedIn decide which of those two navigation uses. The file also declares
 * the root page's menu navigation and an alert service whose two-button form returns the user's
 * choice.
 */
using System.Threading.Tasks;
using DraviRia;
using Enums;
using Xamarin.Forms;

namespace Interfaces
{
    public interface IAppContext
    {
        TELMEVOApplication ApplicationInstance { get; set; }
        IRootPage RootPage { get; set; }
        NavigationPage RootNavigation { get; set; }
        bool IsSocialLoginProcess { get; set; }
        bool IsAppLoggingOut { get; set; }
        bool IsLoggedIn { get; set; }
        bool IsAlertShown { get; set; }
        MenuType DefaultMenuType { get; set; }
    }

    public interface IRootPage
    {
        Task NavigateToMenuPageAsync(MenuType menuType);
        void OnToggleMenu();
        void ConfigureDetailPageAsync();
    }

    public interface IDialogProvider
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
    }
}
