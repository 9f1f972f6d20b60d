using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Enums;
using Interfaces;
using DraviRia.ViewModels;

namespace DraviRia.Views.FB
{
	public partial class BaseFacebookNonAuthPage : ExtendedViews.BaseGradientContentPage
	{
		/// <summary>
		/// The view model.
		/// </summary>
		/// <value>The view model.</value>
		public BaseFacebookNonAuthPageViewModel ViewModel => BindingContext as BaseFacebookNonAuthPageViewModel;
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DraviRia.Views.FB.BaseFacebookNonAuthPage"/> class.
		/// </summary>
		/// <param name="iAppContext">I app context.</param>
		public BaseFacebookNonAuthPage(IAppContext iAppContext) : base(iAppContext)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			customwebview.Navigated += WebViewOnNavigated; 
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		/*************************************************************
		Callback to the Link sent in callback data after Facebook Authentication
		expected callback data
		https://www.facebook.com/connect/login_success.html#
		web_callback_url/?access_token=<token>
		&expires_in=7607&reauthorize_required_in=7776000
		**************************************************************/
		private string ExtractAccessTokenFromUrl(string url)
		{
			if (url.Contains("access_token") && url.Contains("&expires_in="))
			{
				string newUrl = url.Replace("https://www.facebook.com/connect/login_success.html#access_token=", "");

				newUrl = newUrl.Replace("http://www.facebook.com/connect/login_success.html#access_token=", "");
				if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == "UWP")
				{
					newUrl = newUrl.Replace("http://www.facebook.com/connect/login_success.html#access_token=", "");
				}
				return newUrl.Remove(newUrl.IndexOf("&expires_in="));
			}
			else
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Called when the URL completes
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments</param>
		void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
		{
			var accessToken = ExtractAccessTokenFromUrl(e.Url);
			if (accessToken != "")
			{
				ViewModel.AccessToken = accessToken;
				ViewModel.FacebookProfileRequestCommand.Execute(null);
			}
		}
		/// <summary>
		/// Raises the back button pressed event.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return ViewModel.OnBackButtonPressed();
		}
	}
}
