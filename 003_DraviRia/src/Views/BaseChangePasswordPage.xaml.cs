/*
 * Code-behind for a change-password page. When a binding context exists at construction, the
 * visible labels and the logo are hidden from screen readers. The three password entries get
 * localized accessibility labels instead, so each field is announced once. Back-button handling
 * goes to the view model, and the navigation bar is hidden on appearing when header offset is
 * enabled.
 */
using Xamarin.Forms;

using Interfaces;
using Config;
using ExtendedViews;
using DraviRia.ViewModels;
using DraviRia.Extensions;

namespace DraviRia.Views
{
    public partial class BaseChangePasswordPage : BaseGradientContentPage
    {
        public BaseChangePasswordPage(IAppContext appContext) : base(appContext)
        {
            InitializeComponent();

            if (BindingContext != null)
            {
                // The label captions repeat the accessibility labels set on the entries below, so
                // they are removed from the accessibility tree.
                AccessibilityEffect.SetInAccessibleTree(lblCurrentPassword, false);
                AccessibilityEffect.SetInAccessibleTree(lblNewPassword, false);
                AccessibilityEffect.SetInAccessibleTree(lblConfirmPassword, false);
                AccessibilityEffect.SetAccessibilityLabel(CurrentPassword, BaseConfiguration.TextCurrentPassword[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(NewPassword, BaseConfiguration.TextNewPassword[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(ConfirmPassword, BaseConfiguration.TextConfirmPassword[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetInAccessibleTree(imgLoginLogoImageURL, false);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        /// <summary>
        /// The `as` cast gives null when BindingContext is another type, and OnBackButtonPressed
        /// would then throw.
        /// </summary>
        public BaseChangePasswordPageViewModel ViewModel => BindingContext as BaseChangePasswordPageViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The bar is hidden only when this setting is on; otherwise the bar stays as the
            // navigation page set it.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
