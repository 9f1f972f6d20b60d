/*
 * Drives the future-benefits screen. It fetches the list of upcoming benefit months and gives each
 * a date range from its own per-month request. It then makes the earliest month current and loads
 * that month's benefits into grouped items for display. Page events arrive through MessagingCenter
 * subscriptions set up in the injected constructor: refresh, date selection, a cell tap that opens
 * a benefit's detail, and cleanup. State is shared through CurrentUserSingleton's current user,
 * whose NextRetrieveDateTime, isFutureDateSelect and isSetCurrentBenefitDate decide whether
 * refresh resets the screen and which month it restores. The scan command checks camera permission
 * on Android, then waits for a device callback before navigating.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using WCCMobileServiceAgent.Models;
using Constant = Config.BaseConfiguration;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using WCCExtensions.Helper;
using Factories;
using Services;
using Interfaces;
using WCCMobileServiceAgent.Services;


namespace DraviRia.ViewModels
{
    /// <summary>
    /// Bindable state for the future-benefits page plus the handlers that keep it in step with the
    /// shared current user. Most properties raise OnPropertyChanged with their own name on every
    /// set, even when the value is unchanged. ItemSelected and FuturebenefitsSelected are the
    /// exceptions, as noted on them.
    /// </summary>
    public class BaseMyBenefitsFuturePageViewModel : BaseViewModel, IDisposable
    {
        #region Parameters passed to Calling Page
        private string _forgotPasswordButtonTitle;
        public string ForgotPasswordButtonTitle
        {
            set
            {
                _forgotPasswordButtonTitle = value;
                OnPropertyChanged("ForgotPasswordButtonTitle");
            }
            get
            {
                return _forgotPasswordButtonTitle;
            }
        }
        private string _userName;
        public string UserName
        {
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
            get
            {
                return _userName;
            }
        }

        private Core.MobileUser _currentUser;
        public Core.MobileUser CurrentUser
        {
            set
            {
                _currentUser = value;
                OnPropertyChanged("CurrentUser");
            }
            get
            {
                return _currentUser;
            }
        }
        private string _clientName;
        public string ClientName
        {
            set
            {
                _clientName = value;
                OnPropertyChanged("ClientName");
            }
            get
            {
                return _clientName;
            }
        }
        private string _appointmentType;
        public string AppointmentType
        {
            set
            {
                _appointmentType = value;
                OnPropertyChanged("AppointmentType");
            }
            get
            {
                return _appointmentType;
            }
        }
        private string _clinicName;
        public string ClinicName
        {
            set
            {
                _clinicName = value;
                OnPropertyChanged("ClinicName");
            }
            get
            {
                return _clinicName;
            }
        }
        private string _clinicAddress1;
        public string ClinicAddress1
        {
            set
            {
                _clinicAddress1 = value;
                OnPropertyChanged("ClinicAddress1");
            }
            get
            {
                return _clinicAddress1;
            }
        }
        private string _clinicAddress2;
        public string ClinicAddress2
        {
            set
            {
                _clinicAddress2 = value;
                OnPropertyChanged("ClinicAddress2");
            }
            get
            {
                return _clinicAddress2;
            }
        }
        private string _clinicPhoneNumber;
        public string ClinicPhoneNumber
        {
            set
            {
                _clinicPhoneNumber = value;
                OnPropertyChanged("ClinicPhoneNumber");
            }
            get
            {
                return _clinicPhoneNumber;
            }
        }
        private string _appointmentDate;
        public string AppointmentDate
        {
            set
            {
                _appointmentDate = value;
                OnPropertyChanged("AppointmentDate");
            }
            get
            {
                return _appointmentDate;
            }
        }
        private string _appointmentTime;
        public string AppointmentTime
        {
            set
            {
                _appointmentTime = value;
                OnPropertyChanged("AppointmentTime");
            }
            get
            {
                return _appointmentTime;
            }
        }
        private string _callImageURL;
        public string CallImageURL
        {
            set
            {
                _callImageURL = value;
                OnPropertyChanged("CallImageURL");
            }
            get
            {
                return _callImageURL;
            }
        }
        private string _mapImageURL;
        public string MapImageURL
        {
            set
            {
                _mapImageURL = value;
                OnPropertyChanged("MapImageURL");
            }
            get
            {
                return _mapImageURL;
            }
        }
        private string _infoImageURL;
        private string _alertMessage;
        public string AlertMessage
        {
            set
            {
                _alertMessage = value;
                OnPropertyChanged("AlertMessage");
            }
            get
            {
                return _alertMessage;
            }
        }

        /// <summary>
        /// Set only in CameraPermission and kept as a field so CameraSettings can unsubscribe from
        /// the same device object it subscribed to.
        /// </summary>
        public IDeviceCamera myDevice;

        #endregion

        #region Benefits Period
        private string _benefitsPeriod;
        public string BenefitsPeriod
        {
            set
            {
                _benefitsPeriod = value;
                OnPropertyChanged("BenefitsPeriod");
            }
            get
            {
                return _benefitsPeriod;
            }
        }
        #endregion

        #region Property Binding

        private BaseMyBenefitsPageViewModel.BenefitItemList _benefitItems;
        public BaseMyBenefitsPageViewModel.BenefitItemList BenefitItems
        {
            set
            {
                _benefitItems = value;
                OnPropertyChanged("BenefitItems");
            }
            get
            {
                return _benefitItems;
            }
        }
        /// <summary>
        /// The three localized labels are read from the shared Constant tables on each get. Raising
        /// their change notifications in refresh is what makes a language switch show up.
        /// </summary>
        public string TextUPCScan { get { return Constant.TextUPCScan[Constant.LangNum]; } }
        public string TextCurrentButton { get { return Constant.TextCurrent[Constant.LangNum]; } }
        public string TextFutureButton { get { return Constant.TextFuture[Constant.LangNum]; } }


        /// <summary>
        /// Rounds the label length divided by six plus a half, then multiplies by 75. Math.Round
        /// rounds halves to even, which decides the tie cases. A 12-character label gives 2.0 + 0.5
        /// = 2.5, rounding to 2, so 150. A 3-character label gives 1.0, so 75. A 15-character label
        /// gives 3.0, so 225.
        /// </summary>
        public int UPCScanButtonWidth
        {
            get
            {
                return (int)Math.Round((Constant.TextUPCScan[Constant.LangNum].Length / 6d) + 0.5) * 75;
            }
        }

        private Color _currentButtonColor;
        public Color CurrentButtonColor
        {
            set
            {
                _currentButtonColor = value;
                OnPropertyChanged("CurrentButtonColor");
            }
            get
            {
                return _currentButtonColor;
            }
        }
        private Color _futureButtonColor;
        public Color FutureButtonColor
        {
            set
            {
                _futureButtonColor = value;
                OnPropertyChanged("FutureButtonColor");
            }
            get
            {
                return _futureButtonColor;
            }
        }
        private Color _currentButtonTextColor;
        public Color CurrentButtonTextColor
        {
            set
            {
                _currentButtonTextColor = value;
                OnPropertyChanged("CurrentButtonTextColor");
            }
            get
            {
                return _currentButtonTextColor;
            }
        }
        private Color _futureButtonTextColor;
        public Color FutureButtonTextColor
        {
            set
            {
                _futureButtonTextColor = value;
                OnPropertyChanged("FutureButtonTextColor");
            }
            get
            {
                return _futureButtonTextColor;
            }
        }

        /// <summary>
        /// Starts as the text "0" and is cleared to empty on reset. It holds the localized month
        /// name once a month is chosen.
        /// </summary>
        private string _currentMonth = "0";
        public string CurrentMonth
        {
            get
            {
                return _currentMonth;
            }
            set
            {
                _currentMonth = value;
                OnPropertyChanged("CurrentMonth");
            }
        }

        private string _currentYear = "0";
        public string CurrentYear
        {
            get
            {
                return _currentYear;
            }
            set
            {
                _currentYear = value;
                OnPropertyChanged("CurrentYear");
            }
        }

        private ObservableCollection<Core.MobileBenefitList> _futurebenefits;
        public ObservableCollection<Core.MobileBenefitList> Futurebenefits
        {
            set
            {
                _futurebenefits = value;
                OnPropertyChanged("Futurebenefits");
            }
            get
            {
                return _futurebenefits;
            }
        }


        /// <summary>
        /// Holds the last raw response from GetData or GetDataFirst as a list. It is replaced only
        /// when the response is non-null, so an empty fetch leaves the previous list in place.
        /// </summary>
        private List<Core.MobileBenefit> _futurebenefits2;
        public List<Core.MobileBenefit> Futurebenefits2
        {
            set
            {
                _futurebenefits2 = value;
                OnPropertyChanged("Futurebenefits2");
            }
            get
            {
                return _futurebenefits2;
            }
        }

        private Core.MobileAppointment _futurebenefitsselected;
        /// <summary>
        /// Unlike the plain properties above, this setter raises a notification only when the new
        /// value differs from the stored one.
        /// </summary>
        public Core.MobileAppointment FuturebenefitsSelected
        {
            get
            {
                return _futurebenefitsselected;
            }
            set
            {
                if (_futurebenefitsselected != value)
                {
                    _futurebenefitsselected = value;
                    OnPropertyChanged("FuturebenefitsSelected");
                }
            }
        }

        private Core.MobileAppointment _itemSelected;
        /// <summary>
        /// Set by the one-argument constructor. Re-assigning the same appointment raises no
        /// notification.
        /// </summary>
        public Core.MobileAppointment ItemSelected
        {
            get
            {
                return _itemSelected;
            }
            set
            {
                if (_itemSelected != value)
                {
                    _itemSelected = value;
                    OnPropertyChanged("ItemSelected");
                }
            }
        }

        private bool _isNotEmpty = false;
        public bool IsNotEmpty
        {
            get
            {
                return _isNotEmpty;
            }
            set
            {
                _isNotEmpty = value;
                OnPropertyChanged("IsNotEmpty");
            }
        }

        private List<DateTime> _futureBenefitMonths;
        public List<DateTime> FutureBenefitMonths
        {
            set
            {
                _futureBenefitMonths = value;
                OnPropertyChanged("FutureBenefitMonths");
            }
            get
            {
                return _futureBenefitMonths;
            }
        }

        private bool _isFutureBenefitsAvailable = false;
        public bool IsFutureBenefitsAvailable
        {
            get
            {
                return _isFutureBenefitsAvailable;
            }
            set
            {
                _isFutureBenefitsAvailable = value;
                OnPropertyChanged("IsFutureBenefitsAvailable");
            }
        }

        private DateTime? _currentBenefitsDate;
        /// <summary>
        /// Assigning this also runs GetMonthBenefits after the change notification. Every place
        /// that picks a month therefore triggers that call as a side effect: the date-select
        /// handler, refresh and GetBenefitMonths.
        /// </summary>
        public DateTime? CurrentBenefitsDate
        {
            get
            {
                return _currentBenefitsDate;
            }
            set
            {
                _currentBenefitsDate = value;
                OnPropertyChanged("CurrentBenefitsDate");
                GetMonthBenefits();
            }
        }

        private bool _isLeftArrowVisible = false;
        public bool IsLeftArrowVisible
        {
            get
            {
                return _isLeftArrowVisible;
            }
            set
            {
                _isLeftArrowVisible = value;
                OnPropertyChanged("IsLeftArrowVisible");
            }
        }

        private bool _isRightArrowVisible = false;
        public bool IsRightArrowVisible
        {
            get
            {
                return _isRightArrowVisible;
            }
            set
            {
                _isRightArrowVisible = value;
                OnPropertyChanged("IsRightArrowVisible");
            }
        }

        private string _textNobenefitsareavailable;
        public string TextNobenefitsareavailable
        {
            set
            {
                _textNobenefitsareavailable = value;
                OnPropertyChanged("TextNobenefitsareavailable");
            }
            get
            {
                return _textNobenefitsareavailable;
            }
        }

        private bool _showDefaultMessage = false;
        public bool ShowDefaultMessage
        {
            set
            {
                _showDefaultMessage = value;
                OnPropertyChanged("ShowDefaultMessage");
            }
            get
            {
                return _showDefaultMessage;
            }
        }

        private List<Core.MobileBenefit> _tempMobileBenefit;
        /// <summary>
        /// Holds the benefits of the month last loaded, in response order. The BenefitCellAction1
        /// handler indexes into it by position, so a cell index only maps to the right benefit
        /// while this list matches what was displayed.
        /// </summary>
        public List<Core.MobileBenefit> TempMobileBenefit
        {
            set
            {
                _tempMobileBenefit = value;
                OnPropertyChanged("TempMobileBenefit");
            }
            get
            {
                return _tempMobileBenefit;
            }
        }

        #endregion

        #region Frame Background/Border
        /// <summary>
        /// These defaults match the unselected frame colours that GetBenefitMonths gives every
        /// month before highlighting the first one.
        /// </summary>
        private Color _frameBackground = Color.LightGray;
        public Color FrameBackground
        {
            get
            {
                return _frameBackground;
            }
            set
            {
                _frameBackground = value;
                OnPropertyChanged("FrameBackground");
            }
        }
        private Color _frameBorder = Color.Gray;
        public Color FrameBorder
        {
            get
            {
                return _frameBorder;
            }
            set
            {
                _frameBorder = value;
                OnPropertyChanged("FrameBorder");
            }
        }
        #endregion

        #region Constructor 
        /// <summary>
        /// Only this constructor wires up the MessagingCenter handlers. The other two constructors
        /// chain to the base default and subscribe to nothing, so an instance built through them
        /// ignores refresh, cleanup, date and cell messages.
        /// </summary>
        public BaseMyBenefitsFuturePageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, Interfaces.IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;
            Title = Constant.TextFutureBenefits[Constant.LangNum];
            _webservice = service;
            _dialogProvider = dialogProvider;
            // The message argument is the tapped cell's position as text. Int32.Parse throws on
            // anything non-numeric. An index inside TempMobileBenefit stores that benefit on the
            // current user and opens its detail. An index at or past the end pops the modal
            // instead.
            MessagingCenter.Subscribe<string, string>("BenefitCellAction1", "BenefitCellAction1",
                (sender, arg) =>
                {
                    int index = Int32.Parse(arg);
                    if (index < TempMobileBenefit.Count)
                    {
                        Core.MobileBenefit mobilebenefit = TempMobileBenefit.ElementAt(index);
                        CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = mobilebenefit;
                        ShowAPLBrand();
                    }
                    else
                    {
                        _navigation.PopModalAsync();
                    }
                }
);

            // Handles a month picked elsewhere. The argument text is parsed with
            // Convert.ToDateTime, wrapped in a MobileBenefitList carrying its year and month, and
            // stored on the current user with isFutureDateSelect raised.
            MessagingCenter.Subscribe<string, string>("FutureDateSelect", "DateSelected",
                (sender, arg) =>
                {
                    if (_navigation != null)
                    {
                        DateTime selectedDateTime = Convert.ToDateTime(arg);
                        var dlist = new Core.MobileBenefitList
                        {
                            FutureDateFormatted = arg,
                            IssueYear = selectedDateTime.Year.ToString(),
                            IssueMonth = selectedDateTime.Month.ToString()
                        };
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = true;
                        CurrentUserSingleton.Instance.CurrentUser.selectedBenefitDate = dlist;
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = dlist.FutureDate;

                        // The screen is reset only when the user's retrieve time has passed, for
                        // example after cleanup moved it back one day. Otherwise the existing list
                        // stays and only GetData below runs.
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
                            IsBusy = true;
                            FutureBenefitMonths?.Clear();

                            // The flag was raised a few lines above, so this branch always runs
                            // when the reset runs. It makes the picked date current, shows its
                            // month name and year, and swaps isFutureDateSelect for
                            // isSetCurrentBenefitDate.
                            if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                            {
                                CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                                // MonthName is indexed by month number directly, so the table's
                                // first dimension must have a slot for month 12.
                                CurrentMonth = Constant.MonthName[CurrentBenefitsDate.Value.Month, Constant.LangNum];
                                CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                                CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                                CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                            }
                        }
                        // GetData is async void, so IsBusy drops back to false before the fetch
                        // finishes rather than after it.
                        IsBusy = false;
                        GetData();
                    }
                }
);
            MessagingCenter.Subscribe<string, string>("Refresh", "MyBenefitsFuturePage",
             (sender, arg) =>
             {
                 refresh();
             }
             );
            MessagingCenter.Subscribe<string, string>("Cleanup", "MyBenefitsFuturePageCleanup",
             (sender, arg) =>
             {
                 cleanup();
             }
             );
        }

        /// <summary>
        /// Loads the benefits of CurrentBenefitsDate. The request type it passes is
        /// MYBENEFITSBYMONTH, whose parameters AppendPayLoad builds from CurrentBenefitsDate.Value.
        /// The response is copied into a fresh TempMobileBenefit, grouped by BenefitsFactory into
        /// BenefitItems, and the first benefit's start and end dates become BenefitsPeriod. With a
        /// null or empty response, TempMobileBenefit ends up empty while BenefitItems, IsNotEmpty
        /// and BenefitsPeriod keep their earlier values.
        /// </summary>
        public async void GetData()
        {
            List<Core.MobileBenefit> responseList = null;
            Core.MobileBenefit[] response = null;
            response = (Core.MobileBenefit[])await ProcessWebServiceRequest(CurrentBenefitsDate.HasValue ? Enums.WebServiceRequestType.MYBENEFITSBYMONTH : Enums.WebServiceRequestType.MYBENEFITSBYMONTH);
            List<Core.MobileBenefit> tempMobileBenefit = new List<Core.MobileBenefit>();
            // The new list is published before it is filled, so the cell handler sees an empty
            // list while the request is still pending.
            TempMobileBenefit = tempMobileBenefit;
            if (response != null )
            {
                responseList = response.OfType<Core.MobileBenefit>().ToList();
                Futurebenefits2 = responseList;
            }
            if (responseList != null)
            {
                foreach (Core.MobileBenefit mobilebenefit in responseList)
                {
                    tempMobileBenefit.Add(mobilebenefit);
                }
            }

            // Only a non-empty result replaces BenefitItems. Nothing here sets IsNotEmpty back to
            // false.
            if (tempMobileBenefit.Count != 0)
            {
                var t1 = BenefitsFactory.BenefitsFactoryManager(tempMobileBenefit.ToArray());
                List<Core.MobileBenefitGroup> benefitgroup = t1.OfType<Core.MobileBenefitGroup>().ToList();
                BenefitItems = new BaseMyBenefitsPageViewModel.BenefitItemList(benefitgroup);
                IsNotEmpty = true;
                Core.MobileBenefit lmb = tempMobileBenefit.ElementAt(0);
                BenefitsPeriod = string.Format("{0} - {1}", lmb.BenefitStartDate, lmb.BenefitEndDate);
            }
        }

        /// <summary>
        /// Same steps as GetData. GetBenefitMonths calls this one once it has chosen the earliest
        /// month.
        /// </summary>
        public async void GetDataFirst()
        {
            List<Core.MobileBenefit> responseList = null;
            Core.MobileBenefit[] response = null;
            response = (Core.MobileBenefit[])await ProcessWebServiceRequest(CurrentBenefitsDate.HasValue ? Enums.WebServiceRequestType.MYBENEFITSBYMONTH : Enums.WebServiceRequestType.MYBENEFITSBYMONTH);
            List<Core.MobileBenefit> tempMobileBenefit = new List<Core.MobileBenefit>();
            TempMobileBenefit = tempMobileBenefit;
            if (response != null)
            {
                responseList = response.OfType<Core.MobileBenefit>().ToList();
                Futurebenefits2 = responseList;
            }
            if (responseList != null)
            {
                foreach (Core.MobileBenefit mobilebenefit in responseList)
                {
                    tempMobileBenefit.Add(mobilebenefit);
                }
            }

            if (tempMobileBenefit.Count != 0)
            {
                var t1 = BenefitsFactory.BenefitsFactoryManager(tempMobileBenefit.ToArray());
                List<Core.MobileBenefitGroup> benefitgroup = t1.OfType<Core.MobileBenefitGroup>().ToList();
                BenefitItems = new BaseMyBenefitsPageViewModel.BenefitItemList(benefitgroup);
                IsNotEmpty = true;
                Core.MobileBenefit lmb = tempMobileBenefit.ElementAt(0);
                BenefitsPeriod = string.Format("{0} - {1}", lmb.BenefitStartDate, lmb.BenefitEndDate);
            }
        }

        /// <summary>
        /// Runs on the cleanup message. The collection reset happens only when a month list is
        /// loaded, so a second cleanup with nothing loaded does nothing.
        /// </summary>
        void cleanup()
        {
            if (Futurebenefits != null)
            {
                Futurebenefits.Clear();
                Futurebenefits = null;
                CleanupCollection();
            }
        }
        /// <summary>
        /// Empties and drops every collection the page holds and blanks the header fields. It then
        /// moves NextRetrieveDateTime one day into the past, which guarantees the next refresh or
        /// date selection passes its "retrieve time passed" check and fully resets the screen.
        /// </summary>
        private void CleanupCollection()
        {
            if (BenefitItems != null && BenefitItems.Items != null)
            {
                BenefitItems.Items.Clear();
                BenefitItems = null;
            }
            if (FutureBenefitMonths != null)
            {
                FutureBenefitMonths.Clear();
                FutureBenefitMonths = null;
            }
            if (TempMobileBenefit != null)
            {
                TempMobileBenefit.Clear();
                TempMobileBenefit = null;
            }

            CurrentYear = "";
            CurrentMonth = "";
            BenefitsPeriod = "";
            IsLeftArrowVisible = false;
            IsRightArrowVisible = false;
            IsFutureBenefitsAvailable = false;
            CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
        }

        public BaseMyBenefitsFuturePageViewModel()
        {

        }

        public BaseMyBenefitsFuturePageViewModel(Core.MobileAppointment itemSelected)
        {
            ItemSelected = itemSelected;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Re-applies titles, labels and tab colours, then reloads the month list. FaTitle always
        /// uses the first language's text while Title follows the current language. If the
        /// singleton has no current user, it stops after the base refresh and nothing is fetched.
        /// </summary>
        public override void refresh()
        {
            FaTitle = Constant.TextFutureBenefits[0];
            base.refresh();
            if (CurrentUserSingleton.Instance.CurrentUser == null) return;
            Title = Constant.TextFutureBenefits[Constant.LangNum];
            OnPropertyChanged("TextUPCScan");
            OnPropertyChanged("TextCurrentButton");
            OnPropertyChanged("TextFutureButton");
            OnPropertyChanged("UPCScanButtonWidth");
            // Gives the Future tab the navigation bar colour and the Current tab the frame colour,
            // marking Future as the active tab.
            FutureButtonColor = NavigationBarBackground;
            CurrentButtonColor = FrameBackgroundColor;
            FutureButtonTextColor = EntryColorBackground;
            CurrentButtonTextColor = DarkButtonTextColor;

            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            if (Futurebenefits != null)
            {
                Futurebenefits.Clear();
                Futurebenefits = null;
            }

            // Same reset as the date-select handler. Here isFutureDateSelect is whatever
            // ShowAPLBrand or another page left on the user. When it is raised, the month the user
            // was viewing is restored before GetBenefitMonths runs.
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
                

                if(FutureBenefitMonths != null)
                {
                    FutureBenefitMonths.Clear();
                }
                if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                {
                    CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                    CurrentMonth = Constant.MonthName[CurrentBenefitsDate.Value.Month, Constant.LangNum];
                    CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                }
            }
            // GetBenefitMonths is async void, so refresh returns before the months arrive.
            GetBenefitMonths();
        }
        /// <summary>
        /// Builds request parameters per request type and returns null when no current user has
        /// been captured by refresh. The by-month request needs CurrentBenefitsDate to have a
        /// value, because .Value throws otherwise. Types not listed here get an empty payload.
        /// </summary>
        public override RequestParams AppendPayLoad(Enums.WebServiceRequestType requestType)
        {
            RequestParams payload = new RequestParams();
            if (CurrentUser == null) return null;

            if (requestType == Enums.WebServiceRequestType.MYBENEFITSBYMONTH)
            {
                payload.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                payload.Add("IssueMonth", string.Format("{00}", CurrentBenefitsDate.Value.Month));
                payload.Add("IssueYear", string.Format("{0}", CurrentBenefitsDate.Value.Year));
                payload.Add("EffDateCode", Constant.EffDateCode);
                payload.Add("Language", Constant.LangCodeList[Constant.LangNum]);
            }
            // This starts a new chain, so a by-month request also falls through these checks. It
            // matches neither of them and gains no further keys.
            if (requestType == Enums.WebServiceRequestType.MYBENEFITSMONTHS)
            {
                payload.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
            }
            else if (requestType == Enums.WebServiceRequestType.CURRENTMONTHBENEFITS)
            {
                payload.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                payload.Add("EffDateCode", Constant.EffDateCode);
                payload.Add("Language", Constant.LangCodeList[Constant.LangNum]);
            }

            return payload;
        }

        void updateUI()
        {
            if (FutureBenefitMonths != null)
            {
                if (FutureBenefitMonths.Count > 0)
                {                    
                    if (!CurrentBenefitsDate.HasValue)
                    {
                        IsRightArrowVisible = false;
                    }
                    else
                    {
                        if (FutureBenefitMonths.IndexOf(CurrentBenefitsDate.Value) == FutureBenefitMonths.Count - 1)
                        {
                            IsRightArrowVisible = false;
                        }
                        else
                        {
                            IsRightArrowVisible = false;
                        }
                    }
                }
                else
                {
                    IsRightArrowVisible = false;
                }
            }
            else
            {
                IsRightArrowVisible = false;
            }
        }

        /// <summary>
        /// Fetches the list of future months, then makes one GetFutureBenefits call per month,
        /// awaited one after another, to label it with the period of that month's first benefit.
        /// The list is sorted by FutureDate, the earliest month is highlighted and made current,
        /// and GetDataFirst loads its benefits. A null response leaves everything as it was. The
        /// cast assumes the response is a MobileBenefitList array.
        /// </summary>
        public override async void GetBenefitMonths()
        {
            var response1 = await ProcessWebServiceRequest(Enums.WebServiceRequestType.MYBENEFITSMONTHS);
            if (response1 != null)
            {
                var response = (Core.MobileBenefitList[])response1;
                foreach (var item1 in response)
                {
                    // Cleared first so that a failed or empty month request falls through to the
                    // fallback label below rather than keeping an old one.
                    item1.FutureDateFormatted = null;
                    var config = DependencyService.Get<Interfaces.IConfiguration>();

                    List<Core.MobileBenefit> responseList = null;
                    Core.MobileBenefit[] response2 = null;
                    try
                    {
                        RequestParams payload = new RequestParams();
                        payload.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                        payload.Add("IssueMonth", string.Format("{0}", item1.IssueMonth));
                        payload.Add("IssueYear", string.Format("{0}", item1.IssueYear));
                        payload.Add("EffDateCode", Constant.EffDateCode);
                        payload.Add("Language", Constant.LangCodeList[Constant.LangNum]);
                        response2 = null;
                        response2 = (Core.MobileBenefit[])await _webservice.GetBenefitsForMonth(payload, "GetFutureBenefits", false, false);
                        if (response2 != null)
                        {
                            responseList = response2.OfType<Core.MobileBenefit>().ToList();
                            if (responseList.Count != 0)
                            {
                                Core.MobileBenefit lmb = responseList.ElementAt(0);
                                item1.FutureDateFormatted = string.Format("{0} - {1}", lmb.BenefitStartDate, lmb.BenefitEndDate);
                            }
                        }
                    }
                    catch
                    {
                        item1.FutureDateFormatted = null;
                    }
                    // Fallback label, from the month's FutureDate to one calendar month later,
                    // both in MM/dd/yyyy form.
                    if (string.IsNullOrEmpty(item1.FutureDateFormatted))
                    {
                        item1.FutureDateFormatted = string.Format("{0} - {1}", item1.FutureDate.ToString("MM/dd/yyyy"), item1.FutureDate.AddMonths(1).ToString("MM/dd/yyyy"));
                    }
                    item1.BackgroundColorFrame = Color.LightGray;
                    item1.BorderColorFrame = Color.Gray;
                }
                List<Core.MobileBenefitList> futureBenefitList = new List<Core.MobileBenefitList>();
                futureBenefitList = response.Select(t => t).ToList();
                Futurebenefits = new ObservableCollection<Core.MobileBenefitList>(futureBenefitList);
                // The shared list keeps the order the server returned. Only the bindable
                // collection is sorted by date.
                Constant.BenefitsMonthsList = futureBenefitList;
                Futurebenefits = new ObservableCollection<Core.MobileBenefitList>(Futurebenefits.OrderBy(i => i.FutureDate));
                // An empty month list stops here, leaving CurrentBenefitsDate and the benefit list
                // untouched.
                if (Futurebenefits.Count == 0) return;
                // The first entry after sorting is the earliest month. It gets the navigation bar
                // colours while every other month keeps the light gray and gray set in the loop.
                Futurebenefits[0].BackgroundColorFrame = NavigationBarTextColor;
                Futurebenefits[0].BorderColorFrame = NavigationBarBackground;
                CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                CurrentMonth = Constant.MonthName[CurrentBenefitsDate.Value.Month, Constant.LangNum];
                CurrentYear = string.Format("{0}", CurrentBenefitsDate.Value.Year);
                CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                GetDataFirst();
            }
        }

        /// <summary>
        /// Opens the detail page for the benefit the cell handler stored on the user, then blanks
        /// this page's list and period. The empty-state text becomes the no-internet message when
        /// the base reports an internet error, otherwise the localized no-benefits text. Copying
        /// isSetCurrentBenefitDate into isFutureDateSelect lets the next refresh restore the month
        /// being viewed.
        /// </summary>
        private async void ShowAPLBrand()
        {
            _iAnalyticsReport.LogMethodEvent(Constant.TextBenefits[0], "ShowAPLBrand");
            WCCPush(Enums.NavigationType.MYBENEFITDETAILNAVIGATION);
            if (BenefitItems != null && BenefitItems.Items != null)
            {
                BenefitItems.Items.Clear();
            }            
            BenefitsPeriod = "";
            if (IsShowingErrorForType[Enums.ExceptionType.WCCInternetException.Value])
            {
                var commonMessages = DependencyService.Get<Interfaces.IMessages>();
                TextNobenefitsareavailable = commonMessages.TextForInternetConnectionisnotavailable;
            }
            else
            {
                TextNobenefitsareavailable = Constant.TextNobenefitsareavailable[Constant.LangNum];
            }
            ShowDefaultMessage = false;
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
            CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate;
            OnPropertyChanged("IsEmpty");
        }

        #endregion
        #region Commands

        /// <summary>
        /// A new command object is built on every get. Executing it records "Current" as the tab
        /// name and pops this page off the navigation stack.
        /// </summary>
        public ICommand CurrentBenefitsCommand
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                 {
                     Constant.TabName = "Current";
                     _navigation.PopAsync();
                 }
                 );
            }
        }

        /// <summary>
        /// The lambda is marked async but awaits nothing. CameraPermission runs without being
        /// awaited.
        /// </summary>
        public ICommand UPCCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    CameraPermission();
                }
                );
            }
        }
        /// <summary>
        /// On Android, if the platform says a permission explanation should be shown, the user is
        /// told to enable the camera in settings and the flow stops. Otherwise the permission is
        /// checked and a refusal also stops the flow. Other platforms skip straight to asking the
        /// device camera service for its settings, whose answer arrives later in CameraSettings.
        /// </summary>
        private async void CameraPermission()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                var appHelper = DependencyService.Get<IAppHelper>();
                if (appHelper.ShouldShowRequestPermission(Enums.PermissionType.CAMERA))
                {
                    await _dialogProvider.DisplayAlert(Constant.TextInfo[Constant.LangNum], Constant.TextPlease[Constant.LangNum] + " " + Constant.TextgotophonesettingsandenableCamerapermissiontoallowscanning[Constant.LangNum] + ".", Constant.TextOK[Constant.LangNum]);
                    return;
                }
                var checkResult = await appHelper.CheckPermission(Enums.PermissionType.CAMERA);
                if (!checkResult) return;
            }
            myDevice = DependencyService.Get<IDeviceCamera>();
            if (myDevice != null)
            {
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
        }
        /// <summary>
        /// Unsubscribes first so each ObtainCameraSettings call is handled once and repeated taps
        /// do not stack handlers. With a camera, it clears the list the same way ShowAPLBrand does.
        /// It records My Benefits as the menu to return to and opens the scan page. Without one, it
        /// shows an unsupported-device alert.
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
                if (IsShowingErrorForType[Enums.ExceptionType.WCCInternetException.Value])
                {
                    var commonMessages = DependencyService.Get<Interfaces.IMessages>();
                    TextNobenefitsareavailable = commonMessages.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = Constant.TextNobenefitsareavailable[Constant.LangNum];
                }
                ShowDefaultMessage = false;
                CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = Enums.MenuType.MYBENEFITS;
                WCCPush(Enums.NavigationType.UPCSCANNAVIGATION);
            }
            else
            {
                _dialogProvider.DisplayAlert(Constant.TextInfo[Constant.LangNum], Constant.TextDeviceNotSupportedForCamera[Constant.LangNum] + ".", Constant.TextOK[Constant.LangNum]);
            }
        }
        #endregion

        #region Events and Delegates
        /// <summary>
        /// Starting from an empty delegate means the event can be raised without a null check even
        /// when nothing has subscribed. Being static, it is shared by every instance of this view
        /// model.
        /// </summary>
        public static event ListRefreshHandler1 OnListChanged = delegate { };

        #endregion

    }
}
