/*
 * Shows the document-submit screen with its own view model and a title chosen from
 * BaseConfiguration text by LangNum.
 */
using Config;
using DraviRia.ViewModels;
using Xamarin.Forms;

namespace DraviRia.Views
{
    public partial class BaseDocumentSubmitPage : ContentPage
    {
        public BaseDocumentSubmitPage()
        {
            InitializeComponent();
            this.BindingContext = new BaseDocumentSubmitPageViewModel();
            Title = Config.BaseConfiguration.TextSubmitDoument[Config.BaseConfiguration.LangNum];
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The navigation bar is hidden only when the header offset is enabled in the
            // configuration.
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
