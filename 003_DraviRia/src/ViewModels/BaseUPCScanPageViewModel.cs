/*
 * Drives a barcode (UPC) scan page: it starts the camera, looks up the scanned code with a web
 * service and turns the answer into bindable text, colours, image names and visibility flags. A
 * scan clears the old result, marks UPC as the menu to return to and opens the camera menu page. A
 * "Refresh" message from elsewhere runs refresh, which resets every field and calls UPCLookUp for
 * the code stored on the current user. UPCLookUp sets one of three states: internet error,
 * approved with quantities, or not approved, where an optional second status request decides
 * whether the user may submit the code. The Submit, Cancel and Continue commands raise a static
 * toggle event with 1 or 0.
 */
using System;
using System.Windows.Input;
using Autofac;
using WCCMobileServiceAgent.Services;
using WCCMobileServiceAgent.Models;

using System.Net.Http;
using System.Net.Http.Headers;

using Newtonsoft.Json;

using Xamarin.Forms;

using Interfaces;
using DraviRia.Views;
using Services;
using Factories;
using Config;
using DraviRia.Extensions;

using Enums;
using WCCExtensions.Interfaces;
using Core;
using System.Linq;

namespace DraviRia.ViewModels
{
	public class BaseUPCScanPageViewModel : BaseViewModel
	{

		#region Private

		/// <summary>
		/// Resolved once per instance by the field initializer and used only by the
		/// TextSubmitInfoTitle properties; the methods resolve their own IConfiguration each time.
		/// </summary>
		IConfiguration config = DependencyService.Get<IConfiguration>();
		String _stateVendorMail = "";
		private String _upcNotRALRIVELApproved1 = "";
		private String _upcNotRALRIVELApproved2 = "";
		private String _upcNotRALRIVELApproved3 = "";
		private String _upcDisclaimer = "";
		/// <summary>
		/// Set to 70 by the constructor, twice the circular image height.
		/// </summary>
		private int height;
		#endregion

		#region Public Properties

		/// <summary>
		/// Each localized text is read again on every get by indexing the language array with
		/// LangNum, so a language change reaches the view only when refresh raises PropertyChanged
		/// for these names.
		/// </summary>
		public string TextUPCApprovedButNoBenefitsAvailable2 { get { return BaseConfiguration.TextUPCApprovedButNoBenefitsAvailable2[BaseConfiguration.LangNum]; } }
		public string InstructionHeader { get { return BaseConfiguration.InstructionHeader[BaseConfiguration.LangNum]; } }
		public string TextIssuedQuantity { get { return BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum]; } }
		public string TextRemainingQuantity { get { return BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum]; } }
		public string TextDescription { get { return BaseConfiguration.TextDescription[BaseConfiguration.LangNum]; } }
		public string TextUPCCode { get { return BaseConfiguration.TextUPCCode[BaseConfiguration.LangNum]; } }
		public string TextBenefitStartDate { get { return BaseConfiguration.TextBenefitStart[BaseConfiguration.LangNum]; } }
		public string TextBenefitEndDate { get { return BaseConfiguration.TextBenefitEndDate[BaseConfiguration.LangNum]; } }
		public string TextScanAgain { get { return BaseConfiguration.TextScanAgain[BaseConfiguration.LangNum]; } }
		public string TextSubmit { get { return BaseConfiguration.TextSubmit[BaseConfiguration.LangNum]; } }
		public string TextCancel { get { return BaseConfiguration.TextCancel[BaseConfiguration.LangNum]; } }
		public string TextContinue { get { return BaseConfiguration.TextContinue[BaseConfiguration.LangNum]; } }
		public String TextSubmitInfoTitle1 { get { return config.GetTextSubmitInfoTitle1()[BaseConfiguration.LangNum]; } }
		public String TextSubmitInfoTitle2 { get { return config.GetTextSubmitInfoTitle2()[BaseConfiguration.LangNum]; } }
		public String TextSubmitInfoTitle3 { get { return config.GetTextSubmitInfoTitle3()[BaseConfiguration.LangNum]; } }
		public string TextSubmitInstruction1 { get { return BaseConfiguration.TextSubmitInstruction1[BaseConfiguration.LangNum]; } }
		public string TextSubmitInstruction2
		{
			get
			{
				// Picks between two instruction texts on the EnableUPCSubmit4Q setting, resolving
				// IConfiguration on every read.
				return DependencyService.Get<IConfiguration>().EnableUPCSubmit4Q == false ? BaseConfiguration.TextSubmitInstruction22[BaseConfiguration.LangNum] :
					BaseConfiguration.TextSubmitInstruction24[BaseConfiguration.LangNum];
			}
		}
		public string TextSubmitInstruction3 { get { return BaseConfiguration.TextSubmitInstruction3[BaseConfiguration.LangNum]; } }
		public string TextSubmitInstruction4 { get { return BaseConfiguration.TextSubmitInstruction4[BaseConfiguration.LangNum]; } }
		public string TextSubmitInstructionDescription { get { return BaseConfiguration.TextSubmitInstructionDescription[BaseConfiguration.LangNum]; } }
		public Color UPCDisclaimerColor { get { return BaseThemeManager.UPCNotDisclaimerColor; } }
		public Color UPCNotApprovedSubmitInfoColor { get { return BaseThemeManager.UPCNotApprovedSubmitInfoColor; } }

		private Color _statusColor;
		public Color StatusColor { get { return _statusColor; } set { _statusColor = value; OnPropertyChanged("StatusColor"); } }

        public string StateVendorMail
        {
            get
            {
                return _stateVendorMail;
            }
            set
            {
                _stateVendorMail = value;
                OnPropertyChanged("StateVendorMail");
            }
        }
        public string UPCNotRALRIVELApproved1
        {
            get
            {
                return _upcNotRALRIVELApproved1;
            }
            set
            {
                _upcNotRALRIVELApproved1 = value;
                OnPropertyChanged("UPCNotRALRIVELApproved1");
            }
        }
        public string TextUPCNotRALRIVELApproved2
        {
            get
            {
                return _upcNotRALRIVELApproved2;
            }
            set
            {
                _upcNotRALRIVELApproved2 = value;
                OnPropertyChanged("TextUPCNotRALRIVELApproved2");
            }
        }
        public string TextUPCNotRALRIVELApproved3
        {
            get
            {
                return _upcNotRALRIVELApproved3;
            }
            set
            {
                _upcNotRALRIVELApproved3 = value;
                OnPropertyChanged("TextUPCNotRALRIVELApproved3");
            }
        }
        public string UPCDisclaimer
        {
            get
            {
                return _upcDisclaimer;
            }
            set
            {
                _upcDisclaimer = value;
                OnPropertyChanged("UPCDisclaimer");
            }
        }


		private bool _isNotScanMode;
		public bool IsNotScanMode
		{
			get
			{
				return _isNotScanMode;
			}
			set
			{
				_isNotScanMode = value;
				OnPropertyChanged("IsNotScanMode");
			}
		}

		private bool _openScan;
		public bool OpenScan
		{
			get
			{
				return _openScan;
			}
			set
			{
				_openScan = value;
				OnPropertyChanged("OpenScan");
			}
		}

		public Color GradientColor
		{
			get
			{
				return _themeManager.BodyMenuItemsBackgroundColor;
			}
		}

		private string _upcScannedItem;
		public string UPCScannedItem
		{
			get
			{
				return _upcScannedItem;
			}
			set
			{
				_upcScannedItem = value;
				OnPropertyChanged("UPCScannedItem");
			}
		}

		private String _statusMessage1;
		public String StatusMessage1
		{
			get
			{
				return _statusMessage1;
			}
			set
			{
				_statusMessage1 = value;
				OnPropertyChanged("StatusMessage1");
			}
		}

		private String _statusDetails;
		public String StatusDetails
		{
			get
			{
				return _statusDetails;
			}
			set
			{
				_statusDetails = value;
				OnPropertyChanged("StatusDetails");
			}
		}


		private string _foodDescription;
		public string FoodDescription
		{
			get
			{
				return _foodDescription;
			}
			set
			{
				_foodDescription = value;
				OnPropertyChanged("FoodDescription");
			}
		}

		private string _foodShoppingListDescription;
		public string FoodShoppingListDescription
		{
			get
			{
				return _foodShoppingListDescription;
			}
			set
			{
				_foodShoppingListDescription = value;
				OnPropertyChanged("FoodShoppingListDescription");
			}
		}

		private string _startBenefitDate;
		public string StartBenefitDate
		{
			get
			{
				return _startBenefitDate;
			}
			set
			{
				_startBenefitDate = value;
				OnPropertyChanged("StartBenefitDate");
			}
		}

		private string _endBenefitDate;
		public string EndBenefitDate
		{
			get
			{
				return _endBenefitDate;
			}
			set
			{
				_endBenefitDate = value;
				OnPropertyChanged("EndBenefitDate");
			}
		}

		private string _issuedQuantity;
		public string IssuedQuantity
		{
			get
			{
				return _issuedQuantity;
			}
			set
			{
				_issuedQuantity = value;
				OnPropertyChanged("IssuedQuantity");
			}
		}

		private string _remainingQuantity;
		public string RemainingQuantity
		{
			get
			{
				return _remainingQuantity;
			}
			set
			{
				_remainingQuantity = value;
				OnPropertyChanged("RemainingQuantity");
			}
		}

		private string _benefitItemImageURL;
		public string BenefitItemImageURL
		{
			get
			{
				return _benefitItemImageURL;
			}
			set
			{
				_benefitItemImageURL = value;
				OnPropertyChanged("BenefitItemImageURL");
			}
		}

		private string _eligibleURL;
		public string EligibleURL
		{
			get
			{
				return _eligibleURL;
			}
			set
			{
				_eligibleURL = value;
				OnPropertyChanged("EligibleURL");
			}
		}

		private bool _isNotEmpty;
		/// <summary>
		/// Raises change events for the three computed properties that read IsEmpty, and for
		/// IsEmpty itself, so bindings re-evaluate when a result appears or is cleared.
		/// </summary>
		public bool IsNotEmpty { get { return _isNotEmpty; } set { _isNotEmpty = value; OnPropertyChanged("UPCSubmitTextHeight"); OnPropertyChanged("IsEnableNewUPCText"); OnPropertyChanged("IsEnableLegacyUPCText"); OnPropertyChanged("IsNotEmpty"); OnPropertyChanged("IsEmpty"); } }
		/// <summary>
		/// True while no approved result is shown; refresh, the error path and the not-approved
		/// path all leave it true.
		/// </summary>
		public bool IsEmpty { get { return !_isNotEmpty; } }

		private bool _benefitPeriodAvailable;
		public bool BenefitPeriodAvailable
		{
			get
			{
				return _benefitPeriodAvailable;
			}
			set
			{
				_benefitPeriodAvailable = value;
				OnPropertyChanged("BenefitPeriodAvailable");
			}
		}

		private bool _remainingQuantityVisible;
		public bool RemainingQuantityVisible
		{
			get
			{
				return _remainingQuantityVisible;
			}
			set
			{
				_remainingQuantityVisible = value;
				OnPropertyChanged("RemainingQuantityVisible");
			}
		}

		private bool _noBenefitAvailable;
		public bool NoBenefitAvailable
		{
			get
			{
				return _noBenefitAvailable;
			}
			set
			{
				_noBenefitAvailable = value;
				OnPropertyChanged("NoBenefitAvailable");
			}
		}

		private bool _isProcessing;
		public bool IsProcessing
		{
			get
			{
				return _isProcessing;
			}
			set
			{
				_isProcessing = value;
				OnPropertyChanged("IsProcessing");
			}
		}

		private String _upcScanCode;
		public String UPCScanCode
		{
			get
			{
				return _upcScanCode;
			}
			set
			{
				_upcScanCode = value;
				OnPropertyChanged("UPCScanCode");
			}
		}

		private bool _isSubmitAvailable;
		public bool IsSubmitAvailable
		{
			get
			{
				return _isSubmitAvailable;
			}
			set
			{
				_isSubmitAvailable = value;
				OnPropertyChanged("IsSubmitAvailable");
				// ScanButtonColumnSpan is computed from this flag, so it is notified here too.
				OnPropertyChanged("ScanButtonColumnSpan");
			}
		}

		public int ScanButtonColumnSpan
		{
			get
			{
				// The scan button spans all 3 grid columns when there is no submit button, and 1
				// column when submit is shown beside it.
				return (_isSubmitAvailable is false) ? 3 : 1;
			}
		}

		private bool _isEnableUPCSubmit;
		public bool IsEnableUPCSubmit
		{
			get
			{
				return _isEnableUPCSubmit;
			}
			set
			{
				_isEnableUPCSubmit = value;
				// Raises the three computed properties that depend on this flag before its own
				// event.
				OnPropertyChanged("UPCSubmitTextHeight");
				OnPropertyChanged("IsEnableNewUPCText");
				OnPropertyChanged("IsEnableLegacyUPCText");
				OnPropertyChanged("IsEnableUPCSubmit");
			}
		}

		public bool IsEnableNewUPCText
		{
			get
			{
				// Shown only while no result is displayed and UPC submission is enabled;
				// IsEnableLegacyUPCText is its counterpart for when submission is disabled, so at
				// most one of the two is true.
				return IsEmpty ? IsEnableUPCSubmit : false;
			}
		}

		public bool IsEnableLegacyUPCText
		{
			get
			{
				return IsEmpty ? !IsEnableUPCSubmit : false;
			}
		}

		public GridLength UPCSubmitTextHeight
		{
			get
			{
				// Gives 30 in every case except submission enabled with a result shown, where the
				// height is scaled by ScaleHeight times ReverseScale from a base of 40.
				return IsEnableUPCSubmit == true ? IsEmpty == true ? (GridLength)30 :
					(GridLength)BaseThemeManager.CalcSFSSize((BaseConfiguration.ScaleHeight * BaseConfiguration.ReverseScale), 40) : (GridLength)30;
			}
		}


		private GridLength _circularImageHeight;
		public GridLength CircularImageHeight
		{
			get
			{
				return _circularImageHeight;
			}
			set
			{
				_circularImageHeight = value;
				OnPropertyChanged("CircularImageHeight");
			}
		}

		private GridLength _backgroundImageHeight;
		public GridLength WhiteBackgroundImageHeight
		{
			get
			{
				return _backgroundImageHeight;
			}
			set
			{
				_backgroundImageHeight = value;
				OnPropertyChanged("WhiteBackgroundImageHeight");
			}
		}

		private bool _showLoadingIndicator;
		public bool ShowLoadingIndicator
		{
			get
			{
				return _showLoadingIndicator;
			}
			set
			{
				_showLoadingIndicator = value;
				OnPropertyChanged("ShowLoadingIndicator");
			}
		}

		#endregion


		#region Constructors

		/// <summary>
		/// Static, so every instance of this view model and its subclasses share one invocation
		/// list; the empty default delegate lets the command handlers raise it with no null check.
		/// </summary>
		public static event ToggleValueChangeEventHandler OnToggleValueChange = delegate { };


		/// <summary>
		/// Stores the injected services, reads EnableUPCSubmit from configuration and sets the
		/// image heights, 35 for the circle and 70 for the white background. It then subscribes to
		/// two MessagingCenter messages keyed by a String sender: "Refresh" with "UPCScanPage" runs
		/// refresh, and "Cleanup" with "UPCScanPageCleanup" runs cleanup.
		/// </summary>
		public BaseUPCScanPageViewModel(Services.INavigator navigator, WCCMobileServiceAgent.Services.IService service,
			IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager,
			IAnalyticsReport analyticsreport, IAppContext appContext)
			: base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
		{
			_navigation = navigator;
			_viewFactory = viewFactory;

			this.Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];

			IsSubmitAvailable = false;
			Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
			IsEnableUPCSubmit = config.EnableUPCSubmit;
			ShowLoadingIndicator = false;
			_webservice = service;
			_dialogProvider = dialogProvider;

			int circularHeight = 35;
			CircularImageHeight = circularHeight;
			int backgroundImageHeight = circularHeight * 2;
			WhiteBackgroundImageHeight = backgroundImageHeight;
			height = backgroundImageHeight;

			MessagingCenter.Subscribe<String, String>("Refresh", "UPCScanPage", (sender, arg) =>
			{
				refresh();
			});

			MessagingCenter.Subscribe<String, String>("Cleanup", "UPCScanPageCleanup", (sender, arg) =>
			{
				cleanup();
			});

			// Left true after construction; it stays on until UPCLookUp reaches one of its
			// outcomes.
			ShowLoadingIndicator = true;
		}

		/// <summary>
		/// Sets up no services and no MessagingCenter subscriptions, so neither refresh nor cleanup
		/// messages reach an instance built this way.
		/// </summary>
		public BaseUPCScanPageViewModel()
		{
		}

		/// <summary>
		/// Clears the shown result and turns the loading indicator on without starting a new
		/// lookup, unlike refresh.
		/// </summary>
		private void cleanup()
		{
			IsSubmitAvailable = false;
			FoodDescription = "";
			FoodShoppingListDescription = "";
			StartBenefitDate = "";
			EndBenefitDate = "";
			BenefitItemImageURL = "";
			EligibleURL = "";

			UPCDisclaimer = "";
			UPCNotRALRIVELApproved1 = "";
			TextUPCNotRALRIVELApproved2 = "";
			TextUPCNotRALRIVELApproved3 = "";
			StateVendorMail = "";

			BenefitPeriodAvailable = false;
			RemainingQuantityVisible = false;
			NoBenefitAvailable = false;
			RemainingQuantity = "";
			IssuedQuantity = "";
			StatusMessage1 = "";

			IsSubmitAvailable = false;
			ShowLoadingIndicator = true;
		}

		#endregion


		#region Methods
		/// <summary>
		/// Resets the page to its empty state, re-raises every localized text so a language change
		/// shows, and starts a lookup of the code stored on the current user.
		/// </summary>
		public override void refresh()
		{
			// Uses index 0 of the title array whatever LangNum is, while Title below follows the
			// current language.
			FaTitle = BaseConfiguration.TextUPCScan[0];
			base.refresh();

			IsSubmitAvailable = false;
			FoodDescription = "";
			FoodShoppingListDescription = "";
			StartBenefitDate = "";
			EndBenefitDate = "";
			BenefitItemImageURL = "";
			EligibleURL = "";

			UPCDisclaimer = "";
			UPCNotRALRIVELApproved1 = "";
			TextUPCNotRALRIVELApproved2 = "";
			TextUPCNotRALRIVELApproved3 = "";
			StateVendorMail = "";

			BenefitPeriodAvailable = false;
			RemainingQuantityVisible = false;
			NoBenefitAvailable = false;
			RemainingQuantity = "";
			IssuedQuantity = "";
			StatusMessage1 = "";

			IsSubmitAvailable = false;
			ShowLoadingIndicator = true;

			this.Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];

			OnPropertyChanged("TextUPCApprovedButNoBenefitsAvailable2");
			OnPropertyChanged("InstructionHeader");
			OnPropertyChanged("TextIssuedQuantity");
			OnPropertyChanged("TextRemainingQuantity");
			OnPropertyChanged("TextDescription");
			OnPropertyChanged("TextUPCCode");
			OnPropertyChanged("TextBenefitStartDate");
			OnPropertyChanged("TextBenefitEndDate");
			OnPropertyChanged("TextScanAgain");
			OnPropertyChanged("TextSubmit");
			OnPropertyChanged("TextCancel");
			OnPropertyChanged("TextContinue");
			OnPropertyChanged("TextSubmitInfoTitle");
			OnPropertyChanged("TextSubmitInfoTitle1");
			OnPropertyChanged("TextSubmitInfoTitle2");
			OnPropertyChanged("TextSubmitInfoTitle3");
			OnPropertyChanged("TextSubmitInstruction1");
			OnPropertyChanged("TextSubmitInstruction2");
			OnPropertyChanged("TextSubmitInstruction3");
			OnPropertyChanged("TextSubmitInstruction4");
			OnPropertyChanged("TextSubmitInstructionDescription");
			OnPropertyChanged("TextStateVendorMail");
			// Setting this through the property also re-raises IsEmpty and the three computed
			// properties that read it.
			IsNotEmpty = false;
			OnPropertyChanged("GradientColor");
			OnPropertyChanged("CircularImageHeight");
			OnPropertyChanged("WhiteBackgroundImageHeight");
			// UPCLookUp is async void and is not awaited, so the IsBusy = false below runs before
			// the lookup finishes.
			UPCLookUp();
			IsBusy = false;
		}

		/// <summary>
		/// Clears the previous result and shows the loading indicator before leaving for the
		/// camera, so the page is already blank when the user comes back.
		/// </summary>
		private async void scanUPC()
		{
			FoodDescription = "";
			FoodShoppingListDescription = "";
			StartBenefitDate = "";
			EndBenefitDate = "";
			BenefitItemImageURL = "";
			EligibleURL = "";

			UPCDisclaimer = "";
			UPCNotRALRIVELApproved1 = "";
			TextUPCNotRALRIVELApproved2 = "";
			TextUPCNotRALRIVELApproved3 = "";
			StateVendorMail = "";

			BenefitPeriodAvailable = false;
			RemainingQuantityVisible = false;
			RemainingQuantity = "";
			IssuedQuantity = "";
			StatusMessage1 = "";

			IsSubmitAvailable = false;

			BenefitItemImageURL = "";
			ShowLoadingIndicator = true;

			// Records UPC as the menu that was active before the camera page opened.
			CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.UPC;

			await _iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPCCamera);
		}
		#endregion

		#region Commands

		/// <summary>
		/// Each read of a command property builds a new Command instance.
		/// </summary>
		public ICommand ScanCommand
		{
			get
			{
				return new Command(() =>
				{
					// A scan starts only when there is a current user whose token is not the empty
					// string; otherwise the tap does nothing.
					if (CurrentUserSingleton.Instance.CurrentUser != null &&
	CurrentUserSingleton.Instance.CurrentUser.UserToken != "")
					{
						scanUPC();
					}

				});
			}
		}

		public ICommand SubmitCommand
		{
			get
			{
				return new Command(() =>
				{
					OnSubmitCommandPress();
				});
			}
		}

		public ICommand SubmitUPCCommand
		{
			get
			{
				return new Command(() =>
				{
					OnUPCSubmitCommandPress();
				});
			}
		}

		public ICommand CancelSubmitUPCCommand
		{
			get
			{
				return new Command(() =>
				{
					OnCancelSubmitUPCCommandPress();
				});
			}
		}

		public ICommand ContinueSubmitUPCCommand
		{
			get
			{
				return new Command(() =>
				{
					OnContinueSubmitUPCCommandPress();
				});
			}
		}

		public ICommand VendorMailCommand
		{
			get
			{
				return new Command(() =>
				{
					SendMailToVendor();
				});
			}
		}

        /// <summary>
        /// Opens a mailto link to StateVendorMail, which is set only in UPCLookUp's not-approved
        /// path when no status response comes back. iOS goes through the Essentials Launcher, whose
        /// task is not awaited here, and Android through Device.OpenUri; any other platform gets no
        /// action.
        /// </summary>
        private void SendMailToVendor()
        {
            string vendorMail = StateVendorMail;

            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.iOS:
					Xamarin.Essentials.Launcher.OpenAsync(new Uri("mailto:" + vendorMail));
                    break;
                case Xamarin.Forms.Device.Android:
                    Device.OpenUri(new Uri("mailto:" + vendorMail));
                    break;
            }
        }

        /// <summary>
        /// Logs the press, then opens the configured link for the current language. When a first
        /// subject part is configured, the link gets a subject and body query: subject part 1, a
        /// space, the scanned code, a space and subject part 2. For parts "A" and "B" and code 0123
        /// that gives "?subject=A 0123 B&amp;body=" followed by the body text.
        /// </summary>
        private async void OnSubmitCommandPress()
		{
			_iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextUPCScan[0], "OnSubmitCommandPress");
			IConfiguration config = DependencyService.Get<IConfiguration>();
			if (!string.IsNullOrEmpty(config.GetUPCNotRALRIVELApprovedLinkSubject1()[BaseConfiguration.LangNum]))
			{
				string linkSubject = config.GetUPCNotRALRIVELApprovedLinkSubject1()[BaseConfiguration.LangNum] + " " + CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode + " " + config.GetUPCNotRALRIVELApprovedLinkSubject2()[BaseConfiguration.LangNum];
				string linkBody = config.GetUPCNotRALRIVELApprovedLinkBody()[BaseConfiguration.LangNum];
				switch (Xamarin.Forms.Device.RuntimePlatform)
				{
					case Xamarin.Forms.Device.iOS:
						await Xamarin.Essentials.Launcher.OpenAsync(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum] + "?subject=" + linkSubject + "&body=" + linkBody));
						break;
					case Xamarin.Forms.Device.Android:
						Device.OpenUri(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum] + "?subject=" + linkSubject + "&body=" + linkBody));
						break;
				}
			}
			else
			{
				switch (Xamarin.Forms.Device.RuntimePlatform)
				{
					case Xamarin.Forms.Device.iOS:
						await Xamarin.Essentials.Launcher.OpenAsync(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum]));
						break;
					case Xamarin.Forms.Device.Android:
						Device.OpenUri(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum]));
						break;
				}
			}
		}

		/// <summary>
		/// Sets the scan title and raises the shared toggle event with 1; the cancel handler below
		/// does the reverse with the submit title and 0.
		/// </summary>
		async private void OnUPCSubmitCommandPress()
		{
			this.Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];
			OnToggleValueChange(1);
		}

		async private void OnCancelSubmitUPCCommandPress()
		{
			this.Title = BaseConfiguration.TextSubmitUPC[BaseConfiguration.LangNum];
			OnToggleValueChange(0);

		}

		async private void OnContinueSubmitUPCCommandPress()
		{
			DelayMenuHide();
		}

		/// <summary>
		/// Pushes the submit-UPC navigation first, then raises the toggle event with 0.
		/// </summary>
		protected async void DelayMenuHide()
		{
			WCCPush(NavigationType.SUBMITUPCNAVIGATION);
			OnToggleValueChange(0);
		}



		/// <summary>
		/// Populates the dictionary values to be passed for the service call
		/// </summary>
		public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
		{
			// Only the UPCSCAN and UPCSTATUS request types get entries, and both get the same four
			// keys; any other type returns an empty RequestParams.
			var requestParam = new RequestParams();

			if (requestType == WebServiceRequestType.UPCSCAN)
			{
				// The null-conditional reads put null values for Token and UPC when there is no
				// current user, instead of throwing.
				requestParam.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
				requestParam.Add("UPC", CurrentUserSingleton.Instance.CurrentUser?.scannedUPCCode);
				requestParam.Add("EffDateCode", BaseConfiguration.EffDateCode);
				requestParam.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
			}

			if (requestType == WebServiceRequestType.UPCSTATUS)
			{
				requestParam.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
				requestParam.Add("UPC", CurrentUserSingleton.Instance.CurrentUser?.scannedUPCCode);
				requestParam.Add("EffDateCode", BaseConfiguration.EffDateCode);
				requestParam.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
			}

			return requestParam;
		}

		/// <summary>
		/// Requests the benefit for the scanned code and fills the page with one of three outcomes:
		/// internet error, an approved result built from the first element of the response, or not
		/// approved. In the not-approved case it may make a second request for the code's
		/// submission status.
		/// </summary>
		public override async void UPCLookUp()
		{
			ShowLoadingIndicator = true;
			UPCNotRALRIVELApproved1 = "";
			UPCDisclaimer = "";
			StateVendorMail = "";
			// Reads CurrentUser without a null check, unlike AppendPayLoad.
			UPCScanCode = CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode;

			var data = await ProcessWebServiceRequest(WebServiceRequestType.UPCSCAN);

			MobileBenefit[] response = (MobileBenefit[])data;

			// Waits two seconds after the request returns before using its result, so the loading
			// indicator stays on for at least that long.
			await System.Threading.Tasks.Task.Delay(2000);

			// The internet error flag is checked before the response, so this branch wins even if
			// data came back. It shows the disclaimer and a no-connection message in the second
			// not-approved text and hides submission.
			if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
			{
				IsNotEmpty = false;
				BenefitPeriodAvailable = false;
				RemainingQuantityVisible = false;
				NoBenefitAvailable = false;
				Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
				StatusMessage1 = "";
				EligibleURL = "";
				UPCDisclaimer = config.GetTextUPCNotApprovedDisclaimer()[BaseConfiguration.LangNum];
				IMessages messages = DependencyService.Get<IMessages>();
				TextUPCNotRALRIVELApproved2 = messages.TextForInternetConnectionisnotavailable;
				TextUPCNotRALRIVELApproved3 = "";
				UPCNotRALRIVELApproved1 = "";
				StateVendorMail = "";
				OnPropertyChanged("StatusMessage1");
				OnPropertyChanged("EligibleURL");
				OnPropertyChanged("BenefitPeriodAvailable");
				OnPropertyChanged("RemainingQuantityVisible");
				OnPropertyChanged("NoBenefitAvailable");
				IsSubmitAvailable = false;
				ShowLoadingIndicator = false;
				return;
			}

			if (response != null)
			{
				// An empty BenefitStartDate means the code is approved but has no benefit period.
				// RemainingQuantity is then forced to "0", while its visibility still comes from
				// the numeric RemainingQuantity being above zero.
				if (String.IsNullOrEmpty(response[0].BenefitStartDate))
				{
					BenefitPeriodAvailable = true;
					RemainingQuantityVisible = (bool)(response[0].RemainingQuantity > 0);
					NoBenefitAvailable = true;
					Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
					StatusMessage1 = config.GetTextUPCApprovedButNoBenefits()[BaseConfiguration.LangNum];
					IssuedQuantity = "";
					StatusColor = BaseThemeManager.UPCApprovedColor;
					RemainingQuantity = "0";
					EligibleURL = "checkmark_nobenefits.png";
				}
				else
				{
					// Only the exact strings "0", "0.0" and "0.00" choose the no-benefits
					// checkmark; the colour is the approved colour either way.
					if (response[0].RemainingQuantityString.Equals("0.0") || response[0].RemainingQuantityString.Equals("0.00") || response[0].RemainingQuantityString.Equals("0"))
					{
						StatusColor = BaseThemeManager.UPCApprovedColor;
						EligibleURL = "checkmark_nobenefits.png";
					}
					else
					{
						StatusColor = BaseThemeManager.UPCApprovedColor;
						EligibleURL = "checkmark.png";
					}
					BenefitPeriodAvailable = true;
					RemainingQuantityVisible = (bool)(response[0].RemainingQuantity > 0);
					NoBenefitAvailable = false;

					Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
					StatusMessage1 = config.GetTextRALRIVELApproved()[BaseConfiguration.LangNum];
					// A FoodPackageSize of "$$$" marks a money amount, so both quantities are
					// formatted with a leading dollar sign and two decimals. Any other package
					// size is appended after the number as a unit.
					if (response[0].FoodPackageSize == "$$$")
					{
						// A whole amount keeps only its part before the dot: "12.0" or "12" gives
						// "$12.00".
						if (response[0].IssuedQuantityString.EndsWith(".0") || response[0].IssuedQuantityString.EndsWith(".00") || !response[0].IssuedQuantityString.Contains("."))
						{
							IssuedQuantity = $"${response[0].IssuedQuantityString.Split(new char[] { '.' })[0]}.00";
						}
						else if (response[0].IssuedQuantityString.EndsWith(".1") || response[0].IssuedQuantityString.EndsWith(".2") || response[0].IssuedQuantityString.EndsWith(".3") ||
							response[0].IssuedQuantityString.EndsWith(".4") || response[0].IssuedQuantityString.EndsWith(".5") || response[0].IssuedQuantityString.EndsWith(".6") ||
							response[0].IssuedQuantityString.EndsWith(".7") || response[0].IssuedQuantityString.EndsWith(".8") || response[0].IssuedQuantityString.EndsWith(".9"))
						{
							// One digit after the dot gets a trailing zero: "12.5" gives "$12.50".
							// An amount like "12.75" or "12.50" matches none of these endings and
							// is kept as it is by the else branch.
							IssuedQuantity = $"${response[0].IssuedQuantityString}0";
						}
						else
						{
							IssuedQuantity = $"${response[0].IssuedQuantityString}";
						}

						// When CapCheckFlag is "Y", the remaining amount is replaced by a
						// localized message built from two texts around the localized "please"
						// word.
						if (response[0].CapCheckFlag == "Y")
						{
							RemainingQuantity = BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
						}
						else if (response[0].RemainingQuantityString.EndsWith(".0") || response[0].RemainingQuantityString.EndsWith(".00") || !response[0].RemainingQuantityString.Contains("."))
						{
							// The numeric formatting mirrors the issued amount. The one-decimal
							// and plain branches below use the numeric RemainingQuantity instead
							// of RemainingQuantityString.
							RemainingQuantity = $"${response[0].RemainingQuantityString.Split(new char[] { '.' })[0]}.00";
						}
						else if (response[0].RemainingQuantityString.EndsWith(".1") || response[0].RemainingQuantityString.EndsWith(".2") || response[0].RemainingQuantityString.EndsWith(".3") ||
							response[0].RemainingQuantityString.EndsWith(".4") || response[0].RemainingQuantityString.EndsWith(".5") || response[0].RemainingQuantityString.EndsWith(".6") ||
							response[0].RemainingQuantityString.EndsWith(".7") || response[0].RemainingQuantityString.EndsWith(".8") || response[0].RemainingQuantityString.EndsWith(".9"))
						{
							RemainingQuantity = $"${response[0].RemainingQuantity}0";
						}
						else
						{
							RemainingQuantity = $"${response[0].RemainingQuantity}";
						}
					}
					else
					{
						if (response[0].IssuedQuantityString.EndsWith(".0") || response[0].IssuedQuantityString.EndsWith(".00")  || !response[0].IssuedQuantityString.Contains("."))
						{
							// A whole count drops its decimals: "2.0" with package size "gal"
							// gives "2 gal"; other values keep their decimals, such as "1.5 gal".
							IssuedQuantity = $"{response[0].IssuedQuantityString.Split(new char[] { '.' })[0]} {response[0].FoodPackageSize}";
						}
						else
						{
							IssuedQuantity = $"{response[0].IssuedQuantityString} {response[0].FoodPackageSize}";
						}
						if (response[0].CapCheckFlag == "Y")
						{
							RemainingQuantity = BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
						}
						else if (response[0].RemainingQuantityString.EndsWith(".0") || response[0].RemainingQuantityString.EndsWith(".00")  || !response[0].RemainingQuantityString.Contains("."))
						{
							RemainingQuantity = $"{response[0].RemainingQuantityString.Split(new char[] { '.' })[0]} {response[0].FoodPackageSize}";
						}
						else
						{
							RemainingQuantity = $"{response[0].RemainingQuantity} {response[0].FoodPackageSize}";
						}
					}
				}

				// Runs for both approved cases. Empty benefit dates are shown as "-", and
				// IsNotEmpty = true switches the view from the empty state to the result.
				FoodDescription = response[0].FoodDescription;
				FoodShoppingListDescription = response[0].FoodShoppingListDescription;
				StartBenefitDate = string.IsNullOrEmpty(response[0].BenefitStartDate) ? "-" : response[0].BenefitStartDate;
				EndBenefitDate = string.IsNullOrEmpty(response[0].BenefitEndDate) ? "-" : response[0].BenefitEndDate;
				BenefitItemImageURL = response[0].IconImage;
				IsNotEmpty = true;
				IsSubmitAvailable = false;
				ShowLoadingIndicator = false;
				IsBusy = false;
			}
			else
			{
				// Reached when the lookup returned no data: it shows a cross mark, the
				// not-approved colour and the disclaimer and texts for the current language.
				EligibleURL = "crossmark.png";
				StatusColor = BaseThemeManager.UPCNotApprovedColor;
				IConfiguration config = DependencyService.Get<IConfiguration>();
				StatusMessage1 = config.GetTextNotRALRIVELApproved()[BaseConfiguration.LangNum];
				IsNotEmpty = false;
				BenefitPeriodAvailable = false;
				RemainingQuantityVisible = false;
				NoBenefitAvailable = false;
				UPCDisclaimer = config.GetTextUPCNotApprovedDisclaimer()[BaseConfiguration.LangNum];
				TextUPCNotRALRIVELApproved2 = config.UPCNotRALRIVELApproved2()[BaseConfiguration.LangNum];
				TextUPCNotRALRIVELApproved3 = config.GetTextUPCNotRALRIVELApproved3()[BaseConfiguration.LangNum];
                // With UPC submission disabled there is no status request: the page shows the
                // standard not-approved text and no submit button, then returns.
                if (IsEnableUPCSubmit == false)
                {
                    UPCNotRALRIVELApproved1 = config.GetTextUPCNotRALRIVELApproved1()[BaseConfiguration.LangNum];
                    OnPropertyChanged("StatusMessage1");
                    OnPropertyChanged("EligibleURL");
                    OnPropertyChanged("BenefitPeriodAvailable");
                    OnPropertyChanged("RemainingQuantityVisible");
                    OnPropertyChanged("NoBenefitAvailable");
                    IsSubmitAvailable = false;
                    ShowLoadingIndicator = false;
                    return;
                }
				// Asks for the submission status of the same code; the same four request keys are
				// used as for the scan.
				var upcStatusData = await ProcessWebServiceRequest(WebServiceRequestType.UPCSTATUS);

				MobileUPCStatus[] upcStatusResponse = (MobileUPCStatus[])upcStatusData;
				if (upcStatusResponse != null)
				{
					// Status 0 allows a submit and shows the standard not-approved text; 1, 2 and
					// 3 block submit and show under-review, approved and rejected texts. Any other
					// number matches no case and leaves UPCNotRALRIVELApproved1 empty, as it was
					// cleared at the start, while the loading indicator is still turned off.
					switch (Convert.ToInt32(upcStatusResponse[0].UPCStatus))
					{
						case 0:
							IsSubmitAvailable = true;
							UPCNotRALRIVELApproved1 = config.GetTextUPCNotRALRIVELApproved1()[BaseConfiguration.LangNum];
							break;
						case 1:
							IsSubmitAvailable = false;
							UPCNotRALRIVELApproved1 = config.GetTextUPCSubmitUnderReview()[BaseConfiguration.LangNum];
							break;
						case 2:
							IsSubmitAvailable = false;
							UPCNotRALRIVELApproved1 = config.GetTextUPCSubmitApproved()[BaseConfiguration.LangNum];
							break;
						case 3:
							IsSubmitAvailable = false;
							UPCNotRALRIVELApproved1 = BaseConfiguration.TextUPCSubmitRejected[BaseConfiguration.LangNum];
							break;
					}
					ShowLoadingIndicator = false;
				}
				else
				{
					// No status data is treated like status 0, and is the only path that fills
					// StateVendorMail, which VendorMailCommand uses.
					IsSubmitAvailable = true;
					UPCNotRALRIVELApproved1 = config.GetTextUPCNotRALRIVELApproved1()[BaseConfiguration.LangNum];
					StateVendorMail = config.GetStateVendorEmailID()[BaseConfiguration.LangNum];
					TextUPCNotRALRIVELApproved3 = config.GetTextUPCNotRALRIVELApproved3()[BaseConfiguration.LangNum];
					ShowLoadingIndicator = false;
				}
			}
		}
		#endregion
	}
}
