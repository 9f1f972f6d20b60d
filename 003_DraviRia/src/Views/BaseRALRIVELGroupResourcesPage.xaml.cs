using System;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lottie.Forms;
using Interfaces;
using Autofac;
using DraviRia.Extensions;
using Services;
using WCCExtensions.Interfaces;
using DraviRia.ViewModels;
using ExtendedViews;
using Extensions;

namespace DraviRia.Views
{
    public partial class BaseRALRIVELGroupResourcesPage : BaseGradientContentPage
    {
        public BaseRALRIVELGroupResourcesPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // Setting `SelectedItem` to null below raises `ItemSelected` again, and this null
            // check makes that second call do nothing.
            resourcelist.ItemSelected += (sender, e) =>
            {
                if (resourcelist.SelectedItem != null)
                {
                    global::Extensions.ResourceLinkViewModel link = resourcelist.SelectedItem as global::Extensions.ResourceLinkViewModel;
                    CurrentUserSingleton.selectedResourceLink = link.Link;

                    var source = new UrlWebViewSource();

                    source.Url = CurrentUserSingleton.selectedResourceLink;
                       
                    
                    if (!source.Url.StartsWith(@"http://", StringComparison.CurrentCulture) && !source.Url.StartsWith(@"https://", StringComparison.CurrentCulture))
                    {
                        source.Url = "http://" + source.Url;
                    }
                    // The normalized URL is written back, so the shared field holds the
                    // scheme-prefixed form before the command runs.
                    CurrentUserSingleton.selectedResourceLink = source.Url;

                    // Clearing the selection lets the same row be tapped again.
                    resourcelist.SelectedItem = null;
                    // The command gets no parameter, so the link reaches it only through the
                    // shared field set above.
                    ViewModel.ExternalLinkCommand.Execute(null);
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The navigation bar is only hidden here and is never re-shown by this page.
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

         
        }

  
        /// <summary>
        /// Each missing piece (Android, no sender, no group view model, no header label) returns
        /// early and leaves the cell's height unchanged.
        /// </summary>
        private void OnGroupHeaderCellBindingContextChanged(object sender, EventArgs a)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return;
            }
            if (sender == null)
            {

                return;
            }

            Xamarin.Forms.ViewCell headerViewCell = (Xamarin.Forms.ViewCell)sender;
            if (headerViewCell == null)
            {
                return;
            }

            global::Extensions.ResourceGroupViewModel resourceGroupVM = (global::Extensions.ResourceGroupViewModel)headerViewCell.BindingContext;
            if (resourceGroupVM == null)
            {
                return;
            }

            var label = headerViewCell.View.FindByName<Label>("lblGroupHeader");
            if (label == null)
            {
                return;
            }

            var helper = Xamarin.Forms.DependencyService.Get<IHelper>();

            // The height is the measured text height at the page width plus 10 units of padding.
            // For example, a measured height of 34 gives a cell 44 high.
            headerViewCell.Height = helper.MeasureTextSize(resourceGroupVM.Name, this.Width, label.FontSize, null) + 10;



        }
        /// <summary>
        /// This is null when `BindingContext` is not this view model type.
        /// </summary>
        public BaseRALRIVELGroupResourcesPageViewModel ViewModel
        {
            get { return BindingContext as BaseRALRIVELGroupResourcesPageViewModel; }
        }

        /// <summary>
        /// The view model's return value decides the result: true cancels the default back
        /// navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


    }
}
