/*
 * Shows benefit content in a web view and can send http links out to the system browser. Two
 * configuration flags decide this: one for ordinary pages and one for PDFs. When a link is sent
 * out, the in-page navigation is cancelled, the current benefit's content file is reset, and the
 * view model navigates again. Back presses are passed to the view model, and the navigation bar is
 * hidden when header offset is enabled.
 */
using Core;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using DraviRia.ViewModels;
using DraviRia.Extensions;
using Interfaces;
using ExtendedViews;

namespace DraviRia.Views
{
	public partial class BaseMyBenefitsAPLBrandPage : BaseGradientContentPage
	{
		public BaseMyBenefitsAPLBrandPage(IAppContext iAppContext):base(iAppContext)
		{
			InitializeComponent();
            // The flags are read once, at construction, so the page must be rebuilt for later
            // configuration changes to apply.
            IConfiguration config  = DependencyService.Get<IConfiguration>();
            if (config.EnableExternalBrowserForHTTPContent || config.EnableExternalBrowserForPDFContent)
            {
                webview.Navigating += (s, e) =>
                {
                    // Only URLs beginning with "http" (which includes https) are candidates. Every
                    // other scheme loads inside the web view.
                    if ( e.Url.StartsWith("http"))
                    {
                        // "pdf" is a case-sensitive suffix test on the trimmed URL. For example, a
                        // URL ending in "pdf" goes out only when the PDF flag is on; with just the
                        // HTTP flag on, it loads in the web view.
                        if ( (config.EnableExternalBrowserForHTTPContent && !e.Url.Trim().EndsWith("pdf"))
                            || (config.EnableExternalBrowserForPDFContent && e.Url.Trim().EndsWith("pdf")))
                        { 
                            try
                            {
                                Uri uri = new Uri(e.Url.Trim());
                                // On any platform other than iOS or Android, nothing is opened,
                                // but the navigation below is still cancelled.
                                switch (Device.RuntimePlatform)
                                {
                                    case Device.iOS:
                                        Launcher.OpenAsync(uri);
                                        break;
                                    case Device.Android:
                                        Device.OpenUri(uri);
                                        break;
                                    default:
                                        break;
                                }

                                // The shared user's benefit is pointed at "content_00.html" and
                                // the view model reloads. This keeps the web view from staying on
                                // the page it tried to leave.
                                CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile = "content_00.html";
                                ViewModel.Content_Navigate();
                            }
                            catch (Exception)
                            {
                            }
                            // This runs even if opening the link or reloading threw, because the
                            // catch swallows the exception.
                            e.Cancel = true;
                        }
                   }
                };
            }
		}
        public BaseMyBenefitsAPLBrandPageViewModel ViewModel
        {
            get { return BindingContext as BaseMyBenefitsAPLBrandPageViewModel; }
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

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
