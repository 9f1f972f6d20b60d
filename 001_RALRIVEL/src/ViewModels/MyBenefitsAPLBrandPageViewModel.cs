/*
 * Builds the display state for one selected benefit of the current user: a title, formatted issued
 * and remaining amounts, optional fallback notices and the address of a content page. All of it is
 * read from the shared CurrentUserSingleton and the static BaseConfiguration texts, with
 * BaseConfiguration.LangNum picking the language in every lookup. The work happens in refresh,
 * which the MyBenefitsAPLBrandPage message triggers; it ends by calling Content_Navigate to set
 * ContentURL and may pop the page. A separate cleanup message points ContentURL at a loading
 * placeholder.
 */
using Config;
using DraviRia.Extensions;
using Xamarin.Forms;
using WCCExtensions.Interfaces;

namespace RALRIVEL.ViewModels
{
    public class MyBenefitsAPLBrandPageViewModel : DraviRia.ViewModels.BaseViewModel, WCCExtensions.Interfaces.IMyBenefitsAPLBrandPageViewModel, Interfaces.INavigationAware
    {
        /// <summary>
        /// Resolved through the DependencyService when the field initializer runs, so both
        /// constructors get it; every HTML helper and content option below goes through it.
        /// </summary>
        Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
        /// <summary>
        /// Forwards the configured text-or-HTML mode unchanged, reading it again on each get.
        /// </summary>
        public TextType TextTypeTextOrHtml
        {
            get
            {
                return config.TextTypeTextOrHtml;
            }
        }

        /// <summary>
        /// Read from the theme manager on each get, so a theme change shows up the next time the
        /// binding reads it.
        /// </summary>
        public Color BGColor => _themeManager.GradientTopColor;

        /// <summary>
        /// These backing fields feed bindable properties whose setters raise a change notification
        /// named after the property.
        /// </summary>
        private Core.MobileUser _currentUser;
        private string _issuedQuantity;
        private string _remainingQuantity;
        
        /// <summary>
        /// Bound address of the content view; refresh sets it through Content_Navigate and cleanup
        /// sets it to a loading placeholder.
        /// </summary>
        private string _contentURL;
        public string ContentURL
        {
            get => _contentURL;
            set
            {
                _contentURL = value;
                OnPropertyChanged("ContentURL");
            }
        }

        /// <summary>
        /// Start empty so ShowFallbackMessage is false until refresh finds a non-empty
        /// FallbackMark.
        /// </summary>
        private string _fallbackMessage1 = "";
        private string _fallbackMessage2 = "";


        public Core.MobileUser CurrentUser
        {
            get => _currentUser;
            set
            {
                _currentUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }
        public string IssuedQuantity
        {
            get => _issuedQuantity;
            set
            {
                _issuedQuantity = value;
                OnPropertyChanged("IssuedQuantity");
            }
        }
        public string RemainingQuantity
        {
            get => _remainingQuantity;
            set
            {
                _remainingQuantity = value;
                OnPropertyChanged("RemainingQuantity");
            }
        }

        /// <summary>
        /// Wraps the selected benefit's shopping list description via AddHtmlBody, passing
        /// FontSizeXLarge as text. The null-conditional chain means a missing user or benefit
        /// passes null instead of throwing. Being computed, it only reaches the view when refresh
        /// raises its change notification.
        /// </summary>
        public string OtherInformation
        {
            get
            {
                return config.AddHtmlBody(CurrentUserSingleton.Instance.CurrentUser?.selectedMobileBenefit?.FoodShoppingListDescription, FontSizeXLarge.ToString(), "");
            }
        }

        /// <summary>
        /// Built from OtherInformation on every read, so it follows the same refresh notification.
        /// </summary>
        public HtmlWebViewSource OtherInformationSource
        {
            get
            {
                return config.FormHtmlSource(OtherInformation);
            }
        }

        /// <summary>
        /// Derived from the font size: a FontSizeXLarge of 20 gives a height of 28.
        /// </summary>
        public double OtherInformationHeight
        {
            get
            {
                return FontSizeXLarge + 8;
            }
        }

        /// <summary>
        /// Both fallback setters also raise ShowFallbackMessage, because that property is computed
        /// from the two fields and has no notification of its own.
        /// </summary>
        public string FallbackMessage1
        {
            get => _fallbackMessage1;
            set
            {
                _fallbackMessage1 = value;
                OnPropertyChanged("FallbackMessage1");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        public string FallbackMessage2
        {
            get => _fallbackMessage2;
            set
            {
                _fallbackMessage2 = value;
                OnPropertyChanged("FallbackMessage2");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        /// <summary>
        /// True when either message is non-empty; null and "" both count as absent.
        /// </summary>
        public bool ShowFallbackMessage
        {
            get => !string.IsNullOrEmpty(_fallbackMessage1) || !string.IsNullOrEmpty(_fallbackMessage2);
        }

        #region Constructor
        /// <summary>
        /// Stores the injected navigator, service, dialog provider and view factory in fields after
        /// the base constructor runs; _navigation is what Content_Navigate later pops.
        /// </summary>
        public MyBenefitsAPLBrandPageViewModel(Services.INavigator navigator, WCCMobileServiceAgent.Services.IService service, Interfaces.IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport,Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager,analyticsreport,appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;
            _webservice = service;
            _dialogProvider = dialogProvider;

            // Sets the user and a plain-text title at once, so the page has a heading before the
            // first refresh.
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            Title = config.RemoveHtml(CurrentUserSingleton.Instance.CurrentUser?.selectedMobileBenefit?.FoodDescription);

            // The subscriber key is the literal string "Refresh" and the message name is
            // "MyBenefitsAPLBrandPage"; only sends that use the string sender and string argument
            // types reach this callback.
            MessagingCenter.Subscribe<string, string>("Refresh", "MyBenefitsAPLBrandPage", (sender, arg) =>
            {
                refresh();
            });

            // Listens on its own message name, so cleanup can be sent without also running
            // refresh.
            MessagingCenter.Subscribe<string, string>("Cleanup", "MyBenefitsAPLBrandPageCleanup", (sender, arg) =>
            {
                cleanup();
            });

        }
        /// <summary>
        /// Points the view at content_00.html in the current language folder with a loading.png
        /// image query, so old content is replaced by a loading page.
        /// </summary>
        private void cleanup()
        {
            ContentURL = global::Config.BaseConfiguration.Content_Base + global::Config.BaseConfiguration.LangCodeList[global::Config.BaseConfiguration.LangNum] + "/content_00.html?image=loading.png";
        }

        /// <summary>
        /// Sets only the config field: no services are stored and no messages are subscribed, so
        /// refresh and Content_Navigate would find no navigator.
        /// </summary>
        public MyBenefitsAPLBrandPageViewModel()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds every displayed value from the current user's selected benefit in a fixed
        /// order: title, description notifications, issued amount, remaining amount, fallback
        /// notices, then content address and menu type.
        /// </summary>
        public override void refresh()
        {
            // FaTitle is set to the class name before base.refresh runs, so the base refresh sees
            // this page's name.
            FaTitle = GetType().Name;

            base.refresh();
            // With no signed-in user nothing is changed and the previous values stay on screen.
            if (CurrentUserSingleton.Instance.CurrentUser == null) return;
            //Check for issued quantity, be blank if no issued quantity
            if (string.IsNullOrEmpty(CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit?.IssuedQuantityString))
            {
                // An empty issued string makes the numeric issued quantity zero before the
                // formatting below reads IssuedQuantityString.
                CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantity = 0;
            }
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            Title = config.RemoveHtml(CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodDescription);
            
            // These three properties are computed, so they are refreshed by name here rather than
            // by setters.
            OnPropertyChanged("OtherInformation");
            OnPropertyChanged("OtherInformationSource");
            OnPropertyChanged("OtherInformationHeight");
            // A package size of "$$$" marks a money benefit: amounts get a "$" sign and two
            // decimals, while other benefits get the package size as a unit suffix.
            if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize == "$$$")
            {
                // Whole amounts keep only the part before the dot and add ".00": "12", "12.0" and
                // "12.00" all become "$12.00". The ".00" test is needed because "12.00" does not
                // end with ".0".
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".0") ||
                   CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".00") ||
                   !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Contains("."))
                {
                    this.IssuedQuantity = string.Format("{0} {1} ${2}.00", global::Config.BaseConfiguration.TextIssuedQuantity[global::Config.BaseConfiguration.LangNum]
                                                                           , global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                             CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Split('.')[0]);
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".1") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".2") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".3") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".4") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".5") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".6") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".7") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".8") ||
                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".9"))
                {
                    // A single decimal digit gets a trailing zero appended: "12.5" becomes
                    // "$12.50".
                    this.IssuedQuantity = string.Format("{0} {1} ${2}0", global::Config.BaseConfiguration.TextIssuedQuantity[global::Config.BaseConfiguration.LangNum]
                                                                           , global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                             CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString);
                }
                else
                {
                    // Anything else is shown as given, for example "12.25" as "$12.25" or "12.05"
                    // as "$12.05".
                    this.IssuedQuantity = string.Format("{0} {1} ${2}", global::Config.BaseConfiguration.TextIssuedQuantity[global::Config.BaseConfiguration.LangNum]
                                                                       , global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString);
                }

                // When CapCheckFlag is "Y" the remaining amount is not shown; the line is instead
                // built as first text, ". ", the "please" text, a space, second text and a closing
                // ".".
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.CapCheckFlag == "Y")
                {
                    this.RemainingQuantity = global::Config.BaseConfiguration.TextIfCapCheckFlagIsY1[global::Config.BaseConfiguration.LangNum] + ". " + global::Config.BaseConfiguration.TextPlease[global::Config.BaseConfiguration.LangNum]
                                              + " " + global::Config.BaseConfiguration.TextIfCapCheckFlagIsY2[global::Config.BaseConfiguration.LangNum] + ".";
                }
                // Check for quantity remaining, in format x.0.
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".0") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".00") ||
                    !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Contains("."))
                {
                    // Same whole-amount rule as the issued money branch, applied to
                    // RemainingQuantityString: "30.0" becomes "$30.00".
                    this.RemainingQuantity = string.Format("{0} {1} ${2}.00", global::Config.BaseConfiguration.TextRemainingQuantity[global::Config.BaseConfiguration.LangNum],
                                                                       global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                       CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Split('.')[0]);
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".1") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".2") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".3") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".4") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".5") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".6") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".7") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".8") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".9"))
                {
                    // The test uses RemainingQuantityString, but the value formatted here is the
                    // benefit's RemainingQuantity member, with "0" appended after it.
                    this.RemainingQuantity = string.Format("{0} {1} ${2}0", global::Config.BaseConfiguration.TextRemainingQuantity[global::Config.BaseConfiguration.LangNum],
                                                                       global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                       CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity);
                }
                else
                {
                    // Also formats the RemainingQuantity member as it renders, with no padding.
                    this.RemainingQuantity = string.Format("{0} {1} ${2}", global::Config.BaseConfiguration.TextRemainingQuantity[global::Config.BaseConfiguration.LangNum],
                                                                       global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                       CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity);
                }
            }
            else
            {
                // Unit benefits drop a ".0" or ".00" tail the same way but add no decimals: "2.0"
                // with package size "oz" reads "2 oz" after the localized label and verb.
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".0") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".00") ||
                    !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Contains("."))
                {
                    // Split('.')[0] keeps everything before the first dot, so "2" and "2.00" both
                    // show as "2".
                    this.IssuedQuantity = string.Format("{0} {1} {2} {3}", global::Config.BaseConfiguration.TextIssuedQuantity[global::Config.BaseConfiguration.LangNum]
                                                                       , global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Split('.')[0], CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
                else
                {
                    // Fractional unit amounts such as "1.5" are shown exactly as given, followed
                    // by the package size.
                    this.IssuedQuantity = string.Format("{0} {1} {2} {3}", global::Config.BaseConfiguration.TextIssuedQuantity[global::Config.BaseConfiguration.LangNum]
                                                                    , global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                         CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString, CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }

                // The cap-check sentence is the same in both branches and takes precedence over
                // any remaining amount.
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.CapCheckFlag == "Y")
                {
                    this.RemainingQuantity = global::Config.BaseConfiguration.TextIfCapCheckFlagIsY1[global::Config.BaseConfiguration.LangNum] + ". " + global::Config.BaseConfiguration.TextPlease[global::Config.BaseConfiguration.LangNum]
                                             + " " + global::Config.BaseConfiguration.TextIfCapCheckFlagIsY2[global::Config.BaseConfiguration.LangNum] + ".";
                }
                // Check for quantity remaining, in format x.0.
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".0") ||
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".00") ||
                    !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Contains("."))
                {
                    // Whole remaining units are trimmed to the integer part, then the package size
                    // is appended.
                    this.RemainingQuantity = string.Format("{0} {1} {2} {3}", global::Config.BaseConfiguration.TextRemainingQuantity[global::Config.BaseConfiguration.LangNum],
                                                                       global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                       CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Split('.')[0], CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
                else
                {
                    // Fractional remaining units use the RemainingQuantity member rather than the
                    // string the test looked at.
                    this.RemainingQuantity = string.Format("{0} {1} {2} {3}", global::Config.BaseConfiguration.TextRemainingQuantity[global::Config.BaseConfiguration.LangNum],
                                                                       global::Config.BaseConfiguration.TextIs[global::Config.BaseConfiguration.LangNum],
                                                                       CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity, CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
            }
            // Update fallback messages
            FallbackMessage1 = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FallbackMark.Equals("") ? "" : global::Config.BaseConfiguration.TextFallbackMessage1[global::Config.BaseConfiguration.LangNum];
            // Both fallback notices depend only on whether FallbackMark is the empty string: empty
            // clears both and hides the block, and any other value shows both localized texts.
            FallbackMessage2 = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FallbackMark.Equals("") ? "" : global::Config.BaseConfiguration.TextFallbackMessage2[global::Config.BaseConfiguration.LangNum];

            // Runs after all amounts are set, because it may pop this page when the content
            // redirects elsewhere.
            this.Content_Navigate();
            // Marks the benefits menu as the default for the app context on every successful
            // refresh.
            _iAppContext.DefaultMenuType = Enums.MenuType.MYBENEFITS;
        }

        /// <summary>
        /// Picks one of three ways to build ContentURL from the benefit's ContentFile, then may
        /// leave the page at once if the content only redirects.
        /// </summary>
        public void Content_Navigate()
        {
            // With a prefix "ab" the extension becomes "_ab.html", so "food.html" is requested as
            // "food_ab.html"; Replace changes every ".html" in the name.
            string ext = ".html";

            if (!string.IsNullOrEmpty(config.ParticipantTribePrefix))
            {
                ext = "_" + config.ParticipantTribePrefix + ".html";
            }

            // An absolute content address is used as is, apart from trimming, putting the language
            // code in place of "[lc]" and the extension swap.
            if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.StartsWith("http")) // == true for tribe prefixies
            {
                ContentURL = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Trim().Replace("[lc]", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]).Replace(".html", ext);
            }
            else if (BaseConfiguration.Content_Base.StartsWith("http"))
            {
                // A web content base adds a "Content/" folder and the language folder before the
                // file name.
                ContentURL = BaseConfiguration.Content_Base + "Content/" + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/" + CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Replace(".html", ext);
            }
            else // cordova-local or local-file 
            {
                ContentURL = (Device.RuntimePlatform == "iOS" ? "file://" : "") + BaseConfiguration.Content_Base + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/" + CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Trim().Replace(".html", ext);

                // NOTE: to support PDF on android content must be accessed using provider (not local-content) 
                if (Device.RuntimePlatform == "Android" && !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.StartsWith("content") && ContentURL.Trim().EndsWith("pdf"))
                {
                    // On Android a local PDF outside the "content" scheme is replaced by the
                    // placeholder page showing crossmark.png and a title; LangNum 1 selects the
                    // Spanish wording, any other value the English.
                    ContentURL = BaseConfiguration.Content_Base + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/content_00" + ext + "?image=crossmark.png&title="
                                 + (BaseConfiguration.LangNum.Equals(1) ? "Los archivos de contenido PDF solo se pueden manejar como externos en dispositivos Android" : "PDF Content Files can only be handled as External on Android devices");
                }
            }

            // PARTICIPANT-SOURCE | AUTO-NAVIGATE TO EXTERNAL URL AND SKIP CONTENT PAGE
            if (config.EnableAutoNavigateForExternalContent && ContentURL.ToLower().Contains(".html?redirect="))
            {
                // Only addresses containing ".html?redirect=", in any letter case, are checked;
                // the page is popped when the external browser option for that kind (PDF or other)
                // is on. PopAsync is started without awaiting it.
                if ((config.EnableExternalBrowserForHTTPContent && !ContentURL.Trim().EndsWith("pdf"))
                || (config.EnableExternalBrowserForPDFContent && ContentURL.Trim().EndsWith("pdf")))
                    _navigation.PopAsync();
            }
        }
        #endregion
        /// <summary>
        /// Hands back this instance itself for callers that work through the interface.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }

        /// <summary>
        /// Sets IsBusy and clears it again right away with no work between, so bindings see the
        /// flag end up false.
        /// </summary>
        public override async void WCCPush(Enums.NavigationType type)
        {
            IsBusy = true;
            IsBusy = false;
        }

        /// <summary>
        /// Goes to the default menu through DefaultMenuNavigation and returns true to the caller of
        /// the back handler.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            DefaultMenuNavigation();
            return true;
        }
    }
}
