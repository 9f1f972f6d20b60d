/*
 * Drives a benefits screen with two panels: one for the current month's benefit list, and one for
 * upcoming months whose first two are offered as selectable dates. It also offers entry points to
 * a detail page, a combined FM benefit and a UPC camera scan. Responses from
 * ProcessWebServiceRequest land in TempMobileRALRIVELBenefit and TempMobileFMBenefit, then pass
 * through BenefitsFactoryManager into grouped BenefitCItems or BenefitFItems, and into flat Items2
 * collections that the static OnBenefitListChange event hands to listeners. The user object in
 * CurrentUserSingleton carries state shared across calls and pages. NextRetrieveDateTime acts as a
 * cache expiry, isSetCurrentBenefitDate picks current versus by-month requests, and
 * isFutureDateSelect tells refresh to reopen the future panel. The private _isBusy flag starts
 * true and gates most visibility getters, so nothing displays until a refresh or a fetch clears
 * it.
 */
using Config;
using Core;
using Enums;
using Factories;
using Interfaces;
using Newtonsoft.Json;
using Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using DraviRia.Extensions;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using DraviRia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using WCCExtensions.Interfaces;

namespace RALRIVEL.ViewModels
{
    /// <summary>
    /// My Benefits Page View Model
    /// </summary>
    public class MyBenefitsPageViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Theme Manager
        /// </summary>
        private IThemeManager thememanager = DependencyService.Get<IThemeManager>();

        /// <summary>
        /// private _benefitType a string property
        /// </summary>
        private string _benefitType;

        /// <summary>
        /// _benefitFMType
        /// </summary>
        private string _benefitFMType;

        /// <summary>
        /// _benefitsPeriod
        /// </summary>
        private string _benefitsPeriod;

        /// <summary>
        /// _benefitsFMPeriod
        /// </summary>
        private string _benefitsFMPeriod;

        /// <summary>
        /// _benefitDate
        /// </summary>
        private string _benefitDate;

        /// <summary>
        /// _benefitTime
        /// </summary>
        private string _benefitTime;

        /// <summary>
        /// _benefitFMDate
        /// </summary>
        private string _benefitFMDate;

        /// <summary>
        /// _benefitFMTime
        /// </summary>
        private string _benefitFMTime;

        /// <summary>
        /// _isFutureBenefitsAvailable
        /// </summary>
        private bool _isFutureBenefitsAvailable;
        /// <summary>
        /// Camera service resolved by CameraPermission each time a scan is requested;
        /// CameraSettings detaches its handler from this same instance, so the field must stay
        /// assigned until the settings callback fires.
        /// </summary>
        public IDeviceCamera myDevice;

        /// <summary>
        /// private _items observable collection property
        /// </summary>
        private BenefitINewtemList _items;

        /// <summary>
        /// Gets or sets Items
        /// </summary>
        public BenefitINewtemList Items2
        {
            get
            {
                return this._items;
            }

            set
            {
                // Replacing the wrapper raises Items2 only; code that empties Items2.Items in
                // place tells listeners through the static OnBenefitListChange event instead.
                this._items = value;
                this.OnPropertyChanged("Items2");
            }
        }
        /// <summary>
        /// Second flat benefit wrapper; GetMonthBenefits (when benefits exist) and GetFutureData
        /// leave it as an empty list rather than null, so readers of ItemsII.Items find a
        /// collection after those loads.
        /// </summary>
        private BenefitIINewtemList _itemsII;
        public BenefitIINewtemList ItemsII
        {
            get
            {
                return this._itemsII;
            }

            set
            {
                this._itemsII = value;
                this.OnPropertyChanged("ItemsII");
            }
        }

        /// <summary>
        /// Gets the Text to scan a Item
        /// </summary>
        public string TextUPCScan
        {
            // Reads the scan label from RALRIVEL.Config.Configuration, indexed by the active
            // language number like the other text properties, so a language change shows after
            // refresh raises this name.
            get { return RALRIVEL.Config.Configuration.TextRALRIVELFoodScan[BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// Gets the width for Text of a button
        /// </summary>
        public int UPCScanButtonWidth
        {
            get
            {
                // Width grows in steps of 75 for every six characters of
                // BaseConfiguration.TextUPCScan, a different source from the TextUPCScan property
                // above. Math.Round rounds half to even, so 12 characters give 12/6+0.5=2.5,
                // rounded to 2, width 150. Thirteen characters give about 2.67, rounded to 3,
                // width 225, and an empty text gives 0.
                return (int)Math.Round((BaseConfiguration.TextUPCScan[BaseConfiguration.LangNum].Length / (float)6) + 0.5) * 75;
            }
        }

        /// <summary>
        /// Gets the icon to show as a warning icon
        /// </summary>
        public string WarningIcon
        {
            get { return BaseConfiguration.WarningIcon; }
        }

        /// <summary>
        /// Gets the text for the Farmers Market button
        /// </summary>
        public string TextFarmersMarketButton
        {
            get
            {
                return BaseConfiguration.TextViewFarmersMarketBenefits[BaseConfiguration.LangNum];
            }
        }

        /// <summary>
        /// Gets the color of the Farmers Market button
        /// </summary>
        public Xamarin.Forms.Color FarmersMarketButtonColor
        {
            // A fixed hex color rather than a theme color, so theme changes leave this button
            // unchanged.
            get { return Xamarin.Forms.Color.FromHex("#C06B12"); }
        }

        /// <summary>
        /// Gets the button text color of the Farmers Market button
        /// </summary>
        public Xamarin.Forms.Color FarmersMarketButtonTextColor
        {
            get { return Xamarin.Forms.Color.White; }
        }
        
        /// <summary>
        /// Gets the text for the Current button
        /// </summary>
        public string TextCurrentButton
        {
            get { return BaseConfiguration.TextCurrent[BaseConfiguration.LangNum]; }
        }
        /// <summary>
        /// button color for current button
        /// </summary>
        private Xamarin.Forms.Color _currentButtonColor;
        /// <summary>
        /// Gets or sets the color of the Current button
        /// </summary>
        public Xamarin.Forms.Color CurrentButtonColor
        {
            get
            {
                return _currentButtonColor;
            }

            set
            {
                _currentButtonColor = value;
                OnPropertyChanged("CurrentButtonColor");
            }
        }

        /// <summary>
        /// button text color for current button
        /// </summary>
        private Xamarin.Forms.Color _currentButtonTextColor;

        /// <summary>
        /// Gets or sets the color for the Current button
        /// </summary>
        public Xamarin.Forms.Color CurrentButtonTextColor
        {
            get
            {
                return _currentButtonTextColor;
            }

            set
            {
                _currentButtonTextColor = value;
                OnPropertyChanged("CurrentButtonTextColor");
            }
        }

        /// <summary>
        /// Gets the text for the Future button
        /// </summary>
        public string TextFuture
        {
            get
            {
                // TextFuture reads the TextFutureBenefits table while TextFutureButton reads
                // TextFuture; both re-read the language table on every get.
                return BaseConfiguration.TextFutureBenefits[BaseConfiguration.LangNum];
            }
        }

        /// <summary>
        /// Gets the text for the Future button
        /// </summary>
        public string TextFutureButton
        {
            get
            {
                return BaseConfiguration.TextFuture[BaseConfiguration.LangNum];
            }
        }

        /// <summary>
        /// private _futureButtonColor property
        /// </summary>
        private Xamarin.Forms.Color _futureButtonColor;

        /// <summary>
        /// Gets or sets the button color for the Future button
        /// </summary>
        public Xamarin.Forms.Color FutureButtonColor
        {
            get
            {
                return _futureButtonColor;
            }

            set
            {
                _futureButtonColor = value;
                OnPropertyChanged("FutureButtonColor");
            }
        }

        /// <summary>
        /// private _futureButtonTextColor property
        /// </summary>
        private Xamarin.Forms.Color _futureButtonTextColor;

        /// <summary>
        /// Gets or sets the button text color for the Future button
        /// </summary>
        public Xamarin.Forms.Color FutureButtonTextColor
        {
            get
            {
                return _futureButtonTextColor;
            }

            set
            {
                _futureButtonTextColor = value;
                OnPropertyChanged("FutureButtonTextColor");
            }
        }

        /// <summary>
        /// private property
        /// </summary>
        private int _appointmentFontSize;

        /// <summary>
        /// Gets or sets the Font size of the Future Benefits Date cell item
        /// </summary>
        public int AppointmentFontSize
        {
            get
            {
                return _appointmentFontSize;
            }

            set
            {
                _appointmentFontSize = value;
                OnPropertyChanged("AppointmentFontSize");
            }
        }

        /// <summary>
        /// private property
        /// </summary>
        private string _textNobenefitsareavailable;

        /// <summary>
        /// Gets or sets the text for No Benefits are available for display
        /// </summary>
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

        /// <summary>
        /// private property
        /// </summary>
        private double _borderWidthButton;

        /// <summary>
        /// Gets or sets the border width of the button
        /// </summary>
        public double BorderWidthButton
        {
            get
            {
                return _borderWidthButton;
            }

            set
            {
                _borderWidthButton = value;
                OnPropertyChanged("BorderWidthButton");
            }
        }

        /// <summary>
        /// Gets or sets MobileBenefitType
        /// </summary>
        public string MobileBenefitType
        {
            get
            {
                return this._benefitType;
            }

            set
            {
                this._benefitType = value;
                this.OnPropertyChanged("MobileBenefitType");
            }
        }

        /// <summary>
        /// Gets or sets MobileBenefitFMType
        /// </summary>
        public string MobileBenefitFMType
        {
            get
            {
                return this._benefitFMType;
            }

            set
            {
                this._benefitFMType = value;
                this.OnPropertyChanged("MobileBenefitFMType");
            }
        }

        /// <summary>
        /// Gets or sets BenefitsPeriod
        /// </summary>
        public string BenefitsPeriod
        {
            get
            {
                return this._benefitsPeriod;
            }

            set
            {
                this._benefitsPeriod = value;
                this.OnPropertyChanged("BenefitsPeriod");
            }
        }

        /// <summary>
        /// Gets or sets BenefitsFMPeriod
        /// </summary>
        public string BenefitsFMPeriod
        {
            get
            {
                return this._benefitsFMPeriod;
            }

            set
            {
                this._benefitsFMPeriod = value;
                this.OnPropertyChanged("BenefitsFMPeriod");
                // HasFMBenefits is computed from this value, so both names are raised whenever the
                // period string changes.
                this.OnPropertyChanged("HasFMBenefits");
            }
        }

        /// <summary>
        /// Property to check wether the User has FMbenefits or not
        /// </summary>
        public bool HasFMBenefits
        {
            // True for any non-empty period; GetMonthBenefits fills it from the first FM entry,
            // and the reset paths in this class set it back to an empty string.
            get { return !string.IsNullOrEmpty(this.BenefitsFMPeriod); }
        }

        /// <summary>
        /// Gets or sets MobileBenefitDate
        /// </summary>
        public string MobileBenefitDate
        {
            get
            {
                return this._benefitDate;
            }

            set
            {
                this._benefitDate = value;
                this.OnPropertyChanged("MobileBenefitDate");
            }
        }

        /// <summary>
        /// Gets or sets MobileBenefitTime
        /// </summary>
        public string MobileBenefitTime
        {
            get
            {
                return this._benefitTime;
            }

            set
            {
                this._benefitTime = value;
                this.OnPropertyChanged("MobileBenefitTime");
            }
        }

        /// <summary>
        /// Gets or sets MobileBenefitFMDate
        /// </summary>
        public string MobileBenefitFMDate
        {
            get
            {
                return this._benefitFMDate;
            }

            set
            {
                this._benefitFMDate = value;
                this.OnPropertyChanged("MobileBenefitFMDate");
            }
        }

        /// <summary>
        /// Gets or sets MobileBenefitFMTime
        /// </summary>
        public string MobileBenefitFMTime
        {
            get
            {
                return this._benefitFMTime;
            }

            set
            {
                this._benefitFMTime = value;
                this.OnPropertyChanged("MobileBenefitFMTime");
            }
        }

        /// <summary>
        /// Gets the Gradient color
        /// </summary>
        public Xamarin.Forms.Color GradientColor
        {
            // Uses the inherited _themeManager, not the thememanager field resolved in this class.
            get { return _themeManager.GradientTopColor; }
        }

        /// <summary>
        /// Gets or sets FallbackMessage1
        /// </summary>
        public string FallbackMessage1
        {
            get 
            { 
                return this._fallbackMessage1; 
            }

            set 
            { 
                this._fallbackMessage1 = value;
                OnPropertyChanged("FallbackMessage1");
                // ShowFallbackMessage depends on both messages, so each setter raises it as well.
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        /// <summary>
        /// Gets or sets FallbackMessage2
        /// </summary>
        public string FallbackMessage2
        {
            get
            {
                return this._fallbackMessage2;
            }

            set 
            { 
                this._fallbackMessage2 = value;
                OnPropertyChanged("FallbackMessage2");
                OnPropertyChanged("ShowFallbackMessage");
            }
        }

        /// <summary>
        /// Gets boolean value to show FallbackMessage
        /// </summary>
        public bool ShowFallbackMessage
        {
            get
            {
                // Either message being non-empty is enough, but nothing shows while _isBusy is
                // set; the IsBusy setter raises this name so the banner reappears when loading
                // ends.
                return (!string.IsNullOrEmpty(this._fallbackMessage1) || 
                        !string.IsNullOrEmpty(this._fallbackMessage2)) &&
                        !this._isBusy;
            }
        }

        /// <summary>
        /// private bool property
        /// </summary>
        private bool _showFMLine;

        /// <summary>
        /// Gets or sets a value indicating whether to Show FM Line
        /// </summary>
        public bool ShowFMLine
        {
            get
            {
                // Combines the stored flag with _isBusy, so a line requested during a load appears
                // only once the IsBusy setter clears the flag and raises ShowFMLine.
                return this._showFMLine && !this._isBusy;
            }

            set
            {
                this._showFMLine = value;
                this.OnPropertyChanged("ShowFMLine");
            }
        }
        /// <summary>
        /// private Futureb benefits property
        /// </summary>
        private ObservableCollection<MobileBenefitList> _futurebenefits;

        /// <summary>
        /// Gets or sets Future benefits
        /// </summary>
        public ObservableCollection<MobileBenefitList> Futurebenefits
        {
            get
            {
                return this._futurebenefits;
            }

            set
            {
                this._futurebenefits = value;
                this.OnPropertyChanged("Futurebenefits");
            }
        }
        /// <summary>
        /// Holds the raw by-month response that GetFutureData receives; TempMobileRALRIVELBenefit
        /// is assigned the same list instance there.
        /// </summary>
        private List<MobileBenefit> _futurebenefits2;

        /// <summary>
        /// Gets or sets Future benefits 2
        /// </summary>
        public List<MobileBenefit> Futurebenefits2
        {
            get
            {
                return this._futurebenefits2;
            }

            set
            {
                this._futurebenefits2 = value;
                this.OnPropertyChanged("Futurebenefits2");
            }
        }


        /// <summary>
        /// private _mobileBenefits property
        /// </summary>
        private ObservableCollection<MobileBenefitGroup> _mobileBenefits;

        /// <summary>
        /// Static events shared by every instance; the empty delegate initializer means invoking
        /// them never hits a null delegate even with no subscribers. OnBenefitListChange receives
        /// the flat item collections after each load or clear.
        /// </summary>
        public static event OnBenefitListHandler OnBenefitListChange =
            delegate { };

        /// <summary>
        /// Raised only from BeginInvokeOnMainThreadAsync, with the MobileBenefits collection as it
        /// stands at that moment.
        /// </summary>
        public static event ListRefreshHandler OnListChanged =
        delegate { };

        /// <summary>
        /// Gets or sets MobileBenefits
        /// </summary>
        public ObservableCollection<MobileBenefitGroup> MobileBenefits
        {
            get
            {
                return this._mobileBenefits;
            }

            set
            {
                this._mobileBenefits = value;
                this.OnPropertyChanged("MobileBenefits");
            }
        }

        /// <summary>
        /// private selected string
        /// </summary>
        private string _cellSelected;

        /// <summary>
        /// Gets or sets the Cell selected
        /// </summary>
        public string CellSelected
        {
            get 
            {
                return this._cellSelected; 
            }
            
            set
            {
                // Stores the value only when it differs and raises no change notification, so
                // bindings are not told about updates made here.
                if (this._cellSelected != value)
                {
                    this._cellSelected = value;
                    string msg = string.Format("Cell selected {0}", value);
                }
            }
        }
        /// <summary>
        /// private _currentBenefitsDate nullable property
        /// </summary>
        private DateTime? _currentBenefitsDate;

        /// <summary>
        /// Gets or sets CurrentBenefitsDate
        /// </summary>
        public DateTime? CurrentBenefitsDate
        {
            get 
            { 
                return this._currentBenefitsDate; 
            }
            
            set 
            { 
                // Besides the month labels, this value feeds the IssueMonth and IssueYear fields
                // of every MYBENEFITSBYMONTH payload, so it must hold a value before such a
                // request is made.
                this._currentBenefitsDate = value;
                this.OnPropertyChanged("CurrentBenefitsDate");
            }
        }

        /// <summary>
        /// Gets or sets the Current model for selected benefit
        /// </summary>
        public ICommand BenefitSelectedCWithParameterCommand { get; private set; }

        /// <summary>
        /// Gets or sets the Future model for selected benefit
        /// </summary>
        public ICommand BenefitFSelectedWithParameterCommand { get; private set; }

        /// <summary>
        /// private _tempMobileRALRIVELBenefit property
        /// </summary>
        private List<MobileBenefit> _tempMobileRALRIVELBenefit;

        /// <summary>
        /// Gets or sets _tempMobileRALRIVELBenefit
        /// </summary>
        public List<MobileBenefit> TempMobileRALRIVELBenefit
        {
            get
            {
                return this._tempMobileRALRIVELBenefit;
            }

            set
            {
                // Holds the entries not coded "97" from the last current-month or by-month load
                // (or every entry after GetFutureData); GetMonthBenefits reuses it without a
                // network call while NextRetrieveDateTime is still in the future.
                this._tempMobileRALRIVELBenefit = value;
                this.OnPropertyChanged("TempMobileRALRIVELBenefit");
            }
        }

        /// <summary>
        /// private _tempMobileFMBenefit property
        /// </summary>
        private List<MobileBenefit> _tempMobileFMBenefit;

        /// <summary>
        /// Gets or sets _tempMobileFMBenefit
        /// </summary>
        public List<MobileBenefit> TempMobileFMBenefit
        {
            get
            {
                return this._tempMobileFMBenefit;
            }

            set
            {
                // Holds the entries whose CategoryCode equals "97"; FarmersMarketBenefits folds
                // them into one combined benefit and GetMonthBenefits derives BenefitsFMPeriod
                // from its first entry.
                this._tempMobileFMBenefit = value;
                this.OnPropertyChanged("TempMobileFMBenefit");
            }
        }

        /// <summary>
        /// private _futureBenefitMonths property
        /// </summary>
        private List<DateTime> _futureBenefitMonths;

        /// <summary>
        /// Gets or sets FutureBenefitMonths
        /// </summary>
        public List<DateTime> FutureBenefitMonths
        {
            get
            {
                return this._futureBenefitMonths;
            }

            set
            {
                // GetBenefitMonths fills it with the FutureDate of each returned month and sorts
                // it ascending; GetBenefitMonthsFuture only replaces it with a new empty list when
                // months come back.
                this._futureBenefitMonths = value;
                this.OnPropertyChanged("FutureBenefitMonths");
            }
        }

        /// <summary>
        /// private _currentMonth text property
        /// </summary>
        private string _currentMonth = "0";

        /// <summary>
        /// Gets or sets CurrentMonth
        /// </summary>
        public string CurrentMonth
        {
            get
            {
                return this._currentMonth;
            }

            set
            {
                // Holds a localized month name taken from BaseConfiguration.MonthName, indexed by
                // month number and language; it starts as "0" until a load sets it.
                this._currentMonth = value;
                this.OnPropertyChanged("CurrentMonth");
            }
        }

        /// <summary>
        /// private _currentYear text property
        /// </summary>
        private string _currentYear = "0";

        /// <summary>
        /// Gets or sets CurrentYear
        /// </summary>
        public string CurrentYear
        {
            get
            {
                return this._currentYear;
            }

            set
            {
                // The year of CurrentBenefitsDate as plain text, always set together with
                // CurrentMonth by the load and selection paths.
                this._currentYear = value;
                this.OnPropertyChanged("CurrentYear");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFutureBenefitsAvailable
        /// </summary>
        public bool IsFutureBenefitsAvailable
        {
            get
            {
                // Reads false while _isBusy is set even if months were found; the IsBusy setter
                // raises this name so it updates when loading ends.
                return this._isFutureBenefitsAvailable && !this._isBusy;
            }

            set
            {
                this._isFutureBenefitsAvailable = value;
                this.OnPropertyChanged("IsFutureBenefitsAvailable");
            }
        }

        /// <summary>
        /// private boolean property
        /// </summary>
        private bool _isNotEmpty;

        /// <summary>
        /// Gets or sets a value indicating whether the list is available
        /// </summary>
        public bool IsNotEmpty
        {
            get 
            {
                // GetMonthBenefits clears the stored flag before a fetch and sets it once a
                // non-empty list or the null-list fallback is in place; like the other display
                // flags it reads false while busy.
                return this._isNotEmpty && !this._isBusy; 
            }
            
            set 
            { 
                this._isNotEmpty = value;
                this.OnPropertyChanged("IsNotEmpty");
            }
        }

        /// <summary>
        /// private boolean to idicate if scanning mode
        /// </summary>
        private bool _isScanMode;

        /// <summary>
        /// Gets or sets a value indicating whether the IsScanMode
        /// </summary>
        public bool IsScanMode
        {
            get
            {
                return this._isScanMode;
            }

            set
            {
                this._isScanMode = value;
                this.OnPropertyChanged("IsScanMode");
            }
        }

        /// <summary>
        /// private boolean property
        /// </summary>
        private bool _showDefaultMessage;

        /// <summary>
        /// Gets or sets a value indicating whether to Show the default Message
        /// </summary>
        public bool ShowDefaultMessage
        {
            get 
            {
                // When true the page shows TextNobenefitsareavailable; GetMonthBenefits turns it
                // on for an empty or missing benefit list and the navigation paths turn it off.
                return this._showDefaultMessage && !this._isBusy; 
            }
            
            set 
            { 
                this._showDefaultMessage = value;
                this.OnPropertyChanged("ShowDefaultMessage");
            }
        }
        /// <summary>
        /// private boolean property to indicate whether upc process was active or not
        /// </summary>
        private bool _isUPCProcess;

        /// <summary>
        /// Gets or sets a value indicating whether to IsUPCProcess
        /// </summary>
        public bool IsUPCProcess
        {
            get
            {
                return this._isUPCProcess && !this._isBusy;
            }

            set
            {
                this._isUPCProcess = value;
                this.OnPropertyChanged("IsUPCProcess");
            }
        }

        /// <summary>
        /// private _benefitItemsC property
        /// </summary>
        private BenefitItemList _benefitItemsC;

        /// <summary>
        /// Gets or sets a value indicating whether to BenefitCItems
        /// </summary>
        public BenefitItemList BenefitCItems
        {
            get
            {
                // Returns null whenever the current panel is hidden or the model is busy, so
                // callers that null-check before clearing skip the clear in those states, and a
                // hidden panel binds to nothing.
                if (this.StackLayoutVisibleCurrent)
                {
                    return this._benefitItemsC;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // The backing field is stored regardless of visibility, so a list built while the
                // panel is hidden shows up when StackLayoutVisibleCurrent becomes true and
                // re-raises BenefitCItems.
                this._benefitItemsC = value;
                if (this.StackLayoutVisibleCurrent)
                {
                    this.OnPropertyChanged("BenefitCItems");
                }
            }
        }

        /// <summary>
        /// private _benefitItemsF property
        /// </summary>
        private BenefitItemList _benefitItemsF;

        /// <summary>
        /// Gets or sets a value indicating whether to BenefitFItems
        /// </summary>
        public BenefitItemList BenefitFItems
        {
            get
            {
                // Mirrors BenefitCItems for the future panel, gated by StackLayoutVisibleFuture
                // and therefore also by _isBusy.
                if (this.StackLayoutVisibleFuture)
                {
                    return this._benefitItemsF;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this._benefitItemsF = value;
                if (this.StackLayoutVisibleFuture)
                {
                    this.OnPropertyChanged("BenefitFItems");
                }
            }
        }
        /// <summary>
        /// Placeholder list that GetMonthBenefits resets to empty together with
        /// IsZeroBenefitAvailable; the clear paths empty it in place or release it.
        /// </summary>
        private BenefitIINewtemList _zeroBenefitItems;
        public BenefitIINewtemList ZeroBenefitItems
        {
            get
            {
                return this._zeroBenefitItems;
            }

            set
            {
                this._zeroBenefitItems = value;
                this.OnPropertyChanged("ZeroBenefitItems");
            }
        }

        /// <summary>
        /// private _stackLayoutVisibleCurrent property
        /// </summary>
        private bool _stackLayoutVisibleCurrent;

        /// <summary>
        /// Gets or sets a value indicating whether to StackLayoutVisibleCurrent
        /// </summary>
        public bool StackLayoutVisibleCurrent
        {
            get
            {
                // Visibility combines the requested state with _isBusy, so a panel set visible
                // during a load appears only after IsBusy becomes false.
                return this._stackLayoutVisibleCurrent && !this._isBusy;
            }

            set
            {
                this._stackLayoutVisibleCurrent = value;
                this.OnPropertyChanged("StackLayoutVisibleCurrent");
                // The re-check reads the combined getter, so BenefitCItems is re-raised only when
                // the panel will actually show it.
                if (this.StackLayoutVisibleCurrent)
                {
                    this.OnPropertyChanged("BenefitCItems");
                }
            }
        }

        /// <summary>
        /// private _stackLayoutVisibleFuture property
        /// </summary>
        private bool _stackLayoutVisibleFuture;

        /// <summary>
        /// Gets or sets a value indicating whether to StackLayoutVisibleFuture
        /// </summary>
        public bool StackLayoutVisibleFuture
        {
            get
            {
                return this._stackLayoutVisibleFuture && !this._isBusy;
            }

            set
            {
                this._stackLayoutVisibleFuture = value;
                this.OnPropertyChanged("StackLayoutVisibleFuture");
                if (this.StackLayoutVisibleFuture)
                {
                    this.OnPropertyChanged("BenefitFItems");
                }
            }
        }

        /// <summary>
        /// _isFutureBenefitsBusy
        /// </summary>
        private bool _isFutureBenefitsBusy;

        /// <summary>
        /// Gets or sets a value indicating whether IsFutureBenefitsBusy
        /// </summary>
        public bool IsFutureBenefitsBusy
        {
            get
            {
                // Any of the three sub-flags, ORed with _isBusy, feeds the aggregate IsBusy
                // getter; set around the by-month requests in GetMonthBenefits,
                // GetBenefitMonthsFuture and the date selection paths.
                return _isFutureBenefitsBusy || this._isBusy;
            }

            set
            {
                this._isFutureBenefitsBusy = value;
                this.OnPropertyChanged("IsFutureBenefitsBusy");
                // IsBusy and the two button background colors derive from this flag, so all are
                // raised together.
                this.OnPropertyChanged("IsBusy");
                this.OnPropertyChanged("DarkButtonBackgroundColor");
                this.OnPropertyChanged("LightButtonBackgroundColor");
            }
        }

        /// <summary>
        /// _isCurrentMonthsBusy
        /// </summary>
        private bool _isCurrentMonthsBusy;

        /// <summary>
        /// Gets or sets a value indicating whether IsCurrentMonthsBusy
        /// </summary>
        public bool IsCurrentMonthsBusy
        {
            get
            {
                // Keeps IsBusy reporting true after refresh clears _isBusy while the current-month
                // request it started is still awaiting; GetMonthBenefits resets this flag only
                // after the response arrives.
                return _isCurrentMonthsBusy || this._isBusy;
            }

            set
            {
                this._isCurrentMonthsBusy = value;
                this.OnPropertyChanged("IsCurrentMonthsBusy");
                this.OnPropertyChanged("IsBusy");
                this.OnPropertyChanged("DarkButtonBackgroundColor");
                this.OnPropertyChanged("LightButtonBackgroundColor");
            }
        }

        /// <summary>
        /// _isFutureBenefitMonthsBusy
        /// </summary>
        private bool _isFutureBenefitMonthsBusy;

        /// <summary>
        /// Gets or sets a value indicating whether IsFutureBenefitMonthsBusy
        /// </summary>
        public bool IsFutureBenefitMonthsBusy
        {
            get
            {
                // Set around the month-list requests in GetBenefitMonths and
                // GetBenefitMonthsFuture, and reset once the months are in.
                return _isFutureBenefitMonthsBusy || this._isBusy;
            }

            set
            {
                this._isFutureBenefitMonthsBusy = value;
                this.OnPropertyChanged("IsFutureBenefitMonthsBusy");
                this.OnPropertyChanged("IsBusy");
                this.OnPropertyChanged("DarkButtonBackgroundColor");
                this.OnPropertyChanged("LightButtonBackgroundColor");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsBusy
        /// Doing IO, or making network request.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Reads the three sub-flag getters, each of which already includes _isBusy, so the
                // result is true if any load of any kind is marked.
                if (this.IsFutureBenefitsBusy ||
                    this.IsFutureBenefitMonthsBusy ||
                    this.IsCurrentMonthsBusy ||
                    this._isBusy)
                {
                    return true;
                }

                return false;
            }

            set
            {
                // Only the private flag is written; the sub-flags keep their values, so setting
                // false here does not end a sub-load that is still running.
                this._isBusy = value;
                this.OnPropertyChanged("IsBusy");

                this.OnPropertyChanged("DarkButtonBackgroundColor");
                this.OnPropertyChanged("LightButtonBackgroundColor");

                // Every getter that combines its value with _isBusy is raised here so bindings
                // re-evaluate together when the flag flips.
                this.OnPropertyChanged("IsFutureBenefitMonthsBusy");
                this.OnPropertyChanged("IsFutureBenefitsAvailable");
                this.OnPropertyChanged("IsFutureDate1");
                this.OnPropertyChanged("IsFutureDate2");
                this.OnPropertyChanged("IsNotEmpty");
                this.OnPropertyChanged("IsUPCProcess");
                this.OnPropertyChanged("ShowDefaultMessage");
                this.OnPropertyChanged("ShowFMLine");
                this.OnPropertyChanged("ShowFallbackMessage");
                this.OnPropertyChanged("StackLayoutVisibleCurrent");
                this.OnPropertyChanged("StackLayoutVisibleFuture");
                // The item lists are re-raised only when leaving the busy state, because their
                // getters return null while busy.
                if (!this._isBusy)
                {
                    this.OnPropertyChanged("BenefitCItems");
                    this.OnPropertyChanged("BenefitFItems");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether FutureDate1 is set or not
        /// </summary>
        public bool IsFutureDate1
        {
            get
            {
                // Shows the first date selector only when its label exists and nothing is loading.
                return !string.IsNullOrEmpty(FutureDate1) && !this._isBusy;
            }
        }

        /// <summary>
        /// Gets a value indicating whether FutureDate2 is set or not
        /// </summary>
        public bool IsFutureDate2
        {
            get
            {
                return !string.IsNullOrEmpty(FutureDate2) && !this._isBusy;
            }
        }

        /// <summary>
        /// private string property to store current fetch date
        /// </summary>
        private string _currentfutureDate;

        /// <summary>
        /// Gets or sets the current future date
        /// </summary>
        public string CurrentfutureDate
        {
            get
            {
                return _currentfutureDate;
            }

            set
            {
                // Holds the month number of the first upcoming month as unpadded text;
                // GetFutureData compares it with IssueMonth to decide which date selector is
                // active.
                _currentfutureDate = value;
                this.OnPropertyChanged("CurrentfutureDate");
            }
        }

        /// <summary>
        /// private futureDate1 property
        /// </summary>
        private string _futureDate1;

        /// <summary>
        /// Gets or sets the Future month 1
        /// </summary>
        public string FutureDate1
        {
            get
            {
                return this._futureDate1;
            }

            set
            {
                this._futureDate1 = value;
                this.OnPropertyChanged("FutureDate1");
                this.OnPropertyChanged("IsFutureDate1");
            }
        }

        /// <summary>
        /// private futureDate2 property
        /// </summary>
        private string _futureDate2;

        /// <summary>
        /// Gets or sets the Future month 2
        /// </summary>
        public string FutureDate2
        {
            get
            {
                return this._futureDate2;
            }

            set
            {
                this._futureDate2 = value;
                this.OnPropertyChanged("FutureDate2");
                this.OnPropertyChanged("IsFutureDate2");
            }
        }

        /// <summary>
        /// private futureDate1Active property
        /// </summary>
        private bool _futureDate1Active;

        /// <summary>
        /// Gets or sets a value indicating whether futureDate1Active is active or not
        /// </summary>
        public bool FutureDate1Active
        {
            get
            {
                return this._futureDate1Active;
            }

            set
            {
                // One of the two date selectors is treated as active: true marks FutureDate1,
                // false marks FutureDate2, and all six color properties flip together.
                this._futureDate1Active = value;
                this.OnPropertyChanged("FutureDate1Active");
                this.OnPropertyChanged("BorderColorDate2");
                this.OnPropertyChanged("BorderColorDate1");
                this.OnPropertyChanged("BackgroundColorDate1");
                this.OnPropertyChanged("BackgroundColorDate2");
                this.OnPropertyChanged("TextColorDate1");
                this.OnPropertyChanged("TextColorDate2");
            }
        }
        /// <summary>
        /// Read once from configuration in the constructor.
        /// </summary>
        private bool _isEnableZeroRemainingBenefitBalance;
        public bool IsEnableZeroRemainingBenefitBalance
        {
            get
            {
                return this._isEnableZeroRemainingBenefitBalance;
            }

            set
            {
                this._isEnableZeroRemainingBenefitBalance = value;
                this.OnPropertyChanged("IsEnableZeroRemainingBenefitBalance");
            }
        }

        /// <summary>
        /// Set false in the constructor and in GetMonthBenefits when benefits load;
        /// GetMonthBenefits also clears the static
        /// CurrentUserSingleton.IsZeroRemainingBenefitAvailable at the same time.
        /// </summary>
        private bool _isZeroBenefitAvailable;
        public bool IsZeroBenefitAvailable
        {
            get
            {
                return this._isZeroBenefitAvailable;
            }

            set
            {
                this._isZeroBenefitAvailable = value;
                this.OnPropertyChanged("IsZeroBenefitAvailable");
            }
        }

        /// <summary>
        /// Gets a value indicating whether BorderColorDate1 is active or not
        /// </summary>
        public Xamarin.Forms.Color BorderColorDate1
        {
            get
            {
                // The active selector gets the dark enabled theme color and the other the disabled
                // color; BorderColorDate2 applies the opposite test.
                if (this.FutureDate1Active)
                {
                    return thememanager.DarkButtonEnabledBackgroundColor;
                }
                else
                {
                    return thememanager.ButtonDisabledBackgroundColor;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether BorderColorDate2 is active or not
        /// </summary>
        public Xamarin.Forms.Color BorderColorDate2
        {
            get
            {
                // Inverse of BorderColorDate1, so the two borders never share a color for a given
                // FutureDate1Active value.
                if (!this.FutureDate1Active)
                {
                    return thememanager.DarkButtonEnabledBackgroundColor;
                }
                else
                {
                    return thememanager.ButtonDisabledBackgroundColor;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether BackgroundColorDate1 is active or not
        /// </summary>
        public Xamarin.Forms.Color BackgroundColorDate1
        {
            get
            {
                // White background for the active selector and light gray for the other; the text
                // colors use black versus dark gray the same way.
                if (this.FutureDate1Active)
                {
                    return Xamarin.Forms.Color.White;
                }
                else
                {
                    return Xamarin.Forms.Color.LightGray;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether BackgroundColorDate2 is active or not
        /// </summary>
        public Xamarin.Forms.Color BackgroundColorDate2
        {
            get
            {
                if (!this.FutureDate1Active)
                {
                    return Xamarin.Forms.Color.White;
                }
                else
                {
                    return Xamarin.Forms.Color.LightGray;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether TextColorDate1 is active or not
        /// </summary>
        public Xamarin.Forms.Color TextColorDate1
        {
            get
            {
                if (this.FutureDate1Active)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    return Xamarin.Forms.Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether TextColorDate2 is active or not
        /// </summary>
        public Xamarin.Forms.Color TextColorDate2
        {
            get
            {
                if (!this.FutureDate1Active)
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    return Xamarin.Forms.Color.DarkGray;
                }
            }
        }
        /// <summary>
        /// Configuration service resolved per instance; the zero-balance flag and
        /// TextTypeTextOrHtml both read from it.
        /// </summary>
        Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();

        /// <summary>
        /// Gets TextType TextType Html
        /// </summary>
        public TextType TextTypeTextOrHtml
        {
            get
            {
                // Passes through the configuration's text-or-HTML setting unchanged.
                return config.TextTypeTextOrHtml;
            }
        }

        #region Static Methods

        #endregion
        /// <summary>
        /// Both start empty so ShowFallbackMessage is false until GetMonthBenefits sets them.
        /// </summary>
        private string _fallbackMessage1 = "";
        private string _fallbackMessage2 = "";
        /// <summary>
        /// Starts true so every visibility getter gated on _isBusy reads false before the first
        /// refresh completes.
        /// </summary>
        private bool _isBusy = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyBenefitsPageViewModel" /> class.
        /// </summary>
        /// <param name="navigator">The navigator instance</param>
        /// <param name="service">The service</param>
        /// <param name="dialogProvider">The dialogProvider</param>
        /// <param name="viewFactory">The view factory</param>
        public MyBenefitsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, IAppContext appContext)
             : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // Sets the page title and the shared BaseConfiguration.TabName to the current-tab
            // texts in the active language.
            this.Title = BaseConfiguration.TextBenefits[BaseConfiguration.LangNum];
            BaseConfiguration.TabName = BaseConfiguration.TextCurrent[BaseConfiguration.LangNum];
            // The zero-balance option comes from configuration, while the zero-benefit
            // availability starts false until a load decides.
            IsEnableZeroRemainingBenefitBalance = this.config.EnableZeroRemainingBenefitBalance;
            IsZeroBenefitAvailable = false;
            MessagingCenter.Subscribe<string, string>("AndroidPermission", "AndroidPermission", (sender, arg) =>
            {
            });
            // Both commands take the tapped MobileBenefit as their parameter and route to
            // ShowAPLBrand after storing it on the shared user.
            this.BenefitSelectedCWithParameterCommand = new Command<MobileBenefit>(this.OnBenefitSelectedC);
            this.BenefitFSelectedWithParameterCommand = new Command<MobileBenefit>(this.OnBenefitFSelected);
            // The subscriber object is the string literal, not this instance, and the message
            // argument carries a row index as text.
            MessagingCenter.Subscribe<string, string>("BenefitCellAction", "BenefitCellAction", (sender, arg) =>
            {
                // int.Parse throws FormatException for non-numeric text; an index at or past the
                // end of TempMobileRALRIVELBenefit, or a null list, pops the modal page instead.
                int Index = int.Parse(arg);
                if (TempMobileRALRIVELBenefit != null && Index < TempMobileRALRIVELBenefit.Count)
                {
                    // Stores the row and the month it belongs to on the shared user object before
                    // ShowAPLBrand navigates.
                    var benefit = TempMobileRALRIVELBenefit.ElementAt(Index);
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = benefit;
                    CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
                    this.ShowAPLBrand();
                }
                else
                {
                    this._navigation.PopModalAsync();
                }
            });

            // Handles a picked date: the argument is a date string parsed by Convert.ToDateTime
            // under the current culture, so text it cannot parse throws FormatException inside the
            // handler.
            MessagingCenter.Subscribe<string, string>(
            "FutureDateSelect",
            "DateSelected",
            (sender, arg) =>
            {
                if (this._navigation != null)
                {
                    var vm = Convert.ToDateTime(arg);
                    // Wraps the picked date in a MobileBenefitList whose formatted label is the
                    // raw argument and whose IssueYear and IssueMonth are the parsed numbers
                    // without padding, so month 3 becomes "3".
                    var benefitDate = new MobileBenefitList()
                    {
                        FutureDateFormatted = arg
                    };
                    benefitDate.IssueYear = vm.Year.ToString();
                    benefitDate.IssueMonth = vm.Month.ToString();

                    // Marking isFutureDateSelect here makes the inner branch below take the
                    // selected date when the cache has expired.
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = true;
                    CurrentUserSingleton.Instance.CurrentUser.selectedBenefitDate = benefitDate;
                    {
                        // The date used by the by-month request is read from the wrapper's
                        // FutureDate and stored both on the shared user and in
                        // CurrentBenefitsDate.
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime?(benefitDate.FutureDate);
                        this.CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;

                        // Only an expired NextRetrieveDateTime clears the lists and labels; with a
                        // fresh cache the existing lists stay until GetFutureData replaces them.
                        if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                        {
                            if (this.FutureBenefitMonths != null)
                            {
                                // With an expired cache the months list and all three item lists
                                // are emptied in place.
                                this.FutureBenefitMonths.Clear();
                            }

                            if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
                            {
                                this.BenefitCItems.Items.Clear();
                            }

                            if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
                            {
                                this.BenefitFItems.Items.Clear();
                            }
                            if (this.ZeroBenefitItems != null && this.ZeroBenefitItems.Items != null)
                            {
                                this.ZeroBenefitItems.Items.Clear();
                            }

                            // Labels and periods reset first, then the selected month's labels are
                            // rebuilt below.
                            this.CurrentMonth = string.Empty;
                            this.CurrentYear = string.Empty;
                            this.BenefitsPeriod = string.Empty;
                            this.BenefitsFMPeriod = string.Empty;
                            IsFutureBenefitsAvailable = false;
                            if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                            {
                                this.CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                                // The month name table is indexed by month number and language;
                                // the flags then record that a specific month is selected, so
                                // later GetMonthBenefits calls use the by-month request.
                                this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                                this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                                CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                                CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                            }
                        }
                        // GetAwaiter is called without GetResult, so the handler does not wait;
                        // GetFutureData continues on its own and updates the future panel when its
                        // request returns.
                        GetFutureData().GetAwaiter();
                    }
                }
            });

            // Because the subscriber is the interned string "Refresh", this removes a handler
            // registered by an earlier instance, so only the newest instance answers the Refresh
            // message.
            MessagingCenter.Unsubscribe<string, string>("Refresh", "MyBenefitsPage");
            MessagingCenter.Subscribe<string, string>(
            "Refresh",
            "MyBenefitsPage",
            (sender, arg) =>
            {
                // cleanup marks the page busy and, with an expired cache, drops all lists; refresh
                // then rebuilds the page and starts a load.
                cleanup();
                refresh();
            });

            MessagingCenter.Subscribe<String, String>("Cleanup", "MyBenefitsPageCleanup", (sender, arg) =>
            {
                // Running cleanup alone leaves the page busy until something calls refresh.
                this.cleanup();
            });
        }
        private void cleanup()
        {
            // With a user present, collections are dropped only when NextRetrieveDateTime has
            // passed, so a refresh within the cache window keeps the loaded data.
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
            // The card label and both date labels are reset in every case, and IsBusy ends true so
            // the panels hide until refresh finishes.
            this.ActiveEBTCard = string.Empty;
            this.FutureDate1 = string.Empty;
            this.FutureDate2 = string.Empty;
            this.IsBusy = true;
        }
        private void CleanupCollection()
        {
            // Each collection is emptied before it is released, so bindings still holding the same
            // instance see an empty list.
            if (this.Futurebenefits != null)
            {
                this.Futurebenefits.Clear();
                this.Futurebenefits = null;
            }
            //ralrivel
            if (this.BenefitCItems != null)
            {
                // BenefitCItems reads null while its panel is hidden or the page is busy, so this
                // block runs only when the current panel is showing.
                if (this.BenefitCItems.Items != null)
                {
                    this.BenefitCItems.Items.Clear();
                }

                // The setter stores the value regardless of visibility, so assigning null releases
                // the backing list.
                this.BenefitCItems = null;
            }
            //fm
            if (this.BenefitFItems != null)
            {
                if (this.BenefitFItems.Items != null)
                {
                    this.BenefitFItems.Items.Clear();
                }

                this.BenefitFItems = null;
            }
            if (this.ZeroBenefitItems != null)
            {
                if (this.ZeroBenefitItems.Items != null)
                {
                    this.ZeroBenefitItems.Items.Clear();
                }

                this.ZeroBenefitItems = null;
            }
            if (this.FutureBenefitMonths != null)
            {
                this.FutureBenefitMonths.Clear();
                this.FutureBenefitMonths = null;
            }

            if (this.TempMobileRALRIVELBenefit != null)
            {
                this.TempMobileRALRIVELBenefit.Clear();
                this.TempMobileRALRIVELBenefit = null;
            }

            if (this.TempMobileFMBenefit != null)
            {
                this.TempMobileFMBenefit.Clear();
                this.TempMobileFMBenefit = null;
            }

            if (this.MobileBenefits != null)
            {
                this.MobileBenefits.Clear();
                this.MobileBenefits = null;
            }

            // Items2 and ItemsII are emptied in place rather than released, and listeners receive
            // the emptied collections through the static event.
            if (this.Items2 != null)
            {
                this.Items2.Items.Clear();
                OnBenefitListChange(this.Items2.Items);
            }
            if (this.ItemsII != null)
            {
                this.ItemsII.Items.Clear();
                OnBenefitListChange(this.ItemsII.Items);
            }

            this.CurrentYear = string.Empty;
            this.CurrentMonth = string.Empty;
            this.BenefitsPeriod = string.Empty;
            this.BenefitsFMPeriod = string.Empty;
            // Hiding both panels and clearing IsFutureBenefitsAvailable leaves the page blank
            // until the next load.
            this.StackLayoutVisibleCurrent = false;
            this.StackLayoutVisibleFuture = false;
            this.IsFutureBenefitsAvailable = false;
            // Moving the expiry a day back forces the next GetMonthBenefits to call the service
            // again.
            CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Parameterless constructor that skips the subscriptions and command setup; the two
        /// parameter commands assigned in the other constructor stay null.
        /// </summary>
        public MyBenefitsPageViewModel() { }
        #region Override Methods

        /// <summary>
        /// Refresh the form, clear out text and fields
        /// </summary>
        public override void refresh()
        {
            // FaTitle takes the index-0 benefits text regardless of LangNum, while Title below
            // follows the active language.
            FaTitle = BaseConfiguration.TextBenefits[0];
            base.refresh();
            // Marks the page busy first so all gated getters hide content while the state below is
            // rebuilt.
            this.IsBusy = true;
            this.Title = BaseConfiguration.TextBenefits[BaseConfiguration.LangNum];
            // These text properties read language tables on each get, so raising their names is
            // how a language change reaches the bindings.
            this.OnPropertyChanged("TextUPCScan");
            this.OnPropertyChanged("TextFutureBenefits");
            this.OnPropertyChanged("UPCScanButtonWidth");
            this.OnPropertyChanged("TextFarmersMarketButton");
            this.OnPropertyChanged("FarmersMarketButtonColor");
            this.OnPropertyChanged("FarmersMarketButtonTextColor");
            this.OnPropertyChanged("TextCurrentButton");
            this.OnPropertyChanged("TextFuture");
            this.OnPropertyChanged("TextFutureButton");
            // Sub-load flags are reset before any fetch starts, so the fetch started below sets
            // its own flag fresh.
            this.IsFutureBenefitsBusy = false;
            this.IsFutureBenefitMonthsBusy = false;
            this.IsCurrentMonthsBusy = false;
            this.StackLayoutVisibleCurrent = false;
            this.StackLayoutVisibleFuture = false;
            // Defaults to the current panel; only an expired cache combined with
            // isFutureDateSelect switches to the future panel.
            bool displayBenefits = true;
            this.Futurebenefits = new ObservableCollection<MobileBenefitList>();
            if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
            {
                if (this.Futurebenefits != null)
                {
                    this.Futurebenefits.Clear();
                }

                if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
                {
                    this.BenefitCItems.Items.Clear();
                }

                if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
                {
                    this.BenefitFItems.Items.Clear();
                }
                if (this.ZeroBenefitItems != null && this.ZeroBenefitItems.Items != null)
                {
                    this.ZeroBenefitItems.Items.Clear();
                }

                // With an expired cache, refresh empties the lists, labels and months in place
                // before choosing which panel to load.
                this.IsUPCProcess = false;
                this.CurrentMonth = string.Empty;
                this.CurrentYear = string.Empty;
                this.BenefitsPeriod = string.Empty;
                this.BenefitsFMPeriod = string.Empty;
                IsFutureBenefitsAvailable = false;
                if (this.FutureBenefitMonths != null)
                {
                    this.FutureBenefitMonths.Clear();
                }
                // ShowAPLBrand copies isSetCurrentBenefitDate into isFutureDateSelect, so
                // returning from the detail page after viewing a future month reopens the future
                // panel on that month.
                if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                {
                    this.CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                    this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                    this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    displayBenefits = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                }
                else
                {
                    displayBenefits = true;
                }
            }

            // Neither fetch is awaited: each runs synchronously until its first await, then this
            // method continues and sets the colors and panels while the request is pending.
            if (displayBenefits)
            {
                GetMonthBenefits().GetAwaiter();
            }
            else
            {
                this.GetBenefitMonthsFuture().GetAwaiter();
            }

            // The selected tab gets the navigation bar color and dark text, the other the light
            // enabled color and light text; with displayBenefits false the Future button is
            // highlighted.
            this.CurrentButtonColor = displayBenefits ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
            this.CurrentButtonTextColor = displayBenefits ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;
            this.FutureButtonColor = !displayBenefits ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
            this.FutureButtonTextColor = !displayBenefits ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;

            this.StackLayoutVisibleCurrent = displayBenefits;
            this.StackLayoutVisibleFuture = !displayBenefits;
            // Clearing _isBusy here lets the panels show, while the sub-load flag set inside the
            // started fetch keeps IsBusy true until that fetch finishes.
            this.IsBusy = false;
        }

        /// <summary>
        /// Get the list of benefits the current assigned AL has.
        /// </summary>
        public async override Task GetMonthBenefits()
        {
            // Resets the fallback texts, the FM line and the source marker fbm before deciding
            // whether to fetch.
            this.IsBusy = true;
            this.FallbackMessage1 = "";
            this.FallbackMessage2 = "";
            string fbm = "";
            ShowFMLine = false;

            // A cached result is reused until NextRetrieveDateTime passes; after a successful
            // fetch the expiry moves BenefitRefreshMinutes ahead, while a null response leaves it
            // unchanged so the next call tries again.
            if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
            {
                // IsNotEmpty is cleared only when a fetch is about to happen.
                this.IsNotEmpty = false;
                MobileBenefit[] response = null;
                // The no-benefits text is the connection message when an internet error is flagged
                // for display, and the localized default text otherwise.
                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                    TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
                }
                // The default message stays off during the request; the result branches below turn
                // it on when nothing came back.
                ShowDefaultMessage = false;

                response = null;
                // isSetCurrentBenefitDate false asks for the current month; true asks for the
                // month in CurrentBenefitsDate, which must already hold a value. Each branch
                // raises its own sub-flag around the await.
                if (!CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate)
                {
                    IsCurrentMonthsBusy = true;
                    FutureDate2 = string.Empty;
                    FutureDate1 = string.Empty;
                    response = (MobileBenefit[])await base.ProcessWebServiceRequest(WebServiceRequestType.CURRENTMONTHBENEFITS);
                    IsCurrentMonthsBusy = false;
                }
                else
                {
                    IsFutureBenefitsBusy = true;
                    response = (MobileBenefit[])await base.ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);
                    IsFutureBenefitsBusy = false;
                }

                if (response != null)
                {
                    // Splits the response by CategoryCode, keeping order: "97" entries go to
                    // TempMobileFMBenefit and all others to TempMobileRALRIVELBenefit. For codes
                    // "01", "97", "02" the first list gets "01" and "02", the second "97". Each
                    // entry needs a non-null CategoryCode.
                    var responseList = response.OfType<MobileBenefit>().ToList();
                    var temp = new List<MobileBenefit>();
                    foreach (MobileBenefit x in responseList)
                    {
                        if (!x.CategoryCode.Equals("97"))
                        {
                            temp.Add(x);
                        }
                    }
                    this.TempMobileRALRIVELBenefit = temp;
                    var tempFM = new List<MobileBenefit>();
                    foreach (MobileBenefit x in responseList)
                    {
                        if (x.CategoryCode.Equals("97"))
                        {
                            tempFM.Add(x);
                        }
                    }
                    this.TempMobileFMBenefit = tempFM;
                    CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddMinutes(BaseConfiguration.BenefitRefreshMinutes);
                }
                else
                {
                    // A null response drops both cached lists, which leads to the no-benefits
                    // branches below.
                    this.TempMobileRALRIVELBenefit = null;
                    this.TempMobileFMBenefit = null;
                }
            }

            //RALRIVEL
            if (this.TempMobileRALRIVELBenefit != null)
            {
                // Only a current-month load derives the month from the first entry; a by-month
                // load keeps the month already in CurrentBenefitsDate.
                if (!CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate && this.TempMobileRALRIVELBenefit.Count() > 0)
                {
                    MobileBenefit first = this.TempMobileRALRIVELBenefit[0];
                    if (string.IsNullOrEmpty(first.IssueMonth) || string.IsNullOrEmpty(first.IssueYear))
                    {
                        // Without issue fields the shared date falls back to now, but
                        // CurrentBenefitsDate and the month labels keep their previous values.
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime?(DateTime.Now);
                    }
                    else
                    {
                        // Builds day 1 of the issue month, so IssueMonth "3" with IssueYear Y
                        // gives the first of month 3 in year Y; int.Parse throws on non-numeric
                        // fields.
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime?(new DateTime(int.Parse(first.IssueYear), int.Parse(first.IssueMonth), 1));
                        this.CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                        this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                        this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    }
                }
                if (this.TempMobileRALRIVELBenefit.Count != 0)
                {
                    // fbm starts as the first entry's Source and is replaced by each later "E" or
                    // "F" source, so the last one wins. Sources A, E, F end as F and every entry's
                    // Source is rewritten to F. Sources A, B leave fbm as A and the entries
                    // untouched.
                    fbm = this.TempMobileRALRIVELBenefit.ElementAt(0).Source;
                    foreach (MobileBenefit x in this.TempMobileRALRIVELBenefit)
                    {
                        if (x.Source.Equals("E") || x.Source.Equals("F"))
                        {
                            fbm = x.Source;
                        }
                    }
                    if (fbm.Equals("E") ||
                        fbm.Equals("F"))
                    {
                        foreach (MobileBenefit x in this.TempMobileRALRIVELBenefit)
                        {
                            x.Source = fbm;
                        }
                    }

                    // The factory output is narrowed to MobileBenefitGroup entries; a
                    // current-month load fills the current panel list and a by-month load fills
                    // the future one.
                    var output = WCCExtensions.Helper.BenefitsFactory.BenefitsFactoryManager(this.TempMobileRALRIVELBenefit.ToArray());
                    if (!CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate)
                    {
                        BenefitCItems = new BenefitItemList(output.OfType<MobileBenefitGroup>().ToList());
                    }
                    else
                    {
                        BenefitFItems = new BenefitItemList(output.OfType<MobileBenefitGroup>().ToList());
                    }
                    // Items2 gets its own flat copy of the entries; ItemsII and ZeroBenefitItems
                    // are reset to empty lists and both zero-balance flags cleared.
                    Items2 = new BenefitINewtemList(this.TempMobileRALRIVELBenefit);
                    //Add Items to Item2 so no NullReferenceException issue in LandingPage
                    ItemsII = new BenefitIINewtemList(new List<MobileBenefit>());
                    ZeroBenefitItems = new BenefitIINewtemList(new List<MobileBenefit>());
                    IsZeroBenefitAvailable = false;
                    DraviRia.Extensions.CurrentUserSingleton.IsZeroRemainingBenefitAvailable = false;
                    IsNotEmpty = true;
                    MobileBenefit prog = this.TempMobileRALRIVELBenefit.ElementAt(0);
                    // The period label comes from the first entry only, as "start - end" built
                    // from the raw strings.
                    this.BenefitsPeriod = string.Format("{0} - {1}", prog.BenefitStartDate, prog.BenefitEndDate);
                    // With no start date the shared BaseConfiguration values become today and one
                    // month later minus a day, so a start on day 10 of a month ends on day 9 of
                    // the next.
                    if (string.IsNullOrEmpty(prog.BenefitStartDate))
                    {
                        DateTime benStartDate = DateTime.Now;
                        BaseConfiguration.BenefitStartDate = DateTime.Today.ToString();
                        var benEndDate = benStartDate.AddMonths(1).AddDays(-1);
                        BaseConfiguration.BenefitEndDate = benEndDate.ToString();
                        Console.WriteLine(string.Format("{0} - {1} ", BaseConfiguration.BenefitStartDate, BaseConfiguration.BenefitEndDate));
                    }
                    else
                    {
                        // Otherwise each date string is split on '/' and only the middle part is
                        // kept, so a value shaped like a/b/c stores b; a string without a slash
                        // throws IndexOutOfRangeException.
                        string[] tempBenStartDate = prog.BenefitStartDate?.ToString().Split('/');
                        string[] tempBenEndDate = prog.BenefitEndDate?.ToString().Split('/');

                        BaseConfiguration.BenefitStartDate = tempBenStartDate[1];
                        BaseConfiguration.BenefitEndDate = tempBenEndDate[1];
                    }

                    // Listeners receive the new flat list through the static event once both
                    // wrappers are in place.
                    OnBenefitListChange(this.Items2.Items);
                    if (ItemsII.Items != null && ItemsII.Items.Count > 0)
                        OnBenefitListChange(this.ItemsII.Items);
                }
                else
                {
                    // An empty list clears the period, shows the no-benefits message and clears
                    // CurrentBenefitsDate.
                    this.BenefitsPeriod = "";
                    if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                    {
                        Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                        TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
                    }
                    else
                    {
                        TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
                    }

                    this.ShowDefaultMessage = true;
                    this.CurrentBenefitsDate = null;
                }
            }
            else
            {
                // A null list takes the same steps and additionally sets IsNotEmpty true.
                this.BenefitsPeriod = "";
                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                    TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
                }

                this.ShowDefaultMessage = true;
                this.CurrentBenefitsDate = null;
                this.IsNotEmpty = true;
            }

            //FM
            if (this.TempMobileFMBenefit != null)
            {
                // The FM list repeats the month derivation, so when both lists have entries the FM
                // list's first entry decides the final date.
                if (!CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate && this.TempMobileFMBenefit.Count() > 0)
                {
                    MobileBenefit first = this.TempMobileFMBenefit[0];
                    if (string.IsNullOrEmpty(first.IssueMonth) || string.IsNullOrEmpty(first.IssueYear))
                    {
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime?(DateTime.Now);
                    }
                    else
                    {
                        CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = new DateTime?(new DateTime(int.Parse(first.IssueYear), int.Parse(first.IssueMonth), 1));
                        this.CurrentBenefitsDate = CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate;
                        this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                        this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    }
                }
                if (this.TempMobileFMBenefit.Count != 0)
                {
                    // The FM sources are consulted only when the main list produced no marker,
                    // which happens when it was null or empty.
                    if (fbm.Equals(""))
                    {
                        fbm = this.TempMobileFMBenefit.ElementAt(0).Source;
                        foreach (MobileBenefit x in this.TempMobileFMBenefit)
                        {
                            if (x.Source.Equals("E") || x.Source.Equals("F"))
                            {
                                fbm = x.Source;
                            }
                        }
                    }
                    MobileBenefit prog = this.TempMobileFMBenefit.ElementAt(0);
                    // BenefitsFMPeriod comes from the first FM entry; its setter also raises
                    // HasFMBenefits.
                    this.BenefitsFMPeriod = string.Format("{0} - {1}", prog.BenefitStartDate, prog.BenefitEndDate);
                }
                else
                {
                    this.BenefitsFMPeriod = "";
                }
            }
            else
            {
                this.BenefitsFMPeriod = "";
            }

            // Fallback texts appear only for a marker other than "E", "F" or empty; fbm "A" sets
            // both localized texts, and ShowFallbackMessage turns true once the page is not busy.
            if (fbm.Equals("E") ||
                fbm.Equals("F")|| fbm.Equals(""))
            {
                FallbackMessage1 = "";
                FallbackMessage2 = "";
            }
            else
            {
                FallbackMessage1 = BaseConfiguration.TextFallbackMessage1[BaseConfiguration.LangNum];
                FallbackMessage2 = BaseConfiguration.TextFallbackMessage2[BaseConfiguration.LangNum];
            }

            // The FM separator shows only when both lists are non-null and non-empty.
            if (this.TempMobileRALRIVELBenefit != null && this.TempMobileFMBenefit != null &&
                this.TempMobileRALRIVELBenefit.Count != 0 && this.TempMobileFMBenefit.Count != 0)
            {
                ShowFMLine = true;
            }
            // Only _isBusy is cleared here; the sub-flag set around the request was already reset
            // right after the await.
            this.IsBusy = false;
        }

        /// <summary>
        /// Await this method, since there will be lots of async http request
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync()
        {
            // The TaskCompletionSource turns the fire-and-forget main-thread call into a task that
            // completes after the notifications run, or faults with the exception they throw.
            var tcs = new TaskCompletionSource<object>();
            //start on MAIN thread
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    this.OnPropertyChanged("MobileBenefits");
                    this.IsNotEmpty = true;
                    // Listeners get MobileBenefits as it stands, which may be null after
                    // CleanupCollection.
                    OnListChanged(this.MobileBenefits);
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Append the payLoad to request header dictionary
        /// </summary>
        /// <param name="requestType">The request Type</param>
        /// <returns>The preceeded request parameters</returns>
        /// <example>payLoad.Add(WCCWebKeys.OperationStateKeyName, CurrentUserSingleton.Instance.CurrentUser.UserProfile.UserState);</example>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            // Builds the key/value payload for the request types this view model issues; a missing
            // user yields null, and any other request type yields an empty payload.
            var payLoad = new RequestParams();

            if (CurrentUserSingleton.Instance.CurrentUser != null)
            {
                if (requestType == WebServiceRequestType.MYBENEFITSBYMONTH)
                {
                    if (CurrentUserSingleton.Instance.CurrentUser != null)
                    {
                        // Requires CurrentBenefitsDate to hold a value, since .Value on an empty
                        // nullable throws InvalidOperationException; month and year go out as
                        // plain integers, so month 3 is sent as "3".
                        payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                        payLoad.Add("IssueMonth", string.Format("{00}", CurrentBenefitsDate.Value.Month));
                        payLoad.Add("IssueYear", string.Format("{0}", CurrentBenefitsDate.Value.Year));
                        payLoad.Add("EffDateCode", BaseConfiguration.EffDateCode);
                        payLoad.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
                    }
                    Console.WriteLine("by month");
                }
                else if (requestType == WebServiceRequestType.MYBENEFITSMONTHS)
                {
                    // The months request carries only the user token.
                    payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                    Console.WriteLine("In months");
                }
                else if (requestType == WebServiceRequestType.CURRENTMONTHBENEFITS)
                {
                    if (CurrentUserSingleton.Instance.CurrentUser != null)
                    {
                        // Current-month requests carry no month or year, unlike the by-month
                        // request.
                        payLoad.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                        payLoad.Add("EffDateCode", BaseConfiguration.EffDateCode);
                        payLoad.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
                    }
                    Console.WriteLine("In Current month");
                }
            }
            else
            {
                return null;
            }
            return payLoad;
        }

        /// <summary>
        /// Get the list of FUTURE benefits months the current assigned AL has.
        /// </summary>
        public async override void GetBenefitMonths()
        {
            // Sets both the page and the months sub-flag busy and blanks the date labels before
            // requesting the month list.
            IsBusy = true;
            IsFutureBenefitMonthsBusy = true;
            FutureDate2 = string.Empty;
            FutureDate1 = string.Empty;
    
            // The service result is cast to MobileBenefitList[], so the months request must return
            // that element type.
            MobileBenefitList[] response = (MobileBenefitList[])await base.ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSMONTHS);

            IsFutureBenefitMonthsBusy = false;
            // A fresh empty list replaces any previous months, so a null response leaves no months
            // and IsFutureBenefitsAvailable false.
            this.FutureBenefitMonths = new List<DateTime>();
            if (response != null)
            {
                this.FutureBenefitMonths = response.Select(t => t.FutureDate).ToList();

                if (this.FutureBenefitMonths.Count > 0)
                {
                    // FutureDate1 is taken from the first month as returned, before the Sort below
                    // reorders FutureBenefitMonths ascending.
                    FutureDate1 = response[0].FutureDateFormatted;
                    IsFutureBenefitsAvailable = true;
                }
                else
                {
                    IsFutureBenefitsAvailable = false;
                }

                this.FutureBenefitMonths.Sort();
            }
            else
            {
                IsFutureBenefitsAvailable = false;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Get the list of benefits the current assigned AL has.
        /// </summary>
        public async Task GetBenefitMonthsFuture()
        {
            // Marks the page busy before clearing the month collection and date labels and
            // requesting the month list.
            IsBusy = true;

            if (this.Futurebenefits != null)
            {
                this.Futurebenefits.Clear();
            }

            if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
            {
                this.BenefitCItems.Items.Clear();
            }

            if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
            {
                this.BenefitFItems.Items.Clear();
            }
            this.Futurebenefits = new ObservableCollection<MobileBenefitList>();
            IsFutureBenefitMonthsBusy = true;
            FutureDate1 = string.Empty;
            FutureDate2 = string.Empty;
            object[] responseLobj = await base.ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSMONTHS);
            MobileBenefitList[] response = (MobileBenefitList[])responseLobj;
            // Months are ordered by FutureDate ascending before any formatting, so the earliest
            // upcoming month becomes FutureDate1.
            if (response != null && response.Length > 0)
            { 
                FutureBenefitMonths = new List<DateTime>();
                response = response.OrderBy(x => x.FutureDate).ToArray();
                // If the first month lacks a start or end date, each month gets its own by-month
                // request, one after another; CurrentBenefitsDate points at each month in turn
                // because the request payload reads it.
                if (string.IsNullOrEmpty(response.ElementAtOrDefault(0).BenefitStartDate) || 
                    string.IsNullOrEmpty(response.ElementAtOrDefault(0).BenefitEndDate))
                {
                    foreach (var forClass in response)
                    {
                        CurrentBenefitsDate = forClass.FutureDate;
                        MobileBenefit[] tempResponse = (MobileBenefit[])await base.ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);
                        if(tempResponse != null)
                        {
                            // Only the first returned benefit's start and end strings are copied;
                            // a null response leaves the month's fields as they were.
                            forClass.BenefitStartDate = tempResponse.ElementAtOrDefault(0)?.BenefitStartDate;
                            forClass.BenefitEndDate = tempResponse.ElementAtOrDefault(0)?.BenefitEndDate;
                        }
                        // Convert.ToDateTime turns a null string into DateTime.MinValue, so a
                        // month without dates shows that value in MM/dd/yy form; unparseable text
                        // throws FormatException.
                        var starDate = Convert.ToDateTime(forClass.BenefitStartDate).ToString("MM/dd/yy");
                        var endDate = Convert.ToDateTime(forClass.BenefitEndDate).ToString("MM/dd/yy");
                        forClass.FutureDateFormatted = string.Format("{0} - {1}", starDate, endDate);
                    }
                }
                else
                {
                    // When the first month already has dates, each label is formatted from that
                    // month's own fields without extra requests.
                    foreach (var forClass in response)
                    {
                        var starDate = Convert.ToDateTime(forClass.BenefitStartDate).ToString("MM/dd/yy");
                        var endDate = Convert.ToDateTime(forClass.BenefitEndDate).ToString("MM/dd/yy");
                        forClass.FutureDateFormatted = string.Format("{0} - {1}", starDate, endDate);
                    }
                }

                // The platform checks pick the page-level font and the per-row border width and
                // font size; other platforms keep the defaults.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    AppointmentFontSize = (int)FontSizeLarge;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    AppointmentFontSize = (int)FontSizeMedium;
                }

                foreach (var forClass in response)
                {
                    // The first two months in sorted order fill FutureDate1 and FutureDate2;
                    // CurrentfutureDate keeps the first month's number as text, such as "4", for
                    // the comparison in GetFutureData.
                    if (string.IsNullOrEmpty(FutureDate1))
                    {
                        FutureDate1 = forClass.FutureDateFormatted;
                        this.CurrentfutureDate = forClass.FutureDate.Month.ToString();
                    }
                    else if (string.IsNullOrEmpty(FutureDate2))
                    {
                        FutureDate2 = forClass.FutureDateFormatted;
                    }

                    // Every row starts unselected with the light frame colors; the chosen row is
                    // highlighted below.
                    forClass.BackgroundColorFrame = LightBorderColor;
                    forClass.BorderColorFrame = PlaceholderTextColor;
                    forClass.GridBackground = GradientColorTop;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        forClass.BorderWidthBene = 1.0;
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        forClass.BorderWidthBene = 2.0;
                    }

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        forClass.AppointmentFontSize = (int)FontSizeSmall1R;
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        forClass.AppointmentFontSize = (int)FontSizeSmall1R;
                    }
                }

                List<MobileBenefitList> list = new List<MobileBenefitList>();

                list = response.Select(t => t).ToList();

                // The sorted list is also shared through BaseConfiguration.BenefitsMonthsList; the
                // re-sort that follows keeps the same order because the array is already sorted.
                Futurebenefits = new ObservableCollection<MobileBenefitList>(list);
                BaseConfiguration.BenefitsMonthsList = list;


                this.Futurebenefits = new ObservableCollection<MobileBenefitList>(from i in this.Futurebenefits
                                                                                  orderby i.FutureDate
                                                                                  select i);

                // Returning from the detail page restores the previous selector: date 1 when
                // FutureDate1Active is set or only one month exists, otherwise date 2, whose index
                // 1 exists because that branch has at least two months.
                if (CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect)
                {
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    if (this.FutureDate1Active || Futurebenefits.Count < 2)
                    {
                        Futurebenefits[0].BackgroundColorFrame = NavigationBarTextColor;
                        Futurebenefits[0].BorderColorFrame = NavigationBarBackground;
                        CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                        this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                        this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        // GetFutureData starts without being awaited and marks itself busy; when
                        // this method later clears _isBusy, IsFutureBenefitsBusy keeps IsBusy true
                        // until GetFutureData resets it.
                        GetFutureData().GetAwaiter();
                        this.FutureDate1Active = true;
                        IsFutureBenefitsBusy = true;
                        IsFutureBenefitMonthsBusy = false;
                    }
                    else
                    {
                        Futurebenefits[1].BackgroundColorFrame = this.NavigationBarTextColor;
                        Futurebenefits[1].BorderColorFrame = this.NavigationBarBackground;
                        CurrentBenefitsDate = Futurebenefits[1].FutureDate;
                        this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                        this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                        CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                        CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                        GetFutureData().GetAwaiter();
                        this.FutureDate1Active = false;
                        IsFutureBenefitsBusy = true;
                        IsFutureBenefitMonthsBusy = false;
                    }
                }
                else
                {
                    // Without a pending selection the earliest month is highlighted, selected and
                    // loaded.
                    this.Futurebenefits[0].BackgroundColorFrame = this.NavigationBarTextColor;
                    this.Futurebenefits[0].BorderColorFrame = this.NavigationBarBackground;
                    CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                    this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                    this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    GetFutureData().GetAwaiter();
                    this.FutureDate1Active = true;
                    IsFutureBenefitsBusy = true;
                    IsFutureBenefitMonthsBusy = false;
                }
            }
            else
            {
                // With no months returned, the flat list is emptied for listeners and the
                // no-benefits message is shown.
                if (this.Items2 != null)
                {
                    this.Items2.Items.Clear();
                    OnBenefitListChange(this.Items2.Items);
                }
                this.ShowDefaultMessage = true;
                IsFutureBenefitMonthsBusy = false;
            }
            IsBusy = false;
        }
        #endregion Override Methods
        private static string GetBenefitStartDate()
        {
            var response = BaseConfiguration.BenefitStartDate;
            return response;
        }

        /// <summary>
        /// Gets the benefits of the selected future month.
        /// </summary>
        /// <returns>benefit list</returns>
        public async Task GetFutureData()
        {
            // Loads the benefits of the month in CurrentBenefitsDate into the future panel, so
            // that date must be set before calling.
            IsBusy = true;
            List<MobileBenefit> responseRALRIVELList = null;
            MobileBenefit[] response = null;
            FallbackMessage1 = "";
            FallbackMessage2 = "";
            ShowFMLine = false;
            // Items2 and ItemsII are emptied or created empty first and listeners told, so nobody
            // sees the previous month's items while the request runs.
            if (Items2 != null)
            {
                if (Items2.Items != null && Items2.Items.Count > 0)
                {
                    Items2.Items.Clear();
                }
            }
            else
            {
                Items2 = new BenefitINewtemList(new List<MobileBenefit>());
            }
            OnBenefitListChange(this.Items2.Items);

            //Add Items to Item2 so no NullReferenceException issue in LandingPage
            if (ItemsII != null)
            {
                if (ItemsII.Items != null && ItemsII.Items.Count > 0)
                {
                    ItemsII.Items.Clear();
                }
            }
            else
            {
                ItemsII = new BenefitIINewtemList(new List<MobileBenefit>());
            }
            OnBenefitListChange(this.ItemsII.Items);

            // Marks the future sub-load busy for the request; it stays set until the end of this
            // method.
            this.IsFutureBenefitsBusy = true;
            response = (MobileBenefit[])await base.ProcessWebServiceRequest(WebServiceRequestType.MYBENEFITSBYMONTH);


            List<MobileBenefit> temp = new List<MobileBenefit>();
            if (response != null)
            {
                // Unlike GetMonthBenefits, the by-month response is not split by CategoryCode
                // here, so every entry goes into TempMobileRALRIVELBenefit.
                responseRALRIVELList = response.OfType<MobileBenefit>().ToList();
                Futurebenefits2 = responseRALRIVELList;
                this.TempMobileRALRIVELBenefit = responseRALRIVELList;
                foreach (MobileBenefit forClass in responseRALRIVELList)
                {
                    temp.Add(forClass);
                }
            }

            //RALRIVEL
            if (temp.Count != 0)
            {
                var output = WCCExtensions.Helper.BenefitsFactory.BenefitsFactoryManager(temp.ToArray());


                // FutureDate1Active becomes true only when CurrentfutureDate equals the first
                // entry's IssueMonth as strings, so "4" matches "4" but not "04".
                if (CurrentfutureDate.Equals(temp[0].IssueMonth))
                {
                    FutureDate1Active = true;
                }
                else
                {
                    FutureDate1Active = false;
                }


                var tempList = output.OfType<MobileBenefitGroup>().ToList();
                // Only the future panel list is filled here, followed by the month labels and a
                // new flat Items2 for listeners.
                BenefitFItems = new BenefitItemList(tempList);
                this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                Items2 = new BenefitINewtemList(responseRALRIVELList);
                OnBenefitListChange(this.Items2.Items);
                IsNotEmpty = true;
                MobileBenefit prog = temp.ElementAt(0);

                // The period is stored on the shared user singleton before being shown as
                // BenefitsPeriod.
                DraviRia.Extensions.CurrentUserSingleton.Instance.BenefitPeriodDate = string.Format("{0} - {1}", prog.BenefitStartDate, prog.BenefitEndDate);
                this.BenefitsPeriod = DraviRia.Extensions.CurrentUserSingleton.Instance.BenefitPeriodDate; ;

            }

            // With an empty or null response only the busy flags change, so the previous
            // BenefitFItems and period stay in place.
            this.IsFutureBenefitsBusy = false;
            this.IsBusy = false;
        }

        #region Commands

        /// <summary>
        /// Shows the aploffers data page by passing the user selected offer as a parameter to the subsequent page
        /// </summary>
        private async void ShowAPLBrand()
        {
            // Logs the event under the index-0 benefits text, then waits for the APL brand page
            // push before clearing this page's panels.
            this._iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextBenefits[0], "ShowAPLBrand");
            await _navigation.PushAsync<MyBenefitsAPLBrandPageViewModel>();
            // After navigation the lists and periods are cleared and both panels hidden, so the
            // page holds no stale data until refresh rebuilds it.
            if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
            {
                this.BenefitCItems.Items.Clear();
            }

            if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
            {
                this.BenefitFItems.Items.Clear();
            }

            this.BenefitsPeriod = "";
            this.BenefitsFMPeriod = "";
            if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
            {
                Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
            }
            else
            {
                TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
            }
            this.ShowDefaultMessage = false;
            this.StackLayoutVisibleFuture = false;
            this.StackLayoutVisibleCurrent = false;

            // Copies isSetCurrentBenefitDate into isFutureDateSelect, so if a future month was in
            // view, the next refresh with an expired cache reopens the future panel on that month.
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;
            CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate;
        }

        /// <summary>
        /// Selecting the current benefit row
        /// </summary>
        /// <param name="benefitModel">The benefitModel for delegate</param>
        public void OnBenefitSelectedC(MobileBenefit benefitModel)
        {
            // Stores the tapped row and its month on the shared user before navigating to the
            // brand page.
            CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = benefitModel;
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;

            ShowAPLBrand();
        }

        /// <summary>
        /// Selecting the future benefit row
        /// </summary>
        /// <param name="benefitModel">The benefitModel for delegate</param>
        public void OnBenefitFSelected(MobileBenefit benefitModel)
        {
            // Same steps as the current-row handler; the stored month is whichever one
            // CurrentBenefitsDate holds for the future panel.
            CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = benefitModel;
            CurrentUserSingleton.Instance.CurrentUser.selectedCurrentBenefitDate = CurrentBenefitsDate;

            ShowAPLBrand();
        }

        /// <summary>
        /// Gets the command to selected benefit command for current benefits
        /// </summary>
        public ICommand BenefitSelectedCCommand
        {
            get
            {
                // Each read of the property builds a new Command; the action navigates with
                // whatever selectedMobileBenefit is already stored.
                return new Command(async () =>
                {
                    ShowAPLBrand();
                });
            }
        }

        /// <summary>
        /// Gets the command to selected benefit command for future benefits
        /// </summary>
        public ICommand BenefitFSelectedCommand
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
        /// Gets the command to execute Farmers Market Benefits
        /// </summary>
        public ICommand FarmersMarketBenefits
        {
            get
            {
                return new Command(async () =>
                {
                    // Requires TempMobileFMBenefit to hold at least one entry; its first entry
                    // supplies every field except the quantities, which start at zero and are
                    // summed below.
                    MobileBenefit tempFMObj = TempMobileFMBenefit.ElementAt(0);

                    string issueYear = tempFMObj.IssueYear;
                    string issueMonth = tempFMObj.IssueMonth;
                    string categoryCode = tempFMObj.CategoryCode;
                    string subCategoryCode = tempFMObj.SubCategoryCode;
                    string foodPackageSize = tempFMObj.FoodPackageSize;
                    string foodDescription = tempFMObj.FoodDescription;
                    string foodShoppingListDescription = tempFMObj.FoodShoppingListDescription;
                    string benefitStartDate = tempFMObj.BenefitStartDate;
                    string benefitEndDate = tempFMObj.BenefitEndDate;
                    decimal issuedQuantity = 0;
                    decimal remainingQuantity = 0;
                    
                    // Builds a separate MobileBenefit, so the FM entries themselves keep their own
                    // quantities.
                    var fakeRalrivelObj = new MobileBenefit(issueYear, issueMonth, categoryCode, subCategoryCode, foodPackageSize, 
                        foodDescription, foodShoppingListDescription, benefitStartDate, benefitEndDate, issuedQuantity,
                        remainingQuantity, tempFMObj.ExchangeSize, tempFMObj.IconImage, tempFMObj.ContentFile, tempFMObj.CapCheckFlag, 
                        tempFMObj.Source, tempFMObj.FoodBalanceMsg, tempFMObj.OnAPL);

                    // Only an entry whose IconImage is "benefit_00.png" gets the replacement icon
                    // and a content file with the localized end date appended.
                    if (fakeRalrivelObj.IconImage.Equals("benefit_00.png"))
                    {
                        fakeRalrivelObj.IconImage = "benefit_97.png";
                        fakeRalrivelObj.ContentFile = "content_97.html?benenddate=";

                        if (!string.IsNullOrEmpty(fakeRalrivelObj.BenefitEndDate))
                        {
                            // The end date is used only when it splits into three parts on '/';
                            // single-digit first and second parts are padded, so "3/7/Y" becomes
                            // "03", "07" and "Y".
                            var bendateArray = fakeRalrivelObj.BenefitEndDate.Split('/');

                            if(bendateArray.Count().Equals(3))
                            {
                                if (!string.IsNullOrEmpty(bendateArray[0]))
                                {
                                    if (bendateArray[0].Length.Equals(1))
                                    {
                                        bendateArray[0] = "0" + bendateArray[0];
                                    }
                                }

                                if (!string.IsNullOrEmpty(bendateArray[1]))
                                {
                                    if (bendateArray[1].Length.Equals(1))
                                    {
                                        bendateArray[1] = "0" + bendateArray[1];
                                    }
                                }

                                // When LangNum equals 1 the text reads day, "de", Spanish month,
                                // "de", year, giving "07 de Marzo de Y"; otherwise English month,
                                // day and year, giving "March 07, Y". A first part outside 01–12
                                // is appended unchanged.
                                if (BaseConfiguration.LangNum.Equals(1))
                                {
                                    fakeRalrivelObj.ContentFile = fakeRalrivelObj.ContentFile + bendateArray[1] + " de ";
                                    switch (bendateArray[0])
                                    {
                                        case "01":
                                            fakeRalrivelObj.ContentFile += "Enero";
                                            break;
                                        case "02":
                                            fakeRalrivelObj.ContentFile += "Febrero";
                                            break;
                                        case "03":
                                            fakeRalrivelObj.ContentFile += "Marzo";
                                            break;
                                        case "04":
                                            fakeRalrivelObj.ContentFile += "Abril";
                                            break;
                                        case "05":
                                            fakeRalrivelObj.ContentFile += "Mayo";
                                            break;
                                        case "06":
                                            fakeRalrivelObj.ContentFile += "Junio";
                                            break;
                                        case "07":
                                            fakeRalrivelObj.ContentFile += "Julio";
                                            break;
                                        case "08":
                                            fakeRalrivelObj.ContentFile += "Agosto";
                                            break;
                                        case "09":
                                            fakeRalrivelObj.ContentFile += "Septiembre";
                                            break;
                                        case "10":
                                            fakeRalrivelObj.ContentFile += "Octubre";
                                            break;
                                        case "11":
                                            fakeRalrivelObj.ContentFile += "Noviembre";
                                            break;
                                        case "12":
                                            fakeRalrivelObj.ContentFile += "Diciembre";
                                            break;
                                        default:
                                            fakeRalrivelObj.ContentFile += bendateArray[0];
                                            break;
                                    }
                                    fakeRalrivelObj.ContentFile = fakeRalrivelObj.ContentFile + " de " + bendateArray[2];
                                }
                                else
                                {
                                    switch (bendateArray[0])
                                    {
                                        case "01":
                                            fakeRalrivelObj.ContentFile += "January";
                                            break;
                                        case "02":
                                            fakeRalrivelObj.ContentFile += "February";
                                            break;
                                        case "03":
                                            fakeRalrivelObj.ContentFile += "March";
                                            break;
                                        case "04":
                                            fakeRalrivelObj.ContentFile += "April";
                                            break;
                                        case "05":
                                            fakeRalrivelObj.ContentFile += "May";
                                            break;
                                        case "06":
                                            fakeRalrivelObj.ContentFile += "June";
                                            break;
                                        case "07":
                                            fakeRalrivelObj.ContentFile += "July";
                                            break;
                                        case "08":
                                            fakeRalrivelObj.ContentFile += "August";
                                            break;
                                        case "09":
                                            fakeRalrivelObj.ContentFile += "September";
                                            break;
                                        case "10":
                                            fakeRalrivelObj.ContentFile += "October";
                                            break;
                                        case "11":
                                            fakeRalrivelObj.ContentFile += "November";
                                            break;
                                        case "12":
                                            fakeRalrivelObj.ContentFile += "December";
                                            break;
                                        default:
                                            fakeRalrivelObj.ContentFile += bendateArray[0];
                                            break;
                                    }
                                    fakeRalrivelObj.ContentFile = fakeRalrivelObj.ContentFile + " " + bendateArray[1]+", " + bendateArray[2];
                                }
                            }
                        }
                    }

                    // Descriptions switch to the localized TextFarmersMarketBenefits text unless
                    // SubCategoryCode is "000".
                    if (!fakeRalrivelObj.SubCategoryCode.Equals("000")) {
                        fakeRalrivelObj.FoodShoppingListDescription = BaseConfiguration.TextFarmersMarketBenefits[BaseConfiguration.LangNum];
                        fakeRalrivelObj.FoodDescription = BaseConfiguration.TextFarmersMarketBenefits[BaseConfiguration.LangNum];
                    }

                    // Sums the quantities of all FM entries; issued 10 and 5 with remaining 4 and
                    // 5 give 15 issued and 9 remaining.
                    foreach (MobileBenefit forClass in TempMobileFMBenefit)
                    {
                        fakeRalrivelObj.IssuedQuantity = fakeRalrivelObj.IssuedQuantity + forClass.IssuedQuantity;
                        fakeRalrivelObj.RemainingQuantity = fakeRalrivelObj.RemainingQuantity + forClass.RemainingQuantity;

                    }

                    // The combined object becomes the selected benefit, so ShowAPLBrand opens it
                    // like any tapped row.
                    CurrentUserSingleton.Instance.CurrentUser.selectedMobileBenefit = fakeRalrivelObj;

                    ShowAPLBrand();
                });
            }
        }

        /// <summary>
        /// Gets the command to execute Future benefits selected
        /// </summary>
        public ICommand FutureBenefitsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Ignored unless the current panel is showing, which also rules out taps while
                    // _isBusy is set.
                    if (!this.StackLayoutVisibleCurrent)
                    {
                        return;
                    }

                    // Title and the shared tab name switch to the future texts in the active
                    // language.
                    this.Title = BaseConfiguration.TextFutureBenefits[BaseConfiguration.LangNum];
                    BaseConfiguration.TabName = BaseConfiguration.TextFuture[BaseConfiguration.LangNum];
                    if (this.Futurebenefits != null)
                    {
                        this.Futurebenefits.Clear();
                    }

                    // The month list is dropped and the periods cleared, then
                    // GetBenefitMonthsFuture starts without being awaited and marks the page busy
                    // before its first request.
                    this.Futurebenefits = null;
                    this.BenefitsPeriod = string.Empty;
                    this.BenefitsFMPeriod = string.Empty;
                    this.GetBenefitMonthsFuture().GetAwaiter();
                    // The colors read StackLayoutVisibleCurrent after it was set false, so the
                    // Future button gets the highlighted colors.
                    this.StackLayoutVisibleCurrent = false;
                    this.StackLayoutVisibleFuture = true;
                    this.CurrentButtonColor = this.StackLayoutVisibleCurrent ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
                    this.CurrentButtonTextColor = this.StackLayoutVisibleCurrent ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;
                    this.FutureButtonColor = !this.StackLayoutVisibleCurrent ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
                    this.FutureButtonTextColor = !this.StackLayoutVisibleCurrent ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;
                    // Moving the expiry a day back makes the following check true and forces the
                    // next GetMonthBenefits to fetch again.
                    CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime = DateTime.Now.AddDays(-1);
                    if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                    {
                        if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
                        {
                            this.BenefitCItems.Items.Clear();
                        }

                        if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
                        {
                            this.BenefitFItems.Items.Clear();
                        }

                        this.BenefitsPeriod = "";
                        this.BenefitsFMPeriod = "";
                        if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                        {
                            Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                            TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
                        }
                        else
                        {
                            TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
                        }
                        this.ShowDefaultMessage = false;
                    }
                });
            }
        }

        /// <summary>
        /// Gets the command to start scanning a UPC
        /// </summary>
        public ICommand UPCCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Starts the permission and camera check without awaiting it.
                    CameraPermission();
                });
            }
        }

        /// <summary>
        /// Gets the command to show current benefits
        /// </summary>
        public ICommand CurrentBenefitsCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Clearing isSetCurrentBenefitDate makes the next GetMonthBenefits use the
                    // current-month request and derive the month from the response.
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = false;
                    this.Title = BaseConfiguration.TextBenefits[BaseConfiguration.LangNum];
                    // With an expired cache the month list is released and the item lists and
                    // periods are cleared before reloading.
                    if (CurrentUserSingleton.Instance.CurrentUser.NextRetrieveDateTime < DateTime.Now)
                    {
                        if (this.Futurebenefits != null)
                        {
                            this.Futurebenefits.Clear();
                            this.Futurebenefits = null;
                        }

                        if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
                        {
                            this.BenefitCItems.Items.Clear();
                        }

                        if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
                        {
                            this.BenefitFItems.Items.Clear();
                        }

                        this.BenefitsPeriod = "";
                        this.BenefitsFMPeriod = "";
                    }
                    // Panels and colors are set for the current tab, then cleanup marks the page
                    // busy and refresh reloads; refresh hides both panels and sets them again, so
                    // the final state comes from refresh.
                    this.StackLayoutVisibleCurrent = true;
                    this.StackLayoutVisibleFuture = false;
                    this.CurrentButtonColor = this.StackLayoutVisibleCurrent ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
                    this.CurrentButtonTextColor = this.StackLayoutVisibleCurrent ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;
                    this.FutureButtonColor = !this.StackLayoutVisibleCurrent ? _themeManager.NavigationBarBackgroundColor : _themeManager.LightButtonEnabledBackgroundColor;
                    this.FutureButtonTextColor = !this.StackLayoutVisibleCurrent ? _themeManager.DarkButtonTextColor : _themeManager.LightButtonTextColor;
                    cleanup();
                    refresh();
                });
            }
        }
        private async void CameraPermission()
        {
            // On Android, when appHelper.ShouldShowRequestPermission returns true an alert asks
            // the user to enable the camera in settings and the method stops; otherwise a refused
            // CheckPermission stops it silently. Other platforms go straight to the camera
            // service.
            if (Device.RuntimePlatform == Device.Android)
            {
                WCCExtensions.Interfaces.IAppHelper appHelper = DependencyService.Get<WCCExtensions.Interfaces.IAppHelper>();
                if (appHelper.ShouldShowRequestPermission(PermissionType.CAMERA))
                {
                    await this._dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextgotophonesettingsandenableCamerapermissiontoallowscanning[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    return;
                }
                else
                {
                    bool response = await appHelper.CheckPermission(PermissionType.CAMERA);
                    if (!response)
                        return;
                }
            }
            // The camera service is resolved on each request, and the handler is attached before
            // asking for settings so the answer is caught.
            myDevice = DependencyService.Get<IDeviceCamera>();

            if (myDevice != null)
            {
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
        }

        private void CameraSettings(object sender, IDeviceCameraEventArgs e)
        {
            // Detaches first, so each ObtainCameraSettings call is answered once and repeated
            // scans do not stack handlers.
            myDevice.cameraSettingsObtained -= CameraSettings;

            // With a camera, the panels are cleared, MYBENEFITS is recorded as the menu to return
            // to, and the root page switches to the UPC camera menu.
            if (e.isCameraAvailable)
            {
                if (this.BenefitCItems != null && this.BenefitCItems.Items != null)
                {
                    this.BenefitCItems.Items.Clear();
                }

                if (this.BenefitFItems != null && this.BenefitFItems.Items != null)
                {
                    this.BenefitFItems.Items.Clear();
                }

                this.BenefitsPeriod = "";
                this.BenefitsFMPeriod = "";
                if (IsShowingErrorForType[ExceptionType.WCCInternetException.Value])
                {
                    Interfaces.IMessages message = DependencyService.Get<Interfaces.IMessages>();
                    TextNobenefitsareavailable = message.TextForInternetConnectionisnotavailable;
                }
                else
                {
                    TextNobenefitsareavailable = BaseConfiguration.TextNobenefitsareavailable[BaseConfiguration.LangNum];
                }
                this.ShowDefaultMessage = false;
                CurrentUserSingleton.Instance.CurrentUser.MenuTypePriorToCamera = MenuType.MYBENEFITS;
                this._iAppContext.RootPage.NavigateToMenuPageAsync(MenuType.UPCCamera);
                return;
            }
            // Without a camera an unsupported-device alert is shown and the page stays as it is.
            this._dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextDeviceNotSupportedForCamera[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
        }

        private void OnNavigateToFutureBenefitMonths()
        {
            this._iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextBenefits[0], "OnNavigateToFutureBenefitMonths");
        }

        /// <summary>
        /// Gets the command to selected benefit command for futureDate1
        /// </summary>
        public ICommand FutureDate1Command
        {
            get
            {
                return new Command(() =>
                {
                    // Does nothing when date 1 is already active; otherwise it selects the first
                    // month, marks it active and loads it.
                    if (this.FutureDate1Active)
                    {
                        return;
                    }
                    CurrentBenefitsDate = Futurebenefits[0].FutureDate;
                    this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                    this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    this.FutureDate1Active = true;
                    this.IsFutureBenefitsBusy = true;
                    GetFutureData().GetAwaiter();
                });
            }
        }

        /// <summary>
        /// Gets the command to selected benefit command for futureDate2
        /// </summary>
        public ICommand FutureDate2Command
        {
            get
            {
                return new Command(() =>
                {
                    if (!this.FutureDate1Active)
                    {
                        return;
                    }
                    // Selecting date 2 reads Futurebenefits[1], so the list must hold at least two
                    // months; the guard above ignores taps while date 2 is already active.
                    CurrentBenefitsDate = Futurebenefits[1].FutureDate;
                    this.CurrentMonth = BaseConfiguration.MonthName[this.CurrentBenefitsDate.Value.Month, BaseConfiguration.LangNum];
                    this.CurrentYear = string.Format("{0}", this.CurrentBenefitsDate.Value.Year);
                    CurrentUserSingleton.Instance.CurrentUser.isFutureDateSelect = false;
                    CurrentUserSingleton.Instance.CurrentUser.isSetCurrentBenefitDate = true;
                    this.FutureDate1Active = false;
                    this.IsFutureBenefitsBusy = true;
                    GetFutureData().GetAwaiter();
                });
            }
        }

        #endregion Commands
        #region MetaModels

        /// <summary>
        /// As this is a benefit item post container
        /// Build a collection when there are multiple
        /// item under one date.
        /// </summary>
        /// <example>Benefit ItemList <see cref="BenefitItemList">see example</see></example>
        public class BenefitINewtemList : INotifyPropertyChanged
        {
            /// <summary> private bInfo observable collection property</summary>
            public ObservableCollection<MobileBenefit> _items;

            /// <summary>
            /// Gets or sets Benefit Information Items
            /// </summary>
            public ObservableCollection<MobileBenefit> Items
            {
                get
                {
                    return this._items;
                }

                set
                {
                    // Replacing the collection notifies the Items binding; changes inside the
                    // collection are reported by ObservableCollection itself.
                    this._items = value;
                    this.OnPropertyChanged("Items");
                }
            }

            /// <summary>
            /// Fires the property changed event if an binding 
            /// signature property had changed on view
            /// </summary>
            /// <param name="propertyName">Name of the property changed</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // With no subscribers the event is null, so the method returns instead of invoking
                // it.
                if (this.PropertyChanged == null)
                {
                    return;
                }

                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="BenefitINewtemList" /> class.
            /// </summary>
            /// <param name="itemList">A flat Item list</param>
            public BenefitINewtemList(List<MobileBenefit> itemList)
            {
                // Copies the items into a new ObservableCollection, so clearing Items later leaves
                // the source list untouched; a null itemList throws in the foreach.
                this.Items = new ObservableCollection<MobileBenefit>();
                foreach (MobileBenefit forMR in itemList)
                {
                    this.Items.Add(forMR);
                }
            }

            /// <summary>
            /// Adds more items to the model
            /// </summary>
            /// <param name="itemList">A flat item list</param>
            public void AddItems(List<MobileBenefit> itemList)
            {
                // Appends to the existing Items collection, raising one collection change per
                // added item.
                foreach (MobileBenefit forMR in itemList)
                {
                    this.Items.Add(forMR);
                }
            }

            /// <summary>
            /// Notifies subscriber method when there was a change to the view properties
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// As this is a benefit item post container
        /// Build a collection when there are multiple
        /// item under one date.
        /// </summary>
        /// <example>Benefit ItemList <see cref="BenefitItemList">see example</see></example>
        public class BenefitIINewtemList : INotifyPropertyChanged
        {
            /// <summary> private bInfo observable collection property</summary>
            public ObservableCollection<MobileBenefit> _items;

            /// <summary>
            /// Gets or sets Benefit Information Items
            /// </summary>
            public ObservableCollection<MobileBenefit> Items
            {
                get
                {
                    return this._items;
                }

                set
                {
                    this._items = value;
                    this.OnPropertyChanged("Items");
                }
            }

            /// <summary>
            /// Fires the property changed event if an binding 
            /// signature property had changed on view
            /// </summary>
            /// <param name="propertyName">Name of the property changed</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged == null)
                {
                    return;
                }

                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="BenefitIINewtemList" /> class.
            /// </summary>
            /// <param name="itemList">A flat Item list</param>
            public BenefitIINewtemList(List<MobileBenefit> itemList)
            {
                // Copies the references into a fresh collection exactly as BenefitINewtemList
                // does, so the caller's list stays independent of later clears.
                this.Items = new ObservableCollection<MobileBenefit>();
                foreach (MobileBenefit forMR in itemList)
                {
                    this.Items.Add(forMR);
                }
            }

            /// <summary>
            /// Adds more items to the model
            /// </summary>
            /// <param name="itemList">A flat item list</param>
            public void AddItems(List<MobileBenefit> itemList)
            {
                foreach (MobileBenefit forMR in itemList)
                {
                    this.Items.Add(forMR);
                }
            }

            /// <summary>
            /// Notifies subscriber method when there was a change to the view properties
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary  >
        /// As this is a benefit item post container
        /// Build a collection when there are multiple
        /// item under one date.
        /// </summary>
        /// <example>Benefit ItemList <see cref="BenefitItemList">see example</see></example>
        public class BenefitItemList : INotifyPropertyChanged
        {
            /// <summary> private bInfo observable collection property</summary>
            public ObservableCollection<MobileBenefitGroup> _items;

            /// <summary>
            /// Gets or sets Benefit Information Items
            /// </summary>
            public ObservableCollection<MobileBenefitGroup> Items
            {
                get
                {
                    return this._items;
                }

                set
                {
                    this._items = value;
                    this.OnPropertyChanged("Items");
                }
            }

            /// <summary>
            /// Fires the property changed event if an binding 
            /// signature property had changed on view
            /// </summary>
            /// <param name="propertyName">Name of the property changed</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged == null)
                {
                    return;
                }

                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="BenefitItemList" /> class.
            /// </summary>
            /// <param name="itemList">A flat Item list</param>
            public BenefitItemList(List<MobileBenefitGroup> itemList)
            {
                // Holds the grouped benefits produced by BenefitsFactoryManager, copied into a new
                // ObservableCollection that BenefitCItems and BenefitFItems expose to the panels.
                this.Items = new ObservableCollection<MobileBenefitGroup>();
                foreach (MobileBenefitGroup forMR in itemList)
                {
                    Items.Add(forMR);
                }
            }

            /// <summary>
            /// Notifies subscriber method when there was a change to the view properties
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
        }
        #endregion MetaModels
    }
}
