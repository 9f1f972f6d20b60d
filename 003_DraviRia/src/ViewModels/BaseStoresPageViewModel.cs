/*
 * Shows places around a position on a map page. A command or refresh picks a centre, ShowPosition
 * announces it, and Search asks the web service for the places within the slider's radius, then
 * publishes them through the static events the page listens to. AppendPayLoad builds the request
 * from the stored _position and radius, so Search must store the centre before it calls
 * ProcessWebServiceRequest. The static _shown field marks the view model refreshed last, and
 * Search drops a result that arrives for any other instance. Subclasses change the request kind,
 * radii, count, texts and pin details through the protected virtual members.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Config;
using Core;
using DraviRia.Extensions;
using Enums;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// Search raises this with the places it found, the centre it searched, the radius rounded up
    /// to whole miles as text, and whether the centre is the phone's position.
    /// </summary>
    public delegate void PinsListChangeEventHandler(ObservableCollection<IMapModel> pinsList, Position currentLocation, string distanceRange, bool isUserLocation);
    /// <summary>
    /// ShowPosition raises this before each search, so the map moves to the new centre before the
    /// pins arrive.
    /// </summary>
    public delegate void CurrentLocationEventHandler(Position currentLocation);
    /// <summary>
    /// refresh raises this with the radius cut to an int, so the slider starts at the stored
    /// radius.
    /// </summary>
    public delegate void SliderValueChangeEventHandler(int value);

    /// <summary>
    /// A map of places within a radius of the phone's position or of a searched address or ZIP code: the stores
    /// (or, with FarmersMarketsOnly, the farmers markets); BaseClinicsPageViewModel asks for the clinics instead.
    /// The page follows the static events: OnListChange (new places), OnCurrentLocationChange, OnSliderValueChange.
    /// The events are static, so only the view model of the map page on screen (the last refreshed) raises them.
    /// </summary>
    public class BaseStoresPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check when no page
        /// subscribes; being static, the events keep every subscriber reachable until it
        /// unsubscribes.
        /// </summary>
        public static event PinsListChangeEventHandler OnListChange = delegate { };
        public static event CurrentLocationEventHandler OnCurrentLocationChange = delegate { };
        public static event SliderValueChangeEventHandler OnSliderValueChange = delegate { };

        /// <summary>
        /// Search replaces the whole collection on each result rather than editing it in place.
        /// </summary>
        ObservableCollection<IMapModel> _mapStores = new ObservableCollection<IMapModel>();
        /// <summary>
        /// The radius in miles: DefaultRadius with the full constructor, 0 with the parameterless
        /// one.
        /// </summary>
        decimal _someAccurateValue;
        string _addressToSearch;
        /// <summary>
        /// The centre of the last search, (0,0) until the first ShowPosition; AppendPayLoad reads
        /// it when it builds the request.
        /// </summary>
        Position _position;
        /// <summary>
        /// Kept with _position so a radius change searches the same kind of centre again and
        /// ShowNone picks the matching message.
        /// </summary>
        bool _isUserLocation = true;
        /// <summary>
        /// Shared by every instance: the view model whose refresh ran last.
        /// </summary>
        static BaseStoresPageViewModel _shown;

        public BaseStoresPageViewModel()
        {
        }

        public BaseStoresPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // The virtual DefaultRadius lets a subclass choose its own starting radius.
            _someAccurateValue = DefaultRadius;
            // This is the message name, e.g. "BaseStoresPageViewModel" gives "BaseStoresPage", so
            // each page type answers its own refresh message.
            var pageName = GetType().Name.Replace("ViewModel", "");
            // The subscriber is a shared name: drop the earlier view models' subscriptions, so only this page's view model refreshes.
            MessagingCenter.Unsubscribe<string, string>("Refresh", pageName);
            // The callback ignores the sender and the argument and runs the full refresh.
            MessagingCenter.Subscribe<string, string>("Refresh", pageName, (sender, arg) => refresh());
        }

        /// <summary>The places the last search found, nearest first.</summary>
        public ObservableCollection<IMapModel> MapStores { get => _mapStores; set => SetProperty(ref _mapStores, value); }

        /// <summary>The search radius in miles, set by the page's slider; a new radius (0 too) searches again.</summary>
        public decimal SomeAccurateValue
        {
            get => _someAccurateValue;
            set
            {
                // SetProperty returns false for an equal value, so moving the slider back to the
                // same radius starts no search.
                if (SetProperty(ref _someAccurateValue, value))
                {
                    // DistanceRange is derived from the radius, so bindings to it need their own
                    // notification.
                    OnPropertyChanged(nameof(DistanceRange));
                    // This searches again around the last centre, which is still (0,0) if no
                    // position has been shown yet.
                    Search(_position, _isUserLocation);
                }
            }
        }

        /// <summary>
        /// Rounds up to a whole mile, e.g. 2.3 gives "3" and 5 gives "5"; the same text goes to
        /// OnListChange.
        /// </summary>
        public string DistanceRange => decimal.Ceiling(SomeAccurateValue).ToString(CultureInfo.InvariantCulture);
        public string AddressToSearch { get => _addressToSearch; set => SetProperty(ref _addressToSearch, value); }
        public string Text0Miles => "0";
        /// <summary>
        /// The slider's end label, matching the upper bound that MaxRadius gives.
        /// </summary>
        public string TextMaxMiles => MaxRadius.ToString();
        /// <summary>
        /// These text tables are indexed by the current language number.
        /// </summary>
        public string TextSlideToZoomInOut => BaseConfiguration.TextSlideToZoomInOut[BaseConfiguration.LangNum];
        public string TextEnteraddresszip => BaseConfiguration.TextAddressZipForSearch[BaseConfiguration.LangNum];
        public string CurrentLocationImage => BaseConfiguration.MapIcon;
        public string CurrentSearchImage => "search.png";

        /// <summary>
        /// The kind of request Search sends; AppendPayLoad adds FarmersMarketsOnly only for
        /// GETSTORES.
        /// </summary>
        protected virtual WebServiceRequestType PlacesRequest => WebServiceRequestType.GETSTORES;
        protected virtual int DefaultRadius => BaseConfiguration.DefaultStoreRadius;
        protected virtual int MaxRadius => BaseConfiguration.MaxStoreRadius;
        protected virtual int MaxCount => BaseConfiguration.MaxStores;
        protected virtual string TextNoneAvailable => BaseMessages.NoStoresAvailable;
        protected virtual string TextNotAvailableInThatLocation => BaseMessages.TextStoresarenotavailableinthatlocation[BaseConfiguration.LangNum];
        /// <summary>
        /// The farmers-markets title applies while the configuration limits the search to them.
        /// </summary>
        protected virtual string PageTitle => BaseConfiguration.FarmersMarketsOnly ? BaseConfiguration.TextFarmersMarkets[BaseConfiguration.LangNum] : BaseConfiguration.TextStores[BaseConfiguration.LangNum];

        /// <summary>
        /// These let the page set IsBusy itself.
        /// </summary>
        public ICommand BusyCommand => new Command(() => IsBusy = true);
        public ICommand NotBusyCommand => new Command(() => IsBusy = false);

        /// <summary>Searches around the phone's position.</summary>
        public ICommand CurrentLocationCommand => new Command(() =>
        {
            // Runs before CurrentLocation is read, in the same order refresh uses.
            BaseConfiguration.Refreshloc();
            ShowPosition(BaseConfiguration.CurrentLocation, true);
        });

        /// <summary>Searches around the address or ZIP code the user typed.</summary>
        public ICommand AddressBasedSearchCommand => new Command(async () =>
        {
            // A non-blank GeoAddress2 takes precedence over the text the user typed; the typed
            // text is used only when GeoAddress2 is blank.
            var address = string.IsNullOrWhiteSpace(CurrentUserSingleton.GeoAddress2) ? AddressToSearch : CurrentUserSingleton.GeoAddress2;
            if (string.IsNullOrWhiteSpace(address))
            {
                await _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextPleaseenterAddressZip[BaseConfiguration.LangNum], BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                return;
            }
            // AppendPayLoad reads the address from CurrentUserSingleton.GeoAddress for a
            // GEOADDRESS request, so the trimmed text must be stored there first.
            CurrentUserSingleton.GeoAddress = address.Trim();
            // ProcessWebServiceRequest turns an empty answer into null, so a non-null result has
            // at least one match.
            var places = (MobileGeoAddress[])await ProcessWebServiceRequest(WebServiceRequestType.GEOADDRESS);
            if (places == null)
            {
                // false selects the "not available in that location" text, unless the failed
                // request flagged an error.
                await ShowNone(false);
                return;
            }
            // Only the first geocoded match is searched around, and it counts as a searched place,
            // not the phone's position.
            ShowPosition(new Position(places[0].Latitude, places[0].Longitude), false);
        });

        /// <summary>A pin was tapped: its name, address and phone, with what the user can do next.</summary>
        public ICommand ShowDetailCommand => new Command<IMapModel>(async place =>
        {
            // The base offers Directions and Call; a subclass can add Email through DetailActions.
            var buttons = DetailActions(place);
            // The sheet returns the text of the tapped button, which is compared with the
            // localized labels below; there is no destructive button.
            var choice = await Application.Current.MainPage.DisplayActionSheet(place.Name + "\n" + Describe(place),
                BaseConfiguration.TextCancel[BaseConfiguration.LangNum], null, buttons);
            if (choice == BaseConfiguration.TextDirections[BaseConfiguration.LangNum])
            {
                ShowMapDetailCommand.Execute(place);
            }
            else if (choice == BaseConfiguration.TextCall[BaseConfiguration.LangNum])
            {
                // Phone is null for a place that is not a MobileStore unless a subclass overrides
                // it.
                DependencyService.Get<IHelper>().DialS(Phone(place));
            }
            else if (choice == BaseConfiguration.TextEmail[BaseConfiguration.LangNum])
            {
                // The null check is needed because the base command is null; only a subclass that
                // offers Email supplies one.
                ShowEmailDetailCommand?.Execute(place);
            }
        });

        /// <summary>Directions to the place in the phone's maps.</summary>
        public ICommand ShowMapDetailCommand => new Command<IMapModel>(async place =>
            await Launcher.OpenAsync(string.Format(CultureInfo.InvariantCulture, "https://maps.google.com/maps?daddr={0},{1}", place.Latitude, place.Longitude)));

        /// <summary>
        /// A subclass that adds the Email action in DetailActions has to override this as well.
        /// </summary>
        public virtual ICommand ShowEmailDetailCommand => null;

        /// <summary>The kinds of store on the map.</summary>
        public ICommand QuestionMarkCommand => new Command(async () =>
            await _dialogProvider.DisplayAlert(PageTitle, string.Join("\n", MapStores.OfType<MobileStore>().Select(s => s.StoreType).Distinct()), BaseConfiguration.TextOK[BaseConfiguration.LangNum]));

        /// <summary>
        /// ShowDetailCommand matches the chosen text against these localized labels, so an added
        /// label needs its own branch there.
        /// </summary>
        protected virtual string[] DetailActions(IMapModel place)
        {
            return new[] { BaseConfiguration.TextDirections[BaseConfiguration.LangNum], BaseConfiguration.TextCall[BaseConfiguration.LangNum] };
        }

        /// <summary>
        /// The as-cast gives null for places that are not MobileStore.
        /// </summary>
        protected virtual string Phone(IMapModel place) => (place as MobileStore)?.Phone;

        /// <summary>
        /// The direct cast accepts only MobileStore, so a subclass that shows other kinds of place
        /// must override this.
        /// </summary>
        protected virtual string Describe(IMapModel place)
        {
            var store = (MobileStore)place;
            return $"{store.Address}, {store.City}\n{store.Phone}";
        }

        public override void refresh()
        {
            // Set before anything is awaited, so from now on only this instance's searches
            // publish.
            _shown = this;
            // The type name serves as the analytics screen name.
            FaTitle = GetType().Name;
            // The base runs the session timeout check.
            base.refresh();
            Title = PageTitle;
            // The slider gets the radius cut to an int (2.7 gives 2), while DistanceRange rounds
            // it up.
            OnSliderValueChange((int)SomeAccurateValue);
            BaseConfiguration.Refreshloc();
            // Each time the page appears, it searches again around the phone's position.
            ShowPosition(BaseConfiguration.CurrentLocation, true);
        }

        void ShowPosition(Position position, bool isUserLocation)
        {
            OnCurrentLocationChange(position);
            Search(position, isUserLocation);
        }

        /// <summary>Asks the web service for the places within the radius of that position.</summary>
        async void Search(Position position, bool isUserLocation)
        {
            // Both are stored before the request because AppendPayLoad reads them during
            // ProcessWebServiceRequest.
            _position = position;
            _isUserLocation = isUserLocation;
            IsBusy = true;
            var places = await ProcessWebServiceRequest(PlacesRequest);
            IsBusy = false;
            // Another page's view model was refreshed during the wait; because the events are
            // shared, publishing would draw on that page's map.
            if (_shown != this)
            {
                return;
            }
            // null becomes an empty collection so the old pins clear; OfType drops any element
            // that is not an IMapModel.
            MapStores = new ObservableCollection<IMapModel>((places ?? new object[0]).OfType<IMapModel>());
            // Raised on an empty result too, so the map clears its pins.
            OnListChange(MapStores, position, DistanceRange, isUserLocation);
            if (places == null)
            {
                // The alert comes after the empty list is published.
                await ShowNone(isUserLocation);
            }
        }

        /// <summary>Nothing to show: why the request failed, else that there are no places near the phone, or near the searched place.</summary>
        Task ShowNone(bool isUserLocation)
        {
            // An error flag from the last request takes precedence and shows _error's message;
            // otherwise the text depends on whether the phone's position was searched.
            var message = IsShowingErrorForType.ContainsValue(true) ? _error.Message : isUserLocation ? TextNoneAvailable : TextNotAvailableInThatLocation;
            return _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], message, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
        }

        /// <summary>
        /// GEOADDRESS sends only the address; every other request sends the token, centre, radius
        /// and count.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            var requestParams = new RequestParams();
            if (requestType == WebServiceRequestType.GEOADDRESS)
            {
                requestParams.Add("Address", CurrentUserSingleton.GeoAddress);
                return requestParams;
            }
            // Sends an empty token when nobody is logged in.
            requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken ?? "");
            // Invariant culture keeps a period as the decimal separator.
            requestParams.Add("Latitude", _position.Latitude.ToString(CultureInfo.InvariantCulture));
            requestParams.Add("Longitude", _position.Longitude.ToString(CultureInfo.InvariantCulture));
            // The radius is sent unrounded, e.g. 2.5 stays "2.5", unlike DistanceRange.
            requestParams.Add("Radius", SomeAccurateValue.ToString(CultureInfo.InvariantCulture));
            requestParams.Add("Count", MaxCount.ToString());
            if (requestType == WebServiceRequestType.GETSTORES)
            {
                // Sent as "1" or "0".
                requestParams.Add("FarmersMarketsOnly", BaseConfiguration.FarmersMarketsOnly ? "1" : "0");
            }
            return requestParams;
        }
    }
}
