/*
 * Code-behind for a one-time-password verification page: it builds the XAML layout and hands
 * back-button handling to the view model found in BindingContext. When it appears, it hides the
 * navigation bar if header offset is enabled and otherwise leaves the bar as it is.
 */
using Config;
using Enums;
using Interfaces;
using DraviRia.ViewModels;
using DraviRia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace DraviRia.Views
{
    public partial class BaseOTPVerifyPage : ExtendedViews.BaseGradientContentPage
    {
        public BaseOTPVerifyPage(IAppContext appContext) : base(appContext)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the view model's answer, so BindingContext must already hold a
        /// BaseOTPVerifyPageViewModel.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        public BaseOTPVerifyPageViewModel ViewModel
        {
            get { return BindingContext as BaseOTPVerifyPageViewModel; }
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
