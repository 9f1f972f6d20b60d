/*
 * Page for managing the EBT account; the bound view model handles the back button, and the
 * navigation bar is hidden each time the page appears if header offset is enabled in
 * configuration.
 */
using ExtendedViews;
using Xamarin.Auth;
using Interfaces;
using DraviRia.Extensions;
using Enums;
using DraviRia.ViewModels;

using Xamarin.Forms;


namespace DraviRia.Views
{	
	public partial class BaseManageEBTAccountPage : BaseGradientContentPage
{
        public BaseManageEBTAccountPage(IAppContext appContext) : base(appContext)
		{			
			InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();               
        }
         

        public BaseManageEBTAccountPageViewModel ViewModel => BindingContext as BaseManageEBTAccountPageViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When the setting is off, the navigation bar is left as it is.
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }                       
        }

    }
}
