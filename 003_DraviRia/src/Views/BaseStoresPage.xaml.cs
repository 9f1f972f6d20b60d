/*
 * A store-locator page that hosts a map in a grid, keeps it centred on a location and radius
 * pushed from the view model, and maps a slider's position to a radius in miles. The view model
 * raises three static events: list change, current-location change and slider change. The page
 * subscribes to them when its binding context is set and when it appears, and unsubscribes when it
 * disappears. List changes go through BeginInvokeOnMainThreadAsync, which skips repeated requests,
 * recentres the map with two miles of margin and redraws pins on the main thread. Slider moves
 * wait 500 ms before the computed radius is written back to the view model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using Interfaces;
using DraviRia.Extensions.Views;
using DraviRia.ViewModels;

namespace DraviRia.Views
{
    public partial class BaseStoresPage : ExtendedViews.BaseGradientContentPage
    {
        #region Instance Variables

        /// <summary>
        /// The map is built in code, not XAML, and gets its commands from the view model only once
        /// a binding context exists.
        /// </summary>
        ExtendedViews.ExtendedMap _map;
        ToolbarItem item;

        #endregion

        #region Properties

        public BaseStoresPageViewModel ViewModel => BindingContext as BaseStoresPageViewModel;

        #endregion

        #region Instance Variables

        /// <summary>
        /// Replaced on every slider move, so cancelling the previous source drops that move's
        /// pending update.
        /// </summary>
        CancellationTokenSource throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Together with the next two fields, this holds the last applied distance, user-location
        /// flag and centre, so repeated notifications can be detected and skipped.
        /// </summary>
        string _currentDistance;
        bool _currentlocation;
        Position _currentPosition;

        #endregion

        #region Constructors
        public BaseStoresPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            var config = DependencyService.Get<IConfiguration>();
            // The span radius is the default store radius plus a two-mile margin, so pins near the
            // edge stay visible.
            var span = MapSpan.FromCenterAndRadius(config.DefaultMapLocation, Distance.FromMiles(Config.BaseConfiguration.DefaultStoreRadius + 2));
            _map = new ExtendedViews.ExtendedMap(span);
            _map.IsShowingUser = true;
            BindingContextChanged += (sender, e) =>
            {
                if (BindingContext != null)
                {
                    _map.ShowDetailCommand = ViewModel.ShowDetailCommand;
                    _map.BusyCommand = ViewModel.BusyCommand;
                    _map.NotBusyCommand = ViewModel.NotBusyCommand;
                    _map.ShowMapDetailCommand = ViewModel.ShowMapDetailCommand;
                    // The events are static, so removing before adding keeps exactly one
                    // subscription for this page, even if the binding context is set more than
                    // once.
                    BaseStoresPageViewModel.OnListChange -= new PinsListChangeEventHandler(OnMasterTextChanged);
                    BaseStoresPageViewModel.OnListChange += new PinsListChangeEventHandler(OnMasterTextChanged);
                    BaseStoresPageViewModel.OnCurrentLocationChange -= new CurrentLocationEventHandler(OnMasterCurrentLocationChanged);
                    BaseStoresPageViewModel.OnCurrentLocationChange += new CurrentLocationEventHandler(OnMasterCurrentLocationChanged);
                    BaseStoresPageViewModel.OnSliderValueChange -= new SliderValueChangeEventHandler(OnSliderValueChanged);
                    BaseStoresPageViewModel.OnSliderValueChange += new SliderValueChangeEventHandler(OnSliderValueChanged);
                    if (config.EnableHelpForStoreTypes)
                    {
                        // Clearing first stops repeated binding-context changes from stacking more
                        // than one Help button.
                        ToolbarItems.Clear();
                        item = new ToolbarItem { Name = "Help", Icon = "question.png", Order = ToolbarItemOrder.Primary, Command = new Command(()=>
                        {
                            ViewModel.QuestionMarkCommand.Execute(null);
                        }) };
                        ToolbarItems.Add(item);
                        ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(item, Config.BaseConfiguration.TextNotifications[Config.BaseConfiguration.LangNum]);
                    }
                }
            };
            // The map spans columns 0–2 and rows 0–3, and LowerChild puts it behind the controls
            // that overlay it.
            this.StoresGrid.Children.Add((View)_map, 0, 3, 0, 4);
            this.StoresGrid.LowerChild(_map);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(CurrentLocationVoiceoverImage, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(CurrentLocationVoiceoverLocation, Config.BaseConfiguration.TextUser[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextLocation[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Search, Config.BaseConfiguration.TextSearch[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(Gradient, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(_map, Config.BaseConfiguration.TextStores[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextMap[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(_map, true);
            ExtendedViews.AccessibilityEffect.SetAccessibilityTraits(_map, Enums.AccessibilityTraitType.VIEW);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(MinimumRadius, Config.BaseConfiguration.TextMinimum[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextRadius[Config.BaseConfiguration.LangNum] + " 0 " + Config.BaseConfiguration.TextMiles[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(MaximumRadius, Config.BaseConfiguration.TextMaximum[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextRadius[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.MaxStoreRadius.ToString() + " " + Config.BaseConfiguration.TextMiles[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(CurrentRadius, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(SliderZoom, false);
            // The initial label reads zero miles; SliderValueChanged rewrites it once a throttled
            // value lands.
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(rangeslider, string.Format(Config.BaseConfiguration.TextCurrent[Config.BaseConfiguration.LangNum] + " " + Config.BaseConfiguration.TextRadius[Config.BaseConfiguration.LangNum] + " 0 " + Config.BaseConfiguration.TextMiles[Config.BaseConfiguration.LangNum]));
        }
        #endregion

        #region Methods

        void OnSliderValueChanged(int value)
        {
            // Converts a radius in miles back to a slider position in 0..1. For example, with
            // MaxStoreRadius 50, value 25 and a factor of 0.5, the position is 0.5^0.5 ≈ 0.707.
            // This reverses the SliderValueChanged mapping when LogValueFactor is the reciprocal
            // of LogScaleFactor.
            rangeslider.Value = Math.Pow((double)value / Config.BaseConfiguration.MaxStoreRadius, Config.BaseConfiguration.LogScaleFactor);
        }

        /// <summary>
        /// Recentres on a new location using the default radius. Any exception is swallowed, so a
        /// failed move leaves the map where it was.
        /// </summary>
        void OnMasterCurrentLocationChanged(Position currentLocation)
        {
            try
            {
                var center = currentLocation;
                CurrentUserSingleton.CurrentLocation = currentLocation;
                var span = MapSpan.FromCenterAndRadius(center, Distance.FromMiles(Config.BaseConfiguration.DefaultStoreRadius + 2));
                if (_map != null)
                {
                    _map.MoveToRegion(span);
                }
                else
                {
                    _map = new ExtendedViews.ExtendedMap(span);
                }
            }
            catch (Exception)
            {
                // Ignore ..
            }
        }

        /// <summary>
        /// distanceRange must parse as an integer. The method runs synchronously, and only the pin
        /// redraw is deferred.
        /// </summary>
        public void BeginInvokeOnMainThreadAsync(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
        {
            // When both the requested and the current distance are 0, nothing happens. For
            // example, on the first call CurrentDistance defaults to "0", so a "0" request leaves
            // the map as it is.
            if (int.Parse(distanceRange) == 0 && int.Parse(CurrentDistance) == 0)
            {
                return;
            }
            // A request whose distance, user-location flag and centre all match the last one
            // applied is skipped.
            if (int.Parse(CurrentDistance) == int.Parse(distanceRange) && CurrentLocation == isUserLocation && _currentPosition == currentLocation)
            {
                return;
            }
            // State is recorded before the try block, so it stays updated even if moving the map
            // throws.
            CurrentDistance = distanceRange;
            _currentPosition = currentLocation;
            int waitTime = 0;
            try
            {
                var center = currentLocation;
                CurrentUserSingleton.CurrentLocation = currentLocation;
                // For example, a distanceRange of "5" gives a span of 7 miles.
                var span = MapSpan.FromCenterAndRadius(center, Distance.FromMiles(int.Parse(CurrentDistance) + 2));
                _map.MoveToRegion(span);
                CurrentLocation = isUserLocation;
                if (isUserLocation)
                {
                    // When centring on the user's own location, the typed address is cleared so it
                    // does not suggest a different search.
                    AddressSearch.Text = "";
                }
                // The continuation runs off the UI thread, so BeginInvokeOnMainThread marshals the
                // pin update back. Pins are read from ViewModel.MapStores at the moment it runs,
                // not from pinsList.
                Task.Delay(waitTime).ContinueWith(_ =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // IsBusy brackets the redraw so bound busy indicators reflect it.
                        ViewModel.IsBusy = true;
                        _map.UpdatePins(ViewModel.MapStores);
                        ViewModel.IsBusy = false;
                    });
                });
            }
            catch (Exception)
            {
                // ignore
            }
        }

        void OnMasterTextChanged(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
        {
            BeginInvokeOnMainThreadAsync(pinsList, currentLocation, distanceRange, isUserLocation);
        }

        void UpdatePins(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Redraws every pin from ViewModel.MapStores whenever a collection it is attached to
            // changes.
            _map.UpdatePins(ViewModel.MapStores);
        }

        public string CurrentDistance
        {

            get
            {
                // Returning "0" for an unset value keeps the int.Parse calls in
                // BeginInvokeOnMainThreadAsync valid before the first request.
                if (_currentDistance == null)
                {
                    return "0";
                }
                return _currentDistance;
            }
            set
            {
                _currentDistance = value;
                OnPropertyChanged("CurrentDistance");
            }

        }

        /// <summary>
        /// Unlike CurrentDistance, this raises no property-changed notification.
        /// </summary>
        public bool CurrentLocation
        {

            get
            {
                return _currentlocation;
            }
            set
            {
                _currentlocation = value;
            }

        }

        void Entry_Completed(object sender, System.EventArgs e)
        {
            // The typed address is stored before the search command runs, so the search can read
            // it.
            CurrentUserSingleton.GeoAddress2 = AddressSearch.Text;
            this.SearchDone.Command.Execute(null);
        }

        void SliderValueChanged(object sender, System.EventArgs e)
        {
            // A zero position is applied at once without throttling.
            if (rangeslider.Value == 0)
            {
                ViewModel.SomeAccurateValue = 0M;
            }
            else
            {
                // Exchange installs a fresh source and cancels the old one, so of several moves
                // within 500 ms only the last reaches the view model.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                // The continuation runs only if the delay completed uncancelled, and it is
                // scheduled on the context this handler was called from, normally the UI thread.
                Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token) // throttledelay
                   .ContinueWith(_ =>
                   {
                       string numString;
                       // Maps position to miles and rounds up. For example, position 0.5 with
                       // LogValueFactor 2 and MaxStoreRadius 50 gives 0.25 × 50 = 12.5, which
                       // becomes 13.
                       numString = string.Format("{0}", Math.Ceiling(Math.Pow(rangeslider.Value, Config.BaseConfiguration.LogValueFactor) * Config.BaseConfiguration.MaxStoreRadius));
                       decimal numValue;
                       if (Decimal.TryParse(numString, out numValue))
                       {
                           ViewModel.SomeAccurateValue = numValue;
                           // The spoken label is updated to the new radius so screen readers
                           // announce it.
                           ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(rangeslider, string.Format("{0} {1} {2} {3}", Config.BaseConfiguration.TextCurrent[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextRadius[Config.BaseConfiguration.LangNum], Decimal.Ceiling(ViewModel.SomeAccurateValue), Config.BaseConfiguration.TextMiles[Config.BaseConfiguration.LangNum]));

                       }
                   }, CancellationToken.None,
                       TaskContinuationOptions.OnlyOnRanToCompletion,
                       TaskScheduler.FromCurrentSynchronizationContext());
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Whether the back press is consumed is decided by the view model.
            return ViewModel.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext != null)
            {
                // Resubscribes after OnDisappearing removed the handlers. Remove-then-add prevents
                // a duplicate when the binding-context handler has already subscribed.
                BaseStoresPageViewModel.OnListChange -= new PinsListChangeEventHandler(OnMasterTextChanged);
                BaseStoresPageViewModel.OnListChange += new PinsListChangeEventHandler(OnMasterTextChanged);
                BaseStoresPageViewModel.OnCurrentLocationChange -= new CurrentLocationEventHandler(OnMasterCurrentLocationChanged);
                BaseStoresPageViewModel.OnCurrentLocationChange += new CurrentLocationEventHandler(OnMasterCurrentLocationChanged);
                BaseStoresPageViewModel.OnSliderValueChange -= new SliderValueChangeEventHandler(OnSliderValueChanged);
                BaseStoresPageViewModel.OnSliderValueChange += new SliderValueChangeEventHandler(OnSliderValueChanged);
            }
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                // With header offset enabled, the navigation bar is hidden and the page draws its
                // own header area.
                NavigationPage.SetHasNavigationBar(this, false);
            }


        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The events are static, so unsubscribing stops a hidden page from reacting to events
            // and from being kept alive by them.
            BaseStoresPageViewModel.OnListChange -= new PinsListChangeEventHandler(OnMasterTextChanged);
            BaseStoresPageViewModel.OnCurrentLocationChange -= new CurrentLocationEventHandler(OnMasterCurrentLocationChanged);
            BaseStoresPageViewModel.OnSliderValueChange -= new SliderValueChangeEventHandler(OnSliderValueChanged);
        }
        #endregion
    }
}
