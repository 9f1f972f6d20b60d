/*
 * Shows clinics on a map built in code and layered beneath the XAML grid, next to a search box and
 * a logarithmic radius slider. Static events on the view model drive the page: a list change
 * recentres the map on the requested radius and redraws pins on the main thread, a location change
 * recentres at the default radius, and a slider change turns a mile value into a slider position.
 * When the user moves the slider, the page waits 500 ms, converts the position back to miles and
 * writes the result to the view model. Handlers are attached when a binding context arrives or the
 * page appears, and detached when it disappears.
 */
namespace DraviRia.Views
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel.Design;
	using System.Threading;
	using System.Threading.Tasks;

	using Config;
	using Enums;
	using DraviRia.Extensions;
	using ExtendedViews;
	using Interfaces;
	using DraviRia.ViewModels;

	using Xamarin.Forms;
	using Xamarin.Forms.Maps;
	using Xamarin.Forms.Xaml;

	public partial class BaseClinicsPage : BaseGradientContentPage
	{
		private ExtendedMap _map;

		/// <summary>
		/// Last applied radius in miles, kept as text; the getter returns "0" while unset so the
		/// int.Parse calls below work before the first update.
		/// </summary>
		private string _currentDistance;

		private bool _currentlocation;

		/// <summary>
		/// Last centre applied; with the distance and the location flag it lets repeated identical
		/// updates be skipped.
		/// </summary>
		private Position _currentPosition;

		/// <summary>
		/// Each slider change swaps in a new source and cancels the old one, so only the latest
		/// pending delay can complete.
		/// </summary>
		private CancellationTokenSource throttleCts = new CancellationTokenSource();

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseClinicsPage"/> class.
		/// </summary>
		public BaseClinicsPage(IAppContext iAppContext)
			: base(iAppContext)
		{
			this.InitializeComponent();

			// The initial span is centred on the configured default location, two miles wider than
			// the default clinic radius; for a radius of 10 it spans 12 miles.
			var span = MapSpan.FromCenterAndRadius(DependencyService.Get<IConfiguration>().DefaultMapLocation, Distance.FromMiles((double)(Config.BaseConfiguration.DefaultClinicRadius + 2)));

			this._map = new ExtendedMap(span);

		   _map.IsShowingUser = true;
			// Map commands are copied from the view model once one is bound, and each static
			// handler is removed before being added so repeated binding changes leave one
			// subscription each.
			this.BindingContextChanged += (sender, e) =>
				{
					if (this.BindingContext != null)
					{
						this._map.ShowDetailCommand = this.ViewModel.ShowDetailCommand;
						this._map.BusyCommand = ViewModel.BusyCommand;
						this._map.NotBusyCommand = ViewModel.NotBusyCommand;
						this._map.ShowMapDetailCommand = ViewModel.ShowMapDetailCommand;
						this._map.ShowEmailDetailCommand = this.ViewModel.ShowEmailDetailCommand;
						BaseClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
						BaseClinicsPageViewModel.OnListChange += OnMasterTextChanged;
						BaseClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
						BaseClinicsPageViewModel.OnCurrentLocationChange += OnMasterCurrentLocationChanged;
						BaseClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
						BaseClinicsPageViewModel.OnSliderValueChange += OnSliderValueChanged;
					}
				};

			// Spans columns 0 to 2 and rows 0 to 3, then is lowered so the controls declared in
			// XAML draw on top of the map.
			ClinicsGrid.Children.Add(_map, 0, 3, 0, 4);
			ClinicsGrid.LowerChild(_map);
			AccessibilityEffect.SetInAccessibleTree(CurrentLocationVoiceoverImage, false);
			AccessibilityEffect.SetAccessibilityLabel(CurrentLocationVoiceoverLocation, BaseConfiguration.TextUser[BaseConfiguration.LangNum] +" "+ BaseConfiguration.TextLocation[BaseConfiguration.LangNum]);
			AccessibilityEffect.SetAccessibilityLabel(Search, BaseConfiguration.TextSearch[BaseConfiguration.LangNum]);
			AccessibilityEffect.SetInAccessibleTree(Gradient, false);
			AccessibilityEffect.SetAccessibilityLabel(_map, BaseConfiguration.TextClinics[BaseConfiguration.LangNum]+" "+BaseConfiguration.TextMap[BaseConfiguration.LangNum]);
			AccessibilityEffect.SetInAccessibleTree(_map, true);
			AccessibilityEffect.SetAccessibilityTraits(_map, AccessibilityTraitType.VIEW);
			AccessibilityEffect.SetAccessibilityLabel(MinimumRadius, BaseConfiguration.TextMinimum[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " 0 " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]);
			AccessibilityEffect.SetAccessibilityLabel(MaximumRadius, BaseConfiguration.TextMaximum[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " " + BaseConfiguration.MaxClinicRadius.ToString() + " " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]);
			AccessibilityEffect.SetInAccessibleTree(CurrentRadius, false);
			AccessibilityEffect.SetInAccessibleTree(SliderZoom, false);
			// The label starts at 0 miles and is rewritten after each throttled slider change.
			AccessibilityEffect.SetAccessibilityLabel(rangeslider, string.Format(BaseConfiguration.TextCurrent[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextRadius[BaseConfiguration.LangNum] + " 0 " + BaseConfiguration.TextMiles[BaseConfiguration.LangNum]));

		}
		private void OnSliderValueChanged(int value)
		{
			// Inverse of the conversion in SliderValueChanged: position = (miles /
			// MaxClinicRadius)^LogScaleFactor; with a maximum of 100 and a factor of 0.5, 25 miles
			// gives 0.5.
			rangeslider.Value = Math.Pow((double)(value)/(double)Config.BaseConfiguration.MaxClinicRadius, Config.BaseConfiguration.LogScaleFactor);
		}
		private void OnMasterCurrentLocationChanged(Position currentLocation)
		{
			try
			{
				var pos2 = new Position();
				pos2 = currentLocation;
				// Recentres at the default radius rather than the slider radius, and any exception
				// is ignored.
				CurrentUserSingleton.CurrentLocation = currentLocation;
				var span = MapSpan.FromCenterAndRadius(pos2, Distance.FromMiles((double)(Config.BaseConfiguration.DefaultClinicRadius + 2)));
				if (this._map != null)
				{
					this._map.MoveToRegion(span);
				}
				else
				{

					this._map = new ExtendedMap(span);

				}
			}
			catch (Exception)
			{
			}
		}
		
		public BaseClinicsPageViewModel ViewModel => this.BindingContext as BaseClinicsPageViewModel;
		
		public void BeginInvokeOnMainThreadAsync(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
		{
			// These parses sit outside the try, so a distanceRange that is not an integer throws
			// to the caller.
			if (int.Parse(distanceRange) == int.Parse("0") && int.Parse(this.CurrentDistance) == int.Parse("0"))
			{
				return;
			}

			// Nothing to do when radius, location flag and centre all match the last update.
			if (int.Parse(this.CurrentDistance) == int.Parse(distanceRange) && CurrentLocation == isUserLocation && this._currentPosition == currentLocation)
			{
				return;
			}

			this.CurrentDistance = distanceRange;
			this._currentPosition = currentLocation;

			var accessibilityDelay = 0;
			try
			{

				// As in the constructor, the span adds two miles to the chosen radius.
				var span = MapSpan.FromCenterAndRadius(currentLocation, Distance.FromMiles(int.Parse(this.CurrentDistance) + 2));
				CurrentUserSingleton.CurrentLocation = currentLocation;
				this._map.MoveToRegion(span);
				this.CurrentLocation = isUserLocation;
				if (isUserLocation)
				{
					// Centring on the user clears any typed address.
					AddressSearch.Text = "";
				}

				// With a zero delay this only marshals the pin update onto the main thread; pins
				// come from ViewModel.MapClinics, not from pinsList.
				Task.Delay(accessibilityDelay).ContinueWith(_ => Device.BeginInvokeOnMainThread(() =>
				{
					this.ViewModel.IsBusy = true;

					this._map.UpdatePins(this.ViewModel.MapClinics);

					this.ViewModel.IsBusy = false;
				}));
			}
			catch (Exception)
			{
			}
		}

		private void OnMasterTextChanged(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation)
		{
			BeginInvokeOnMainThreadAsync(pinsList, currentLocation, distanceRange, isUserLocation);
		}

		/// <summary>
		/// Ignores the event arguments and redraws every pin from MapClinics.
		/// </summary>
		private void UpdatePins(object sender, NotifyCollectionChangedEventArgs e)
		{
			this._map.UpdatePins(this.ViewModel.MapClinics);
		}

		public string CurrentDistance
		{
			get
			{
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
		/// Plain flag with no change notification.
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

		/// <summary>
		/// Publishes the typed address through the singleton before running the search button's
		/// command.
		/// </summary>
		void Entry_Completed(System.Object sender, System.EventArgs e)
		{
			CurrentUserSingleton.GeoAddress2 = AddressSearch.Text;
			SearchDone.Command.Execute(null);
		}
		void SliderValueChanged(Object sender, System.EventArgs e)
		{
			// Zero is applied at once, without the throttle.
			if (rangeslider.Value == 0.0)
			{
				ViewModel.SomeAccurateValue = 0;
			}
			else
			{
				var cts = Interlocked.Exchange(ref throttleCts, new CancellationTokenSource());
				cts.Cancel();
				// The continuation runs on the captured UI context and only if the 500 ms delay
				// finished without being cancelled by a later move.
				Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token).ContinueWith((a) =>
			   {
				   // Miles = ceiling(position^LogValueFactor × MaxClinicRadius); with a factor of
				   // 2, a maximum of 100 and a position of 0.5, this gives 25.
				   var txt = string.Format("{0}", Math.Ceiling(Math.Pow(rangeslider.Value, Config.BaseConfiguration.LogValueFactor) * Config.BaseConfiguration.MaxClinicRadius));
				   decimal value;
			if (decimal.TryParse(txt, out value))
			{
				ViewModel.SomeAccurateValue = value;
					   AccessibilityEffect.SetAccessibilityLabel(rangeslider, string.Format("{0} {1} {2} {3}", BaseConfiguration.TextCurrent[BaseConfiguration.LangNum], BaseConfiguration.TextRadius[BaseConfiguration.LangNum], decimal.Ceiling(ViewModel.SomeAccurateValue), BaseConfiguration.TextMiles[BaseConfiguration.LangNum]));
			}
		}, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
			}
		}
		protected override bool OnBackButtonPressed()
		{
			return ViewModel.OnBackButtonPressed();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Detaching from the static events stops a hidden page from reacting to view model
			// updates.
			BaseClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
			BaseClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
			BaseClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Reattaches what OnDisappearing removed, using the same remove-then-add pattern.
			if (this.BindingContext != null)
			{
				BaseClinicsPageViewModel.OnListChange -= OnMasterTextChanged;
				BaseClinicsPageViewModel.OnListChange += OnMasterTextChanged;
				BaseClinicsPageViewModel.OnCurrentLocationChange -= OnMasterCurrentLocationChanged;
				BaseClinicsPageViewModel.OnCurrentLocationChange += OnMasterCurrentLocationChanged;
				BaseClinicsPageViewModel.OnSliderValueChange -= OnSliderValueChanged;
				BaseClinicsPageViewModel.OnSliderValueChange += OnSliderValueChanged;
			}
			if (BaseConfiguration.EnableHeaderOffset)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
		}
	}
}
