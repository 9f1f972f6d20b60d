/*
 * Builds an alert page whose text, icon and buttons bind to a view model made from the constructor
 * arguments; the parameterless constructor only loads the layout. Each time the page appears it
 * hides the navigation bar if the header offset setting is on.
 */
using Config;
using RALRIVEL.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RALRIVEL.Views
{
    /// <summary>
    /// This class used for custom alert on pages
    /// </summary>
    public partial class CustomDisplayAlertWithIcon : ContentPage
    {

        /// <summary>
        /// constructor
        /// </summary>
        public CustomDisplayAlertWithIcon()
        {
            InitializeComponent();
        }

        public CustomDisplayAlertWithIcon(string title, string message, string icon, bool showAction, string action)
        {
            InitializeComponent();
            // Only takes effect on iOS, where the modal is shown as a page sheet.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetModalPresentationStyle(On<iOS>(), UIModalPresentationStyle.PageSheet);
            // The markup's IsAction binding shows either the action and cancel pair or the single
            // OK button.
            BindingContext = new CustomDisplayAlertWithIconViewModel(title, message, icon, showAction, action);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
