/*
 * Code-behind for an onboarding permissions page that passes back-button handling to its view
 * model and sets navigation bar visibility each time it appears.
 */
using Config;
using Lottie.Forms;
using Enums;
using DraviRia.ViewModels;
using DraviRia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace DraviRia.Views
{
    public partial class BaseOnBoardingPermissionsPage : ExtendedViews.BaseGradientContentPage
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type, so back presses need the binding
        /// in place first.
        /// </summary>
        private BaseOnBoardingPermissionsPageViewModel ViewModel
        {
            get { return BindingContext as BaseOnBoardingPermissionsPageViewModel; }
        }
        public BaseOnBoardingPermissionsPage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Both branches set the bar explicitly, so the page shows the configured state even if
            // an earlier page changed it.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }

    }
}
