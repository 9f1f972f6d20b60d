/*
 * Lists resource links in cells built in code. Each cell binds to the item's `Message`, `Tag` and
 * `Link`, and its color binds to the item's `ThemeManager.HyperLinkColor`. Selecting a row clears
 * the selection and passes the item to the view model's `_resourceClickHandler`. Back presses are
 * handled by the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Interfaces;
using Extensions;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using Xamarin.Auth;
using Lottie.Forms;
using Rg.Plugins.Popup.Services;
using ExtendedViews;

namespace DraviRia.Views
{
    public partial class BaseRALRIVELResourcesPage : BaseGradientContentPage
    {
        public BaseRALRIVELResourcesPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // The color binding resolves through each item's `ThemeManager` property. If an item
            // lacks that path, the binding yields no value.
            resourceLinksList.ItemTemplate = new DataTemplate(() =>
               {
                   var cell = new RALRIVELResourceCell();
                   cell.SetBinding(RALRIVELResourceCell.TextProperty, "Message");
                   cell.SetBinding(RALRIVELResourceCell.DetailProperty, "Tag");
                   cell.SetBinding(RALRIVELResourceCell.Detail2Property, "Link");
                   cell.SetBinding(RALRIVELResourceCell.ColorProperty, "ThemeManager.HyperLinkColor");
                   return cell;
               });
            // Uneven rows let each cell size itself to its text, detail and second detail.
            resourceLinksList.HasUnevenRows = true;
            resourceLinksList.ItemSelected += (sender, e) =>
            {
                if (resourceLinksList.SelectedItem != null)
                {
                    var selectedLink = resourceLinksList.SelectedItem as RALRIVELResourcesLinkModel;
                    // Resetting the selection raises `ItemSelected` again with null, which the
                    // outer check skips. The `as` cast passes null to the handler if the item is
                    // not a `RALRIVELResourcesLinkModel`.
                    resourceLinksList.SelectedItem = null; 
                    ViewModel._resourceClickHandler(selectedLink);
                }
            };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }           
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
          
        }

        public BaseRALRIVELResourcesPageViewModel ViewModel
        {
            get { return BindingContext as BaseRALRIVELResourcesPageViewModel; }
        }
        /// <summary>
        /// Returning true cancels the default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

           return ViewModel.OnBackButtonPressed();
               
              
            
        }



    }
}
