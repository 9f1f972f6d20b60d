/*
 * Keeps the add-card page's title in the current language. The title is read from the TextAddCard
 * table at the LangNum index when the view model is built. It is read again whenever a "Refresh"
 * message arrives under the "AddAccountPage" key.
 */
using System;
using Config;
using Factories;
using Services;
using Interfaces;
using XLabs.Forms.Mvvm;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Newtonsoft.Json;
using System.ComponentModel.Design.Serialization;
using DraviRia.Views;
using Enums;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
	public class BaseAddEBTAccountPageViewModel : BaseViewModel
	{
		public BaseAddEBTAccountPageViewModel()
		{
		}
		public BaseAddEBTAccountPageViewModel(Services.INavigator navigator, WCCMobileServiceAgent.Services.IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
		{
			Title = BaseConfiguration.TextAddCard[BaseConfiguration.LangNum];


			// The subscriber is the same literal string for every instance, so unsubscribing first
			// drops any earlier instance's handler and keeps each message handled once.
			MessagingCenter.Unsubscribe<string, string>("Refresh", "AddAccountPage");
			MessagingCenter.Unsubscribe<string, string>("Refresh", "AddAccountPageCleanup");
			MessagingCenter.Subscribe<string, string>("Refresh", "AddAccountPage", (sender, arg) =>
			{
				refresh();
			});
			MessagingCenter.Subscribe<string, string>("Refresh", "AddAccountPageCleanup", (sender, arg) =>
			{
				cleanup();
			});
		}

		public override void refresh()
		{
			base.refresh();
			// This runs after base.refresh(), so a LangNum changed since construction picks the
			// matching entry, e.g. index 1 instead of 0.
			Title = BaseConfiguration.TextAddCard[BaseConfiguration.LangNum];

		}

		private void cleanup()
		{
		}
	}
}
