using System;
using DraviRia.Config;
using DraviRia.Factories;
using DraviRia.Models;
using DraviRia.ServiceModels;
using DraviRia.Services;
using DraviRia.Interfaces;
using XLabs.Forms.Mvvm;
using TELMEVOExtensions.Interfaces;
using DraviRia.MobileServiceAgent;
using TELMEVOMobileServiceAgent.Services;
using Newtonsoft.Json;
using DraviRia.ServiceModels.Requests;
using DraviRia.ServiceModels.Requests.Card;
using System.ComponentModel.Design.Serialization;
using DraviRia.Views;
using DraviRia.Enums;
using System.Security.Cryptography.X509Certificates;
using DraviRia.ServiceModels.Requests.RALRIVEL;
using DraviRia.ServiceModels.Responses.Benefit;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
	public class BaseAddEBTAccountPageViewModel : BaseViewModel
	{
		public BaseAddEBTAccountPageViewModel()
		{
		}
		public BaseAddEBTAccountPageViewModel(Services.INavigator navigator, TELMEVOMobileServiceAgent.Services.IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, IThemeManager themeManager, TELMEVOExtensions.Interfaces.IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
		{
			Title = BaseConfiguration.TextAddCard[BaseConfiguration.LangNum];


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
			Title = BaseConfiguration.TextAddCard[BaseConfiguration.LangNum];

		}

		private void cleanup()
		{
		}
	}
}
