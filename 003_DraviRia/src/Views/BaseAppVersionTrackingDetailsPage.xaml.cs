using Xamarin.Forms;

using DraviRia.Interfaces;
using DraviRia.Analytics;
using DraviRia.Config;
using DraviRia.ExtendedViews;
using DraviRia.ViewModels;
using DraviRia.Models;
using DraviRia.ServiceModels;
using DraviRia.MobileServiceAgent;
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
            return ViewModel.OnBackButtonPressed();
        }
    }
}
