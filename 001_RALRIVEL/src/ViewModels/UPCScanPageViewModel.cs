/*
 * Drives the barcode-check screen. The scan command clears the shown result and opens the camera
 * page. A "UPCScanPage" message runs refresh, which clears everything again and starts UPCLookUp
 * for the code stored on the current user. UPCLookUp posts a UPCSCAN request built from
 * AppendPayLoad and sorts the reply into three outcomes: no internet, an approved item with its
 * benefit balance, or no match, which may send a second UPCSTATUS request for the item's review
 * state. Each outcome is written into bound properties whose setters raise change notices, some
 * also raising derived flags such as IsEmpty or ScanButtonColumnSpan. Labels are read from
 * per-language arrays at BaseConfiguration.LangNum on every get, so refresh re-raises their names
 * after a language change.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Core;
using Config;
using Services;
using Enums;
using Factories;
using Interfaces;
using RALRIVEL.Config;
using DraviRia.ViewModels;
using Xamarin.Forms;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using WCCMobileServiceAgent.Models;
using Newtonsoft.Json.Linq;

namespace RALRIVEL.ViewModels
{
    /// <summary>
    /// Page view model: all state lives in bound properties, and the result shown is whatever the
    /// last UPCLookUp outcome, cleanup, refresh or scan wrote into them.
    /// </summary>
    public class UPCScanPageViewModel : BaseViewModel, IUPCScanPageViewModel
    {
        private int height;
        /// <summary>
        /// Returns this same instance, so a caller holding only the interface reaches the live
        /// object whose properties the page binds to.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }

        /// <summary>
        /// Resolved from the global DependencyService instance when field initializers run, which
        /// is before either constructor body. Both constructors therefore get it, and many labels
        /// and all approval texts are read through it.
        /// </summary>
        private IConfiguration config = DependencyService.Get<IConfiguration>(DependencyFetchTarget.GlobalInstance);

        /// <summary>
        /// These four colours are written only by UPCLookUp, one set per outcome. The no-internet
        /// branch sets none, and the not-approved branch leaves StatusColorFM alone. cleanup and
        /// refresh do not reset them, so a colour stays until a later result overwrites it.
        /// </summary>
        private Color _statusColor1;
        private Color _statusColor2;
        private Color _statusColorRQ;
        private Color _statusColorFM;

        public Color StatusColor1
        {
            get { return _statusColor1; }
            set
            {
                _statusColor1 = value;
                OnPropertyChanged("StatusColor1");
            }
        }

        public Color StatusColor2
        {
            get { return _statusColor2; }
            set
            {
                _statusColor2 = value;
                OnPropertyChanged("StatusColor2");
            }
        }
        public Color StatusColorRQ
        {
            get { return _statusColorRQ; }
            set
            {
                _statusColorRQ = value;
                OnPropertyChanged("StatusColorRQ");
            }
        }
        public Color StatusColorFM
        {
            get { return _statusColorFM; }
            set
            {
                _statusColorFM = value;
                OnPropertyChanged("StatusColorFM");
            }
        }

        /// <summary>
        /// Read-only labels. Each get indexes a per-language array by LangNum at the moment of the
        /// read. The getters never raise change notices themselves, so refresh raises their names
        /// to make bindings pick up the current language. The two no-benefits texts here are the
        /// same arrays UPCLookUp copies into StatusMessage1 and StatusMessage2.
        /// </summary>
        public string TextUPCApprovedButNoBenefitsAvailable1
        {
            get { return Configuration.TextUPCApprovedButNoBenefitsFamily1[BaseConfiguration.LangNum]; }
        }
        public string TextUPCApprovedButNoBenefitsAvailable2
        {
            get { return Configuration.TextUPCApprovedButNoBenefitsFamily2[BaseConfiguration.LangNum]; }
        }
        public string InstructionHeader
        {
            get { return BaseConfiguration.InstructionHeader[BaseConfiguration.LangNum]; }
        }
        public Color UPCDisclaimerColor
        {
            get { return BaseThemeManager.UPCNotDisclaimerColor; }
        }
        public Color UPCNotApprovedSubmitInfoColor
        {
            get { return BaseThemeManager.UPCNotApprovedSubmitInfoColor; }
        }
        public string TextIssuedQuantity
        {
            get { return BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum]; }
        }
        /// <summary>
        /// Reads the same TextFoodBalance array as TextFoodBalance below, so both labels always
        /// show identical text.
        /// </summary>
        public string TextRemainingQuantity
        {
            get { return Configuration.TextFoodBalance[BaseConfiguration.LangNum]; }
        }

        public string TextDescription
        {
            get { return BaseConfiguration.TextDescription[BaseConfiguration.LangNum]; }
        }
        public string TextUPCCode
        {
            get { return BaseConfiguration.TextUPCCode[BaseConfiguration.LangNum]; }
        }
        public string TextBenefitStartDate
        {
            get { return BaseConfiguration.TextBenefitStart[BaseConfiguration.LangNum]; }
        }
        public string TextBenefitEndDate
        {
            get { return BaseConfiguration.TextBenefitEndDate[BaseConfiguration.LangNum]; }
        }
        public string TextSubmit
        {
            get { return BaseConfiguration.TextSubmit[BaseConfiguration.LangNum]; }
        }
        public string TextCancel
        {
            get { return BaseConfiguration.TextCancel[BaseConfiguration.LangNum]; }
        }
        public string TextContinue
        {
            get { return BaseConfiguration.TextContinue[BaseConfiguration.LangNum]; }
        }

        public string TextFoodBalance
        {
            get { return Configuration.TextFoodBalance[BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// The three submit-info titles come from config methods that return a per-language array,
        /// indexed here at LangNum on each read.
        /// </summary>
        public string TextSubmitInfoTitle1
        {
            get { return config.GetTextSubmitInfoTitle1()[BaseConfiguration.LangNum]; }
        }

        public string TextSubmitInfoTitle2
        {
            get { return config.GetTextSubmitInfoTitle2()[BaseConfiguration.LangNum]; }
        }

        public string TextSubmitInfoTitle3
        {
            get { return config.GetTextSubmitInfoTitle3()[BaseConfiguration.LangNum]; }
        }
        public string TextSubmitInstruction1
        {
            get { return BaseConfiguration.TextSubmitInstruction1[BaseConfiguration.LangNum]; }
        }
        public string TextSubmitInstruction2
        {
            get { return BaseConfiguration.TextSubmitInstruction22[BaseConfiguration.LangNum]; }
        }
        public string TextSubmitInstruction3
        {
            get { return BaseConfiguration.TextSubmitInstruction3[BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// Passes the configured text type straight through with no language index.
        /// </summary>
        public TextType TextTypeTextOrHtml
        {
            get { return config.TextTypeTextOrHtml;}
        }

        /// <summary>
        /// Text for the mail link under a not-approved result. UPCLookUp fills it from
        /// Configuration.TextVendorMail when submitting is disabled, and from
        /// config.GetStateVendorEmailID when the status request returns nothing.
        /// </summary>
        private string _stateVendorMail = "";
        public string StateVendorMail
        {
            get { return _stateVendorMail; }
            set
            {
                _stateVendorMail = value;
                OnPropertyChanged("StateVendorMail");
            }
        }

        /// <summary>
        /// First line under a not-approved result. When submitting is enabled, its text follows the
        /// review status from the UPCSTATUS reply.
        /// </summary>
        private string _upcNotRALRIVELApproved1 = "";
        public string UPCNotRALRIVELApproved1
        {
            get { return _upcNotRALRIVELApproved1; }
            set
            {
                _upcNotRALRIVELApproved1 = value;
                OnPropertyChanged("UPCNotRALRIVELApproved1");
            }
        }

        /// <summary>
        /// In UPCLookUp only the no-internet branch puts text here, the connection-unavailable
        /// message; every other outcome leaves it empty.
        /// </summary>
        private string _upcNotRALRIVELApproved2 = "";
        public string TextUPCNotRALRIVELApproved2
        {
            get { return _upcNotRALRIVELApproved2; }
            set
            {
                _upcNotRALRIVELApproved2 = value;
                OnPropertyChanged("TextUPCNotRALRIVELApproved2");
            }
        }

        /// <summary>
        /// Filled only when the UPCSTATUS request returns nothing; every other path clears it.
        /// </summary>
        private string _upcNotRALRIVELApproved3 = "";
        public string TextUPCNotRALRIVELApproved3
        {
            get { return _upcNotRALRIVELApproved3; }
            set
            {
                _upcNotRALRIVELApproved3 = value;
                OnPropertyChanged("TextUPCNotRALRIVELApproved3");
            }
        }

        /// <summary>
        /// Set to the not-approved disclaimer in both the no-internet and the no-match outcomes,
        /// and cleared everywhere else.
        /// </summary>
        private string _upcDisclaimer = "";
        public string UPCDisclaimer
        {
            get { return _upcDisclaimer; }
            set
            {
                _upcDisclaimer = value;
                OnPropertyChanged("UPCDisclaimer");
            }
        }

        /// <summary>
        /// Stores the services and sets the initial title and flags. It then subscribes to the
        /// refresh and cleanup messages that drive the page afterwards.
        /// </summary>
        public UPCScanPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
        : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;

            this.Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];
            this.IsSubmitAvailable = false;
            // Copied from config once. UPCLookUp uses it to choose between the fixed mail text and
            // a second status request, and its setter raises the three derived layout properties.
            this.IsEnableUPCSubmit = config.EnableUPCSubmit;
            this.ShowLoadingIndicator = false;
            // The circular image gets 35 and the white background twice that, 70. Both ints reach
            // GridLength through its implicit conversion from double, giving absolute heights.
            int x = 35;
            this.CircularImageHeight = x;
            int y = x * 2;
            this.WhiteBackgroundImageHeight = y;
            height = y;

            _webservice = service;
            _dialogProvider = dialogProvider;
            // In MessagingCenter.Subscribe the first argument is the subscriber object and the
            // second is the message name. A publisher must therefore send message "UPCScanPage"
            // with a string sender and a string argument; both are ignored and refresh runs.
            MessagingCenter.Subscribe<string, string>("Refresh", "UPCScanPage", (sender, arg) =>
                {
                    refresh();
                });

            // Same pattern: the message "UPCScanPageCleanup" with string sender and argument runs
            // cleanup, which clears the result without starting a lookup.
            MessagingCenter.Subscribe<string,string>("Cleanup","UPCScanPageCleanup", (sender,arg) =>
                {
                    cleanup();
                });
            // Overrides the false set above, so a newly built page shows the loading indicator
            // until some UPCLookUp outcome turns it off.
            ShowLoadingIndicator = true;
        } 

        /// <summary>
        /// Runs only the field initializers, including the config lookup. No services are handed to
        /// the base and no MessagingCenter subscriptions are made, so Refresh and Cleanup messages
        /// never reach an instance built this way.
        /// </summary>
        public UPCScanPageViewModel()
        {
        }

        /// <summary>
        /// Empties every result field and switches the loading indicator on, so no earlier item
        /// shows while waiting. Unlike refresh it leaves Title, IsNotEmpty and the status colours
        /// untouched and starts no lookup.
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
            BenefitAvailable = false;
            RemainingQuantity = "";
            IssuedQuantity = "";
            StatusMessage1 = "";
            StatusMessage2 = "";
            TextUPC = "";
            IsSubmitAvailable = false;
            ShowLoadingIndicator = true;
            IsShowScannedbarCode = false;
            IsShowFoodBalance = false;
            FoodBalanceMsg = "";
        }

        public override void refresh()
        {
            // FaTitle always takes entry 0 of TextUPCScan whatever the current language, while
            // Title below uses LangNum.
            FaTitle = BaseConfiguration.TextUPCScan[0];
            base.refresh();
            // Same clearing as cleanup, plus IsNotEmpty further down, so the lookup started at the
            // end begins from a blank result.
            this.IsSubmitAvailable = false;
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
            BenefitAvailable = false;
            RemainingQuantity = "";
            IssuedQuantity = "";
            StatusMessage1 = "";
            StatusMessage2 = "";
            TextUPC = "";
            IsSubmitAvailable = false;
            ShowLoadingIndicator = true;
            IsShowScannedbarCode = false;
            IsShowFoodBalance = false;
            FoodBalanceMsg = "";

            // Title and the label names raised below are re-read at the current LangNum, which is
            // how a language switch reaches the screen.
            Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];
            OnPropertyChanged("TextDescription");
            OnPropertyChanged("TextUPCCode");
            OnPropertyChanged("TextIssuedQuantity");
            OnPropertyChanged("TextRemainingQuantity");
            OnPropertyChanged("TextBenefitStartDate");
            OnPropertyChanged("TextBenefitEndDate");
            OnPropertyChanged("TextUPCNotRALRIVELApproved2");
            OnPropertyChanged("TextUPCNotRALRIVELApproved3");
            OnPropertyChanged("TextFoodBalance");
            // Setting false makes IsEmpty true and raises UPCSubmitTextHeight, IsEnableNewUPCText
            // and IsEnableLegacyUPCText, so the empty-state layout applies until a result arrives.
            IsNotEmpty = false;
            OnPropertyChanged("TextSubmit");
            OnPropertyChanged("TextCancel");
            OnPropertyChanged("TextContinue");
            OnPropertyChanged("TextSubmitInfoTitle1");
            OnPropertyChanged("TextSubmitInfoTitle2");
            OnPropertyChanged("TextSubmitInfoTitle3");
            OnPropertyChanged("TextSubmitInstruction1");
            OnPropertyChanged("TextSubmitInstruction2");
            OnPropertyChanged("TextSubmitInstruction3");
            OnPropertyChanged("TextStateVendorMail");
            OnPropertyChanged("GradientColor");
            OnPropertyChanged("CircularImageHeight");
            OnPropertyChanged("WhiteBackgroundImageHeight");
            // UPCLookUp is async void, so this call returns at its first await. IsBusy is
            // therefore cleared on the next line before any result arrives, and the results are
            // written later when the lookup resumes.
            UPCLookUp();
            IsBusy = false;
        }

        /// <summary>
        /// Clears the shown result so nothing from the previous item remains while the camera is
        /// open. It then navigates to the camera page. The scanned code is not read here; UPCLookUp
        /// later takes it from the current user.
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
            RemainingQuantity = "";
            IssuedQuantity = "";
            StatusMessage1 = "";
            StatusMessage2 = "";
            IsSubmitAvailable = false;
            BenefitItemImageURL = "";
            ShowLoadingIndicator = true;
            IsShowScannedbarCode = false;
            IsShowFoodBalance = false;
            FoodBalanceMsg = "";
            TextUPC = "";

            // Records the menu the camera was opened from before the navigation call, so the value
            // is already in place when the camera page opens.
            CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.UPC;
            await _iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPCCamera);
        }

        /// <summary>
        /// Each read builds a new Command. Scanning runs only when there is a current user whose
        /// token is not equal to "". A null token also passes this test, because null is not equal
        /// to "".
        /// </summary>
        public ICommand ScanCommand
        {
            get
            {
                return new Command(() =>
                    {
                        if ((CurrentUserSingleton.Instance.CurrentUser != null) && (CurrentUserSingleton.Instance.CurrentUser.UserToken != ""))
                            scanUPC();
                    }
                );
            }
        }

        /// <summary>
        /// Like the other command getters below, this builds a new Command on every read and only
        /// forwards to a private async void handler.
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return new Command(() =>
                    {
                        OnSubmitCommandPress();
                    }
                );
            }
        }

        public ICommand SubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                    {
                        OnUPCSubmitCommandPress();
                    }
                );
            }
        }

        public ICommand CancelSubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                    {
                        OnCancelSubmitUPCCommandPress();
                    }
                );
            }
        }

        public ICommand ContinueSubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                    {
                        OnContinueSubmitUPCCommandPress();
                    }
                );
            }
        }

        public ICommand StateVendorMailCommand
        {
            get
            {
                return new Command(() =>
                    {
                        SendMailToVendor();
                    }
                );
            }
        }
        
        /// <summary>
        /// Opens a mailto: URI for the vendor address shown on screen. iOS uses the Xamarin.Essentials launcher
        /// without awaiting it, Android uses Device.OpenUri, and on any other platform the switch
        /// matches nothing and nothing happens.
        /// </summary>
        private void SendMailToVendor()
        {
            string sendmail = StateVendorMail;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Xamarin.Essentials.Launcher.OpenAsync("mailto:" + sendmail);
                    break;

                    
                case Device.Android:
                    Device.OpenUri(new Uri("mailto:" + sendmail));
                    break;
            }
        }

        /// <summary>
        /// Static, so handlers attached through any instance receive toggles raised by every
        /// instance. It starts with a no-op handler, so raising it with no subscribers never throws
        /// a null reference. The submit handler passes 1; cancel and continue pass 0.
        /// </summary>
        static public event ToggleValueChangeEventHandler OnToggleValueChange = (switchState) => { };

        /// <summary>
        /// Logs the press under entry 0 of TextUPCScan. If the first subject text for the current
        /// language is non-empty, it opens the configured link with a subject and body. Otherwise
        /// it opens the bare link. iOS goes through the launcher and Android through
        /// Device.OpenUri.
        /// </summary>
        private async void OnSubmitCommandPress()
        {
            _iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextUPCScan[0], "OnSubmitCommandPress");
            if (!String.IsNullOrEmpty(config.GetUPCNotRALRIVELApprovedLinkSubject1()[BaseConfiguration.LangNum]))
            {
                // The subject is the first part, the scanned code and the second part, joined with
                // spaces. For example, link L, parts S1 and S2, code 012345 and body B give
                // "L?subject=S1 012345 S2&body=B". The values are appended as they are.
                string sendsubject = config.GetUPCNotRALRIVELApprovedLinkSubject1()[BaseConfiguration.LangNum] + " " + CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode + " " + config.GetUPCNotRALRIVELApprovedLinkSubject2()[BaseConfiguration.LangNum];
                string sendbody = config.GetUPCNotRALRIVELApprovedLinkBody()[BaseConfiguration.LangNum];
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        await Xamarin.Essentials.Launcher.OpenAsync(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum] + "?subject=" + sendsubject + "&body=" + sendbody);
                    break;

                    case Device.Android:
                        Device.OpenUri(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum] + "?subject=" + sendsubject + "&body=" + sendbody));
                    break;
                }
            }
            else
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        await Xamarin.Essentials.Launcher.OpenAsync(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum]);
                    break;

                    case Device.Android:
                        Device.OpenUri(new Uri(config.GetUPCNotRALRIVELApprovedLink()[BaseConfiguration.LangNum]));
                    break;
                }
            }
        }

        /// <summary>
        /// Sets Title to the scan title and raises OnToggleValueChange with 1. The cancel handler
        /// below sets the submit-UPC title and raises it with 0.
        /// </summary>
        private async void OnUPCSubmitCommandPress()
        {
            Title = BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum];
            OnToggleValueChange(1);
        }

        private async void OnCancelSubmitUPCCommandPress()
        {
            Title = BaseConfiguration.TextSubmitUPC[BaseConfiguration.LangNum];
            OnToggleValueChange(0);
        }

        /// <summary>
        /// Continue goes through DelayMenuHide. That method pushes the submit navigation first and
        /// then raises OnToggleValueChange with 0, in that order, without awaiting anything.
        /// </summary>
        private async void OnContinueSubmitUPCCommandPress()
        {
            DelayMenuHide();
        }

        protected async void DelayMenuHide()
        {
            this.WCCPush(NavigationType.SUBMITUPCNAVIGATION);
            OnToggleValueChange(0);
        }
        /// <summary>
        /// Builds the request body. UPCSCAN and UPCSTATUS send the same four fields: the user
        /// token, the scanned code, EffDateCode and the language code at LangNum. Any other request
        /// type gets an empty RequestParams.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams PostParams = new RequestParams();

            if (requestType == WebServiceRequestType.UPCSCAN)
            {
                PostParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                PostParams.Add("UPC", (CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode));
                PostParams.Add("EffDateCode", BaseConfiguration.EffDateCode);
                PostParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
            }

            if (requestType == WebServiceRequestType.UPCSTATUS)
            {
                PostParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                PostParams.Add("UPC", (CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode));
                PostParams.Add("EffDateCode", BaseConfiguration.EffDateCode);
                PostParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
            }
            return PostParams;
        }
            
        /// <summary>
        /// Looks up the scanned code and fills the screen with one of three outcomes. A set
        /// internet-error flag wins first. A non-null reply means the item is approved and shows
        /// its benefit state. A null reply means no match, which either shows fixed mail text or
        /// asks for the item's review status, depending on IsEnableUPCSubmit.
        /// </summary>
        public override async void UPCLookUp()
        {
            // Starts the indicator and clears the not-approved texts and TextUPC, so a text left
            // over from an earlier miss cannot show beside a new result.
            ShowLoadingIndicator = true;
            UPCNotRALRIVELApproved1 = "";
            UPCDisclaimer = "";
            StateVendorMail = "";
            TextUPC = "";

            // Copies the current user's scanned code into the bound property; the requests read
            // the code from the user object again through AppendPayLoad.
            UPCScanCode = CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode;

            // The reply is cast to MobileBenefit[]. A null reply stays null and leads to the
            // not-approved branch.
            object[] responseresults = await ProcessWebServiceRequest(WebServiceRequestType.UPCSCAN);

            MobileBenefit[] response = (MobileBenefit[])responseresults;
            // Waits two seconds after the reply before showing any outcome, so the loading
            // indicator stays up at least that long after the request returns.
            await Task.Delay(2000);
            // The internet-exception flag, indexed by its Value, is tested before the reply. When
            // it is set, a non-null reply is ignored and only the connection message, disclaimer
            // and scan-again prompt are shown.
            if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
            {
                IsNotEmpty = false;
                BenefitPeriodAvailable = false;
                BenefitAvailable = false;
                StatusMessage1 = "";
                StatusMessage2 = "";
                EligibleURL = "";
                UPCDisclaimer = config.GetTextUPCNotApprovedDisclaimer()[BaseConfiguration.LangNum];
                var messages = DependencyService.Get<IMessages>(DependencyFetchTarget.GlobalInstance);
                TextUPCNotRALRIVELApproved2 = messages.TextForInternetConnectionisnotavailable;
                TextUPCNotRALRIVELApproved3 = "";
                UPCNotRALRIVELApproved1 = "";
                StateVendorMail = "";
                TextUPC = Configuration.TextScanaNewItem[BaseConfiguration.LangNum];
                IsSubmitAvailable = false;
                ShowLoadingIndicator = false;
                IsShowScannedbarCode = false;
                IsShowFoodBalance = false;
                FoodBalanceMsg = "";
            }
            else if (response != null)
            {
                // An empty start date means approved but no benefits issued. The screen shows the
                // no-benefits icon and both family texts, remaining "0" and issued "". The
                // service's balance message shows in StatusColorFM, which becomes transparent when
                // that message is empty.
                if (String.IsNullOrEmpty(response[0].BenefitStartDate))
                {
                    EligibleURL = "checkmark_nobenefits.png";
                    StatusColor1 = BaseThemeManager.UPCApprovedColor;
                    StatusMessage1 = Configuration.TextUPCApprovedButNoBenefitsFamily1[BaseConfiguration.LangNum];
                    StatusColor2 = BaseThemeManager.UPCApprovedNoBenefitsIssuedColor;
                    StatusMessage2 = Configuration.TextUPCApprovedButNoBenefitsFamily2[BaseConfiguration.LangNum];
                    StatusColorFM = string.IsNullOrEmpty(response[0].FoodBalanceMsg) ? Color.Transparent : BaseThemeManager.UPCApprovedNoBenefitsIssuedColor;
                    FoodBalanceMsg = string.IsNullOrEmpty(response[0].FoodBalanceMsg) ? "" : response[0].FoodBalanceMsg;
                    StatusColorRQ = Color.Transparent;
                    BenefitPeriodAvailable = true;
                    BenefitAvailable = false;
                    FoodDescription = response[0].FoodDescription;
                    FoodShoppingListDescription = response[0].FoodShoppingListDescription;
                    // Inside this branch the start date is empty by the test above, so
                    // StartBenefitDate is always "-". The end date still comes through when
                    // present.
                    StartBenefitDate = String.IsNullOrEmpty(response[0].BenefitStartDate) ? "-" : response[0].BenefitStartDate;
                    EndBenefitDate = String.IsNullOrEmpty(response[0].BenefitEndDate) ? "-" : response[0].BenefitEndDate;
                    BenefitItemImageURL = response[0].IconImage;
                    TextUPC = Configuration.TextScanaNewItem[BaseConfiguration.LangNum];
                    OnPropertyChanged("TextUPC");
                    IsShowFoodBalance = false;
                    IsNotEmpty = true;
                    IsShowScannedbarCode = false;

                    IssuedQuantity = "";
                    RemainingQuantity = "0";
                }
                else
                {
                    // Three-way choice. A remaining quantity of 0 shows the not-enough icon and
                    // fixed message. A non-dollar item with remaining below ExchangeSize gets the
                    // same, e.g. remaining 1 with exchange size 2. Otherwise the checkmark shows
                    // with the service's balance message. Items whose package size is "$$$" skip
                    // the exchange-size test, so they show the checkmark whenever remaining is not
                    // 0.
                    if (response[0].RemainingQuantity == 0)
                    {
                        EligibleURL = "checkmark_notenoughbenefits.png";
                        StatusColor1 = BaseThemeManager.UPCApprovedColor;
                        StatusMessage1 = config.GetTextRALRIVELApproved()[BaseConfiguration.LangNum];
                        StatusColor2 = Color.Transparent;
                        StatusMessage2 = "";
                        StatusColorFM = BaseThemeManager.UPCApprovedNotEnoughBenefitsColor;
                        FoodBalanceMsg = BaseConfiguration.TextThisitemisWICapprovedbutyoudonothaveenoughbenefitslefttobuyit[BaseConfiguration.LangNum];
                        StatusColorRQ = BaseThemeManager.UPCApprovedNotEnoughBenefitsColor;
                    }
                    else
                        if ((response[0].FoodPackageSize != "$$$") && (response[0].RemainingQuantity < response[0].ExchangeSize))
                        {
                            EligibleURL = "checkmark_notenoughbenefits.png";
                            StatusColor1 = BaseThemeManager.UPCApprovedColor;
                            StatusMessage1 = config.GetTextRALRIVELApproved()[BaseConfiguration.LangNum];
                            StatusColor2 = Color.Transparent;
                            StatusMessage2 = "";
                            StatusColorFM = BaseThemeManager.UPCApprovedNotEnoughBenefitsColor;
                            FoodBalanceMsg = BaseConfiguration.TextThisitemisWICapprovedbutyoudonothaveenoughbenefitslefttobuyit[BaseConfiguration.LangNum];
                            StatusColorRQ = BaseThemeManager.UPCApprovedNotEnoughBenefitsColor;
                        }
                        else
                        {
                            EligibleURL = "checkmark.png";
                            StatusColor1 = BaseThemeManager.UPCApprovedColor;
                            StatusMessage1 = config.GetTextRALRIVELApproved()[BaseConfiguration.LangNum];
                            StatusColor2 = Color.Transparent;
                            StatusMessage2 = "";
                            StatusColorFM = BaseThemeManager.UPCApprovedHasEnoughBenefitsColor;
                            FoodBalanceMsg = string.IsNullOrEmpty(response[0].FoodBalanceMsg) ? "" : response[0].FoodBalanceMsg;
                            StatusColorRQ = BaseThemeManager.UPCApprovedHasEnoughBenefitsColor;
                        }

                    // Shared by all three approved cases: both availability flags go on and the
                    // description, dates and image come from the first reply item, with "-" for an
                    // empty date.
                    BenefitPeriodAvailable = true;
                    BenefitAvailable = true;
                    FoodDescription = response[0].FoodDescription;
                    FoodShoppingListDescription = response[0].FoodShoppingListDescription;
                    StartBenefitDate = String.IsNullOrEmpty(response[0].BenefitStartDate) ? "-" : response[0].BenefitStartDate;
                    EndBenefitDate = String.IsNullOrEmpty(response[0].BenefitEndDate) ? "-" : response[0].BenefitEndDate;
                    BenefitItemImageURL = response[0].IconImage;
                    TextUPC = Configuration.TextScanaNewItem[BaseConfiguration.LangNum];
                    // Always true here, because this branch is reached only when the start date is
                    // non-empty.
                    IsShowFoodBalance = !string.IsNullOrEmpty(response[0].BenefitStartDate);
                    OnPropertyChanged("TextUPC");
                    IsNotEmpty = true;
                    IsShowScannedbarCode = false;

                    // A package size of "$$$" makes both amounts dollar strings. Issued amounts
                    // trace as follows: "12" and "12.0" and "12.00" give "$12.00", "12.5" gives
                    // "$12.50" by appending a 0, and "12.25" or "12.50" match neither test and
                    // give "$12.25" and "$12.50" as sent.
                    if (response[0].FoodPackageSize == "$$$")
                    {
                        if (response[0].IssuedQuantityString.EndsWith(".0") || (response[0].IssuedQuantityString.EndsWith(".00")) || (!response[0].IssuedQuantityString.Contains(".")))
                            IssuedQuantity = string.Format("${0}.00", response[0].IssuedQuantityString.Split('.')[0]);
                        else if (response[0].IssuedQuantityString.EndsWith(".1") || response[0].IssuedQuantityString.EndsWith(".2") || response[0].IssuedQuantityString.EndsWith(".3") || response[0].IssuedQuantityString.EndsWith(".4") || response[0].IssuedQuantityString.EndsWith(".5") || response[0].IssuedQuantityString.EndsWith(".6") || response[0].IssuedQuantityString.EndsWith(".7") || response[0].IssuedQuantityString.EndsWith(".8") || response[0].IssuedQuantityString.EndsWith(".9"))
                                IssuedQuantity = string.Format("${0}0", response[0].IssuedQuantityString);
                            else
                                IssuedQuantity = string.Format("${0}", response[0].IssuedQuantityString);


                        // With CapCheckFlag "Y" the remaining amount is replaced by a sentence:
                        // first text, ". ", the please text, a space, the second text and a final
                        // period. The issued amount is still shown.
                        if (response[0].CapCheckFlag == "Y")
                            RemainingQuantity = BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
                        else
                        {
                            // The remaining amount goes through the same string tests. For
                            // example, "8" or "8.0" gives "$8.00" from the whole-number part of
                            // RemainingQuantityString.
                            if (response[0].RemainingQuantityString.EndsWith(".0") || response[0].RemainingQuantityString.EndsWith(".00") || (!response[0].RemainingQuantityString.Contains(".")))
                                RemainingQuantity = string.Format("${0}.00", response[0].RemainingQuantityString.Split('.')[0]);
                            else if (response[0].RemainingQuantityString.EndsWith(".1") || response[0].RemainingQuantityString.EndsWith(".2") || response[0].RemainingQuantityString.EndsWith(".3") || response[0].RemainingQuantityString.EndsWith(".4") || response[0].RemainingQuantityString.EndsWith(".5") || response[0].RemainingQuantityString.EndsWith(".6") || response[0].RemainingQuantityString.EndsWith(".7") || response[0].RemainingQuantityString.EndsWith(".8") || response[0].RemainingQuantityString.EndsWith(".9"))
                                    RemainingQuantity = string.Format("${0}0", response[0].RemainingQuantity);
                            else
                                RemainingQuantity = string.Format("${0}", response[0].RemainingQuantity);
                        }
                    }
                    else
                    {
                        // For non-dollar items the package size follows the amount after a space.
                        // A trailing ".0" or ".00" is dropped, so "2.0" with size P gives "2 P",
                        // while "1.5" gives "1.5 P".
                        if (response[0].IssuedQuantityString.EndsWith(".0") || (response[0].IssuedQuantityString.EndsWith(".00")) || (!response[0].IssuedQuantityString.Contains(".")))
                            IssuedQuantity = string.Format("{0} {1}", response[0].IssuedQuantityString.Split('.')[0], response[0].FoodPackageSize);
                        else
                            IssuedQuantity = string.Format("{0} {1}", response[0].IssuedQuantityString, response[0].FoodPackageSize);


                        // The same cap-check sentence replaces the remaining amount for non-dollar
                        // items.
                        if (response[0].CapCheckFlag == "Y")
                            RemainingQuantity = BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
                        
                        else

                        {
                            // Whole values drop their decimals here too: "3.00" with size P gives
                            // "3 P", taken from RemainingQuantityString.
                            if (response[0].RemainingQuantityString.EndsWith(".0") || response[0].RemainingQuantityString.EndsWith(".00") || (!response[0].RemainingQuantityString.Contains(".")))
                                RemainingQuantity = string.Format("{0} {1}", response[0].RemainingQuantityString.Split('.')[0], response[0].FoodPackageSize);
                            else
                                RemainingQuantity = string.Format("{0} {1}", response[0].RemainingQuantity, response[0].FoodPackageSize);
                        }
                    }
                }

                // Reached after any approved outcome. This is the only place UPCLookUp clears
                // IsBusy; the other outcomes leave it to the caller.
                IsSubmitAvailable = false;
                ShowLoadingIndicator = false;
                IsBusy = false;
            }
            else
            {
                // No match. Three status colours turn to the not-approved colour and StatusColorFM
                // keeps its previous value. This is the only outcome that shows the scanned
                // barcode.
                EligibleURL = "crossmark.png";
                StatusColor1 = BaseThemeManager.UPCNotApprovedColor;
                StatusColor2 = BaseThemeManager.UPCNotApprovedColor;
                StatusColorRQ = BaseThemeManager.UPCNotApprovedColor;

                StatusMessage1 = config.GetTextNotRALRIVELApproved()[BaseConfiguration.LangNum];
                StatusMessage2 = "";
                IsNotEmpty = false;
                BenefitPeriodAvailable = false;
                BenefitAvailable = false;
                UPCDisclaimer = config.GetTextUPCNotApprovedDisclaimer()[BaseConfiguration.LangNum];
                TextUPC = Configuration.TextScanaNewItem[BaseConfiguration.LangNum];
                TextUPCNotRALRIVELApproved2 = "";
                TextUPCNotRALRIVELApproved3 = "";
                FoodBalanceMsg = "";
                IsShowFoodBalance = false;
                IsShowScannedbarCode = true;

                // With submitting disabled there is no second request: the fixed not-approved text
                // and the vendor mail text are shown, and submit stays off.
                if (!IsEnableUPCSubmit)
                {
                    UPCNotRALRIVELApproved1 = config.GetTextUPCNotRALRIVELApproved1()[BaseConfiguration.LangNum];
                    StateVendorMail = Configuration.TextVendorMail[BaseConfiguration.LangNum];
                    IsSubmitAvailable = false;
                    ShowLoadingIndicator = false;
                }
                else
                {
                    // Asks for the item's review status using the same payload fields. Only the
                    // first element of the MobileUPCStatus[] reply is read.
                    object[] scanresponseresults = await ProcessWebServiceRequest(WebServiceRequestType.UPCSTATUS);
                    MobileUPCStatus[] scanresponse = (MobileUPCStatus[])scanresponseresults;

                    if (scanresponse != null)
                    {
                       // Status 0 offers submitting with the not-approved text. Status 1 shows
                       // under review, 2 shows approved after submission and 3 shows rejected, all
                       // with submit off. Any other number matches no case: UPCNotRALRIVELApproved1
                       // stays empty from the start of the lookup and IsSubmitAvailable keeps its
                       // earlier value.
                       switch (Convert.ToInt32(scanresponse[0].UPCStatus))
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
                        // No status reply: submitting is offered along with the vendor email text
                        // and the third not-approved line.
                        IsSubmitAvailable = true;
                        UPCNotRALRIVELApproved1 = config.GetTextUPCNotRALRIVELApproved1()[BaseConfiguration.LangNum];
                        StateVendorMail = config.GetStateVendorEmailID()[BaseConfiguration.LangNum];
                        TextUPCNotRALRIVELApproved3 = config.GetTextUPCNotRALRIVELApproved3()[BaseConfiguration.LangNum];
                        ShowLoadingIndicator = false;
                    }
                }
            }
        }

        private bool _isNotScanMode = false;

        public bool IsNotScanMode
        {
            get { return _isNotScanMode; }
            set
            {
                _isNotScanMode = value;
                OnPropertyChanged("IsNotScanMode");
            }
        }

        private bool _openScan = false;

        public bool OpenScan
        {
            get { return _openScan; }
            set
            {
                _openScan = value;
                OnPropertyChanged("OpenScan");
            }
        }

        /// <summary>
        /// Read from the theme manager on every get; refresh raises this name so a theme change
        /// reaches the page.
        /// </summary>
        public Color GradientColor
        {
            get { return _themeManager.BodyMenuItemsBackgroundColor; }
        }

        private string _upcScannedItem;
        private string _textUPC = "";

        public string UPCScannedItem
        {
            get { return _upcScannedItem; }
            set
            {
                _upcScannedItem = value;
                OnPropertyChanged("UPCScannedItem");
            }
        }
        public string StatusMessage1
        {
            get { return _statusMessage1; }
            set
            {
                _statusMessage1 = value;
                OnPropertyChanged("StatusMessage1");
            }
        }

        /// <summary>
        /// Its setter also raises IsShowStatusMessage2, because that flag is computed from the same
        /// field; setting "" hides the second line.
        /// </summary>
        public string StatusMessage2
        {
            get
            {
                return _statusMessage2;
            }
            set
            {
                _statusMessage2 = value;
                OnPropertyChanged("StatusMessage2");
                OnPropertyChanged("IsShowStatusMessage2");
            }
        }

        public bool IsShowStatusMessage2
        {
            get { return !String.IsNullOrEmpty(_statusMessage2); }
        }

        public string StatusDetails
        {
            get { return _statusDetails; }
            set
            {
                _statusDetails = value;
                OnPropertyChanged("StatusDetails");
            }
        }

        /// <summary>
        /// A null value is stored as "". The setter raises IsShowFoodBalanceMsg, which is true only
        /// for a non-empty message.
        /// </summary>
        public string FoodBalanceMsg
        {
            get { return _foodBalanceMsg; }
            set
            {
                _foodBalanceMsg = string.IsNullOrEmpty(value) ? "" : value;
                OnPropertyChanged("FoodBalanceMsg");
                OnPropertyChanged("IsShowFoodBalanceMsg");
            }
        }

        public bool IsShowFoodBalanceMsg
        {
            get { return !String.IsNullOrEmpty(FoodBalanceMsg); }
        }


        /// <summary>
        /// The setter wraps the value in an HTML body at FontSizeXXLarge and keeps that in the
        /// field. The web view source wraps the result once more at size 14. Height is the font
        /// size cast to int plus 8, so 24.6 gives 32.
        /// </summary>
        public string FoodDescription
        {
            get { return _foodDescription;; }
            set
            {
                _foodDescription = config.AddHtmlBody(value, FontSizeXXLarge.ToString(), "");
                FoodDescriptionSource = config.FormHtmlSource(config.AddHtmlBody(_foodDescription, "14", ""));
                FoodDescriptionHeight = (int) FontSizeXXLarge + 8;

                OnPropertyChanged("FoodDescription");
            }
        }
        public HtmlWebViewSource FoodDescriptionSource
        {
            get { return _foodDescriptionSource; }
            set
            {
                _foodDescriptionSource = value;
                OnPropertyChanged("FoodDescriptionSource");
            }
        }
        public int FoodDescriptionHeight
        {
            get { return _foodDescriptionHeight; }
            set
            {
                _foodDescriptionHeight = value;
                OnPropertyChanged("FoodDescriptionHeight");
            }
        }
        /// <summary>
        /// Wrapped at size 14 and turned into the web view source. The height is fixed at 22
        /// whatever the text's length.
        /// </summary>
        public string FoodShoppingListDescription
        {
            get { return _foodShoppingListDescription; }
            set
            {
                _foodShoppingListDescription = config.AddHtmlBody(value, "14", "");
                FoodShoppingListDescriptionSource = config.FormHtmlSource(_foodShoppingListDescription);
                FoodShoppingListDescriptionHeight = 22;

                OnPropertyChanged("FoodShoppingListDescription");
            }
        }
        public HtmlWebViewSource FoodShoppingListDescriptionSource
        {
            get { return _foodShoppingListDescriptionSource; }
            set
            {
                _foodShoppingListDescriptionSource = value;
                OnPropertyChanged("FoodShoppingListDescriptionSource");
            }
        }
        public double FoodShoppingListDescriptionHeight
        {
            get { return _foodShoppingListDescriptionHeight; }
            set
            {
                _foodShoppingListDescriptionHeight = value;
                OnPropertyChanged("FoodShoppingListDescriptionHeight");
            }
        }

        public string StartBenefitDate
        {
            get { return _startBenefitDate;; }
            set
            {
                _startBenefitDate = value;
                OnPropertyChanged("StartBenefitDate");
            }
        }
        public string EndBenefitDate
        {
            get { return _endBenefitDate; }
            set
            {
                _endBenefitDate = value;
                OnPropertyChanged("EndBenefitDate");
            }
        }
        public string IssuedQuantity
        {
            get { return _issuedQuantity; }
            set
            {
                _issuedQuantity = value;
                OnPropertyChanged("IssuedQuantity");
            }
        }
        public string RemainingQuantity
        {
            get { return _remainingQuantity; }
            set
            {
                _remainingQuantity = value;
                OnPropertyChanged("RemainingQuantity");
            }
        }
        public string BenefitItemImageURL
        {
            get { return _benefitItemImageURL; }
            set
            {
                _benefitItemImageURL = value;
                OnPropertyChanged("BenefitItemImageURL");
            }
        }
        public string EligibleURL
        {
            get { return _eligibleURL; }
            set
            {
                _eligibleURL = value;
                OnPropertyChanged("EligibleURL");
            }
        }

        /// <summary>
        /// Raises IsEmpty and the three layout properties computed from it, because none of them
        /// has its own setter.
        /// </summary>
        public bool IsNotEmpty
        {
            get { return _isNotEmpty; }
            set
            {
                _isNotEmpty = value;
                OnPropertyChanged("UPCSubmitTextHeight");
                OnPropertyChanged("IsEnableNewUPCText");
                OnPropertyChanged("IsEnableLegacyUPCText");
                OnPropertyChanged("IsNotEmpty");
                OnPropertyChanged("IsEmpty");
            }
        }

        public bool BenefitPeriodAvailable
        {
            get { return _benefitPeriodAvailable; }
            set
            {
                _benefitPeriodAvailable = value;
                OnPropertyChanged("BenefitPeriodAvailable");
            }
        }

        public bool BenefitAvailable
        {
            get { return _benefitAvailable; }
            set
            {
                _benefitAvailable = value;
                OnPropertyChanged("BenefitAvailable");
            }
        }

        public bool IsEmpty
        {
            get { return !_isNotEmpty; }
        }

        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                _isProcessing = value;
                OnPropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// Holds a copy of the scanned code made at the start of each lookup.
        /// </summary>
        public string UPCScanCode
        {
            get { return _upcScanCode; }
            set
            {
                _upcScanCode = value;
                OnPropertyChanged("UPCScanCode");
            }
        }

        /// <summary>
        /// Also raises ScanButtonColumnSpan, which is computed from this field.
        /// </summary>
        public bool IsSubmitAvailable
        {
            get { return _isSubmitAvailable; }
            set
            {
                _isSubmitAvailable = value;
                OnPropertyChanged("IsSubmitAvailable");
                OnPropertyChanged("ScanButtonColumnSpan");
            }
        }

        /// <summary>
        /// Spans 1 column while submitting is available and 3 otherwise.
        /// </summary>
        public int ScanButtonColumnSpan
        {
            get
            {
                if (_isSubmitAvailable == true)
                    return 1;
                else
                    return 3;
            }
        }

        /// <summary>
        /// Raises the same three derived properties as IsNotEmpty, since both values feed them.
        /// </summary>
        public bool IsEnableUPCSubmit
        {
            get { return _isEnableUPCSubmit; }
            set
            {
                _isEnableUPCSubmit = value;
                OnPropertyChanged("UPCSubmitTextHeight");
                OnPropertyChanged("IsEnableNewUPCText");
                OnPropertyChanged("IsEnableLegacyUPCText");
                OnPropertyChanged("IsEnableUPCSubmit");
            }
        }

        /// <summary>
        /// True only while no result is shown and submitting is enabled. The legacy flag below
        /// covers the empty state with submitting disabled, and both are false once a result is
        /// shown.
        /// </summary>
        public bool IsEnableNewUPCText
        {
            get 
            {
                if (IsEmpty)
                    return IsEnableUPCSubmit;
                else
                    return false;
                    
            }
        }

        public bool IsEnableLegacyUPCText
        {
            get 
            {
                if (IsEmpty)
                    return !IsEnableUPCSubmit;
                else
                    return false;
                    
            }
        }

        /// <summary>
        /// 30 except when submitting is enabled and a result is shown; then the height comes from
        /// CalcSFSSize of ScaleHeight times ReverseScale with 40.
        /// </summary>
        public GridLength UPCSubmitTextHeight
        {
            get 
            {
                if (IsEnableUPCSubmit)
                {
                    if (IsEmpty)
                        return 30;
                    else
                        return BaseThemeManager.CalcSFSSize(BaseConfiguration.ScaleHeight * BaseConfiguration.ReverseScale, 40);
                }
                else
                    return 30;
            }
        }

        public GridLength CircularImageHeight
        {
            get { return _circularImageHeight; }
            set
            {
                _circularImageHeight = value;
                OnPropertyChanged("CircularImageHeight");
            }
        }

        public GridLength WhiteBackgroundImageHeight
        {
            get { return _backgroundImageHeight; }
            set
            {
                _backgroundImageHeight = value;
                OnPropertyChanged("WhiteBackgroundImageHeight");
            }
        }

        /// <summary>
        /// Switched on by the constructor, cleanup, refresh and scanning. It is switched off at the
        /// end of every UPCLookUp outcome.
        /// </summary>
        public bool ShowLoadingIndicator
        {
            get { return _showLoadingIndicator; }
            set
            {
                _showLoadingIndicator = value;
                OnPropertyChanged("ShowLoadingIndicator");
            }
        }

        /// <summary>
        /// Set true only in the not-approved outcome; every other path clears it.
        /// </summary>
        public bool IsShowScannedbarCode
        {
            get { return _isShowScannedbarCode; }
            set
            {
                _isShowScannedbarCode = value;
                OnPropertyChanged("IsShowScannedbarCode");
            }
        }

        /// <summary>
        /// Set true only for approved items that have a benefit start date.
        /// </summary>
        public bool IsShowFoodBalance
        {
            get { return _isShowFoodBalance; }
            set
            {
                _isShowFoodBalance = value;
                OnPropertyChanged("IsShowFoodBalance");
            }
        }

        /// <summary>
        /// String backing fields start as null until the first set; cleanup and refresh set them to
        /// "".
        /// </summary>
        private string _statusMessage1;
        private string _statusMessage2;
        private string _statusDetails;
        private string _foodBalanceMsg;

        private string _foodDescription;
        private HtmlWebViewSource _foodDescriptionSource;
        private int _foodDescriptionHeight;
        private string _foodShoppingListDescription;
        private HtmlWebViewSource _foodShoppingListDescriptionSource;
        private double _foodShoppingListDescriptionHeight;
        private string _startBenefitDate;
        private string _endBenefitDate;
        private string _issuedQuantity;
        private string _remainingQuantity;
        private string _benefitItemImageURL;
        private string _eligibleURL;

        /// <summary>
        /// Starting false means IsEmpty is true before any lookup, so the empty-state layout
        /// applies first.
        /// </summary>
        private bool _isNotEmpty = false;
        private bool _benefitPeriodAvailable = false;
        private bool _benefitAvailable = false;

        private bool _isProcessing = false;
        private string _upcScanCode;

        private bool _isSubmitAvailable = false;

        private bool _isEnableUPCSubmit = false;
        private GridLength _circularImageHeight;
        private GridLength _backgroundImageHeight;
        private bool _showLoadingIndicator = false;

        private bool _isShowScannedbarCode = false;
        private bool _isShowFoodBalance = false;

        /// <summary>
        /// Set to the scan-a-new-item prompt at the end of every lookup outcome, and cleared while
        /// a lookup or scan is in progress.
        /// </summary>
        public string TextUPC
        {
            get { return _textUPC; }
            set
            {
                _textUPC = value;
                OnPropertyChanged("TextUPC");
            }
        }

    }
}
