/*
 * Backs a benefit detail page. It reads the selected benefit from CurrentUserSingleton, turns its
 * issued and remaining amounts into localized sentences, sets optional fallback messages, and
 * builds the URL the page's web content loads from. The constructor subscribes to two
 * MessagingCenter messages: one runs refresh, which recomputes every bound property and then calls
 * Content_Navigate, and the other runs cleanup, which points ContentURL at a loading page. Each
 * setter raises PropertyChanged so bound views pick up new values. ItemList separately wraps a
 * list of appointments in an observable collection for binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DraviRia.Extensions;
using Services;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Interfaces;
using Core;
using Config;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// Holds appointments for binding. Replacing Items raises PropertyChanged for "Items". Adding
    /// to or removing from the collection raises only the collection's own change events.
    /// </summary>
    public class ItemList : INotifyPropertyChanged
    {
        /// <summary>
        /// Public backing field for Items. Assigning it directly skips the change notification that
        /// the Items setter sends.
        /// </summary>
        public ObservableCollection<MobileAppointment> _items;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<MobileAppointment> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// The null-conditional invoke lets the event fire safely when nothing has subscribed yet,
        /// as during construction.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies each element of itemList, in order, into a new collection. An empty list gives an
        /// empty collection, and a null list throws when the foreach starts.
        /// </summary>
        public ItemList(List<MobileAppointment> itemList)
        {
            Items = new ObservableCollection<MobileAppointment>();
            foreach (MobileAppointment item in itemList)
            {
                Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Exposes localized quantity text, fallback messages and a content URL for the selected
    /// benefit. All values are read from CurrentUserSingleton when refresh runs, not passed in.
    /// </summary>
    public class BaseMyBenefitsAPLBrandPageViewModel : BaseViewModel
    {

        private MobileUser _currentUser;
        private string _issuedQuantity;
        private string _remainingQuantity;

        /// <summary>
        /// Set by Content_Navigate for the benefit's page and by cleanup for the loading page.
        /// </summary>
        private string _contentURL;

        /// <summary>
        /// Both messages start empty, so ShowFallbackMessage is false until refresh fills them.
        /// </summary>
        private string _fallbackMessage1 = "";
        private string _fallbackMessage2 = "";
        /// <summary>
        /// Read from the theme manager on every get. No change notification is raised, so a binding
        /// picks it up only when it reads the property.
        /// </summary>
        public Xamarin.Forms.Color BGColor
        {
            get { return _themeManager.GradientTopColor; }
        }

        public string ContentURL
        {
            get { return _contentURL; }
            set
            {
                _contentURL = value;
                OnPropertyChanged("ContentURL");
            }
        }

        public MobileUser CurrentUser
        {
            get { return _currentUser; }
            set
            {
                _currentUser = value;
                OnPropertyChanged("CurrentUser");
               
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

        /// <summary>
        /// Computed with no backing field, so refresh must raise its change notification by hand.
        /// It is null when there is no user or no selected benefit.
        /// </summary>
        public string OtherInformation => CurrentUserSingleton.Instance.CurrentUser?.selectedMobileBenefit?.FoodShoppingListDescription;

        public string FallbackMessage1
        {
            get { return _fallbackMessage1; }
            // ShowFallbackMessage is derived from both messages, so each setter also notifies it.
            set { _fallbackMessage1 = value;
                OnPropertyChanged("FallbackMessage1");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }
        public string FallbackMessage2
        {
            get { return _fallbackMessage2; }
            set { _fallbackMessage2 = value;
                OnPropertyChanged("FallbackMessage2");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        public bool ShowFallbackMessage
        {
            // True when at least one message is non-empty. For example, "" and "x" give true.
            get { return !(string.IsNullOrEmpty(_fallbackMessage1)) || !(string.IsNullOrEmpty(_fallbackMessage2)); }
        }

        /// <summary>
        /// Stores the dependencies and takes the current user and title from the singleton. The
        /// null-conditional means a missing user or benefit leaves Title null instead of throwing.
        /// </summary>
        public BaseMyBenefitsAPLBrandPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) {
            _navigation = navigator;
            _viewFactory = viewFactory;
            _webservice = service;
            _dialogProvider = dialogProvider;
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            Title = CurrentUserSingleton.Instance.CurrentUser?.selectedMobileBenefit?.FoodDescription;

            // Runs refresh when a message named "MyBenefitsAPLBrandPage" is sent with a string
            // sender and string argument. The string "Refresh" is the subscriber object an
            // unsubscribe must pass, and the sender and argument are ignored.
            MessagingCenter.Subscribe<string, string>("Refresh", "MyBenefitsAPLBrandPage", (sender, arg) =>
            {
                refresh();
            });

            // Runs cleanup for messages named "MyBenefitsAPLBrandPageCleanup". Here the subscriber
            // object is the string "Cleanup".
            MessagingCenter.Subscribe<string, string>("Cleanup", "MyBenefitsAPLBrandPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        private void cleanup()
        {
            ContentURL = (Device.RuntimePlatform == "iOS" ? "file://" : "") + Config.BaseConfiguration.Content_Base + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/content_00.html?image=loading.png";
        }

        /// <summary>
        /// Sets no dependencies and subscribes to no messages, so CurrentUser stays null until
        /// refresh runs.
        /// </summary>
        public BaseMyBenefitsAPLBrandPageViewModel()
        {

        }

        /// <summary>
        /// Recomputes every displayed value from the singleton's selected benefit. It then loads
        /// the content and marks the benefits menu as the default.
        /// </summary>
        public override void refresh()
        {
            // Uses the runtime type name, so a subclass reports its own name. It is set before
            // base.refresh runs.
            FaTitle = GetType().Name;

            base.refresh();

            // With no user, all properties keep their earlier values and no content is loaded.
            if (CurrentUserSingleton.Instance.CurrentUser == null)
                return;

            // A null or empty issued string sets the numeric IssuedQuantity to 0.
            if (string.IsNullOrEmpty(CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit?.IssuedQuantityString)) {
                CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantity = 0;
            }

            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            Title = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodDescription;

            // Needed because OtherInformation has no setter to raise its own notification.
            OnPropertyChanged("OtherInformation");

            // Package size "$$$" marks a money amount, written with "$" and two decimals. Any
            // other size is added after the number as its unit.
            if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize == "$$$")
            {
                // Whole amounts, meaning those ending in ".0" or ".00" or having no dot, keep the
                // integer part and add ".00". "25.0" and "25" both become "$25.00". The ".00" test
                // is separate because "25.00" does not end with ".0".
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".0") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".00") || !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Contains("."))
                {
                    IssuedQuantity = string.Format("{0} {1} ${2}.00",
                                 Config.BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum],
                                 Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                                 CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Split(new char[] {'.'})[0]);
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".1") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".2") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".3") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".4") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".5") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".6") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".7") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".8") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".9")) {
                    // Amounts with one digit after the dot get a trailing zero, so "12.5" becomes
                    // "$12.50".
                    IssuedQuantity = string.Format(
                        "{0} {1} ${2}0",
                        Config.BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString); 
                }
                else {
                    // Every other string is shown as it is, so "12.75" stays "$12.75".
                    IssuedQuantity = string.Format(
                        "{0} {1} ${2}",
                        Config.BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString);
                }

                // When CapCheckFlag is "Y", no amount is shown. The text is built from three
                // localized pieces joined with ". " and " " and ending in a period.
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.CapCheckFlag == "Y")
                {
                    RemainingQuantity = Config.BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + Config.BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".0") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".00") || !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Contains("."))
                {
                    // Same whole-amount rule as the issued text: "40.00" becomes "$40.00".
                    RemainingQuantity = string.Format("{0} {1} ${2}.00",
                                 Config.BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum],
                                 Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                                 CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Split(new char[] {'.'})[0]);
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".1") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".2") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".3") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".4") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".5") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".6") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".7") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".8") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".9")) {
                    // Adds a trailing zero to the benefit's RemainingQuantity value.
                    RemainingQuantity = string.Format(
                        "{0} {1} ${2}0",
                        Config.BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity); 
                }
                else {
                    // Prints the benefit's RemainingQuantity value after "$" with nothing added.
                    RemainingQuantity = string.Format(
                        "{0} {1} ${2}",
                        Config.BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity);
                }
            }
            else
            {
                // For unit-based benefits, a whole amount drops its decimals. Issued "2.0" shows
                // "2" followed by the FoodPackageSize.
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".0") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.EndsWith(".00") || !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Contains("."))
                {
                    IssuedQuantity = string.Format(
                        "{0} {1} {2} {3}",
                        Config.BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString.Split(new char[] { '.' })[0],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
                else
                {
                    // Fractional amounts such as "1.5" keep their digits and get the unit added.
                    IssuedQuantity = string.Format("{0} {1} {2} {3}",
                        Config.BaseConfiguration.TextIssuedQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.IssuedQuantityString,
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }

                // The cap rule applies to unit-based benefits as well, replacing the remaining
                // amount with the fixed sentence.
                if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.CapCheckFlag == "Y")
                {
                    RemainingQuantity = Config.BaseConfiguration.TextIfCapCheckFlagIsY1[BaseConfiguration.LangNum] + ". " + Config.BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextIfCapCheckFlagIsY2[BaseConfiguration.LangNum] + ".";
                }
                else if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".0") || CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.EndsWith(".00") || !CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Contains("."))
                {
                    // The whole remaining amount loses its decimals: "3.00" shows "3" and the
                    // unit.
                    RemainingQuantity = string.Format(
                        "{0} {1} {2} {3}",
                        Config.BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantityString.Split(new char[] { '.' })[0],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
                else
                {
                    // Other remaining amounts show the benefit's RemainingQuantity value and the
                    // unit.
                    RemainingQuantity = string.Format("{0} {1} {2} {3}",
                        Config.BaseConfiguration.TextRemainingQuantity[BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextIs[BaseConfiguration.LangNum],
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.RemainingQuantity,
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FoodPackageSize);
                }
            }

            // An empty FallbackMark clears both messages and hides the fallback area. Any
            // non-empty mark shows both localized messages together.
            FallbackMessage1 = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FallbackMark.Equals("")? "":Config.BaseConfiguration.TextFallbackMessage1[BaseConfiguration.LangNum];
            FallbackMessage2 = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.FallbackMark.Equals("")? "":Config.BaseConfiguration.TextFallbackMessage2[BaseConfiguration.LangNum];
            
            // Runs after the text properties are set, so the content URL is built from the same
            // selected benefit.
            Content_Navigate();
            _iAppContext.DefaultMenuType = Enums.MenuType.MYBENEFITS;
        }

        public void Content_Navigate() {
            if (CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.StartsWith("http")){
                ContentURL = CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Replace(
                    "[lc]",
                    Config.BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
            } else {
                // Resolves the IConfiguration implementation registered with Xamarin's
                // DependencyService.
                IConfiguration config = DependencyService.Get<IConfiguration>();

                if (string.IsNullOrEmpty(config.ParticipantTribePrefix)) {
                    ContentURL = (Device.RuntimePlatform == "iOS" ? "file://" : "") + Config.BaseConfiguration.Content_Base + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/" + CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile;
                } else {
                    // When a participant tribe prefix is set, every ".html" in the file name is
                    // replaced with "_prefix.html". With prefix "AB", "food.html" becomes
                    // "food_AB.html".
                    string tpExt = "_" + config.ParticipantTribePrefix + ".html";

                    ContentURL = (Device.RuntimePlatform == "iOS" ? "file://" : "") + Config.BaseConfiguration.Content_Base + BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] + "/" + CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit.ContentFile.Replace(".html", tpExt);
                }
            }
        }
        /// <summary>
        /// Sends the user to the default menu navigation instead of the normal back navigation. It
        /// returns true to report the press as handled.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            DefaultMenuNavigation();
            return true;
        }

    }

}
