/*
 * Backs the barcode scanner overlay page. It exposes localized instruction and cancel texts, and
 * it routes cancel, scan completion and the back button to menu navigation through the app root
 * page. The constructor subscribes to a refresh message, so refresh can re-raise the text bindings
 * after the language changes.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using WCCExtensions.Interfaces;
using Config;
using DraviRia.Extensions;
using Enums;
using Factories;
using Services;
using WCCMobileServiceAgent.Services;
using Interfaces;

namespace DraviRia.ViewModels {
	public class BaseCustomUPCOverlayPageViewModel : BaseViewModel {
		/// <summary>
		/// Computed on every read from the current LangNum, so these texts only update on screen
		/// when refresh raises their change notifications.
		/// </summary>
		public string TextScannerTopScreenInstruction => BaseConfiguration.TextScannerTop [BaseConfiguration.LangNum];
		public string TextScannerBottomScreenInstruction => BaseConfiguration.TextScannerBottom [BaseConfiguration.LangNum];
		public string TextCancel => BaseConfiguration.TextCancel [BaseConfiguration.LangNum];
		public BaseCustomUPCOverlayPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base (navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) {
			_navigation = navigator;
			_viewFactory = viewFactory;
			_webservice = service;
			_dialogProvider = dialogProvider;
			 

			// Subscribes this instance to the message name "CustomUPCOverlayPage"; any
			// string-typed sender that posts it triggers refresh.
			MessagingCenter.Subscribe<string, string>("Refresh", "CustomUPCOverlayPage",
				(sender, arg) => {
					refresh();
				});
		}

		/// <summary>
		/// Performs no setup and registers no message subscription.
		/// </summary>
		public BaseCustomUPCOverlayPageViewModel(){}


		public override void refresh() {
			FaTitle = BaseConfiguration.TextSettings[0];
			base.refresh();
			OnPropertyChanged("TextScannerTopScreenInstruction");
			OnPropertyChanged("TextScannerBottomScreenInstruction");
			OnPropertyChanged("TextCancel");
		}

		protected virtual async Task OnCancelCommandPressAsync() {
			// Returns to whichever menu was recorded before the camera opened.
			await _iAppContext.RootPage.NavigateToMenuPageAsync(CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera);
		}

		protected virtual async Task OnScanCompletedCommandPressAsync() {
			await _iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPC);
		}

		#region ICommand Interface Methods
		/// <summary>
		/// Each read of these properties builds a new Command.
		/// </summary>
		public ICommand CancelCommand => new Command(async () => await OnCancelCommandPressAsync());
		public ICommand ScanCompletedCommand => new Command(async () => await OnScanCompletedCommandPressAsync());
		public override bool OnBackButtonPressed()
		{
			// Pops the navigation stack when there is no root page or the prior menu is LOGOUT;
			// otherwise it uses the default menu navigation. It always returns true.
			if (_iAppContext.RootPage == null || CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera == MenuType.LOGOUT)
				_iAppContext.RootNavigation.PopAsync();
			else
				DefaultMenuNavigation();
			return true;
		}
		#endregion
	}
}
