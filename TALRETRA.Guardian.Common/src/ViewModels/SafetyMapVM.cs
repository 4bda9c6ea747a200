/*
 * Drives the safety map screen: loading the data for each region the map shows, listing and
 * detailing what the pilot taps, and letting the pilot place or move a flight area before the
 * flight plan form opens. The map renderer and this class talk only through pub/sub events keyed
 * by MapId. Region events arrive throttled, and each one loads map data and advisories. Tap events
 * either list nearby features or, while picking a location, place the flight area. FiltersChanged
 * rebuilds MapItems from the cached _mapData. The flight area moves through four steps:
 * FlyNowClickedCmd, the disclaimer, picking, then confirm or cancel. Confirm gathers the approvals
 * and rate cards the area needs and navigates to the flight plan page with them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using TALRETRA.Guardian.Common.Models.Alert;
using TALRETRA.Guardian.Common.Controls;
using NetTopologySuite.Geometries.Utilities;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.PubSub.Map;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using Xamarin.Essentials;
using Xamarin.Forms;
using Point = GeoJSON.Net.Geometry.Point;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// The safety map: loads the map data for the region shown, lists and details what was tapped,
    /// and lets the pilot pick (or move) a flight area before the flight plan form opens.
    /// </summary>
    public class SafetyMapVM : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The id given to the flight area feature. Taps use it to exclude the area from the list
        /// of tapped items, and the renderer sees the same id when the area moves.
        /// </summary>
        private const string FlightAreaId = "FlightReportArea";

        private readonly PublicApiService _publicApiService;
        private readonly FilteringService _filteringService;
        private readonly FlightReportApiService _flightReportApiService;
        private readonly NavigationService _navigationService;
        private readonly Action _focusSearch;
        private readonly string _userMessageViewId;
        private readonly bool _isStartPage;
        private readonly bool _allowFlightReportStartInPast;
        private readonly bool _isInCreationProcess;
        /// <summary>
        /// Completes when the renderer reports the first visible region for this MapId. Map moves
        /// and initial UI values wait on it.
        /// </summary>
        private readonly Task _mapReady;

        /// <summary>
        /// Belongs to the most recent region load. Replacing it cancels the load before it, and
        /// Dispose cancels it too.
        /// </summary>
        private CancellationTokenSource _mapDataCancellation;
        /// <summary>
        /// The unfiltered features of the last loaded region. RefreshMapItems filters this list, so
        /// a change of filter needs no new fetch.
        /// </summary>
        private List<AAFeature> _mapData = new List<AAFeature>();
        /// <summary>
        /// The flight area being picked, or null. It is drawn on top of the map data and cleared
        /// again once it is confirmed or cancelled.
        /// </summary>
        private AAFeature _flightArea;
        private List<Feature> _mapItems = new List<Feature>();
        private List<AAFeature> _tappedItems = new List<AAFeature>();
        private AAFeature _selectedItem;
        private bool _tableVisible;
        private bool _detailViewVisible;
        private bool _isSearchVisible;
        private string _mapScaleText;
        private bool _isDisclaimerVisible;
        private bool _pickingFlightReportLocation;
        private bool _isBusy;
        private FlightReportSummary _flightReportSummary;

        public SafetyMapVM(PublicApiService publicApiService, FilteringService filteringService,
            FlightReportApiService flightReportApiService, TowerApiService towerApiService,
            NavigationService navigationService, Action focusSearch, string userMessageViewId, bool isStartPage,
            bool allowFlightReportStartInPast, bool isInCreationProcess, bool isEditVolume)
        {
            _publicApiService = publicApiService;
            _filteringService = filteringService;
            _flightReportApiService = flightReportApiService;
            _navigationService = navigationService;
            _focusSearch = focusSearch;
            _userMessageViewId = userMessageViewId;
            _isStartPage = isStartPage;
            _allowFlightReportStartInPast = allowFlightReportStartInPast;
            _isInCreationProcess = isInCreationProcess;
            // The renderer only follows map moves once its map is ready, which it shows by reporting its first region.
            _mapReady = PubSubBus.Instance.EventStream<MapVisibleRegionEvent>().Where(e => e.Target == MapId).FirstAsync().ToTask();

            // The advisory detail command is shared with the advisories view model so both open
            // details the same way.
            AdvisoriesVm = new AdvisoriesVM(towerApiService);
            ViewAdvisoryCmd = AdvisoriesVm.ShowDetailsCmd;
            ViewEmergencyCmd = new Command(() => new NavigationEvent { NavigateToPage = typeof(EmergencyPage) }.Broadcast());
            FlyNowClickedCmd = new Command(StartFlightAreaSelection);
            // Accepting the disclaimer is the only step that turns picking on, so taps place the
            // area from then on.
            AcceptDisclaimerCmd = new Command(() =>
            {
                IsDisclaimerVisible = false;
                PickingFlightReportLocation = true;
                ShowMessage(TextResources.FlyNow_MapPage_SetLocationMsg);
            });
            ConfirmFlightAreaCmd = new Command(async () => await ConfirmFlightArea());
            CancelFlightAreaCmd = new Command(CancelFlightAreaSelection);
            ToggleSearchCmd = new Command(() =>
            {
                IsSearchVisible = !IsSearchVisible;
                if (IsSearchVisible)
                {
                    _focusSearch?.Invoke();
                }
            });
            SearchCmd = new Command<string>(async text => await SearchPlace(text));
            // An empty list clears the selection and hides both the table and the detail view.
            CloseItemsCmd = new Command(() => ShowItems(new List<AAFeature>()));
            OpenLinkCmd = new Command<string>(async uri =>
            {
                if (!string.IsNullOrWhiteSpace(uri))
                {
                    await Launcher.OpenAsync(uri);
                }
            });

            SetupEventSubscriptions();
            // Started without awaiting; it waits on _mapReady internally.
            InitialiseLocation().FireAndForgetSafeAsync();
        }

        /// <summary>
        /// A fresh id for each instance, so several map pages can run side by side without reacting
        /// to each other's region, location and ready events.
        /// </summary>
        public string MapId { get; } = Guid.NewGuid().ToString();

        public AdvisoriesVM AdvisoriesVm { get; }

        public ICommand ViewAdvisoryCmd { get; }
        public ICommand ViewEmergencyCmd { get; }
        public ICommand FlyNowClickedCmd { get; }
        public ICommand AcceptDisclaimerCmd { get; }
        public ICommand ConfirmFlightAreaCmd { get; }
        public ICommand CancelFlightAreaCmd { get; }
        public ICommand ToggleSearchCmd { get; }
        public ICommand SearchCmd { get; }
        public ICommand CloseItemsCmd { get; }
        public ICommand OpenLinkCmd { get; }

        /// <summary>
        /// The features the map draws: the visible map data plus the flight area being picked.
        /// </summary>
        public List<Feature> MapItems
        {
            get => _mapItems;
            private set
            {
                _mapItems = value;
                OnPropChanged();
            }
        }

        public bool HasActiveFlight => FlightService.ActiveFlight != null;

        /// <summary>
        /// Forty percent of the screen height; for example, an 800-unit screen gives a 320-unit
        /// tray.
        /// </summary>
        public double BottomTrayHeight => App.ScreenHeight * 0.4;

        public List<AAFeature> TappedItems
        {
            get => _tappedItems;
            private set
            {
                _tappedItems = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The feature whose details show; it is highlighted on the map.
        /// </summary>
        public AAFeature SelectedItem
        {
            get => _selectedItem;
            set
            {
                // ShowItems sets TappedItems before this, because the table visibility computed
                // below reads TappedItems.Count. With one item the detail view shows, with several
                // and none selected the table shows, and with none both are hidden.
                _selectedItem = value;
                OnPropChanged();
                // Passing null tells the map to clear its highlight.
                new MapItemSelectedEvent { Item = value?.GeoJsonFeature }.Broadcast();
                DetailViewVisible = value != null;
                TableVisible = value == null && TappedItems.Count > 1;
            }
        }

        public bool TableVisible
        {
            get => _tableVisible;
            private set
            {
                _tableVisible = value;
                OnPropChanged();
            }
        }

        public bool DetailViewVisible
        {
            get => _detailViewVisible;
            private set
            {
                _detailViewVisible = value;
                OnPropChanged();
            }
        }

        public bool IsSearchVisible
        {
            get => _isSearchVisible;
            set
            {
                _isSearchVisible = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The scale bar's fixed width (dp) and the ground length it covers at the map's zoom.
        /// </summary>
        public double MapScaleBarWidth => 100;

        public string MapScaleText
        {
            get => _mapScaleText;
            private set
            {
                _mapScaleText = value;
                OnPropChanged();
            }
        }

        public bool IsDisclaimerVisible
        {
            get => _isDisclaimerVisible;
            set
            {
                _isDisclaimerVisible = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// While true, a tap on the map places the flight area instead of listing what is there.
        /// </summary>
        public bool PickingFlightReportLocation
        {
            get => _pickingFlightReportLocation;
            set
            {
                _pickingFlightReportLocation = value;
                OnPropChanged();
                // Map commands are hidden for as long as picking lasts.
                OnPropChanged(nameof(ShowMapCommands));
            }
        }

        public bool ShowMapCommands => !PickingFlightReportLocation;

        public bool HasFlightArea => _flightArea != null;

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                _isBusy = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The plan whose area is being edited; null when a new plan is being made.
        /// </summary>
        public FlightReportSummary FlightReportSummary
        {
            get => _flightReportSummary;
            set
            {
                _flightReportSummary = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Every subscription is added to Subscriptions so it ends with this object. The
        /// constructor calls this method once.
        /// </summary>
        public void SetupEventSubscriptions()
        {
            // Only this map's regions are used. Throttle lets a region through only after 300 ms
            // with no newer one, so a continuous pan triggers a single load for where it stops.
            PubSubBus.Instance.EventStream<MapVisibleRegionEvent>()
                .Where(e => e.Target == MapId)
                .Throttle(TimeSpan.FromMilliseconds(300))
                .Subscribe(e => Device.BeginInvokeOnMainThread(() => LoadRegion(e).FireAndForgetSafeAsync()))
                .AddToCompositeDisposable(Subscriptions);

            PubSubEventBase<MapTappedEvent>.SubscribeOnUIThread(OnMapTapped)
                .AddToCompositeDisposable(Subscriptions);

            PubSubEventBase<MapScaleChangeEvent>.SubscribeOnUIThread(e => SetMapScale(e.CustomMapScale))
                .AddToCompositeDisposable(Subscriptions);

            PubSubEventBase<FlyNowEvent>.SubscribeOnUIThread(_ => StartFlightAreaSelection())
                .AddToCompositeDisposable(Subscriptions);

            PubSubEventBase<ActiveFlightEvent>.SubscribeOnUIThread(_ => OnPropChanged(nameof(HasActiveFlight)))
                .AddToCompositeDisposable(Subscriptions);

            // Only login and logout reload the active flight. Other types, such as the
            // LoginRequested event this class itself broadcasts, are ignored.
            PubSubEventBase<AuthenticationEvent>.SubscribeOnUIThread(e =>
            {
                if (e.EventType == AuthenticationEventType.LoggedIn || e.EventType == AuthenticationEventType.LoggedOut)
                {
                    LoadActiveFlight().FireAndForgetSafeAsync();
                }
            }).AddToCompositeDisposable(Subscriptions);

            Observable.FromEventPattern(h => _filteringService.FiltersChanged += h, h => _filteringService.FiltersChanged -= h)
                .Subscribe(_ => Device.BeginInvokeOnMainThread(RefreshMapItems))
                .AddToCompositeDisposable(Subscriptions);

            LoadActiveFlight().FireAndForgetSafeAsync();
        }

        private async Task InitialiseLocation()
        {
            // The permission check runs before the wait, so it overlaps with the map becoming
            // ready.
            var hasPermission = await new GeoLocationService().HasPermissionToUseLocation();
            // The map renderer and the page take these only once the map is ready; the page's search
            // animation reacts from the second value of IsSearchVisible, so it gets its first here.
            await _mapReady;
            IsSearchVisible = false;
            new ShowUserLocationChangeEvent { HasPermission = hasPermission }.Broadcast();

            // Only the start page centres on the user. Other pages are positioned by whoever opens
            // them, for example through InitializeCoordinatesAndDrawStyle.
            if (!_isStartPage)
            {
                return;
            }

            // The configured default is kept whenever permission is missing, the location is null
            // or the lookup throws.
            double lat = Settings.Settings.Current.DefaultLocation.Latitude;
            double lon = Settings.Settings.Current.DefaultLocation.Longitude;
            if (hasPermission)
            {
                try
                {
                    var location = await new GeoLocationService().GetLocationAsync();
                    if (location != null)
                    {
                        lat = location.Latitude;
                        lon = location.Longitude;
                    }
                }
                catch (Exception ex)
                {
                    new TrackErrorEvent("SafetyMap.GetLocation", ex, nameof(SafetyMapVM)).Broadcast();
                }
            }

            // The view radius is four times the flight report radius; with a 500 m report radius
            // the map shows 2000 m around the point.
            new MapLocationEvent { Lat = lat, Lon = lon, RadiusMeters = Settings.Settings.FlightReportRadiusMeters * 4, Target = MapId }.Broadcast();
        }

        private async Task LoadActiveFlight()
        {
            // When logged out no load is attempted, but the change is still announced so the
            // button follows whatever FlightService currently holds.
            if (UserService.Instance.IsLoggedIn())
            {
                try
                {
                    await FlightService.Instance.LoadActiveFlight();
                }
                catch (Exception ex)
                {
                    new TrackErrorEvent("SafetyMap.LoadActiveFlight", ex, nameof(SafetyMapVM)).Broadcast();
                }
            }

            OnPropChanged(nameof(HasActiveFlight));
        }

        /// <summary>
        /// Fetches the map data and the advisories for the region the map now shows; a newer region
        /// cancels the fetch for an older one.
        /// </summary>
        private async Task LoadRegion(MapVisibleRegionEvent region)
        {
            // Cancelling before replacing means at most one load is live. A late response for an
            // old region cannot overwrite newer data, because of the token check after the await.
            _mapDataCancellation?.Cancel();
            _mapDataCancellation = new CancellationTokenSource();
            var token = _mapDataCancellation.Token;

            // Advisories load independently and without awaiting; their failures do not reach this
            // method's catch.
            AdvisoriesVm.Load(new Bounds
            {
                sw = new LatLon { Lat = region.SouthWest.Latitude, Lng = region.SouthWest.Longitude },
                ne = new LatLon { Lat = region.NorthEast.Latitude, Lng = region.NorthEast.Longitude }
            }, false).FireAndForgetSafeAsync();

            try
            {
                var collection = await _publicApiService.GetMapData(new MapRegionGeoJson(region), token);
                // This catches a cancellation that came after GetMapData had already returned,
                // before its result replaces _mapData.
                token.ThrowIfCancellationRequested();
                _mapData = collection.Features.AsAAFeature();
                // The filter service is told which kinds of feature exist in this region before
                // the visible items are rebuilt.
                _filteringService.UpdateAvailableFilters(_mapData);
                RefreshMapItems();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("SafetyMap.LoadMapData", ex, nameof(SafetyMapVM)).Broadcast();
                new UserMessageEvent(_userMessageViewId) { Text = TextResources.NetworkNotAvailable, TimeSpan = TimeSpan.FromSeconds(3) }.Broadcast();
            }
        }

        private void SetMapScale(CustomMapScale scale)
        {
            // The bar covers MetersPerDp times 100 dp. At 3.2 m/dp that is 320, shown as "320 m".
            // At 15.4 m/dp it is 1540, shown as "1.5 km".
            var metres = scale.MetersPerDp * MapScaleBarWidth;
            MapScaleText = metres < 1000 ? $"{metres:0} m" : $"{metres / 1000:0.#} km";
        }

        /// <summary>
        /// Pins the first place the search finds and moves the map there; when nothing is found the
        /// map stays where it is.
        /// </summary>
        private async Task SearchPlace(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            try
            {
                // Only the first result is used. A null result set counts the same as an empty
                // one.
                var place = (await _publicApiService.SearchPlaces(text))?.FirstOrDefault();
                if (place == null)
                {
                    new UserMessageEvent(_userMessageViewId) { Text = TextResources.LocationSearch_NotFound, TimeSpan = TimeSpan.FromSeconds(3) }.Broadcast();
                    return;
                }

                // The coordinates come back as text and are parsed with the invariant culture, so
                // a decimal point parses the same on every device locale. A parse failure lands in
                // the catch and shows the network message.
                var lat = double.Parse(place.lat, CultureInfo.InvariantCulture);
                var lon = double.Parse(place.lon, CultureInfo.InvariantCulture);
                new MapSearchEvent { ShowSearchPin = true, Lat = lat, Lon = lon, SearchResultName = place.display_name }.Broadcast();
                new MapLocationEvent { Lat = lat, Lon = lon, Target = MapId }.Broadcast();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("SafetyMap.SearchPlace", ex, nameof(SafetyMapVM)).Broadcast();
                new UserMessageEvent(_userMessageViewId) { Text = TextResources.NetworkNotAvailable, TimeSpan = TimeSpan.FromSeconds(3) }.Broadcast();
            }
        }

        private void RefreshMapItems()
        {
            // Filter visibility is applied here and not at load time, so toggling a filter only
            // re-runs this method.
            var items = _mapData.Where(_filteringService.IsVisible).Select(f => f.GeoJsonFeature).ToList();
            if (_flightArea != null)
            {
                // The area keeps its id when moved, so the map is told to draw it afresh each time.
                _flightArea.ShouldCache = false;
                // The flight area is added last and ignores the filters, so it shows whatever the
                // filters hide.
                items.Add(_flightArea.GeoJsonFeature);
            }

            MapItems = items;
        }

        private void OnMapTapped(MapTappedEvent tap)
        {
            // While picking, a tap only places the area and never opens the item list.
            if (PickingFlightReportLocation)
            {
                PlaceFlightArea(tap.TappedAtPosition);
                return;
            }

            // The flight area is excluded, and hidden kinds are dropped so the list matches what
            // is drawn; ListOrderHint sets the order of the rest.
            var tapped = tap.MapItemsNearTap
                .Where(f => f.Id != FlightAreaId)
                .AsAAFeature()
                .Where(_filteringService.IsVisible)
                .OrderBy(f => f.ListOrderHint)
                .ToList();
            ShowItems(tapped);
        }

        private void ShowItems(List<AAFeature> items)
        {
            TappedItems = items;
            SelectedItem = items.Count == 1 ? items[0] : null;
        }

        #region Flight area

        private void StartFlightAreaSelection()
        {
            // With flight planning disabled the command does nothing. A logged-out user is asked
            // to log in, and the pilot has to press the button again after logging in.
            if (!Settings.Settings.EnableFlightPlanning)
            {
                return;
            }

            if (!UserService.Instance.IsLoggedIn())
            {
                new AuthenticationEvent { EventType = AuthenticationEventType.LoginRequested }.Broadcast();
                return;
            }

            // Any open list or detail view is closed before the disclaimer shows.
            ShowItems(new List<AAFeature>());
            IsDisclaimerVisible = true;
        }

        /// <summary>
        /// The edited plan's area (or the area of a plan still being made) starts as the flight
        /// area, and the map moves to it.
        /// </summary>
        public void InitializeCoordinatesAndDrawStyle(Feature feature, AAFeature aaFeature)
        {
            // A supplied AAFeature is used as it is. A bare Feature is rewrapped with
            // FlightAreaId, a Point becomes a cylinder and any other geometry an area. If both are
            // null, any existing flight area is cleared.
            _flightArea = aaFeature ?? (feature == null ? null
                : new AAFeature(new Feature(feature.Geometry, feature.Properties, FlightAreaId),
                    feature.Geometry is Point ? DrawStyleEnum.Cylinder : DrawStyleEnum.Area));
            OnPropChanged(nameof(HasFlightArea));
            RefreshMapItems();

            if (_flightArea != null)
            {
                // The map centres on the area's centroid. The view radius is the area's own
                // radius, or the report radius when it has none.
                var centroid = _flightArea.GeoJsonFeature.FeatureToGeometry().Centroid;
                var move = new MapLocationEvent
                {
                    Lat = centroid.Y,
                    Lon = centroid.X,
                    RadiusMeters = _flightArea.Radius ?? Settings.Settings.FlightReportRadiusMeters,
                    Target = MapId
                };
                // The move is broadcast only once the renderer is ready, on the caller's
                // synchronization context. If the map is already ready, it runs straight away.
                _mapReady.ContinueWith(_ => move.Broadcast(), TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// A new area is a circle of the report radius around the tap; an existing area is moved
        /// so that its centre is at the tap.
        /// </summary>
        private void PlaceFlightArea(Position position)
        {
            if (_flightArea == null)
            {
                // A new area is a point with the report radius in its properties, drawn as a
                // cylinder.
                var properties = new Dictionary<string, object>
                {
                    ["name"] = TextResources.FlyNow_MapPage_TakeoffLocation,
                    ["radius"] = Settings.Settings.FlightReportRadiusMeters.ToString(),
                    ["fillColor"] = "#4898bf",
                    ["fillOpacity"] = "0.3",
                    ["borderColor"] = "#4898bf"
                };
                _flightArea = new AAFeature(new Feature(new Point(position), properties, FlightAreaId), DrawStyleEnum.Cylinder);
            }
            else
            {
                var geometry = _flightArea.GeoJsonFeature.FeatureToGeometry();
                var centroid = geometry.Centroid;
                // The whole geometry is shifted by the distance from its centroid to the tap.
                // Centroid 10.0/50.0 (lon/lat) and a tap at 10.2/50.1 shift every vertex by +0.2
                // and +0.1, which keeps the shape and size.
                var moved = AffineTransformation
                    .TranslationInstance(position.Longitude - centroid.X, position.Latitude - centroid.Y)
                    .Transform(geometry);
                // The properties (name, radius, colours) and the draw style carry over to the
                // moved area, with Area used when no style was set.
                _flightArea = new AAFeature(new Feature(moved.ToGeoJson().ToObject<IGeometryObject>(), _flightArea.Properties, FlightAreaId),
                    _flightArea.DrawStyle ?? DrawStyleEnum.Area);
            }

            OnPropChanged(nameof(HasFlightArea));
            RefreshMapItems();
        }

        private void CancelFlightAreaSelection()
        {
            PickingFlightReportLocation = false;
            IsDisclaimerVisible = false;
            HideMessage();
            _flightArea = null;
            OnPropChanged(nameof(HasFlightArea));
            RefreshMapItems();

            // When editing a plan or creating one, the map was opened only to pick the area, so
            // cancelling also leaves the page.
            if (FlightReportSummary != null || _isInCreationProcess)
            {
                new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast();
            }
        }

        /// <summary>
        /// Works out which approvals and approval services the area needs, then opens the flight
        /// plan form for it (for an edited plan, with the plan).
        /// </summary>
        private async Task ConfirmFlightArea()
        {
            // Without an area the pilot gets an alert and stays in picking mode.
            if (_flightArea == null)
            {
                new UserAlertEvent { Title = TextResources.FlyNow_Error_NoLastGeoPosition_Title, Message = TextResources.FlyNow_MapPage_SetLocationMsg }.Broadcast();
                return;
            }

            IsBusy = true;
            ShowMessage(TextResources.FlyNow_ProcessingMessage_SettingLocation);
            try
            {
                // A plan counts as edited only when a summary is set and this is not the creation
                // flow. Zone approvals are fetched only for new plans with both settings on, and a
                // null result becomes an empty list.
                var isEditingPlan = FlightReportSummary != null && !_isInCreationProcess;
                var approvals = new List<FlightPlanApproval>();
                if (!isEditingPlan && Settings.Settings.Current.CheckZoneApprovalsRequired && Settings.Settings.UseFlightServicePlanning)
                {
                    approvals = await FlightService.Instance.GetZoneApprovals(_flightArea) ?? approvals;
                }

                // Everything the flight plan page needs is passed as NavigateParams. The rate
                // cards are awaited while the dictionary is built, so a failure there also lands
                // in the catch before any navigation.
                var state = new Dictionary<string, object>
                {
                    ["FlightFeature"] = _flightArea,
                    ["Plan"] = isEditingPlan ? FlightReportSummary : null,
                    ["ExpectedApprovals"] = approvals,
                    ["RateCards"] = await ZoneService.Instance.AddContacts(await GetRateCardsForArea()),
                    ["isInCreationProcess"] = !isEditingPlan,
                    ["allowFlightReportStartInPast"] = _allowFlightReportStartInPast
                };

                PickingFlightReportLocation = false;
                new NavigationEvent
                {
                    NavigateToPage = Settings.Settings.Current.UseV3FlyNowPage ? typeof(FlyNowPageV3) : typeof(FlyNowPageV1),
                    NavigateParams = state
                }.Broadcast();
                // The area is cleared only after the navigation was broadcast. After a failure it
                // stays, with picking still on, so the pilot can confirm again.
                _flightArea = null;
                OnPropChanged(nameof(HasFlightArea));
                RefreshMapItems();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("SafetyMap.ConfirmFlightArea", ex, nameof(SafetyMapVM)).Broadcast();
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
            }
            finally
            {
                // The busy state and the processing message end on every path.
                IsBusy = false;
                HideMessage();
            }
        }

        /// <summary>
        /// The approval services of the facilities whose airspace the flight area touches, from the
        /// map data of the area itself (the map may still be loading another region).
        /// </summary>
        private async Task<List<FacilityRateCardViewModel>> GetRateCardsForArea()
        {
            // With e-commerce off, no map data is fetched and no rate cards are returned.
            if (!Settings.Settings.EnableECommerce)
            {
                return new List<FacilityRateCardViewModel>();
            }

            // This is only reached from ConfirmFlightArea, which has already checked that
            // _flightArea is not null.
            var area = _flightArea.GeoJsonFeature.FeatureToGeometry();
            if (_flightArea.Radius.HasValue)
            {
                // A radius turns the area into its buffered shape. The radius is divided by 111320
                // first; for example, 500 gives a buffer of about 0.00449 in the geometry's own
                // units.
                area = area.Buffer(_flightArea.Radius.Value / 111320d);
            }

            var bounds = area.EnvelopeInternal;
            // The fetch covers just the area's bounding box and is never cancelled, so a region
            // load that starts meanwhile does not affect it.
            var features = await _publicApiService.GetMapData(new MapRegionGeoJson { NorthEast = new Position(bounds.MaxY, bounds.MaxX), SouthWest = new Position(bounds.MinY, bounds.MinX) }, CancellationToken.None);
            // The bounding box brings in extra facilities, so only those whose geometry really
            // intersects the area, and that have rate cards, are kept.
            return features.Features.AsAAFeature()
                .Where(f => f.AreRateCardsPresent && f.GeoJsonFeature.FeatureToGeometry().Intersects(area))
                .Select(f => new FacilityRateCardViewModel
                {
                    FacilityId = f.Id,
                    FacilityName = f.Name,
                    RateCard = f.UtmStatus.DisplayRateCard
                })
                .ToList();
        }

        #endregion

        /// <summary>
        /// One id is used for every message this instance shows, so HideMessage removes exactly the
        /// message shown last.
        /// </summary>
        private readonly Guid _messageId = Guid.NewGuid();

        private void ShowMessage(string text) =>
            new UserMessageEvent(_userMessageViewId) { Id = _messageId, Text = text }.Broadcast();

        private void HideMessage() =>
            new UserMessageEvent(_userMessageViewId) { Id = _messageId, Action = MessageAction.Hide }.Broadcast();

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                // Any pending region load is cancelled, and a processing or location message still
                // on screen is removed.
                _mapDataCancellation?.Cancel();
                HideMessage();
            }
        }
    }
}
