/*
 * Code-behind for a gradient page with no navigation bar that passes back-button handling to the
 * view model held in its BindingContext.
 */
using Xamarin.Forms;

using Interfaces;
using Config;
using ExtendedViews;
using DraviRia.ViewModels;
using DraviRia.Extensions;

namespace DraviRia.Views
{
    public partial class BaseAppVersionTrackingDetailsPage : BaseGradientContentPage
    {
        private BaseAppVersionTrackingDetailsPageViewModel ViewModel => BindingContext as BaseAppVersionTrackingDetailsPageViewModel;

        public BaseAppVersionTrackingDetailsPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // BindingContext must be a BaseAppVersionTrackingDetailsPageViewModel, since the `as`
            // cast otherwise yields null and this call throws.
            return ViewModel.OnBackButtonPressed();
        }
    }
}
