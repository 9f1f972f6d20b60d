using System;
using Extensions;
using ExtendedViews;
using Interfaces;
using Config;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RALRIVEL.ViewModels;
using DraviRia.Extensions;

namespace RALRIVEL.Views
{
    public partial class RALRIVELGroupResourcesPage : BaseGradientContentPage
    {
        #region CONSTRUCTORS

        public RALRIVELGroupResourcesPage(IAppContext iAppContext)
            : base(iAppContext)
        {
            InitializeComponent();
            this.resourcelist.ItemSelected += (sender, e) =>
            {
                if (resourcelist.SelectedItem != null)
                {
                    CurrentUserSingleton.selectedResourceLink = ((ResourceLinkViewModel)resourcelist.SelectedItem).Link;

                    var safeLink = new UrlWebViewSource();
                    safeLink.Url = CurrentUserSingleton.selectedResourceLink;
                    if (! safeLink.Url.StartsWith("http://", StringComparison.CurrentCulture) &&
                        ! safeLink.Url.StartsWith("https://", StringComparison.CurrentCulture))
                    {
                        safeLink.Url = "http://" + safeLink.Url;
                    }
                    CurrentUserSingleton.selectedResourceLink = safeLink.Url;

                    // Clearing the selection lets the same row be tapped again. The handler runs
                    // again on this reset, and the null check above makes that run do nothing.
                    resourcelist.SelectedItem = null;
                    // The command gets no parameter, so the link it opens has to be stored first.
                    ViewModel.ExternalLinkCommand.Execute(null);
                }
            };
        }

        #endregion

        #region INSTANCE PROPERTIES
        /// <summary>
        /// Read from BindingContext on every access. It is null if the context is unset or of
        /// another type.
        /// </summary>
        public RALRIVELGroupResourcesPageViewModel ViewModel => this.BindingContext as RALRIVELGroupResourcesPageViewModel;
        #endregion
        #region OVERRIDES
        protected override bool OnBackButtonPressed()
        {
             // The value the view model returns decides whether the back press is consumed.
             return ViewModel.OnBackButtonPressed();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
        #endregion
    }
}
