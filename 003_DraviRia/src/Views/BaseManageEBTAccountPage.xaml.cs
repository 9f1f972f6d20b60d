using ExtendedViews;
using Xamarin.Auth;
using DraviRia.Interfaces;
using DraviRia.Models;
using DraviRia.Extensions;
using DraviRia.Enums;
using DraviRia.ViewModels;

using Xamarin.Forms;
using Config = DraviRia.Config;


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
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }                       
        }

    }
}
