/*
 * Drives the future-benefits page. On refresh it fetches the list of benefit months and then makes
 * one more request per month to build that month's period text. It sorts the months by date,
 * selects the earliest and loads that month's benefits as grouped items for display.
 * MessagingCenter messages drive the rest: picking a date reloads that month, tapping a benefit
 * cell opens its detail, and "Refresh" and "Cleanup" messages call refresh and cleanup. Selection
 * state is shared with other pages through flags and dates on
 * CurrentUserSingleton.Instance.CurrentUser. Setting CurrentBenefitsDate always calls
 * GetMonthBenefits, so every place that assigns it also triggers that call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

using System.Windows.Input;
using System.Linq;
using Core;
using Config;

using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Factories;
using Interfaces;
using System.Collections.ObjectModel;
using Enums;
using DraviRia.Extensions;
using WCCMobileServiceAgent.Models;

using Services;
using WCCExtensions.Helper;
using WCCExtensions.Interfaces;
using WCCExtensions;

namespace RALRIVEL.ViewModels
{
    public class MyBenefitsFuturePageViewModel : BaseViewModel, IMyBenefitsFuturePageViewModel
    {
        /// <summary>
        /// Starts with an empty lambda, so raising the event never meets a null delegate even when
        /// nobody has subscribed.
        /// </summary>
        public static event ListRefreshHandler1 OnListChanged = meList => { };

        public double Size60D
        {
            get { return BaseThemeManager.Size60D; }
        }

        public string TextUPCScan
        {
            // Indexed by langNum, so the text follows the active language each time the binding
            // reads it; refresh raises change notices for these computed texts so bound views read
            // them again.
            get { return BaseConfiguration.TextUPCScan[langNum];
                }
        }
        public string TextCurrentButton
        {
            get
            {
                return BaseConfiguration.TextCurrent[langNum];
            }
        }

        public string TextFutureButton
        {
            get
            {
                return BaseConfiguration.TextFuture[langNum];
            }
        }

        public int UPCScanButtonWidth
        {
            get
            {
                // Width grows in steps of 75 per six characters of label. A 10-character label
                // gives 10/6 + 0.5 ≈ 2.17, which rounds to 2, so the width is 150. A 3-character
                // label gives exactly 1.0, so the width is 75. Math.Round rounds halves to even,
                // so a 12-character label gives 2.5, which rounds to 2 (150), not 3.
                return (int)Math.Round(BaseConfiguration.TextUPCScan[langNum].Length / 6.0 + 0.5) * 75;
            }
        }

        /// <summary>
        /// Colours of the Current and Future tab buttons; refresh sets them so the Future button
        /// shows the highlighted navigation-bar colours.
        /// </summary>
        Color _currentButtonColor;
        public Color CurrentButtonColor
        {
            get { return _currentButtonColor; }
            set
            {
                _currentButtonColor = value;
                OnPropertyChanged("CurrentButtonColor");

            }
        }

        Color _futureButtonColor;
        public Color FutureButtonColor
        {
            get { return _futureButtonColor; }
            set
            {
                _futureButtonColor = value;
                OnPropertyChanged("FutureButtonColor");

            }
        }


        Color _currentButtonTextColor;
        public Color CurrentButtonTextColor
        {
            get { return _currentButtonTextColor; }
            set
            {
                _currentButtonTextColor = value;
                OnPropertyChanged("CurrentButtonTextColor");

            }
        }

        Color _futureButtonTextColor;
        public Color FutureButtonTextColor
        {
            get { return _futureButtonTextColor; }
            set
            {
                _futureButtonTextColor = value;
                OnPropertyChanged("FutureButtonTextColor");

            }
        }

        

        string _forgotPasswordButtonTitle;
        public string ForgotPasswordButtonTitle
        {
            get { return _forgotPasswordButtonTitle; }
            set
            {
                _forgotPasswordButtonTitle = value;
                OnPropertyChanged("ForgotPasswordButtonTitle");
            }
        }

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        MobileUser _currentUser;
        public MobileUser CurrentUser
        {
            get { return _currentUser; }
            set
            {
                _currentUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }

        string _clientName;
        public string ClientName
        {
            get { return _clientName; }
            set
            {
                // The raw text is wrapped in an HTML body at TextSize2, and the WebView source and
                // height are rebuilt from it, so a WebView bound to these three properties needs
                // only this one assignment. With a TextSize2 of 16 the height becomes 24.
                _clientName = config.AddHtmlBody(value, TextSize2.ToString(), "");
                ClientNameSource = config.FormHtmlSource(_clientName);
                ClientNameHeight = TextSize2 + 8;
                OnPropertyChanged("ClientName");
            }
        }

        HtmlWebViewSource _clientNameSource;
        public HtmlWebViewSource ClientNameSource
        {
            get { return _clientNameSource; }
            set
            {
                _clientNameSource = value;
                OnPropertyChanged("ClientNameSource");
            }
        }

        double _clientNameHeight;
        public double ClientNameHeight
        {
            get { return _clientNameHeight; }
            set
            {
                _clientNameHeight = value;
                OnPropertyChanged("ClientNameHeight");
            }
        }

        string _appointmentType;
        public string AppointmentType
        {
            get { return _appointmentType; }
            set
            {
                _appointmentType = value;
                OnPropertyChanged("AppointmentType");
            }
        }

        string _clinicName;
        public string ClinicName
        {
            get { return _clinicName; }
            set
            {
                // Same HTML wrapping as ClientName: the source and a height of TextSize2 + 8 are
                // derived each time the name is assigned.
                _clinicName = config.AddHtmlBody(value, TextSize2.ToString(), "");
                ClinicNameSource = config.FormHtmlSource(_clinicName);
                ClinicNameHeight = TextSize2 + 8;
                OnPropertyChanged("ClinicName");
            }
        }

        HtmlWebViewSource _clinicNameSource;
        public HtmlWebViewSource ClinicNameSource
        {
            get { return _clinicNameSource; }
            set
            {
                _clinicNameSource = value;
                OnPropertyChanged("ClinicNameSource");
            }
        }

        double _clinicNameHeight;
        public double ClinicNameHeight
        {
            get { return _clinicNameHeight; }
            set
            {
                _clinicNameHeight = value;
                OnPropertyChanged("ClinicNameHeight");
            }
        }

        string _clinicAddress1;
        public string ClinicAddress1
        {
            get { return _clinicAddress1; }
            set
            {
                // Uses the smaller font size. The cast to int truncates before 8 is added, so a
                // FontSizeSmallR of 13.7 gives a height of 21.
                _clinicAddress1 = config.AddHtmlBody(value, FontSizeSmallR.ToString(), "");
                ClinicAddress1Source = config.FormHtmlSource(_clinicAddress1);
                ClinicAddress1Height = (int)FontSizeSmallR + 8;
                OnPropertyChanged("ClinicAddress1");
            }
        }

        HtmlWebViewSource _clinicAddress1Source;
        public HtmlWebViewSource ClinicAddress1Source
        {
            get { return _clinicAddress1Source; }
            set
            {
                _clinicAddress1Source = value;
                OnPropertyChanged("ClinicAddress1Source");
            }
        }

        int _clinicAddress1Height;
        public int ClinicAddress1Height
        {
            get { return _clinicAddress1Height; }
            set
            {
                _clinicAddress1Height = value;
                OnPropertyChanged("ClinicAddress1Height");
            }
        }
        string _clinicAddress2;
        public string ClinicAddress2
        {
            get { return _clinicAddress2; }
            set
            {
                // Mirrors ClinicAddress1: HTML body at FontSizeSmallR, rebuilt source, and a
                // truncated font size plus 8 for the height.
                _clinicAddress2 = config.AddHtmlBody(value, FontSizeSmallR.ToString(), "");
                ClinicAddress2Source = config.FormHtmlSource(_clinicAddress2);
                ClinicAddress2Height = (int)FontSizeSmallR + 8;
                OnPropertyChanged("ClinicAddress2");
            }
        }

        HtmlWebViewSource _clinicAddress2Source;
        public HtmlWebViewSource ClinicAddress2Source
        {
            get { return _clinicAddress2Source; }
            set
            {
                _clinicAddress2Source = value;
                OnPropertyChanged("ClinicAddress2Source");
            }
        }

        int _clinicAddress2Height;
        public int ClinicAddress2Height
        {
            get { return _clinicAddress2Height; }
            set
            {
                _clinicAddress2Height = value;
                OnPropertyChanged("ClinicAddress2Height");
            }
        }

        /// <summary>
        /// Resolved from DependencyService when the object is built; the HTML-building setters
        /// above call it, so it must be registered before any of them is assigned.
        /// </summary>
        private Interfaces.IConfiguration config = Xamarin.Forms.DependencyService.Get<Interfaces.IConfiguration>();

        string _clinicPhoneNumber;
        public string ClinicPhoneNumber
        {
            get { return _clinicPhoneNumber; }
            set
            {
                _clinicPhoneNumber = value;
                OnPropertyChanged("ClinicPhoneNumber");
            }
        }

        string _appointmentDate;
        public string AppointmentDate
        {
            get { return _appointmentDate; }
            set
            {
                _appointmentDate = value;
                OnPropertyChanged("AppointmentDate");
            }
        }

        string _appointmentTime;
        public string AppointmentTime
        {
            get { return _appointmentTime; }
            set
            {
                _appointmentTime = value;
                OnPropertyChanged("AppointmentTime");
            }
        }

        string _mapImageURL;
        public string MapImageURL
        {
            get { return _mapImageURL; }
            set
            {
                _mapImageURL = value;
                OnPropertyChanged("MapImageURL");
            }
        }

        string _callImageURL;
        public string CallImageURL
        {
            get { return _callImageURL; }
            set
            {
                _callImageURL = value;
                OnPropertyChanged("CallImageURL");
            }
        }
        string _infoImageURL;

        string _alertMessage;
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
        /// Kept in a field so CameraSettings can detach itself from the same instance whose event
        /// it was attached to.
        /// </summary>
        public IDeviceCamera myDevice;
        public MyBenefitsFuturePageViewModel() { }

        /// <summary>
        /// Only stores the appointment. No dependencies are injected and no messages are
        /// subscribed, unlike the main constructor.
        /// </summary>
        public MyBenefitsFuturePageViewModel(MobileAppointment itemSelected)
        {
            ItemSelected = itemSelected;
        }

        
        /// <summary>
        /// Months shown in the month picker, sorted by FutureDate in GetBenefitMonths; cleanup and
        /// refresh clear it and set it to null.
        /// </summary>
        ObservableCollection<MobileBenefitList> _futurebenefits;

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
        /// Holds the latest raw list returned for the selected month, set by both GetData and
        /// GetDataFirst before grouping.
        /// </summary>
        List<MobileBenefit> _futurebenefits2;

        public List<MobileBenefit> Futurebenefits2
        {
            get { return _futurebenefits2; }
            set
            {
                _futurebenefits2 = value;
                OnPropertyChanged("Futurebenefits2");
            }
        }
        MobileAppointment _futurebenefitsselected;
        public MobileAppointment FuturebenefitsSelected
        {
            get

            {
                return _futurebenefitsselected;
            }
            set
            {
                // Raises a change notice only when a different value is assigned, so setting the
                // same appointment again does not refresh bindings.
                if (_futurebenefitsselected != value)
                {
                    _futurebenefitsselected = value;
                    OnPropertyChanged("FuturebenefitsSelected");
                }
            }
        }
        
        
        MobileAppointment _itemSelected;
        public MobileAppointment ItemSelected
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
        bool _isNotEmpty;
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
       List<DateTime> _futureBenefitMonths;
        public List<DateTime> FutureBenefitMonths
        {
            get
            {
                return _futureBenefitMonths;
            }
            set
            {
                _futureBenefitMonths = value;
                OnPropertyChanged("FutureBenefitMonths");
            }
        }

        bool _isFutureBenefitsAvailable;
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

        DateTime? _currentBenefitsDate;
        public DateTime? CurrentBenefitsDate
        {
            get
            {
                return _currentBenefitsDate;
            }
            // Assigning a date also calls GetMonthBenefits after the change notice, even when the
            // same date is assigned again; refresh, the date-select handler and GetBenefitMonths
            // all go through this setter.
            set
            {
                _currentBenefitsDate = value;
                OnPropertyChanged("CurrentBenefitsDate");
                GetMonthBenefits();
            }
        }

        /// <summary>
        /// Month and year shown as the header text; both start as "0" and are cleared to empty
        /// strings whenever stale data is reset.
        /// </summary>
        private string _currentMonth = "0";

        public string CurrentMonth
        {
            get { return _currentMonth; }
            set
            {
                _currentMonth = value;
                OnPropertyChanged("CurrentMonth");
            }
        }

        private string _currentYear = "0";
        public string CurrentYear
        {
            get { return _currentYear; }
            set
            {
                _currentYear = value;
                OnPropertyChanged("CurrentYear");
            }
        }
        bool _isLeftArrowVisible;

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

        bool _isRightArrowVisible;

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

        string _textNobenefitsareavailable;
        public string TextNobenefitsareavailable
        {
            get
            {
                return _textNobenefitsareavailable;
            }
            set
            {
                _textNobenefitsareavailable = value;
                OnPropertyChanged("TextNobenefitsareavailable");
            }
        }

        bool _showDefaultMessage;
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
        /// <summary>
        /// The date-cell handler reads this list by index to find the tapped benefit, so it must be
        /// filled before a "BenefitCellAction1" message arrives.
        /// </summary>
        List<MobileBenefit>  _tempMobileBenefit;
        public List<MobileBenefit>  TempMobileBenefit
        {
            get
            {
                return _tempMobileBenefit;
            }
            set
            {
                _tempMobileBenefit = value;
                OnPropertyChanged("TempMobileBenefit");
            }
        }

        string _benefitsPeriod;
        public string BenefitsPeriod
        {
            get
            {
                return _benefitsPeriod;
            }
            set
            {
                _benefitsPeriod = value;
                OnPropertyChanged("BenefitsPeriod");
            }
        }
        /// <summary>
        /// Grouped view of the selected month's benefits. It is rebuilt on each successful load,
        /// and its Items are cleared in place when the page is reset or leaves for another page.
        /// </summary>
        MyBenefitsPageViewModel.BenefitItemList _benefitItems;
        public MyBenefitsPageViewModel.BenefitItemList BenefitItems
        {
            get { return _benefitItems; }
            set
            {
                _benefitItems = value;
                OnPropertyChanged("BenefitItems");
            }
        }

        /// <summary>
        /// Default frame colours for month cells that are not selected, matching the LightGray and
        /// Gray that GetBenefitMonths gives each month.
        /// </summary>
        private Color _frameBackground = Color.LightGray;
        public Color FrameBackground
        {
            get { return _frameBackground; }
            set
            {
                _frameBackground = value;
                OnPropertyChanged("FrameBackground");
            }
        }

        private Color _frameBorder = Color.Gray;
        public Color FrameBorder
        {
            get { return _frameBorder; }
            set
            {
                _frameBorder = value;
                OnPropertyChanged("FrameBorder");
            }
        }

        /// <summary>
        /// Stores the injected services, sets the title for the active language, and subscribes to
        /// four MessagingCenter messages. Together these handlers are how other views ask this view
        /// model to act.
        /// </summary>
        public MyBenefitsFuturePageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            _navigation = navigator;
            _viewFactory = viewFactory;
            Title = BaseConfiguration.TextFutureBenefits[langNum];
            _webservice = service;
            _dialogProvider = dialogProvider;
                // A tapped benefit cell sends its index as a string. int.Parse throws on text that
                // is not an integer.
                MessagingCenter.Subscribe<string, string>("BenefitCellAction1", "BenefitCellAction1", (sender, arg) =>
            {
                int c = int.Parse(arg);
                // An index inside TempMobileBenefit selects that benefit for the detail page. Any
                // index at or past the end closes the modal instead. A negative index passes this
                // test and makes ElementAt throw.
                if (c < TempMobileBenefit.Count)
                {
                    MobileBenefit b = TempMobileBenefit.ElementAt(c);
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = b;
                    ShowAPLBrand();
                }
                else
                {
                    _navigation.PopModalAsync();
                }
            });

            // Reloads benefits for the date the user picked. The argument must be a date string
            // that Convert.ToDateTime can parse under the current culture; otherwise the handler
            // throws.
            MessagingCenter.Subscribe<string, string>("FutureDateSelect", "DateSelected", (sender, arg) =>
            {
                if (_navigation != null)
                {
                    {
                        DateTime t = Convert.ToDateTime(arg);
                        // A MobileBenefitList is built only to carry the picked date. Its
                        // FutureDate is then stored as the selected benefit date on the shared
                        // user.
                        MobileBenefitList mb = new MobileBenefitList();
                        mb.FutureDateFormatted = arg;
                        mb.IssueYear = t.Year.ToString();
                        mb.IssueMonth = t.Month.ToString();

                        // This flag is set just before the stale check, so inside that branch the
                        // isFutureDateSelect test is always true and the picked date is always
                        // applied.
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = true;
                        CurrentUserSingleton.Instance.CurrentUser.selectedBenefitDate = mb;
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = mb.FutureDate;

                        // Page state is reset only when NextRetrieveDateTime has passed; cleanup
                        // sets it to a day earlier to force this path. When the data is still
                        // fresh, the handler goes straight to GetData.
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
                            if (FutureBenefitMonths != null)
                            {
                                FutureBenefitMonths.Clear();
                            }
                            // Applies the stored date through the CurrentBenefitsDate setter,
                            // which also calls GetMonthBenefits. It then fills the header from the
                            // two-dimensional MonthName table, using month 1 to 12 and the
                            // language as indexes.
                            if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                            {
                                CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                                CurrentMonth = BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, langNum];
                                CurrentYear = String.Format("{0}", CurrentBenefitsDate.Value.Year);

                                 // The one-shot select flag is cleared and isSetCurrentBenefitDate
                                 // is recorded, so later refreshes do not apply the same date
                                 // again.
                                 CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                               CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                            }
                        }
                        IsBusy = false;
                        // Runs on both paths. It is not awaited, so the handler returns before the
                        // request completes.
                        GetData();
                    }
                }
            });

            // Pages elsewhere trigger a reload or teardown by sending these messages; the
            // subscriber key is a fixed string, not this instance.
            MessagingCenter.Subscribe<string, string>("Refresh", "MyBenefitsFuturePage", (sender, arg) =>
            {
                refresh();
            });

            MessagingCenter.Subscribe<string, string>("Cleanup", "MyBenefitsFuturePageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

      

        /// <summary>
        /// Loads the benefits for CurrentBenefitsDate through the base request pipeline, which
        /// builds its parameters with AppendPayLoad. It groups them into BenefitItems and shows the
        /// period of the first benefit. An empty or null response clears the list, so an old
        /// month's items never stay on screen.
        /// </summary>
        public async void GetData()
        {
            List<MobileBenefit> responseList = null;
            MobileBenefit[] response = null;

            {
                // The result is cast to MobileBenefit[]. A null response leaves responseList null,
                // so benefits stays empty and the else branch runs.
                response = (MobileBenefit[])(await base.ProcessWebServiceRequest(Enums.WebServiceRequestType.MYBENEFITSBYMONTH));
                List<MobileBenefit> benefits = new List<MobileBenefit>();
                if (response != null)
                {
                    responseList = response.OfType<MobileBenefit>().ToList();
                    Futurebenefits2 = responseList;
                }
                if (responseList != null)
                {
                    foreach (var s in responseList)
                    {
                        benefits.Add(s);
                    }
                }

                if (benefits.Count != 0)
                {
                    // BenefitsFactoryManager turns the flat array into display items; OfType keeps
                    // only MobileBenefitGroup entries, so any other item types are dropped.
                    List<MobileBenefitGroup> results = BenefitsFactory.BenefitsFactoryManager(benefits.ToArray()).OfType<MobileBenefitGroup>().ToList();

                    BenefitItems = new MyBenefitsPageViewModel.BenefitItemList(results);
                    IsNotEmpty = true;

                    // The period comes from the first benefit only, shown as "start - end", on the
                    // assumption that all benefits in a month share one range.
                    MobileBenefit m = benefits.ElementAt(0);
                    BenefitsPeriod = String.Format("{0} - {1}", m.BenefitStartDate, m.BenefitEndDate);
                }
                else
                {
                    if (BenefitItems != null && BenefitItems.Items != null)
                    {
                        BenefitItems.Items.Clear();
                    }
                    IsNotEmpty = false;
                    BenefitsPeriod = "";
                    OnPropertyChanged("IsEmpty");
                }
            }


        }

        /// <summary>
        /// Same load as GetData, but an empty response leaves the previous BenefitItems, IsNotEmpty
        /// and BenefitsPeriod untouched. GetBenefitMonths calls it right after clearing or
        /// replacing state for the earliest month.
        /// </summary>
        public async void GetDataFirst()
        {
            List<MobileBenefit> responseList = null;
            MobileBenefit[] response = null;

            {
                response = (MobileBenefit[])(await base.ProcessWebServiceRequest(Enums.WebServiceRequestType.MYBENEFITSBYMONTH));
                List<MobileBenefit> benefits = new List<MobileBenefit>();
                if (response != null)
                {
                    responseList = response.OfType<MobileBenefit>().ToList();
                    Futurebenefits2 = responseList;
                }
                if (responseList != null)
                {
                    foreach (var s in responseList)
                    {
                        benefits.Add(s);
                    }
                }

                if (benefits.Count != 0)
                {
                    List<MobileBenefitGroup> results = BenefitsFactory.BenefitsFactoryManager(benefits.ToArray()).OfType<MobileBenefitGroup>().ToList();

                    BenefitItems = new MyBenefitsPageViewModel.BenefitItemList(results);
                    IsNotEmpty = true;

                    MobileBenefit m = benefits.ElementAt(0);
                    BenefitsPeriod = String.Format("{0} - {1}", m.BenefitStartDate, m.BenefitEndDate);
                }
            }


        }


        /// <summary>
        /// Runs on the "Cleanup" message. The collections are released only when the month list
        /// exists; if Futurebenefits is already null, nothing is reset.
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
        /// Empties and releases the benefit groups, month dates and temporary benefit list, resets
        /// the header and arrows, and marks the data as stale.
        /// </summary>
        void CleanupCollection()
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
            // Setting the retrieve time one day back makes the next refresh or date selection see
            // NextRetrieveDateTime < Now and reset the page before loading.
            CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);

        }

        /// <summary>
        /// Rebuilds the page each time it is shown: titles and button colours, optional reset of
        /// stale state, then a fresh fetch of the month list. Nothing after the base call runs when
        /// no user is signed in.
        /// </summary>
        public override void refresh()
        {
            // FaTitle always uses language index 0, while Title below uses the active language.
            base.FaTitle = BaseConfiguration.TextFutureBenefits[0];
            base.refresh();
            if (CurrentUserSingleton.Instance.CurrentUser == null) return;
            {
                Title = RALRIVEL.Config.Configuration.TextFutureFoodBalance[langNum];
                // These properties are computed from langNum with no backing field, so change
                // notices are raised by hand after a language switch.
                OnPropertyChanged("TextUPCScan");
                OnPropertyChanged("TextCurrentButton");
                OnPropertyChanged("TextFutureButton");
                OnPropertyChanged("UPCScanButtonWidth");
                // Future is the active tab here, so it gets the navigation-bar colours and the
                // Current button gets the plain frame colours.
                FutureButtonColor = NavigationBarBackground;
                CurrentButtonColor = FrameBackgroundColor;
                FutureButtonTextColor = EntryColorBackground;
                CurrentButtonTextColor = DarkButtonTextColor;
                CurrentUser = CurrentUserSingleton.Instance.CurrentUser;

                // The old month list is dropped before GetBenefitMonths replaces it, so stale
                // months are not shown while the request runs.
                if (Futurebenefits != null)
                {
                    Futurebenefits.Clear();
                    Futurebenefits = null;
                }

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
                    // When another page, such as ShowAPLBrand before it opened detail, left a date
                    // selected, that date is restored so the user comes back to the same month.
                    if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                    {
                        CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                        CurrentMonth = BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, langNum];
                        CurrentYear = String.Format("{0}", CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    }
                }


                // Called on every refresh with a signed-in user, whether or not the data was
                // stale.
                GetBenefitMonths();

            }

        }

        /// <summary>
        /// Supplies request parameters for the base web-service pipeline. It returns null when no
        /// user is stored in CurrentUser, which refresh sets.
        /// </summary>
        public override WCCMobileServiceAgent.Models.RequestParams AppendPayLoad(Enums.WebServiceRequestType requestType)
        {
            var requestParams = new RequestParams();

            if (CurrentUser == null)
            {
                return null;
            }

            // The month request requires CurrentBenefitsDate to have a value; .Value throws when
            // it is null.
            if (requestType == Enums.WebServiceRequestType.MYBENEFITSBYMONTH)
            {
                requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                requestParams.Add("IssueMonth", string.Format("{00}", CurrentBenefitsDate.Value.Month));
                requestParams.Add("IssueYear", string.Format("{0}", CurrentBenefitsDate.Value.Year));
                requestParams.Add("EffDateCode", BaseConfiguration.EffDateCode);
                requestParams.Add("Language", BaseConfiguration.LangCodeList[langNum]);
            }
            // The month-list request sends only the token, and the current-month request sends the
            // token, date code and language. Request types not listed here get an empty parameter
            // set.
            if (requestType == Enums.WebServiceRequestType.MYBENEFITSMONTHS)
            {
                requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
            }
            else if (requestType == Enums.WebServiceRequestType.CURRENTMONTHBENEFITS)
            {
                requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                requestParams.Add("EffDateCode", BaseConfiguration.EffDateCode);
                requestParams.Add("Language", BaseConfiguration.LangCodeList[langNum]);
            }

            return requestParams;
        }

        public override void WCCPush(Enums.NavigationType type)
        {
            switch (type)
            {
                default:
                    {
                        base.IsBusy = true;
                        base.IsBusy = false;
                        break;


                    }


            }

        }

        private void updateUI()
        {

            if (FutureBenefitMonths != null)
            {
                if (FutureBenefitMonths.Count > 0)
                {
                    if (CurrentBenefitsDate.HasValue == false)
                    {
                        IsRightArrowVisible = false;
                        return;
                    }
                    if (FutureBenefitMonths.IndexOf(CurrentBenefitsDate.Value) == (FutureBenefitMonths.Count - 1))
                    {
                        IsRightArrowVisible = false;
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
            else
            {
                IsRightArrowVisible = false;
            }
        }

        /// <summary>
        /// Fetches the available future months, then for each month awaits a separate
        /// GetBenefitsForMonth call to build its period label. N months therefore mean N requests
        /// made one after another. The list is published sorted, and the earliest month is selected
        /// and loaded.
        /// </summary>
        public override async void GetBenefitMonths()
        {
            object[] u = await ProcessWebServiceRequest(Enums.WebServiceRequestType.MYBENEFITSMONTHS);
            MobileBenefitList[] response = (MobileBenefitList[])u;
            if (response != null)
            {
                foreach (var item in response)
                {
                    // Cleared first, so the fallback below applies whenever the request fails or
                    // returns no benefits.
                    item.FutureDateFormatted = null;
                    try
                    {
                        RequestParams requestParams = new RequestParams();

                        requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                        requestParams.Add("IssueMonth", string.Format("{0}", item.IssueMonth));
                        requestParams.Add("IssueYear", string.Format("{0}", item.IssueYear));
                        requestParams.Add("EffDateCode", BaseConfiguration.EffDateCode);
                        requestParams.Add("Language", BaseConfiguration.LangCodeList[langNum]);

                        List<MobileBenefit> benefits = null;
                        MobileBenefit[] response2 = null;
                        // Uses the same parameter set as AppendPayLoad's month request, built by
                        // hand because this call goes straight to the service rather than through
                        // the base pipeline.
                        response2 = await _webservice.GetBenefitsForMonth(requestParams, "GetFutureBenefits", false, false);
                        if (response2 != null)

                        {
                            benefits = response2.OfType<MobileBenefit>().ToList();

                            if (benefits.Count != 0)
                            {
                                MobileBenefit m = benefits.ElementAt(0);
                                // The label is the first benefit's start and end dates, the same
                                // format GetData uses for BenefitsPeriod.
                                item.FutureDateFormatted = string.Format("{0} - {1}", m.BenefitStartDate, m.BenefitEndDate);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception from the per-month request is caught, so one failing month
                        // does not stop the others; that month falls back to a computed label.
                        item.FutureDateFormatted = null;
                    }
                    if (string.IsNullOrEmpty(item.FutureDateFormatted))
                    {

                        // The fallback label runs from FutureDate to one month later, both as
                        // MM/dd/yyyy. The "/" in the format is replaced by the current culture's
                        // date separator.
                        item.FutureDateFormatted = string.Format("{0} - {1}", item.FutureDate.ToString("MM/dd/yyyy"), item.FutureDate.AddMonths(1).ToString("MM/dd/yyyy"));
                    }
                    // Every month starts unselected; only the first month after sorting is given
                    // highlight colours below.
                    item.BackgroundColorFrame = Color.LightGray;
                    item.BorderColorFrame = Color.Gray;
                }
                var tempList = new List<MobileBenefitList>();

                tempList = response.Select(t => t).ToList();
                Futurebenefits = new ObservableCollection<MobileBenefitList>(tempList);
                // The shared BenefitsMonthsList gets the list in response order, before sorting,
                // while the bound collection is re-created sorted by FutureDate in ascending
                // order.
                BaseConfiguration.BenefitsMonthsList = tempList;
                
                Futurebenefits = new ObservableCollection<MobileBenefitList>(Futurebenefits.OrderBy(i => i.FutureDate));
                // With no months, nothing is selected and no benefits are loaded, so the header
                // keeps whatever refresh left there.
                if (Futurebenefits.Count == 0)
                {
                    return;
                }

                // The earliest month is highlighted with navigation-bar colours to mark it as
                // selected.
                Futurebenefits[0].BackgroundColorFrame = NavigationBarTextColor;
                Futurebenefits[0].BorderColorFrame = NavigationBarBackground;

                // Assigning the date also calls GetMonthBenefits through the setter. The header
                // texts and shared flags are then set to match the selected month.
                CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                CurrentMonth = BaseConfiguration.MonthName[CurrentBenefitsDate.Value.Month, langNum];
                CurrentYear = String.Format("{0}", CurrentBenefitsDate.Value.Year);
                CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                // Loads the benefits for the earliest month. Because GetDataFirst keeps existing
                // items on an empty result, an earlier month's list can stay visible if this one
                // returns nothing.
                GetDataFirst();
            }
        }

        /// <summary>
        /// A new Command is created on each read. It records "Current" as the tab to show and pops
        /// back to the previous page.
        /// </summary>
        public ICommand CurrentBenefitsCommand
        {
            get
            {
                return new Command(() =>
                {
                    BaseConfiguration.TabName = "Current";
                    _navigation.PopAsync();
                });
            }
        }

        public ICommand UPCCommand
        {
            get
            {
                // CameraPermission is not awaited, so the command returns at once and any
                // exception inside it is not seen here.
                return new Command(async () =>
                {
                    CameraPermission();
                });
            }
        }private async void CameraPermission()
        {
            // On Android, camera permission is checked before scanning. If the platform says a
            // rationale should be shown, the user is told to enable the camera in phone settings
            // and the method stops. Otherwise a failed permission check stops it silently. Other
            // platforms skip straight to asking the camera service for its settings.
            if (Device.RuntimePlatform == "Android")
            {
                IAppHelper helper = DependencyService.Get<IAppHelper>();
                if (helper.ShouldShowRequestPermission(PermissionType.CAMERA))
                {

                    await _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum],
              BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " +
              BaseConfiguration.TextgotophonesettingsandenableCamerapermissiontoallowscanning[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    return;
                }
                if (!await helper.CheckPermission(PermissionType.CAMERA))
                {
                    return;
                }
            }
            // The result arrives through the cameraSettingsObtained event rather than a return
            // value, so the handler is attached before ObtainCameraSettings is called.
            myDevice = DependencyService.Get<IDeviceCamera>();
            if (myDevice != null)
            {
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
        }

        private void CameraSettings(object sender, IDeviceCameraEventArgs e)
        {
            // Detaching first means each request gets one callback, and repeated taps do not stack
            // handlers on the shared camera service.
            myDevice.cameraSettingsObtained -= CameraSettings;
            if (e.isCameraAvailable == true)
            {
                // Before leaving for the scanner, the list and period are cleared and the
                // empty-state text is prepared. The text is chosen by whether an internet error is
                // currently flagged.
                if (BenefitItems != null && BenefitItems.Items != null)
                {
                    BenefitItems.Items.Clear();
                }
                BenefitsPeriod = "";

                if (IsShowingErrorForType[Enums.ExceptionType.WCCInternetException.Value])
                {

                    var Messages = DependencyService.Get<IMessages>();
                    TextNobenefitsareavailable = Messages.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[langNum];
                }



                ShowDefaultMessage = false;
                // Store the Menutype before UPC Load.
                CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.MYBENEFITS;
                // Every navigation type, including this one, takes the default branch in WCCPush.
                WCCPush(Enums.NavigationType.UPCSCANNAVIGATION);
            }
            else
            {
                // Shown when the device reports no usable camera; no navigation happens.
                _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum],
            BaseConfiguration.TextDeviceNotSupportedForCamera[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }

        /// <summary>
        /// Opens the detail for the benefit chosen in the cell handler. It logs the event,
        /// navigates, clears the list, and saves the selected month so the page can restore it on
        /// return.
        /// </summary>
        private async void ShowAPLBrand()
        {
            {
                _iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextBenefits[0], "ShowAPLBrand");
                WCCPush(Enums.NavigationType.MYBENEFITDETAILNAVIGATION);
                if (BenefitItems != null && BenefitItems.Items != null)
                {
                    BenefitItems.Items.Clear();
                }
                BenefitsPeriod = "";
                if (IsShowingErrorForType[Enums.ExceptionType.WCCInternetException.Value])
                {

                    var Messages = DependencyService.Get<IMessages>();
                    TextNobenefitsareavailable = Messages.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[langNum];
                }
                ShowDefaultMessage = false;


                // Saves the shown month and copies isSetCurrentBenefitDate into
                // isFutureDateSelect. When refresh later finds the data stale, it sees that flag
                // and restores this month.
                CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
                CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate;
                OnPropertyChanged("IsEmpty");
                
            }
        }


        /// <summary>
        /// Returns this instance for callers that work through IMyBenefitsFuturePageViewModel.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }
    }
}
