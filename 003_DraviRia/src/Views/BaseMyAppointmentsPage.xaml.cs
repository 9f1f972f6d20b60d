/*
 * Shows the user's future appointments in a list whose rows never stay selected. The back button
 * is handled by the view model bound as BindingContext. Each time the page appears, it shows or
 * hides the navigation bar according to the configuration.
 */
using Core;
using Xamarin.Forms;
using DraviRia.ViewModels;
using DraviRia.Extensions;
using Interfaces;
using ExtendedViews;

namespace DraviRia.Views
{
    public partial class BaseMyAppointmentsPage : BaseGradientContentPage
    {
        public BaseMyAppointmentsPage(IAppContext iAppContext):base(iAppContext)
        {
            InitializeComponent();
            FutureAppointmentsListView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection straight away lets the same row be tapped again and keeps
                // no highlight. Setting it to null raises ItemSelected once more, with a null
                // item.
                FutureAppointmentsListView.SelectedItem = null;

            };

        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        public BaseMyAppointmentsPageViewModel ViewModel
        {
            get { return BindingContext as BaseMyAppointmentsPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is re-applied on every appearance, so a configuration change takes effect the
            // next time the page is shown.
            if (Config.BaseConfiguration.EnableHeaderOffset)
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
