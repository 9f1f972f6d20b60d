/*
 * Drives a benefits screen with two tabs. The current tab loads one month of benefits. The future
 * tab first loads the list of months that have benefits and then the benefits of the chosen month.
 * Commands, MessagingCenter messages and refresh() switch tabs and start loads; each load awaits
 * ProcessWebServiceRequest with a request type, and AppendPayLoad supplies that type's parameters
 * from CurrentBenefitsDate and the current user. Results are kept in TempMobileBenefit, grouped
 * into BenefitItems, copied into Items2 and announced through the static OnBenefitListChange
 * event. State shared with the rest of the app lives on CurrentUserSingleton.Instance.CurrentUser:
 * NextRetrieveDateTime acts as a cache expiry (a past value forces a reload, and a load pushes it
 * BenefitRefreshMinutes ahead), isSetCurrentBenefitDate chooses between the current-month and
 * by-month requests, and isFutureDateSelect carries a chosen future month across navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Interfaces;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Models;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Services;
using System.ComponentModel;
using WCCExtensions.Helper;
using System.Diagnostics;
using System.Windows.Input;
using Enums;
using Core;

namespace DraviRia.ViewModels
{
    public class BaseMyBenefitsPageViewModel : BaseViewModel, IDisposable
    {
        #region EVENTS

        /// <summary>
        /// Signature of OnListChanged; handlers receive the grouped collection that
        /// BeginInvokeOnMainThreadAsync passes from MobileBenefits.
        /// </summary>
        public delegate void ListRefreshHandler(ObservableCollection<MobileBenefitGroup> mobileBenefitGroup);

        /// <summary>
        /// Static, so one subscriber list is shared by every instance of this view model and
        /// outlives each instance. It starts with an empty delegate, so Invoke never meets a null
        /// event, even when nothing has subscribed.
        /// </summary>
        public static event ListRefreshHandler OnListChanged = delegate { }; //[U] Delegate for list changes.

        /// <summary>
        /// Handlers receive Items2.Items after each load or clear. GetFutureData passes null when
        /// Items2 or its Items is null, so handlers must accept null.
        /// </summary>
        public delegate void OnBenefitListHandler(ObservableCollection<MobileBenefit> mobileBenefitGroup);

        /// <summary>
        /// Static and seeded with an empty delegate like OnListChanged, so every Invoke call in
        /// this class is valid with no subscribers.
        /// </summary>
        public static event OnBenefitListHandler OnBenefitListChange = delegate { }; //[U] Delegate for list changes.

        #endregion EVENTS

        #region PROPERTIES

        private string _forgotPasswordButtonTitle;

        /// <summary>
        /// Camera service resolved in CameraPermission. It is kept in a field so CameraSettings can
        /// detach itself from the same instance's cameraSettingsObtained event.
        /// </summary>
        public IDeviceCamera myDevice;

        private BenefitINewtemList _items2;
        /// <summary>
        /// Flat list of the loaded benefits, rebuilt from responseList by GetMonthBenefits and
        /// GetFutureData. Its Items collection is what OnBenefitListChange publishes.
        /// </summary>
        public BenefitINewtemList Items2
        {
            get { return _items2; }
            set
            {
                _items2 = value;
                OnPropertyChanged("Items2");
            }
        }

        /// <summary>
        /// Localised texts are read from arrays indexed by Config.BaseConfiguration.LangNum each
        /// time a getter runs. They have no backing fields, so refresh() raises their change
        /// notifications by name after a language switch.
        /// </summary>
        public string TextUPCScan { get { return Config.BaseConfiguration.TextUPCScan[Config.BaseConfiguration.LangNum]; } }
        /// <summary>
        /// Width grows by 75 for roughly every six characters of the label: round(length / 6.0 +
        /// 0.5) * 75. A 10-character label gives 1.667 + 0.5 = 2.167, rounded to 2, so 150. A
        /// 3-character label gives 1.0, so 75. Math.Round rounds halves to even by default, so 12
        /// characters give 2.5, rounded to 2, also 150, and an empty label gives 0.5, rounded to 0,
        /// so 0.
        /// </summary>
        public int UPCScanButtonWidth { get { return ((int)(Math.Round(Config.BaseConfiguration.TextUPCScan[Config.BaseConfiguration.LangNum].Length / 6.0 + 0.5))) * 75; } }
        public string WarningIcon { get { return Config.BaseConfiguration.WarningIcon; } } 
        public string TextFuture { get { return Config.BaseConfiguration.TextFutureBenefits[Config.BaseConfiguration.LangNum]; } }
        public string TextCurrentButton { get { return Config.BaseConfiguration.TextCurrent[Config.BaseConfiguration.LangNum]; } }
        public string TextFutureButton { get { return Config.BaseConfiguration.TextFuture[Config.BaseConfiguration.LangNum]; } }
        /// <summary>
        /// The selected tab button gets NavigationBarBackground with DarkButtonTextColor, and the
        /// other gets LightButtonBackgroundColor with LightButtonTextColor. The commands, refresh()
        /// and the future-date path set all four colours together.
        /// </summary>
        private Color _currentButtonColor;
        public Color CurrentButtonColor
        {
            get { return _currentButtonColor; }
            set
            {
              _currentButtonColor = value;
              OnPropertyChanged("CurrentButtonColor");
            }
        }
        private Color _futureButtonColor;
        public Color FutureButtonColor
        {
            get { return _futureButtonColor; }
            set
            {
                _futureButtonColor = value;
                OnPropertyChanged("FutureButtonColor");
            }
        }
        /// <summary>
        /// Set by GetBenefitMonthsFuture according to the platform: FontSizeLarge on iOS and
        /// FontSizeMedium on Android. Other platforms keep the previous value.
        /// </summary>
        private int _appointmentFontSize;
        public int AppointmentFontSize
        {
            get { return _appointmentFontSize; }
            set
            {
                _appointmentFontSize = value;
                OnPropertyChanged("AppointmentFontSize");
            }
        }
        private Color _currentButtonTextColor;
        public Color CurrentButtonTextColor
        {
            get { return _currentButtonTextColor; }
            set
            {
                _currentButtonTextColor = value;
                OnPropertyChanged("CurrentButtonTextColor");
            }
        }
        private Color _futureButtonTextColor;
        public Color FutureButtonTextColor
        {
            get { return _futureButtonTextColor; }
            set
            {
                _futureButtonTextColor = value;
                OnPropertyChanged("FutureButtonTextColor");
            }
        }

        /// <summary>
        /// Empty-state text. It is the connection message from IMessages when IsShowingErrorForType
        /// flags an internet exception, and the localised no-benefits text otherwise. The same
        /// two-way choice is repeated wherever the lists are cleared.
        /// </summary>
        private string _textNobenefitsareavailable;
        public string TextNobenefitsareavailable
        {
            get { return _textNobenefitsareavailable; }
            set
            {
                _textNobenefitsareavailable = value;
                OnPropertyChanged("TextNobenefitsareavailable");
            }
        }

        public string ForgotPasswordButtonTitle
        {
            get { return _forgotPasswordButtonTitle; }
            set
            {
                _forgotPasswordButtonTitle = value;
                OnPropertyChanged("ForgotPasswordButtonTitle");
            }
        }

        private double _borderWidthButton;
        public double BorderWidthButton
        {
            get { return _borderWidthButton; }
            set
            {
                _borderWidthButton = value;
                OnPropertyChanged("BorderWidthButton");
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private Color _gradientColor;

        private string _clientName;
        public string ClientName
        {
            get { return _clientName; }
            set
            {
                _clientName = value;
                OnPropertyChanged("ClientName");
            }
        }

        private string _benefitType;
        public string MobileBenefitType
        {
            get { return _benefitType; }
            set
            {
                _benefitType = value;
                OnPropertyChanged("MobileBenefitType");
            }
        }

        private string _benefitsPeriod;
        public string BenefitsPeriod
        {
            get { return _benefitsPeriod; }
            set
            {
                _benefitsPeriod = value;
                OnPropertyChanged("BenefitsPeriod");
            }
        }

        private string _clinicAddress1;
        public string ClinicAddress1
        {
            get { return _clinicAddress1; }
            set
            {
                _clinicAddress1 = value;
                OnPropertyChanged("ClinicAddress1");
            }
        }

        private string _clinicAddress2;
        public string ClinicAddress2
        {
            get { return _clinicAddress2; }
            set
            {
                _clinicAddress2 = value;
                OnPropertyChanged("ClinicAddress2");
            }
        }

        private string _clinicPhoneNumber;
        public string ClinicPhoneNumber
        {
            get { return _clinicPhoneNumber; }
            set
            {
                _clinicPhoneNumber = value;
                OnPropertyChanged("ClinicPhoneNumber");
            }
        }

        private string _benefitDate;
        public string MobileBenefitDate
        {
            get { return _benefitDate; }
            set
            {
                _benefitDate = value;
                OnPropertyChanged("MobileBenefitDate");
            }
        }

        private string _benefitTime;
        public string MobileBenefitTime
        {
            get { return _benefitTime; }
            set
            {
                _benefitTime = value;
                OnPropertyChanged("MobileBenefitTime");
            }
        }

        private string _mapImageURL;
        public string MapImageURL
        {
            get { return _mapImageURL; }
            set
            {
                _mapImageURL = value;
                OnPropertyChanged("MapImageURL");
            }
        }

        private string _callImageURL;
        public string CallImageURL
        {
            get { return _callImageURL; }
            set
            {
                _callImageURL = value;
                OnPropertyChanged("CallImageURL");
            }
        }

        private string _infoImageURL;

        /// <summary>
        /// Read from the theme manager on every get; the _gradientColor field is not consulted.
        /// </summary>
        public Color GradientColor
        {
            get { return _themeManager.GradientTopColor; }
        }

        private string _alertMessage;
        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                _alertMessage = value;
                OnPropertyChanged("AlertMessage");
            }
        }

        /// <summary>
        /// Each fallback setter also raises ShowFallbackMessage, because that property is computed
        /// from both backing fields and has no setter of its own.
        /// </summary>
        public string FallbackMessage1
        {
            get { return _fallbackMessage1; }
            set
            {
                _fallbackMessage1 = value;
                OnPropertyChanged("FallbackMessage1");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        public string FallbackMessage2
        {
            get { return _fallbackMessage2; }
            set
            {
                _fallbackMessage2 = value;
                OnPropertyChanged("FallbackMessage2");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        /// <summary>
        /// True when either fallback text is non-empty. GetMonthBenefits fills both with localised
        /// texts when no benefit has source E or F, and clears both otherwise.
        /// </summary>
        public bool ShowFallbackMessage
        {
            get { return !string.IsNullOrEmpty(_fallbackMessage1) || !string.IsNullOrEmpty(_fallbackMessage2); }
        }

        /// <summary>
        /// Each get returns a new Command. This one opens the detail view through ShowAPLBrand
        /// without storing a selected benefit first, unlike OnLessonSelected and the
        /// BenefitCellAction message.
        /// </summary>
        public ICommand BenefitSelectedCommand
        {
            get
            {
                return new Command(async () =>
                {
                    ShowAPLBrand();
                });
            }
        }

        /// <summary>
        /// Switches from the current tab to the future tab and does nothing when the future tab is
        /// already showing. GetBenefitMonthsFuture is started but not awaited, so the tab flags and
        /// the lines after it run while the months request is still pending.
        /// </summary>
        public ICommand FutureBenefitsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (StackLayoutVisibleCurrent)
                    {
                        Title = Config.BaseConfiguration.TextFutureBenefits[Config.BaseConfiguration.LangNum];
                        Config.BaseConfiguration.TabName = Config.BaseConfiguration.TextFuture[Config.BaseConfiguration.LangNum];
                        FutureButtonColor = NavigationBarBackground;
                        CurrentButtonColor = LightButtonBackgroundColor;
                        FutureButtonTextColor = DarkButtonTextColor;
                        CurrentButtonTextColor = LightButtonTextColor;
                        if (Futurebenefits != null)
                        {
                            Futurebenefits.Clear();
                        }
                        Futurebenefits = null;
                        BenefitsPeriod = "";
                        GetBenefitMonthsFuture().GetAwaiter();
                        StackLayoutVisibleCurrent = false;
                        StackLayoutVisibleFuture = true;
                        // Moving the expiry one day into the past makes the next GetMonthBenefits
                        // go back to the server instead of reusing TempMobileBenefit. Because the
                        // expiry was just set into the past, the check below always passes here.
                        CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
                        if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                        {
                            if (BenefitItems != null && BenefitItems.Items != null)
                            {
                                BenefitItems.Items.Clear();
                            }
                            BenefitsPeriod = "";
                            if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                            {
                                IMessages TempMessageManager = DependencyService.Get<IMessages>();
                                TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
                            }
                            else
                            {
                                TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
                            }
                            ShowDefaultMessage = false;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Starts the camera flow. CameraPermission checks the Android permission and then asks the
        /// camera service for its settings; handling continues in CameraSettings.
        /// </summary>
        public ICommand UPCCommand
        {
            get
            {
                return new Command(async () =>
                {
                    CameraPermission();
                });
            }
        }

        /// <summary>
        /// Switches back to the current tab. Clearing isSetCurrentBenefitDate makes
        /// GetMonthBenefits request CURRENTMONTHBENEFITS rather than a specific month. The lists
        /// are only cleared when the cache has expired; otherwise cleanup() leaves them in place
        /// and GetMonthBenefits serves TempMobileBenefit again.
        /// </summary>
        public ICommand CurrentBenefitsCommand
        {
            get
            {
                return new Command(() =>
                {
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = false;
                    Title = Config.BaseConfiguration.TextBenefits[Config.BaseConfiguration.LangNum];
                    CurrentButtonColor = NavigationBarBackground;
                    FutureButtonColor = LightButtonBackgroundColor;
                    CurrentButtonTextColor = DarkButtonTextColor;
                    FutureButtonTextColor = LightButtonTextColor;
                    if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                    {
                        if (BenefitItems != null && BenefitItems.Items != null)
                        {
                            BenefitItems.Items.Clear();
                        }
                        BenefitsPeriod = "";
                        if (Futurebenefits != null)
                        {
                            Futurebenefits.Clear();
                            Futurebenefits = null;
                        }
                    }
                    StackLayoutVisibleCurrent = true;
                    StackLayoutVisibleFuture = false;
                    cleanup();//[U] Resets all of the variables to null. Only if refresh is needed.
                    GetMonthBenefits().GetAwaiter();
                });
            }
        }

        #endregion PROPERTIES

        #region CONSTRUCTORS

        /// <summary>
        /// Sets the title and tab name for the current tab, binds
        /// LessonSelectedWithParameterCommand to OnLessonSelected and registers the MessagingCenter
        /// handlers. Each handler receives a string sender and a string argument; the first
        /// argument to Subscribe is the string literal used as the subscriber object.
        /// </summary>
        public BaseMyBenefitsPageViewModel(INavigator navigator, WCCMobileServiceAgent.Services.IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory
            , IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = Config.BaseConfiguration.TextBenefits[Config.BaseConfiguration.LangNum];
            Config.BaseConfiguration.TabName = Config.BaseConfiguration.TextCurrent[Config.BaseConfiguration.LangNum];
            DependencyService.Get<IConfiguration>();

            MessagingCenter.Subscribe<string, string>("AndroidPermission", "AndroidPermission", (sender, arg) =>
            {

            });


            LessonSelectedWithParameterCommand = new Command<MobileBenefit>(OnLessonSelected);

            // The argument is parsed as a zero-based index into TempMobileBenefit, which holds the
            // last list loaded by GetMonthBenefits or GetFutureData. An index within range selects
            // that benefit, remembers the current month and opens the detail view. When the list
            // is null, or the index is at or past its end, the modal page is popped instead. With
            // three cached benefits, "2" opens the third one and "3" pops.
            MessagingCenter.Subscribe<string, string>("BenefitCellAction", "BenefitCellAction", (sender, arg) =>
            {
                int passedArg = Int32.Parse(arg);
                if (TempMobileBenefit != null && passedArg < TempMobileBenefit.Count)
                {
                    var item = TempMobileBenefit.ElementAt(passedArg);
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = item;
                    CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
                    ShowAPLBrand();
                }
                else
                {
                    _navigation.PopModalAsync();
                }

            });
            // Handles a future month picked elsewhere; nothing happens while _navigation is null.
            // The argument is converted to a DateTime and wrapped as a MobileBenefitList holding
            // the formatted text, the year and the month number. The flags and the date are stored
            // on the current user, and GetFutureData then loads that month's benefits without
            // being awaited.
            MessagingCenter.Subscribe<string, string>("FutureDateSelect", "DateSelected", (sender, arg) =>
            {
                if (_navigation != null)
                {
                    DateTime temfromdate = Convert.ToDateTime(arg);
                    MobileBenefitList futureBenefits = new MobileBenefitList
                    {
                        FutureDateFormatted = arg,
                        IssueYear = temfromdate.Year.ToString(),
                        IssueMonth = temfromdate.Month.ToString()
                    };

                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = true;
                    CurrentUserSingleton.Instance.CurrentUser.selectedBenefitDate = futureBenefits;
                    CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = futureBenefits.FutureDate;
                    // The lists and month labels are reset only when the cache has expired.
                    // isFutureDateSelect was set to true just above, so the inner block always
                    // runs in that case: it copies selectedCurrentBenefitDate into
                    // CurrentBenefitsDate, clears the flag and marks a specific month as set.
                    if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                    {
                        if (BenefitItems != null && BenefitItems.Items != null)
                        {
                            BenefitItems.Items.Clear();
                        }
                        OnPropertyChanged("IsEmpty");
                        CurrentMonth = "";
                        CurrentYear = "";
                        IsLeftArrowVisible = false;
                        IsRightArrowVisible = false;
                        BenefitsPeriod = "";
                        IsFutureBenefitsAvailable = false;
                        if (FutureBenefitMonths != null)
                        {
                            FutureBenefitMonths.Clear();
                        }
                        if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect == true)
                        {
                            CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                            // Month names come from a two-dimensional table indexed first by the
                            // month number and then by LangNum, so the displayed name follows the
                            // selected language.
                            CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                            CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                            CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                            CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        }
                    }
                    GetFutureData().GetAwaiter();
                }
            });
            // The Refresh and Cleanup messages let other pages trigger refresh() or cleanup() on
            // this view model without holding a reference to it.
            MessagingCenter.Subscribe<string, string>("Refresh", "MyBenefitsPage", (sender, arg) =>
            {
                refresh();
            });
            MessagingCenter.Subscribe<string, string>("Cleanup", "MyBenefitsPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        /// <summary>
        /// Registers no message handlers and sets no title or command. Only the full constructor
        /// wires the MessagingCenter subscriptions and LessonSelectedWithParameterCommand.
        /// </summary>
        public BaseMyBenefitsPageViewModel()
        {
        }

        #endregion CONSTRUCTORS

        #region FIELDS

        /// <summary>
        /// The month and year labels start as "0". cleanup and refresh blank them to "" when the
        /// cache has expired.
        /// </summary>
        private string _currentMonth = "0";
        private string _currentYear = "0";
        /// <summary>
        /// Resolved from DependencyService when the instance is created; TextTypeTextOrHtml reads
        /// it.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();
        /// <summary>
        /// Both start empty, so ShowFallbackMessage is false until GetMonthBenefits decides
        /// otherwise.
        /// </summary>
        private string _fallbackMessage1 = "";
        private string _fallbackMessage2 = "";
        #endregion FIELDS

        #region METHODS

        /// <summary>
        /// Clears the cached collections only when they are stale: when the current user's expiry
        /// is in the past, or when there is no current user. The EBT card text and both future date
        /// labels are blanked in every case.
        /// </summary>
        private void cleanup()
        {
            if (CurrentUserSingleton.Instance.CurrentUser != null)
            {
                if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                {
                    CleanupCollection();
                }
            }
            else
            {
                CleanupCollection();
            }

            ActiveEBTCard = "";
            FutureDate1 = "";
            FutureDate2 = "";

        }

        /// <summary>
        /// Empties each collection and then replaces it with null. Clearing first empties the
        /// instance a view may still be bound to before the property changes. Items2 is emptied but
        /// kept, and subscribers are told through OnBenefitListChange. The global benefit start and
        /// end strings are also reset.
        /// </summary>
        private void CleanupCollection()
        {
            #region Clear lists.
            if (Futurebenefits != null)//[U] clear the observable collections
            {
                Futurebenefits.Clear();
                Futurebenefits = null;
            }
            if (BenefitItems != null && BenefitItems.Items != null)//[U] clear the observable collections
            {
                BenefitItems.Items.Clear();
                BenefitItems = null;
            }
            if (FutureBenefitMonths != null)//[U] clear the observable collections
            {
                FutureBenefitMonths.Clear();
                FutureBenefitMonths = null;
            }
            if (TempMobileBenefit != null)//[U] clear the observable collections
            {
                TempMobileBenefit.Clear();
                TempMobileBenefit = null;
            }
            if (MobileBenefits != null)//[U] clear the observable collections
            {
                MobileBenefits.Clear();
                MobileBenefits = null;
            }
            #endregion Clear Lists

            if (Items2 != null)
            {
                Items2.Items.Clear();
                OnBenefitListChange.Invoke(Items2.Items);
            }
            Config.BaseConfiguration.BenefitStartDate = string.Empty;
            Config.BaseConfiguration.BenefitEndDate = string.Empty;
            #region properties
            CurrentYear = "";
            CurrentMonth = "";
            BenefitsPeriod = "";
            IsLeftArrowVisible = false;
            IsRightArrowVisible = false;
            IsFutureBenefitsAvailable = false;
            #endregion Properties
            // Moving the expiry one day into the past forces the next GetMonthBenefits or
            // refresh() to reload from the server.
            CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Resets the page to the current tab, and clears the lists and labels when the cache has
        /// expired. If isFutureDateSelect is set at that point, it switches to the future tab
        /// instead. Finally it starts the loader for whichever tab is visible, without awaiting it.
        /// With an unexpired cache, the current tab reuses TempMobileBenefit.
        /// </summary>
        public override void refresh()
        {
            // Uses language index 0 rather than LangNum, so FaTitle does not follow the selected
            // language.
            FaTitle = Config.BaseConfiguration.TextBenefits[0];

            base.refresh();
            if (CurrentUserSingleton.Instance.CurrentUser != null)
            {
                Title = Config.BaseConfiguration.TextBenefits[Config.BaseConfiguration.LangNum];
                // These texts are computed from the language arrays and have no setters, so their
                // bindings only update through these explicit notifications.
                OnPropertyChanged("TextUPCScan");
                OnPropertyChanged("TextFutureBenefits");
                OnPropertyChanged("UPCScanButtonWidth");
                OnPropertyChanged("TextCurrentButton");
                OnPropertyChanged("TextFuture");
                OnPropertyChanged("TextFutureButton");

                #region Properties
                CurrentButtonColor = NavigationBarBackground;
                FutureButtonColor = LightButtonBackgroundColor;
                CurrentButtonTextColor = DarkButtonTextColor;
                FutureButtonTextColor = LightButtonTextColor;

                IsFutureBenefitsBusy = false;
                IsFutureBenefitMonthsBusy = false;
                IsCurrentMonthsBusy = false;
                StackLayoutVisibleCurrent = true;
                StackLayoutVisibleFuture = false;
                // A new empty collection replaces Futurebenefits on every refresh, so the Clear
                // below acts on this new instance.
                Futurebenefits = new ObservableCollection<MobileBenefitList>();
                #endregion Properties
                if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                {
                    #region remove collections
                    if (Futurebenefits != null)
                    {
                        Futurebenefits.Clear();
                    }
                    if (BenefitItems != null && BenefitItems.Items != null)
                    {
                        BenefitItems.Items.Clear();
                    }
                    OnPropertyChanged("IsEmpty");

                    IsUPCProcess = false;
                    #endregion remove collections
                    #region properties
                    CurrentMonth = "";
                    CurrentYear = "";
                    IsLeftArrowVisible = false;
                    IsRightArrowVisible = false;
                    BenefitsPeriod = "";
                    IsFutureBenefitsAvailable = false;
                    #endregion Properties
                    #region set defaults
                    if (FutureBenefitMonths != null)
                    {
                        FutureBenefitMonths.Clear();
                    }
                    // Runs when a future month was chosen and the cache had expired. The future
                    // tab is restored with month labels taken from selectedCurrentBenefitDate, and
                    // isSetCurrentBenefitDate is set so that a specific month counts as chosen.
                    if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect == true)
                    {
                        CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;

                        CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                        StackLayoutVisibleCurrent = false;
                        StackLayoutVisibleFuture = true;
                        FutureButtonColor = NavigationBarBackground;
                        CurrentButtonColor = LightButtonBackgroundColor;
                        FutureButtonTextColor = DarkButtonTextColor;
                        CurrentButtonTextColor = LightButtonTextColor;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    }
                    #endregion set defaults
                }
                // Both checks run, but the two flags are always opposites at this point, so
                // exactly one loader starts per refresh.
                if (StackLayoutVisibleCurrent)
                {
                    GetMonthBenefits().GetAwaiter();
                }
                if (StackLayoutVisibleFuture)
                {
                    GetBenefitMonthsFuture().GetAwaiter();
                }
            }
        }

        /// <summary>
        /// Loads benefits for the current tab. With an expired cache it asks the server, using
        /// CURRENTMONTHBENEFITS when no month is set or MYBENEFITSBYMONTH for CurrentBenefitsDate
        /// otherwise. It stores the result in TempMobileBenefit and pushes the expiry
        /// BenefitRefreshMinutes ahead; with an unexpired cache it reuses TempMobileBenefit. The
        /// list is then turned into BenefitItems groups and Items2, and the period text and the
        /// global start and end values are set. Null and empty results show the default message
        /// instead.
        /// </summary>
        public override async Task GetMonthBenefits()
        {
            MobileBenefit[] response = null;
            List<MobileBenefit> responseList = null;
            if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)//[U] Clearing and storing the new list
            {
                // IsNotEmpty stays false for an empty list and is set back to true once a
                // non-empty or null result is handled below.
                IsNotEmpty = false;

                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    IMessages TempMessageManager = DependencyService.Get<IMessages>();
                    TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
                }

                ShowDefaultMessage = false;
                response = null;
                if (CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate == false)
                {
                    // Each request is bracketed by its own busy flag, which also drives IsBusy and
                    // NotIsBusy.
                    IsCurrentMonthsBusy = true;
                    FutureDate2 = string.Empty;
                    FutureDate1 = string.Empty;
                    response = (MobileBenefit[])await ProcessWebServiceRequest(WebServiceRequestType.CURRENTMONTHBENEFITS);
                    IsCurrentMonthsBusy = false;
                }
                else
                {
                    IsFutureBenefitsBusy = true;
                    response = (MobileBenefit[])await ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);
                    IsFutureBenefitsBusy = false;
                }

                // A null response leaves responseList null, which the branch below treats as no
                // data, and TempMobileBenefit is then set to null as well.
                if (response != null)
                {
                    responseList = response.OfType<MobileBenefit>().ToList();
                }
                TempMobileBenefit = new List<MobileBenefit>();
                TempMobileBenefit = responseList; //[U] store the result in the temporary holder

                // With BenefitRefreshMinutes of 15, a load at minute 0 makes every call before
                // minute 15 reuse TempMobileBenefit, unless something moves the expiry back.
                CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddMinutes(Config.BaseConfiguration.BenefitRefreshMinutes);
            }
            else
            {
                responseList = TempMobileBenefit; //[U] if time hasnt expired simply return what we currently have
            }
            if (responseList != null)//[U] valid response, lets make sure it IS valid
            {
                // When the current month was requested, the displayed month comes from the first
                // benefit's IssueYear and IssueMonth, taken as the first day of that month;
                // IssueMonth "7" gives day 1 of month 7. If either value is missing, only the
                // user's date is set to now and the labels keep their values. CurrentMonth here
                // uses the culture's full month name from ToString("MMMM"), not the MonthName
                // table.
                if (CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate == false && responseList.Count() > 0)
                {
                    var benefitItem = responseList[0];
                    if (String.IsNullOrEmpty(benefitItem.IssueMonth) || String.IsNullOrEmpty(benefitItem.IssueYear))
                    {
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = DateTime.Now;
                    }
                    else
                    {
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime(Int32.Parse(benefitItem.IssueYear), Int32.Parse(benefitItem.IssueMonth), 1);
                        CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                        CurrentMonth = CurrentBenefitsDate.Value.ToString("MMMM");
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                    }
                }
                // Unifies the benefit sources. The last item whose Source is "E" or "F" wins, and
                // its value is copied to every item. With sources "E", "X", "F", every item
                // becomes "F" and the fallback texts are cleared. With no E or F item, the sources
                // stay as they were and the fallback texts are shown.
                if (responseList.Count != 0)     //[U] actual response
                {
                    string tempsource = "";
                    foreach (MobileBenefit item in responseList)
                    {
                        if (item.Source.Equals("E") || item.Source.Equals("F"))
                        {
                            tempsource = item.Source;
                        }
                    }
                    if (tempsource.Equals("E") || tempsource.Equals("F"))
                    {
                        foreach (MobileBenefit item in responseList)
                        {
                            item.Source = tempsource;
                        }
                        FallbackMessage1 = "";
                        FallbackMessage2 = "";
                    }
                    else
                    {
                        FallbackMessage1 = Config.BaseConfiguration.TextFallbackMessage1[Config.BaseConfiguration.LangNum];
                        FallbackMessage2 = Config.BaseConfiguration.TextFallbackMessage2[Config.BaseConfiguration.LangNum];
                    }
                    // BenefitItems holds only the MobileBenefitGroup entries returned by
                    // BenefitsFactoryManager; OfType drops anything else. Items2 keeps the
                    // ungrouped list.
                    var benelist = BenefitsFactory.BenefitsFactoryManager(responseList.ToArray());
                    var arropoff = benelist.OfType<MobileBenefitGroup>().ToList();         //[U] attempt build the formatted list
                    BenefitItems = new BenefitItemList(arropoff);
                    Items2 = new BenefitINewtemList(responseList);
                    IsNotEmpty = true;
                    var temp = responseList.ElementAt(0);

                    // The period text and the global dates are taken from the first benefit only.
                    BenefitsPeriod = string.Format("{0} - {1}", temp.BenefitStartDate, temp.BenefitEndDate);
                    // Without a start date, the global start is today and the end is one month
                    // later minus one day, so a start on the 10th gives an end on the 9th of the
                    // next month. Both are stored with DateTime.ToString() in the current culture.
                    if (string.IsNullOrEmpty(temp.BenefitStartDate))
                    {
                        DateTime dt = DateTime.Now;
                        Config.BaseConfiguration.BenefitStartDate = DateTime.Today.ToString();
                        Config.BaseConfiguration.BenefitEndDate = dt.AddMonths(1).AddDays(-1).ToString();
                        Console.WriteLine(string.Format("{0} - {1} ", Config.BaseConfiguration.BenefitStartDate, Config.BaseConfiguration.BenefitEndDate));
                    }
                    else
                    {
                        // With a start date, both the start and end values are split on '/', and
                        // only the second part of each is kept; for a value written month/day/year
                        // that is the day. Both strings therefore need at least one '/'.
                        string startdate = temp.BenefitStartDate?.ToString();
                        string[] arrSplit = startdate.Split('/');
                        string enddate = temp.BenefitEndDate?.ToString();
                        string[] endSplit = enddate.Split('/');
                        Config.BaseConfiguration.BenefitStartDate = arrSplit[1];
                        Config.BaseConfiguration.BenefitEndDate = endSplit[1];

                    }
                    OnBenefitListChange.Invoke(Items2.Items);
                }
                else
                {
                    // An empty list shows the default message and clears CurrentBenefitsDate,
                    // while IsNotEmpty stays false.
                    BenefitsPeriod = "";
                    if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                    {
                        IMessages TempMessageManager = DependencyService.Get<IMessages>();
                        TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
                    }
                    else
                    {
                        TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
                    }
                    ShowDefaultMessage = true;
                    CurrentBenefitsDate = null;
                }
            }
            else
            {
                // A null result shows the same default message, but unlike the empty case it sets
                // IsNotEmpty to true.
                BenefitsPeriod = "";
                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    IMessages TempMessageManager = DependencyService.Get<IMessages>();
                    TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
                }
                ShowDefaultMessage = true;
                CurrentBenefitsDate = null;
                IsNotEmpty = true;
            }
        }

        /// <summary>
        /// Wraps Device.BeginInvokeOnMainThread in a Task. The notification and OnListChanged run
        /// on the UI thread, and the returned task completes when they finish or faults with the
        /// exception they threw. A caller can therefore await UI-thread work that has no result.
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync()
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    OnPropertyChanged("MobileBenefits"); IsNotEmpty = true;
                    OnListChanged.Invoke(MobileBenefits);//[U] update the listview base on the data in MobileBenefits property
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Builds the request parameters for a request type. It returns null when there is no
        /// current user, and an empty payload for types not listed. MYBENEFITSBYMONTH sends the
        /// token, the month and year of CurrentBenefitsDate, EffDateCode and the language code, so
        /// CurrentBenefitsDate must hold a value for that type. MYBENEFITSMONTHS sends only the
        /// token. CURRENTMONTHBENEFITS sends the token, EffDateCode and the language code.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams payLoad = new RequestParams();

            if (CurrentUserSingleton.Instance.CurrentUser == null)
            {
                return null;
            }

            if (requestType == WebServiceRequestType.MYBENEFITSBYMONTH)
            {
                payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                payLoad.Add("IssueMonth", string.Format("{00}", CurrentBenefitsDate.Value.Month));
                payLoad.Add("IssueYear", string.Format("{0}", CurrentBenefitsDate.Value.Year));
                payLoad.Add("EffDateCode", Config.BaseConfiguration.EffDateCode);
                payLoad.Add("Language", Config.BaseConfiguration.LangCodeList[Config.BaseConfiguration.LangNum]);
                Console.WriteLine("by month");
            }
            else if (requestType == WebServiceRequestType.MYBENEFITSMONTHS)
            {
                payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                Console.WriteLine("In months");
            }
            else if (requestType == WebServiceRequestType.CURRENTMONTHBENEFITS)
            {
                payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                payLoad.Add("EffDateCode", Config.BaseConfiguration.EffDateCode);
                payLoad.Add("Language", Config.BaseConfiguration.LangCodeList[Config.BaseConfiguration.LangNum]);
                Console.WriteLine("In Current month");
            }
            return payLoad;
        }

        /// <summary>
        /// Fetches the months that have benefits into FutureBenefitMonths, in ascending date order.
        /// FutureDate1 gets the formatted text of the first month as returned, and
        /// IsFutureBenefitsAvailable reports whether any month came back. Because the method is
        /// async void, callers cannot await it.
        /// </summary>
        public override async void GetBenefitMonths()
        {
            IsFutureBenefitMonthsBusy = true;
            FutureDate2 = string.Empty;
            FutureDate1 = string.Empty;
            MobileBenefitList[] response = (MobileBenefitList[])await ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSMONTHS);
            IsFutureBenefitMonthsBusy = false;
            FutureBenefitMonths = new List<DateTime>();
            if (response != null)
            {
                // Projects each returned entry to its FutureDate and orders by the date part. A
                // null response keeps the empty list assigned above.
                FutureBenefitMonths = response.Select(t => t.FutureDate).OrderBy(x => x.Date).ToList();

                if (FutureBenefitMonths.Count > 0)
                {
                    FutureDate1 = response[0].FutureDateFormatted;
                    IsFutureBenefitsAvailable = true;
                }
                else
                {
                    IsFutureBenefitsAvailable = false;
                }
                FutureBenefitMonths.Sort();
            }
            else
            {
                IsFutureBenefitsAvailable = false;
            }
        }
        /// <summary>
        /// Loads the future tab. It clears the current lists, requests MYBENEFITSMONTHS, sorts the
        /// months by FutureDate and formats each month's period. It then fills the two date labels,
        /// styles each entry, publishes the list and starts GetFutureData for the selected month.
        /// With no months, it empties Items2 and shows the default message.
        /// </summary>
        public async Task GetBenefitMonthsFuture()
        {
            #region Clear Things
            if (Futurebenefits != null)
            {
                Futurebenefits.Clear();
            }
            if (BenefitItems != null && BenefitItems.Items != null)
            {
                BenefitItems.Items.Clear();
            }
            Futurebenefits = new ObservableCollection<MobileBenefitList>();
            #endregion Clear Things
            IsFutureBenefitMonthsBusy = true;
            FutureDate1 = string.Empty;
            FutureDate2 = string.Empty;
            var responsedet = await ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSMONTHS);
            var response = (MobileBenefitList[])responsedet;
            // An empty array is handled like null and takes the else branch, so the
            // Futurebenefits[0] accesses below only run when there is at least one entry.
            if (response != null && response.Length > 0)
            {
                FutureBenefitMonths = new List<DateTime>();
                response = response.OrderBy(x => x.FutureDate).ToArray();
                // Only the first entry is checked. If it has both dates, every entry is formatted
                // from its own dates. Otherwise every entry gets its own MYBENEFITSBYMONTH
                // request, made one after another.
                if (!string.IsNullOrEmpty(response.ElementAtOrDefault(0).BenefitStartDate) && !string.IsNullOrEmpty(response.ElementAtOrDefault(0).BenefitEndDate))
                {
                    foreach (MobileBenefitList add in response)
                    {
                        // Dates are parsed with Convert.ToDateTime in the current culture and
                        // written as MM/dd/yy, giving text in the form "MM/dd/yy - MM/dd/yy".
                        string starDate = (Convert.ToDateTime(add.BenefitStartDate)).ToString("MM/dd/yy");
                        string endDate = (Convert.ToDateTime(add.BenefitEndDate)).ToString("MM/dd/yy");
                        add.FutureDateFormatted = string.Format("{0} - {1}", starDate, endDate);
                    }
                }
                else
                {
                    foreach (MobileBenefitList item in response)
                    {
                        // CurrentBenefitsDate is set before each request because the
                        // MYBENEFITSBYMONTH payload takes its month and year from it. After the
                        // loop it holds the last month, and the selection code below overwrites
                        // it. When a request returns null, the entry's dates stay as they were.
                        CurrentBenefitsDate = item.FutureDate;
                        var beneMonthDetail = await ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);
                        var response1 = (MobileBenefit[])beneMonthDetail;
                        if (response1 != null)
                        {
                            item.BenefitStartDate = response1.ElementAtOrDefault(0)?.BenefitStartDate;
                            item.BenefitEndDate = response1.ElementAtOrDefault(0)?.BenefitEndDate;
                        }
                        // Convert.ToDateTime returns DateTime.MinValue for a null string, so a
                        // month that still has no dates is formatted from that minimum value.
                        string starDate = (Convert.ToDateTime(item.BenefitStartDate)).ToString("MM/dd/yy");
                        string endDate = (Convert.ToDateTime(item.BenefitEndDate)).ToString("MM/dd/yy");
                        item.FutureDateFormatted = string.Format("{0} - {1}", starDate, endDate);
                    }
                }
               
                if (Device.RuntimePlatform == "iOS")
                {
                    AppointmentFontSize = (int)FontSizeLarge;
                }
                if (Device.RuntimePlatform == "Android")
                {
                    AppointmentFontSize = (int)FontSizeMedium;
                }
                // Fills the two date labels from the first two entries in date order, and stores
                // the first month's number as text in CurrentfutureDate for GetFutureData to
                // compare with IssueMonth. Each entry also gets the unselected frame colours and a
                // platform-specific border width: 1 on iOS and 2 on Android.
                foreach (var item2 in response)
                {
                    if (string.IsNullOrEmpty(FutureDate1))
                    {
                        FutureDate1 = item2.FutureDateFormatted;
                        CurrentfutureDate = item2.FutureDate.Month.ToString();
                    }
                    else if (string.IsNullOrEmpty(FutureDate2))
                    {
                        FutureDate2 = item2.FutureDateFormatted;
                    }
                    if (Device.RuntimePlatform == "iOS")
                    {
                        item2.BorderWidthBene = 1;
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        item2.BorderWidthBene = 2;
                    }
                    item2.BackgroundColorFrame = LightBorderColor;
                    item2.BorderColorFrame = PlaceholderTextColor;
                    item2.GridBackground = GradientColorTop;
                  
                    if (Device.RuntimePlatform == "iOS")
                    {
                        item2.AppointmentFontSize = (int)FontSizeSmall1R;
                    }
                    if (Device.RuntimePlatform == "Android")
                    {
                        item2.AppointmentFontSize = (int)FontSizeSmall1R;
                    }
                }
                // The sorted entries are published both as Futurebenefits and as the global
                // BenefitsMonthsList, and Futurebenefits is ordered by FutureDate once more.
                var tempArray = new List<MobileBenefitList>();
                var tempFutureBenefitMonthsList = response.Select(t =>t);
                tempArray = tempFutureBenefitMonthsList.ToList();
                Futurebenefits = new ObservableCollection<MobileBenefitList>(tempArray);
                Config.BaseConfiguration.BenefitsMonthsList = tempArray;
                Futurebenefits = new ObservableCollection<MobileBenefitList>(Futurebenefits.OrderBy(i => i.FutureDate));


                // A month chosen before navigation is restored: index 0 when the first label was
                // active or only one month exists, and index 1 otherwise. Without a pending
                // choice, the first month is selected. The chosen entry is highlighted, its month
                // becomes CurrentBenefitsDate, and GetFutureData starts without being awaited;
                // GetFutureData sets IsFutureBenefitsBusy back to false when its request returns.
                if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect == true)
                {
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    if (FutureDate1Active == true || Futurebenefits.Count < 2)
                    {
                        Futurebenefits[0].BackgroundColorFrame = NavigationBarTextColor;
                        Futurebenefits[0].BorderColorFrame = NavigationBarBackground;

                        CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                        CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        GetFutureData().GetAwaiter();
                        FutureDate1Active = true;
                        IsFutureBenefitsBusy = true;
                        IsFutureBenefitMonthsBusy = false;
                    }
                    else
                    {
                        Futurebenefits[1].BackgroundColorFrame = NavigationBarTextColor;
                        Futurebenefits[1].BorderColorFrame = NavigationBarBackground;

                        CurrentBenefitsDate = Futurebenefits[1].FutureDate;
                        CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        GetFutureData().GetAwaiter();
                        FutureDate1Active = false;
                        IsFutureBenefitsBusy = true;
                        IsFutureBenefitMonthsBusy = false;
                    }
                }
                else
                {
                    Futurebenefits[0].BackgroundColorFrame = NavigationBarTextColor;
                    Futurebenefits[0].BorderColorFrame = NavigationBarBackground;

                    CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                    CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                    CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    GetFutureData().GetAwaiter();
                    FutureDate1Active = true;
                    IsFutureBenefitsBusy = true;
                    IsFutureBenefitMonthsBusy = false;
                }
            }
            else
            {
                // With no months, Items2 is emptied and announced and the default message is
                // shown. IsFutureBenefitsAvailable is not changed here.
                if (Items2 != null)
                {
                    Items2.Items.Clear();
                    OnBenefitListChange.Invoke(Items2.Items);
                }
                ShowDefaultMessage = true;
                IsFutureBenefitMonthsBusy = false;
            }
        }


        /// <summary>
        /// Loads the benefits for CurrentBenefitsDate into the future tab. Listeners are first
        /// given the emptied Items2, or null when there is none, so the old month disappears while
        /// the request runs. A non-empty result replaces TempMobileBenefit, BenefitItems, Items2
        /// and the period text and is announced. An empty or null result leaves the lists cleared.
        /// </summary>
        public async Task GetFutureData()
        {
            List<MobileBenefit> responseList = null;
            MobileBenefit[] response = null;
            if (Items2 != null)
            {
                if (Items2.Items != null)
                {
                    if (Items2.Items.Count > 0)
                    {
                        Items2.Items.Clear();
                    }
                    OnBenefitListChange.Invoke(Items2.Items);
                }
                else
                {
                    OnBenefitListChange.Invoke(null);
                }
            }
            else
            {
                OnBenefitListChange.Invoke(null);
            }
            IsFutureBenefitsBusy = true;

            response = (MobileBenefit[])await ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);

            List<MobileBenefit> nextBene = new List<MobileBenefit>();
            if (response != null)
            {
                responseList = response.OfType<MobileBenefit>().ToList();
                Futurebenefits2 = responseList;
                // TempMobileBenefit is replaced so that BenefitCellAction indexes refer to this
                // month's list.
                TempMobileBenefit = new List<MobileBenefit>();
                TempMobileBenefit = responseList; //[U] store the result in the temporary holder
            }

            if (responseList != null)
            {
                foreach (var item in responseList)
                {
                    nextBene.Add(item);
                }
            }

            if (nextBene.Count != 0)     //[U] actual response
            {
                var benelist = BenefitsFactory.BenefitsFactoryManager(nextBene.ToArray());
                // The first benefit's IssueMonth is compared as a string with the month number
                // saved from the first future entry; equal means the first label is active. For
                // month 3 the saved text is "3", so an IssueMonth of "3" matches and any other
                // text does not.
                if (string.Equals(CurrentfutureDate, nextBene[0].IssueMonth))
                {
                    FutureDate1Active = true;
                }
                else
                {
                    FutureDate1Active = false;
                }
                var arropoff = benelist.OfType<MobileBenefitGroup>().ToList();         //[U] attempt build the formatted list
                BenefitItems = new BenefitItemList(arropoff);
                Items2 = new BenefitINewtemList(responseList);
                OnBenefitListChange.Invoke(Items2.Items);
                IsNotEmpty = true;
                var temp = nextBene.ElementAt(0);
                BenefitsPeriod = string.Format("{0} - {1}", temp.BenefitStartDate, temp.BenefitEndDate);
            }
            IsFutureBenefitsBusy = false;
        }

        /// <summary>
        /// Opens the benefit detail page and leaves this page blank behind it: the lists and period
        /// are cleared, and the arrows and both tab layouts are hidden. The selected month is
        /// stored on the user. isFutureDateSelect copies isSetCurrentBenefitDate so that a later
        /// refresh knows whether a specific month was being viewed.
        /// </summary>
        private async void ShowAPLBrand()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextBenefits[0], "ShowAPLBrand");
            WCCPush(NavigationType.MYBENEFITDETAILNAVIGATION);

            if (BenefitItems != null && BenefitItems.Items != null)
            {
                BenefitItems.Items.Clear();
            }

            BenefitsPeriod = "";

            if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
            {
                IMessages TempMessageManager = DependencyService.Get<IMessages>();
                TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
            }
            else
            {
                TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
            }

            ShowDefaultMessage = false;
            IsRightArrowVisible = false;
            IsLeftArrowVisible = false;
            StackLayoutVisibleFuture = false;
            StackLayoutVisibleCurrent = false;
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
            CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate;
            OnPropertyChanged("IsEmpty");
        }

        /// <summary>
        /// Bound through LessonSelectedWithParameterCommand. It stores the tapped benefit and its
        /// month before ShowAPLBrand opens the detail page.
        /// </summary>
        public void OnLessonSelected(MobileBenefit lessionModel)
        {
            CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = lessionModel;
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
            ShowAPLBrand();
        }

        /// <summary>
        /// On Android, when the system reports that a rationale should be shown, an alert points
        /// the user to the phone settings and the flow stops. Otherwise permission is requested,
        /// and a refusal stops the flow without a message. Other platforms skip these checks. The
        /// handler is attached before ObtainCameraSettings, so it is in place even if the event is
        /// raised during that call.
        /// </summary>
        private async void CameraPermission()
        {
            if (Device.RuntimePlatform == "Android")
            {
                var check = DependencyService.Get<IAppHelper>();
                if (check.ShouldShowRequestPermission(PermissionType.CAMERA))
                {
                    string messagetext = Config.BaseConfiguration.TextgotophonesettingsandenableCamerapermissiontoallowscanning[Config.BaseConfiguration.LangNum] + ".";
                    await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextPlease[Config.BaseConfiguration.LangNum] + " " + messagetext, Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                    return;
                }
                bool getAccess = await check.CheckPermission(PermissionType.CAMERA);
                if (!getAccess)
                {
                    return;
                }
            }
            myDevice = DependencyService.Get<IDeviceCamera>();
            if (myDevice != null)
            {
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
        }

        /// <summary>
        /// Detaches itself first, so the handler runs once per subscription and repeated taps do
        /// not leave extra handlers attached. With a camera, it clears the page, records MYBENEFITS
        /// as the menu to return to, and navigates through WCCPush or the root page depending on
        /// EnableCustomBenefitUPCScanNavigation. Without a camera, it shows an alert.
        /// </summary>
        private void CameraSettings(object sender, IDeviceCameraEventArgs e)
        {
            myDevice.cameraSettingsObtained -= CameraSettings;
            if (e.isCameraAvailable)
            {
                if (BenefitItems != null && BenefitItems.Items != null)
                {
                    BenefitItems.Items.Clear();
                }
                BenefitsPeriod = "";

                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    IMessages TempMessageManager = DependencyService.Get<IMessages>();
                    TextNobenefitsareavailable = TempMessageManager.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = Config.BaseConfiguration.TextNobenefitsareavailable[Config.BaseConfiguration.LangNum];
                }

                ShowDefaultMessage = false;
                IsRightArrowVisible = false;
                IsLeftArrowVisible = false;
                CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.MYBENEFITS;
                // A new IConfiguration is resolved here into a local variable that shadows the
                // config field.
                IConfiguration config = DependencyService.Get<IConfiguration>();
                if (config.EnableCustomBenefitUPCScanNavigation)
                {
                    WCCPush(NavigationType.UPCSCANNAVIGATION);
                }
                else
                {
                    _iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPCCamera);
                }
            }
            else
            {
                _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextDeviceNotSupportedForCamera[Config.BaseConfiguration.LangNum] + ".", Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
            }
        }

        /// <summary>
        /// Only records an analytics event; it performs no navigation.
        /// </summary>
        private void OnNavigateToFutureBenefitMonths()
        {
            _iAnalyticsReport.LogMethodEvent(Config.BaseConfiguration.TextBenefits[0], "OnNavigateToFutureBenefitMonths");
        }

        /// <summary>
        /// Pushes MYBENEFITSMONTHSNAVIGATION through WCCPush each time the command runs.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    WCCPush(NavigationType.MYBENEFITSMONTHSNAVIGATION);
                });
            }
        }

        public ICommand ItemSelectedCommand
        {
            get
            {
                return new Command(() =>
                {
                });
            }
        }
        /// <summary>
        /// Future months behind the two date labels. Each entry carries the frame colours and
        /// formatted period set in GetBenefitMonthsFuture.
        /// </summary>
        private ObservableCollection<MobileBenefitList> _futurebenefits;
        public ObservableCollection<MobileBenefitList> Futurebenefits
        {
            get { return _futurebenefits; }
            set
            {
                _futurebenefits = value;
                OnPropertyChanged("Futurebenefits");
            }
        }
        /// <summary>
        /// Copy of the last non-null GetFutureData result; nothing else in this class reads it.
        /// </summary>
        private List<MobileBenefit> _futurebenefits2;
        public List<MobileBenefit> Futurebenefits2
        {
            get { return _futurebenefits2; }
            set
            {
                _futurebenefits2 = value;
                OnPropertyChanged("Futurebenefits2");
            }
        }
        /// <summary>
        /// Grouped benefits that BeginInvokeOnMainThreadAsync passes to OnListChanged. The setter
        /// also raises IsEmpty.
        /// </summary>
        private ObservableCollection<MobileBenefitGroup> _benefits;
        public ObservableCollection<MobileBenefitGroup> MobileBenefits
        {
            get { return _benefits; }
            set
            {
                _benefits = value;
                OnPropertyChanged("MobileBenefits");
                OnPropertyChanged("IsEmpty");
            }
        }

        private string _cellSelected;

        /// <summary>
        /// Only stores the value and writes it to debug output when it changes; it raises no change
        /// notification.
        /// </summary>
        public string CellSelected
        {
            get { return _cellSelected; }
            set
            {
                if (_cellSelected != value)
                {
                    _cellSelected = value; Debug.WriteLine($"Cell selected {value}");
                }
            }
        }

        /// <summary>
        /// True when there are no groups. The BenefitItems setter does not raise it; it is raised
        /// by the MobileBenefits setter and explicitly after some clears.
        /// </summary>
        public bool IsEmpty
        {
            get { return BenefitItems == null || BenefitItems.Items.Count == 0; }
        }

        /// <summary>
        /// The month whose benefits are shown or requested. AppendPayLoad reads it for
        /// MYBENEFITSBYMONTH, and it is set to null when a current-tab load finds nothing.
        /// </summary>
        private DateTime? _currentBenefitsDate;
        public DateTime? CurrentBenefitsDate
        {
            get { return _currentBenefitsDate; }
            set
            {
                _currentBenefitsDate = value;
                OnPropertyChanged("CurrentBenefitsDate");
            }
        }

        /// <summary>
        /// The last loaded list. It serves both as the cache GetMonthBenefits returns while
        /// NextRetrieveDateTime is in the future and as the index source for BenefitCellAction.
        /// </summary>
        private List<MobileBenefit> _tempMobileBenefit;
        public List<MobileBenefit> TempMobileBenefit
        {
            get { return _tempMobileBenefit; }
            set
            {
                _tempMobileBenefit = value;
                OnPropertyChanged("TempMobileBenefit");
            }
        }

        /// <summary>
        /// Months returned by GetBenefitMonths, sorted ascending; other methods only clear it or
        /// replace it with null or a new empty list.
        /// </summary>
        private List<DateTime> _futureBenefitMonths;
        public List<DateTime> FutureBenefitMonths
        {
            get { return _futureBenefitMonths; }
            set
            {
                _futureBenefitMonths = value;
                OnPropertyChanged("FutureBenefitMonths");
            }
        }

        public string CurrentMonth
        {
            get { return _currentMonth; }
            set
            {
                _currentMonth = value;
                OnPropertyChanged("CurrentMonth");
            }
        }

        public string CurrentYear
        {
            get { return _currentYear; }
            set
            {
                _currentYear = value;
                OnPropertyChanged("CurrentYear");
            }
        }

        private bool _isLeftArrowVisible;
        public bool IsLeftArrowVisible
        {
            get { return _isLeftArrowVisible; }
            set
            {
                _isLeftArrowVisible = value;
                OnPropertyChanged("IsLeftArrowVisible");
            }
        }

        private bool _isRightArrowVisible;
        public bool IsRightArrowVisible
        {
            get { return _isRightArrowVisible; }
            set
            {
                _isRightArrowVisible = value;
                OnPropertyChanged("IsRightArrowVisible");
            }
        }

        private bool _isFutureBenefitsAvailable;
        public bool IsFutureBenefitsAvailable
        {
            get { return _isFutureBenefitsAvailable; }
            set
            {
                _isFutureBenefitsAvailable = value;
                OnPropertyChanged("IsFutureBenefitsAvailable");
            }
        }

        private bool _isNotEmpty;
        public bool IsNotEmpty
        {
            get { return _isNotEmpty; }
            set
            {
                _isNotEmpty = value;
                OnPropertyChanged("IsNotEmpty");
            }
        }

        private bool _isScanMode;
        public bool IsScanMode
        {
            get { return _isScanMode; }
            set
            {
                _isScanMode = value;
                OnPropertyChanged("IsScanMode");
            }
        }
        /// <summary>
        /// True after a load finds no benefits. It is set to false at the start of GetMonthBenefits
        /// and by the tab-switch, detail and camera paths.
        /// </summary>
        private bool _showDefaultMessage;
        public bool ShowDefaultMessage
        {

            get
            {
                return _showDefaultMessage;
            }
            set
            {
                _showDefaultMessage = value;
                OnPropertyChanged("ShowDefaultMessage");
            }
        }

        private bool _isUPCProcess;
        public bool IsUPCProcess
        {
            get { return _isUPCProcess; }
            set
            {
                _isUPCProcess = value;
                OnPropertyChanged("IsUPCProcess");
            }
        }

        /// <summary>
        /// Grouped benefits for the list view. Many paths clear its Items in place rather than
        /// replacing it, so a bound view sees the emptied collection.
        /// </summary>
        private BenefitItemList _benefitItems;
        public BenefitItemList BenefitItems
        {
            get { return _benefitItems; }
            set
            {
                _benefitItems = value;
                OnPropertyChanged("BenefitItems");
            }
        }

        /// <summary>
        /// Which tab's layout is visible. The two flags are set as opposites except in
        /// ShowAPLBrand, which hides both, and refresh() uses them to choose the loader.
        /// </summary>
        private bool _stackLayoutVisibleCurrent;
        public bool StackLayoutVisibleCurrent
        {
            get { return _stackLayoutVisibleCurrent; }
            set
            {
                _stackLayoutVisibleCurrent = value;
                OnPropertyChanged("StackLayoutVisibleCurrent");
            }
        }
        private bool _stackLayoutVisibleFuture;
        public bool StackLayoutVisibleFuture
        {
            get { return _stackLayoutVisibleFuture; }
            set
            {
                _stackLayoutVisibleFuture = value;
                OnPropertyChanged("StackLayoutVisibleFuture");
            }
        }

        /// <summary>
        /// Each of the three busy setters also raises IsBusy and NotIsBusy, since those are
        /// computed from all three flags. With only IsCurrentMonthsBusy true, IsBusy is true and
        /// NotIsBusy is false.
        /// </summary>
        private bool _isFutureBenefitsBusy;
        public bool IsFutureBenefitsBusy
        {
            get { return _isFutureBenefitsBusy; }
            set
            {
                _isFutureBenefitsBusy = value;
                OnPropertyChanged("IsFutureBenefitsBusy");
                OnPropertyChanged("IsBusy");
                OnPropertyChanged("NotIsBusy");
            }
        }

        private bool _isCurrentMonthsBusy;
        public bool IsCurrentMonthsBusy
        {
            get { return _isCurrentMonthsBusy; }
            set
            {
                _isCurrentMonthsBusy = value;
                OnPropertyChanged("IsCurrentMonthsBusy");
                OnPropertyChanged("IsBusy");
                OnPropertyChanged("NotIsBusy");
            }
        }

        private bool _isFutureBenefitMonthsBusy;
        public bool IsFutureBenefitMonthsBusy
        {
            get { return _isFutureBenefitMonthsBusy; }
            set
            {
                _isFutureBenefitMonthsBusy = value;
                OnPropertyChanged("IsFutureBenefitMonthsBusy");
                OnPropertyChanged("IsBusy");
                OnPropertyChanged("NotIsBusy");
            }
        }

        /// <summary>
        /// The exact negation of IsBusy unless a subclass overrides it.
        /// </summary>
        public virtual bool NotIsBusy
        {
            get
            {
                if (IsFutureBenefitsBusy == false && IsFutureBenefitMonthsBusy == false && IsCurrentMonthsBusy == false)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsBusy
        {
            get
            {
                if (IsFutureBenefitsBusy == true || IsFutureBenefitMonthsBusy == true || IsCurrentMonthsBusy == true)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each date label's visibility follows whether its text is non-empty; the FutureDate1 and
        /// FutureDate2 setters raise these properties.
        /// </summary>
        public bool IsFutureDate1
        {
            get
            {

                if (string.IsNullOrEmpty(FutureDate1))
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsFutureDate2
        {
            get
            {

                if (string.IsNullOrEmpty(FutureDate2))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Month number of the first future entry as text. GetBenefitMonthsFuture sets it, and
        /// GetFutureData compares it with IssueMonth.
        /// </summary>
        private string _currentfutureDate;
        public string CurrentfutureDate
        {
            get { return _currentfutureDate; }
            set
            {
                _currentfutureDate = value;
                OnPropertyChanged("CurrentfutureDate");
            }
        }

        private string _futureDate1;
        public string FutureDate1
        {
            get { return _futureDate1; }
            set
            {
                _futureDate1 = value;
                OnPropertyChanged("FutureDate1");
                OnPropertyChanged("IsFutureDate1");
            }
        }

        private string _futureDate2;
        public string FutureDate2
        {
            get { return _futureDate2; }
            set
            {
                _futureDate2 = value;
                OnPropertyChanged("FutureDate2");
                OnPropertyChanged("IsFutureDate2");
            }
        }

        /// <summary>
        /// Which future-date label is selected: true for the first, false for the second. The
        /// setter raises every colour property computed from it, so both labels restyle together.
        /// </summary>
        private bool _futureDate1Active = false;
        public bool FutureDate1Active
        {
            get { return _futureDate1Active; }
            set
            {
                _futureDate1Active = value;
                OnPropertyChanged("FutureDate1Active");
                OnPropertyChanged("BorderColorDate2");
                OnPropertyChanged("BorderColorDate1");
                OnPropertyChanged("BackgroundColorDate1");
                OnPropertyChanged("BackgroundColorDate2");
                OnPropertyChanged("TextColorDate1");
                OnPropertyChanged("TextColorDate2");
            }
        }

        private bool _isEnableZeroRemainingBenefitBalance;
        public bool IsEnableZeroRemainingBenefitBalance
        {
            get { return _isEnableZeroRemainingBenefitBalance; }
            set
            {
                _isEnableZeroRemainingBenefitBalance = value;
                OnPropertyChanged("IsEnableZeroRemainingBenefitBalance");
            }
        }

        private bool _isEnableSortZeroBenefitBalance;
        public bool IsEnableSortZeroBenefitBalance
        {
            get { return _isEnableSortZeroBenefitBalance; }
            set
            {
                _isEnableSortZeroBenefitBalance = value;
                OnPropertyChanged("IsEnableSortZeroBenefitBalance");
            }
        }

        private bool _isEnableBenefitsSplitScreen;
        public bool IsEnableBenefitsSplitScreen
        {
            get { return _isEnableBenefitsSplitScreen; }
            set
            {
                _isEnableBenefitsSplitScreen = value;
                OnPropertyChanged("IsEnableBenefitsSplitScreen");
            }
        }

        private bool _isEnableGreyedOutBenefitTiles;
        public bool IsEnableGreyedOutBenefitTiles
        {
            get { return _isEnableGreyedOutBenefitTiles; }
            set
            {
                _isEnableGreyedOutBenefitTiles = value;
                OnPropertyChanged("IsEnableGreyedOutBenefitTiles");
            }
        }

        /// <summary>
        /// Selects the first future month only while the second is active; a tap on the label that
        /// is already active does nothing. Futurebenefits must have at least one entry.
        /// </summary>
        public ICommand FutureDate1Command
        {
            get
            {
                return new Command(() =>
                {
                    if (FutureDate1Active == false)
                    {
                        CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                        CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        FutureDate1Active = true;
                        IsFutureBenefitsBusy = true;
                        StackLayoutVisibleCurrent = false;
                        StackLayoutVisibleFuture = true;
                        GetFutureData().GetAwaiter();
                    }
                });
            }
        }

        /// <summary>
        /// Selects the second future month while the first is active. Futurebenefits must then hold
        /// at least two entries.
        /// </summary>
        public ICommand FutureDate2Command
        {
            get
            {
                return new Command(() =>
                {
                    if (FutureDate1Active == true)
                    {
                        CurrentBenefitsDate = Futurebenefits[1].FutureDate;
                        CurrentMonth = Config.BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, Config.BaseConfiguration.LangNum];
                        CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        FutureDate1Active = false;
                        IsFutureBenefitsBusy = true;
                        StackLayoutVisibleCurrent = false;
                        StackLayoutVisibleFuture = true;
                        GetFutureData().GetAwaiter();
                    }
                });
            }
        }

        /// <summary>
        /// The active label gets the theme's dark enabled button colour as its border, and the
        /// inactive one gets the disabled colour. The theme manager is resolved on every get.
        /// </summary>
        public Color BorderColorDate1
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == true)
                {
                    return themeManager.DarkButtonEnabledBackgroundColor;
                }
                else
                {
                    return themeManager.ButtonDisabledBackgroundColor;
                }
            }
        }

        public Color BorderColorDate2
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == false)
                {
                    return themeManager.DarkButtonEnabledBackgroundColor;
                }
                else
                {
                    return themeManager.ButtonDisabledBackgroundColor;
                }
            }
        }

        /// <summary>
        /// A white background and black text mark the active label; light gray and dark gray mark
        /// the inactive one.
        /// </summary>
        public Color BackgroundColorDate1
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == true)
                {
                    return Color.White;
                }
                else
                {
                    return Color.LightGray;
                }
            }
        }


        public Color BackgroundColorDate2
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == false)
                {
                    return Color.White;
                }
                else
                {
                    return Color.LightGray;
                }
            }
        }

        public Color TextColorDate1
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == true)
                {
                    return Color.Black;
                }
                else
                {
                    return Color.DarkGray;
                }
            }
        }

        public Color TextColorDate2
        {
            get
            {
                IThemeManager themeManager = DependencyService.Get<IThemeManager>();
                if (FutureDate1Active == false)
                {
                    return Color.Black;
                }
                else
                {
                    return Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Set once in the full constructor; the parameterless constructor leaves it null.
        /// </summary>
        public ICommand LessonSelectedWithParameterCommand { get; private set; }

        /// <summary>
        /// Bindable wrapper around an ObservableCollection of benefits. The constructor copies
        /// every element of the given list in order, AddItems appends more, and replacing Items
        /// raises PropertyChanged for Items.
        /// </summary>
        public class BenefitINewtemList : INotifyPropertyChanged
        {
            public ObservableCollection<MobileBenefit> _items;

            public ObservableCollection<MobileBenefit> Items
            {
                get { return _items; }
                set
                {
                    _items = value;
                    OnPropertyChanged(nameof(Items));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public BenefitINewtemList(List<MobileBenefit> itemList)
            {
                Items = new ObservableCollection<MobileBenefit>();
                foreach (MobileBenefit x in itemList)
                {
                    Items.Add(x);
                }
            }

            public void AddItems(List<MobileBenefit> itemList)
            {
                foreach (MobileBenefit x in itemList)
                {
                    Items.Add(x);
                }
            }
        }
        /// <summary>
        /// Reads the setting from the config field resolved at construction.
        /// </summary>
        public TextType TextTypeTextOrHtml
        {
            get { return config.TextTypeTextOrHtml; }
        }

        /// <summary>
        /// The same wrapper as BenefitINewtemList, for grouped benefits. BenefitItems holds one,
        /// built from the MobileBenefitGroup entries returned by BenefitsFactoryManager.
        /// </summary>
        public class BenefitItemList : INotifyPropertyChanged
        {
            public ObservableCollection<MobileBenefitGroup> _items;

            public ObservableCollection<MobileBenefitGroup> Items
            {
                get { return _items; }
                set
                {
                    _items = value;
                    OnPropertyChanged(nameof(Items));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public BenefitItemList(List<MobileBenefitGroup> itemList)
            {
                Items = new ObservableCollection<MobileBenefitGroup>();
                foreach (MobileBenefitGroup x in itemList)
                {
                    Items.Add(x);
                }
            }


        }
        #endregion METHODS
    }
}
