/*
 * Hosts benefit content in a web view and can redirect some of its links to the device browser.
 * When an external-browser setting is on, http(s) navigations that match it open outside the app,
 * and the selected benefit's content address is rewritten and reloaded through the view model. The
 * in-page load is then cancelled. Back presses go to the view model.
 */
using System;
using Interfaces;
using ExtendedViews;
using RALRIVEL.ViewModels;
using Xamarin.Forms;

namespace RALRIVEL.Views
{
    public partial class MyBenefitsAPLBrandPage : BaseGradientContentPage
    {
        Interfaces.IConfiguration config = (Interfaces.IConfiguration)DependencyService.Get<Interfaces.IConfiguration>();
        public MyBenefitsAPLBrandPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            // The settings are read once here, so the handler exists only if a flag was on when
            // the page was built.
            if (config.EnableExternalBrowserForHTTPContent || config.EnableExternalBrowserForPDFContent)
            {
                webview.Navigating += (s, e) =>
                {
                    if (e.Url.StartsWith("http"))
                    {
                        // PDF links are spotted by a trailing "pdf" on the trimmed URL, so
                        // ".../a.pdf" follows the PDF setting and ".../a.pdf?x=1" the HTTP one.
                        if ((config.EnableExternalBrowserForHTTPContent && !e.Url.Trim().EndsWith("pdf")) 
                             || (config.EnableExternalBrowserForPDFContent && e.Url.Trim().EndsWith("pdf")))
                        {
                            try
                            {
                                Uri uri = new Uri(e.Url.Trim());
                                switch (Device.RuntimePlatform)
                                {
                                    case Device.iOS:
                                        Xamarin.Essentials.Launcher.OpenAsync(uri);
                                        break;
                                    case Device.Android:
                                        Device.OpenUri(uri);
                                        break;
                                }
                                // Replace leaves the string unchanged when "?redirect=" is absent.
                                DraviRia.Extensions.CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile =
                                DraviRia.Extensions.CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Replace("?redirect=", "?redir_prompt=");
                                ViewModel.Content_Navigate();
                            }
                            catch (Exception) { }
                            // Set even after a caught exception, so a matching link never loads
                            // inside the web view.
                            e.Cancel = true;
                        }
                    }
                };
            }
        }
        public MyBenefitsAPLBrandPageViewModel ViewModel
        {
            get { return BindingContext as MyBenefitsAPLBrandPageViewModel; }
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (global::Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
