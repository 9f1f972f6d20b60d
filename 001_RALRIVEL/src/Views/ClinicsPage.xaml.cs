/*
 * Shows clinics on a map page and keeps the map in step with ClinicsPageViewModel. The constructor
 * builds an ExtendedMap, places it behind the other grid children, and hands it the view model's
 * commands once a binding context arrives. The view model talks back through three static events:
 * a list change recenters the map and redraws pins from MapClinics, a location change recenters
 * it, and a slider change moves the radius slider. The page subscribes to those events on binding
 * and on appearing, and drops them on disappearing. Slider moves are debounced before the new
 * radius is written back to the view model.
 */
using ExtendedViews;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using RALRIVEL.ViewModels;
using WCCExtensions.Interfaces;
using DraviRia.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Config;
using Interfaces;
using Enums;

namespace RALRIVEL.Views
{
    public partial class ClinicsPage : BaseGradientContentPage
    {
        private ExtendedMap _map;
        /// <summary>
        /// Last applied distance string, read through CurrentDistance, which treats null as "0".
        /// </summary>
        private string _currentDistance;
        private bool _currentlocation;
        /// <summary>
        /// Center of the last applied region, compared so that a repeated request is skipped.
        /// </summary>
        private Position _currentPosition;
        private IConfiguration config = Xamarin.Forms.DependencyService.Get<IConfiguration>();

        public ClinicsPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            // The starting region is the configured default location with a radius two miles
            // beyond the default clinic radius, so a default of 10 shows 12 miles.
            var mapSpan = MapSpan.FromCenterAndRadius(config.DefaultMapLocation, Distance.FromMiles(BaseConfiguration.DefaultClinicRadius + 2));
            _map = new ExtendedMap(mapSpan)
            {
                IsShowingUser = true
            };
            this.BindingContextChanged += (sender, e) =>
            {
                if (BindingContext != null)
                {
                    _map.ShowDetailCommand = ViewModel.ShowDetailCommand;
                    _map.BusyCommand = ViewModel.BusyCommand;
                    _map.NotBusyCommand = ViewModel.NotBusyCommand;
                    _map.ShowMapDetailCommand = ViewModel.ShowMapDetailCommand;
                    _map.ShowEmailDetailCommand = ViewModel.ShowEmailDetailCommand;

                    // Remove-then-add leaves exactly one handler per static event even if the
                    // binding context is set more than once; otherwise the static events would
                    // pile up handlers and keep this page referenced.
                    ClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
                    ClinicsPageViewModel.OnListChange += OnMasterTextChanged;
                    ClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
                    ClinicsPageViewModel.OnCurrentLocationChange += OnMasterCurrentLocationChanged;
                    ClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
                    ClinicsPageViewModel.OnSliderValueChange += OnSliderValueChanged;
                }
            };
            // The map spans columns 0 to 3 and rows 0 to 4; LowerChild then draws it beneath the
            // other grid children so they stay above it.
            ClinicsGrid.Children.Add(_map, 0, 3, 0, 4);
            ClinicsGrid.LowerChild(_map);
        AccessibilityEffect.SetInAccessibleTree(CurrentLocationVoiceoverImage, false);
            // Labels are built from localized string arrays indexed by BaseConfiguration.LangNum.
            AccessibilityEffect.SetAccessibilityLabel(CurrentLocationVoiceoverLocation, BaseConfiguration.TextUser[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextLocation[BaseConfiguration.LangNum]);
            AccessibilityEffect.SetAccessibilityLabel(Search, BaseConfiguration.TextSearch[BaseConfiguration.LangNum]);

            AccessibilityEffect.SetInAccessibleTree(Gradient, false);
            AccessibilityEffect.SetAccessibilityLabel(_map, BaseConfiguration.TextClinics[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextMap[BaseConfiguration.LangNum]);
            AccessibilityEffect.SetInAccessibleTree(_map, true);
            AccessibilityEffect.SetAccessibilityTraits(_map, AccessibilityTraitType.VIEW);
            // The slider end labels read as 0 and MaxClinicRadius miles; the slider's own label
            // starts at 0 and is rewritten after each debounced move.
            AccessibilityEffect.SetAccessibilityLabel(MinimumRadius, BaseConfiguration.TextMinimum[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " 0 " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]);
            AccessibilityEffect.SetAccessibilityLabel(MaximumRadius, BaseConfiguration.TextMaximum[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " " + BaseConfiguration.MaxClinicRadius.ToString() + " " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]);
            AccessibilityEffect.SetInAccessibleTree(CurrentRadius, false);
            AccessibilityEffect.SetInAccessibleTree(SliderZoom, false);
            AccessibilityEffect.SetAccessibilityLabel(rangeslider, $"{BaseConfiguration.TextCurrent[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " 0 " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]}");
        }

        void OnSliderValueChanged(int value)
        {
            // Maps miles to a slider position by raising the fraction of the maximum to
            // LogScaleFactor: with MaxClinicRadius 50 and LogScaleFactor 0.5, 10 miles gives
            // sqrt(0.2) ≈ 0.447.
            rangeslider.Value = Math.Pow((double)value / (double)BaseConfiguration.MaxClinicRadius, BaseConfiguration.LogScaleFactor);
        }

        private void OnMasterCurrentLocationChanged(Position currentLocation)
        {
            try
            {
                Position position = currentLocation;
                // The location is stored globally before the map moves; exceptions are swallowed,
                // so a failed move leaves the map where it was.
                CurrentUserSingleton.CurrentLocation = currentLocation;
                var mapSpan = MapSpan.FromCenterAndRadius(position, Distance.FromMiles(BaseConfiguration.DefaultClinicRadius + 2));
                if (_map != null)
                {
                    _map.MoveToRegion(mapSpan);
                }
                else
                {
                    _map = new ExtendedMap(mapSpan);
                }
            }
            catch (Exception)
            {
            }
        }

        public ClinicsPageViewModel ViewModel
        {
            get { return BindingContext as ClinicsPageViewModel; }
        }

        /// <summary>
        /// Recenters and redraws only when something changed. It returns early when both the old
        /// and new distances are 0, or when the distance, the user-location flag and the center all
        /// match the last call. Distances are parsed with int.Parse before the try block, so a
        /// non-numeric string throws out of this method.
        /// </summary>
        public void BeginInvokeOnMainThreadAsync(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
        {
            if ((int.Parse(distanceRange) == 0 && int.Parse(CurrentDistance) == 0) || ((int.Parse(CurrentDistance) == int.Parse(distanceRange) && CurrentLocation == isUserLocation && _currentPosition == currentLocation)))
            {
                return;
            }

            // State is recorded before the map moves, so a call that fails later inside the try
            // still counts as applied in the next comparison.
            CurrentDistance = distanceRange;
            _currentPosition = currentLocation;
            int delay = 0;
            try
            {
                // The region radius is the chosen distance plus two miles: "25" gives a 27-mile
                // radius.
                var mapSpan = MapSpan.FromCenterAndRadius(currentLocation, Distance.FromMiles(int.Parse(CurrentDistance) + 2));
                CurrentUserSingleton.CurrentLocation = currentLocation;
                _map.MoveToRegion(mapSpan);
                CurrentLocation = isUserLocation;
                if (isUserLocation)
                {
                    // Choosing the user's own location clears any typed address.
                    AddressSearch.Text = "";
                }
                // The zero delay defers pin drawing to a later pass, then returns to the main
                // thread because the map is a view; pins come from ViewModel.MapClinics.
                Task.Delay(delay).ContinueWith(_ =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ViewModel.IsBusy = true;
                        _map.UpdatePins(ViewModel.MapClinics);
                        ViewModel.IsBusy = false;
                    });
                });
            }
            catch (Exception)
            {
            }
        }

        private void OnMasterTextChanged(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
        {
            BeginInvokeOnMainThreadAsync(pinsList, currentLocation, distanceRange, isUserLocation);
        }

        private void UpdatePins(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Redraws every pin from MapClinics, ignoring which items the collection change
            // reported.
            _map.UpdatePins(ViewModel.MapClinics);
        }

        public string CurrentDistance
        {
            // Null reads as "0" so the int.Parse comparisons have a number before the first
            // distance arrives.
            get => _currentDistance ?? "0";
            set
            {
                _currentDistance = value;
                OnPropertyChanged("CurrentDistance");
            }
        }

        /// <summary>
        /// Records whether the last region was centered on the user; unlike CurrentDistance, it
        /// raises no change notification.
        /// </summary>
        public bool CurrentLocation
        {
            get => _currentlocation;
            set
            {
                _currentlocation = value;
            }
        }

        private void Entry_Completed(object sender, EventArgs e)
        {
            // The address is stored in the singleton before the search command runs, so the
            // command sees the typed text.
            CurrentUserSingleton.GeoAddress2 = AddressSearch.Text;
            SearchDone.Command.Execute(null);
        }

        CancellationTokenSource throttleCts = new CancellationTokenSource();

        void SliderValueChanged(object sender, EventArgs e)
        {
            // Zero is applied immediately, without the 500 ms wait.
            if (rangeslider.Value == 0)
            {
                ViewModel.SomeAccurateValue = decimal.Zero;
                return;
            }

            // Swaps in a fresh token source and cancels the old one, so a move within 500 ms of
            // the previous one cancels that pending update, and only the last move in a burst
            // reaches the view model.
            Interlocked.Exchange(
                ref this.throttleCts,
                new CancellationTokenSource()).Cancel();

            // OnlyOnRanToCompletion skips canceled delays. The continuation runs on the
            // synchronization context captured here, so it can read the slider and set its label.
            Task.Delay(
                  TimeSpan.FromMilliseconds(500),
                  this.throttleCts.Token)
                .ContinueWith(
                    t =>
                    {
                        // Converts the slider position back to whole miles: with LogValueFactor 2
                        // and MaxClinicRadius 50, a position of 0.5 gives 0.25 × 50 = 12.5, which
                        // rounds up to 13.
                        string stringValueCeiling = $"{Math.Ceiling(Math.Pow(rangeslider.Value, BaseConfiguration.LogValueFactor) * BaseConfiguration.MaxClinicRadius)}";
                        if(decimal.TryParse(stringValueCeiling, out var newSomeValue))
                        {
                            ViewModel.SomeAccurateValue = newSomeValue;
                            AccessibilityEffect.SetAccessibilityLabel(rangeslider, $"{BaseConfiguration.TextCurrent[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum]} {decimal.Ceiling(ViewModel.SomeAccurateValue)} {BaseConfiguration.TextMiles[BaseConfiguration.LangNum]}");
                        }
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model's answer is returned to Xamarin.Forms, where true marks the back
            // press as handled.
            return ViewModel.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            // Hooked again before base.OnAppearing: its "Refresh" makes the view model raise these events.
            if (BindingContext != null)
            {
                ClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
                ClinicsPageViewModel.OnListChange += OnMasterTextChanged;
                ClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
                ClinicsPageViewModel.OnCurrentLocationChange += OnMasterCurrentLocationChanged;
                ClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
                ClinicsPageViewModel.OnSliderValueChange += OnSliderValueChanged;
            }
            base.OnAppearing();
            // Hides the navigation bar when the header offset option is on.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Handlers are removed after base.OnDisappearing, so a hidden page no longer reacts to
            // the view model and the static events stop referencing it.
            ClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
            ClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
            ClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
        }
    }
}
