/*
 * Drives the screen for a flight plan's live airspace alerts. It fetches the alert list for the
 * plan's alert id, keeps it sorted by ETA, and smooths compass readings into a bearing. It also
 * checks whether the device is within 500 m of the report location. OnAppearing creates the
 * cancellation source, may start the compass, push and 3-second polling subscriptions, then loads
 * once; OnDisappearing and Dispose tear these down. A matching push notification raises a refresh
 * flag that the poller consumes by reloading; otherwise it re-sorts the current list. The derived
 * class adds toolbar commands to stop alerts, complete the flight and, for one app variant, extra
 * actions.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Settings;
using NetTopologySuite.Geometries;
using Point = NetTopologySuite.Geometries.Point;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// Holds alert list, selection, compass and location state for binding; background poller and
    /// compass callbacks write these properties off the UI thread.
    /// </summary>
    public class ActiveAlertVM : NotifyPropertyChangedBase, IDisposable, IFlightReportSummaryProvider
    {
        protected readonly AlertsApiService _alertApiService;
        private readonly ApiClockService _apiClockService;
        private readonly GeoLocationService _geoLocationService;
        private readonly LocalClockService _localClockService;
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Guard flag used with Interlocked so only one LoadAlerts fetch runs at a time: 0 idle, 1
        /// fetching.
        /// </summary>
        private int _isRunning;
        private bool _isLoading;
        private bool _loadingAlerts;
        private bool _alertActive;
        private List<AirspaceAlertItemVM> _alertSubscriptions;
        private AirspaceAlertItemVM _selectedAlertItem;
        private bool _showAircraftDirection;
        private double _bearingToAircraft;
        private double _compassBearing;

        private FlightPlanSummaryVm _summary;

        /// <summary>
        /// Set to 1 by a matching push notification and reset to 0 when a fetch starts; the poller
        /// reloads while it is 1.
        /// </summary>
        private int _shouldRefresh = 0;
        private ContentViewStatus _contentViewStatus;
        private bool _sameLocation;
        private string _processMsg;

        public ActiveAlertVM(AlertsApiService alertApiService, ApiClockService apiClockService,
            LocalClockService localClockService, FlightPlanSummaryVm summary,
            GeoLocationService geoLocationService)
        {
            _alertApiService = alertApiService;
            Summary = summary;
            _geoLocationService = geoLocationService;
            _apiClockService = apiClockService;
            _localClockService = localClockService;

            // Only an initial value; the poller overwrites it from the plan every cycle.
            AlertActive = Summary.Plan.AlertIsActive;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropChanged();
            }
        }

        public bool LoadingAlerts
        {
            get => _loadingAlerts;
            set
            {
                _loadingAlerts = value;
                OnPropChanged();
            }
        }

        public bool AlertActive
        {
            get => _alertActive;
            set
            {
                _alertActive = value;
                OnPropChanged();
            }
        }

        public List<AirspaceAlertItemVM> AlertSubscription
        {
            get => _alertSubscriptions;
            set
            {
                _alertSubscriptions = value;
                OnPropChanged();
            }
        }

        public AirspaceAlertItemVM SelectedAlertItem
        {
            get => _selectedAlertItem;
            set
            {
                _selectedAlertItem = value;
                OnPropChanged();

                // An item without a heading leaves the previous direction flag and bearing as they
                // were; only clearing the selection hides the direction.
                if (SelectedAlertItem != null)
                {
                    if (SelectedAlertItem.HeadingDegrees.HasValue)
                    {
                        ShowAircraftDirection = true;
                        BearingToAircraft = SelectedAlertItem.HeadingDegrees.Value;
                    }
                }
                else
                {
                    ShowAircraftDirection = false;
                }
            }
        }

        public bool ShowAircraftDirection
        {
            get => _showAircraftDirection;
            set
            {
                _showAircraftDirection = value;
                OnPropChanged();
            }
        }

        public double BearingToAircraft
        {
            get => _bearingToAircraft;
            set
            {
                _bearingToAircraft = value;
                OnPropChanged();
            }
        }

        public double CompassBearing
        {
            get => _compassBearing;
            set
            {
                _compassBearing = value;
                OnPropChanged();
            }
        }

        public FlightPlanSummaryVm Summary
        {
            get => _summary;
            set
            {
                _summary = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The polling task is started but never awaited; it ends through the token source or an
        /// exception.
        /// </summary>
        private Task _poller { get; set; }

        public ContentViewStatus ContentViewStatus
        {
            get => _contentViewStatus;
            set
            {
                _contentViewStatus = value;
                OnPropChanged();
            }
        }

        public bool SameLocation
        {
            get => _sameLocation;
            set
            {
                _sameLocation = value;
                OnPropChanged();
            }
        }

        public string ProcessMsg
        {
            get => _processMsg;
            set
            {
                _processMsg = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Requires _tokenSource to be set, because its Token is read when the poller starts;
        /// OnAppearing creates it first.
        /// </summary>
        private void SetUpEvents()
        {
            // The sensor starts when this pipeline is subscribed and stops when the subscription
            // is disposed; readings are negated to whole degrees, grouped in 300 ms windows and
            // averaged, e.g. 10.4 and 11.6 become -10 and -12, averaging -11.
            Observable
                .FromEventPattern<CompassChangedEventArgs>(
                    ev =>
                    {
                        Xamarin.Essentials.Compass.ReadingChanged += ev;
                        Xamarin.Essentials.Compass.Start(SensorSpeed.Default, true);
                    },
                    ev =>
                    {
                        Xamarin.Essentials.Compass.ReadingChanged -= ev;
                        Xamarin.Essentials.Compass.Stop();
                    })
                .Select(x => x.EventArgs.Reading)
                .Select(ConvertHeading)
                .Buffer(TimeSpan.FromMilliseconds(300))
                .Select(Average)
                .Subscribe(SetCompass)
                .AddToCompositeDisposable(Subscriptions);

            // Only a received push for this plan's alert id requests a refresh; other
            // notifications are ignored.
            PubSubEventBase<PushNotificationEvent>
                .Subscribe(e =>
                    {
                        if (_shouldRefresh < 1 && e.Notification.AlertSubscriptionId != null &&
                            e.Notification.AlertSubscriptionId == _summary.Plan.RtdAlertId &&
                            e.Status == PushEvent.Received)
                        {
                            // Sets the flag only if it is still 0, so repeated pushes before a
                            // reload collapse into one refresh.
                            Interlocked.CompareExchange(ref _shouldRefresh, 1, 0);
                        }
                    })
                .AddToCompositeDisposable(Subscriptions);


            // Every 3 seconds, either reloads from the API after a push or only re-sorts the
            // current list; the first exception is reported and ends the loop for good.
            _poller = Task.Run(async () =>
            {
                try
                {
                    // A null source makes this comparison false, so nulling the source in
                    // OnDisappearing also stops the loop; the delay takes no token, so a stop is
                    // noticed only after the current wait.
                    while (_tokenSource?.IsCancellationRequested == false)
                    {
                        AlertActive = Summary.Plan.AlertIsActive;
                        if (_shouldRefresh > 0)
                        {
                            await LoadAlerts();
                        }
                        else
                        {
                            RefreshCurrentAlertTimings();
                        }


                        await Task.Delay(TimeSpan.FromSeconds(3));
                    }
                }
                catch (Exception e)
                {
                    new TrackErrorEvent("RefreshingActiveAlters", e, nameof(ActiveAlertVM)).Broadcast();
                }
            }, _tokenSource.Token);
        }

        /// <summary>
        /// Sets ProcessMsg for each outcome (no permission, too far, error) and sets SameLocation
        /// only when within 500 m; this class never sets SameLocation back to false.
        /// </summary>
        private async Task CheckSameLocation()
        {
            ProcessMsg = TextResources.ActiveAlert_CheckingLocation;
          
            try
            {
                var hasPermission = await _geoLocationService.HasPermissionToUseLocation(false);
                if (!hasPermission)
                {
                    ProcessMsg = TextResources.ActiveAlert_GpsNotAvailable;
                    return;
                }

                var location = await _geoLocationService.GetLocationAsync(GeolocationAccuracy.Default);
                Point centerWgs84 = new Point(location.Longitude, location.Latitude);
                // Both points use one UTM projection chosen from the device position, so the
                // planar distance between them is in metres.
                ICoordinateTransformation wgs84ToUtmTransformation = GeographyExtensions.GetWgs84ToUtmTransformation(centerWgs84);
                IPoint centerUtm = centerWgs84.Transform(wgs84ToUtmTransformation);

                // NetTopologySuite points take X then Y, so longitude comes before latitude.
                Point flightReportCenterWgs84 = new Point(Summary.Plan.Location.Lng, Summary.Plan.Location.Lat);

                IPoint flightReportCenterUtm = flightReportCenterWgs84.Transform(wgs84ToUtmTransformation);
                var distance = Math.Abs(flightReportCenterUtm.Distance(centerUtm));

                // Example: a report centre 620 m from the device shows the not-in-location
                // message; at 480 m SameLocation becomes true.
                if (distance > 500)
                {
                    ProcessMsg = TextResources.ActiveAlert_NotInReportLocation;
                }
                else
                {
                    SameLocation = true;
                }
            }
            catch (Exception e)
            {
                new TrackErrorEvent("GetLocationAsync", e, nameof(ActiveAlertVM)).Broadcast();
                ProcessMsg = TextResources.ActiveAlert_ErrorRetrievingLocation;
            }
        }


        /// <summary>
        /// Convert.ToInt32 rounds to nearest with ties to even, so 90.5 becomes 90 and the result
        /// is -90.
        /// </summary>
        private static int ConvertHeading(CompassData arg)
        {
            return -Convert.ToInt32(arg.HeadingMagneticNorth);
        }

        /// <summary>
        /// A 300 ms window with no readings yields an empty list, which becomes null here and is
        /// then ignored by SetCompass.
        /// </summary>
        private static double? Average(IList<int> arg)
        {
            if (arg == null || !arg.Any())
            {
                return null;
            }

            return arg.Average();
        }

        /// <summary>
        /// Rounds the window average again, ties to even: -11.5 becomes -12.
        /// </summary>
        public void SetCompass(double? d)
        {
            if (d.HasValue)
            {
                CompassBearing = Convert.ToInt32(d);
            }
        }

        /// <summary>
        /// Syncs the local clock offset with the server time; OnAppearing does not call this, so
        /// the caller must.
        /// </summary>
        public async Task SetUp()
        {
            ClockResponse serverTime = await _apiClockService.GetServerTimeStampAsync();
            _localClockService.SetOffSet(serverTime.TimeStamp);
        }

        /// <summary>
        /// With no alert id nothing is fetched; a pending Loading status is turned into Loaded so
        /// the view stops waiting.
        /// </summary>
        public async Task LoadAlerts()
        {
            if (Summary.Plan.RtdAlertId == null)
            {
                if (ContentViewStatus == ContentViewStatus.Loading)
                {
                    ContentViewStatus = ContentViewStatus.Loaded;
                }

                return;
            }

            // The location check runs on every call, even when another fetch is already in
            // progress and this one is skipped.
            await CheckSameLocation();
            // CompareExchange returns the old value; 0 means this call took the guard, 1 means a
            // fetch is already running.
            int shouldRun = Interlocked.CompareExchange(ref _isRunning, 1, 0);

            if (shouldRun < 1)
            {
                try
                {
                    // Cleared before the request so a push arriving mid-fetch sets the flag again
                    // and triggers another reload on the next poll.
                    Interlocked.CompareExchange(ref _shouldRefresh, 0, 1);
                    LoadingAlerts = true;
                    // Uses the screen's token when one exists, so leaving the screen cancels an
                    // in-flight request.
                    var results = await _alertApiService.GetAirSpaceAlerts(_summary.Plan.RtdAlertId, _tokenSource?.Token ?? CancellationToken.None);
                    AlertSubscription = FilterByCurrentTime(results);
                    ContentViewStatus = ContentViewStatus.Loaded;
                }
                catch (System.Net.WebException wex)
                {
                    new TrackErrorEvent("LoadAlerts.WebException", wex, nameof(FlightReportsVM)).Broadcast();
                    ContentViewStatus = ContentViewStatus.NetworkIssue;
                }
                catch (System.Net.Http.HttpRequestException httpex)
                {
                    new TrackErrorEvent("LoadAlerts.HttpRequestException", httpex, nameof(FlightReportsVM))
                        .Broadcast();
                    ContentViewStatus = ContentViewStatus.NetworkIssue;
                }
                catch (Exception e)
                {
                    new TrackErrorEvent("LoadAlerts", e, nameof(FlightReportsVM)).Broadcast();
                    ContentViewStatus = ContentViewStatus.Error;
                }
                finally
                {
                    // Releases the guard in finally so a failed fetch does not block later loads.
                    Interlocked.CompareExchange(ref _isRunning, 0, 1);
                    LoadingAlerts = false;
                }
            }
        }


        public async Task OnAppearing()
        {
            _tokenSource = new CancellationTokenSource();

            // Equivalent to AlertIsActive || IsActive || IsUpComing; for other plans only the
            // single load below runs, with no compass, push or polling.
            if (!(!Summary.Plan.AlertIsActive && !Summary.IsActive) || Summary.IsUpComing)
            {
                SetUpEvents();
            }

            await LoadAlerts();
        }

        public void OnDisappearing()
        {
            // Disposing the subscriptions stops the compass sensor and push handling; cancelling
            // ends the poller at its next check.
            Subscriptions.Clear();

            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }

        /// <summary>
        /// Assigning a new list raises the property change, so the view re-reads each item's ETA
        /// every poll.
        /// </summary>
        private void RefreshCurrentAlertTimings()
        {
            if (AlertSubscription != null)
            {
                var newList = FilterByCurrentTime(AlertSubscription);
                AlertSubscription = newList;
            }
        }

        /// <summary>
        /// Sorts ascending by EtaInSecondsNow into a new list; no items are removed.
        /// </summary>
        private List<AirspaceAlertItemVM> FilterByCurrentTime(List<AirspaceAlertItemVM> results)
        {
            return results.OrderBy(i => i.EtaInSecondsNow).ToList();
        }

        /// <summary>
        /// Cancels and releases the token source in case the screen is disposed without
        /// OnDisappearing.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                _tokenSource?.Cancel();
                _tokenSource?.Dispose();
                _tokenSource = null;
            }
        }
    }

    /// <summary>
    /// Adds toolbar actions to the alert screen; commands receive this instance and call Complete
    /// and StopAlerts.
    /// </summary>
    public class ActiveAlertWithToolBarVM : ActiveAlertVM
    {
        private readonly FlightReportApiService _flightReportApiService;
        private readonly IExternalAppHandler _externalAppHandler;


        private string dynamicToolBarItem;
        private string dynamicToolBarText;


        private List<SecondaryToolbarItem> secondaryMenuItems;

        public ActiveAlertWithToolBarVM(
            AlertsApiService alertApiService,
            FlightReportApiService flightReportApiService,
            ApiClockService apiClockService,
            INativePushService nativePushService,
            LocalClockService localClockService,
            FlightPlanSummaryVm summary,
            IExternalAppHandler externalAppHandler,
            GeoLocationService geoLocationService) : base(alertApiService, apiClockService, localClockService,
            summary, geoLocationService)
        {
            _flightReportApiService = flightReportApiService;
            _externalAppHandler = externalAppHandler;

            CompleteFlightCmd = new CompleteFlightCmd(this);
            StopAlertCmd = new StopAlertCmd(this);
            // Clears all pending native push notifications whenever this screen's view model is
            // built.
            nativePushService.ClearAll();
            // Must run after the commands above are created, because the menu items store the
            // StopAlertCmd and CompleteFlightCmd references at this point and would otherwise hold
            // null.
            SetUpToolbar();
        }

        public ICommand CompleteFlightCmd { get; set; }

        public ICommand StopAlertCmd { get; set; }

        public ICommand DriveNavigationCmd { get; set; }

        public string DynamicToolBarItem
        {
            get => dynamicToolBarItem;
            set
            {
                dynamicToolBarItem = value;
                OnPropChanged();
            }
        }

        public ICommand DynamicToolBarCmd { get; set; }

        public string DynamicToolBarText
        {
            get => dynamicToolBarText;
            set
            {
                dynamicToolBarText = value;
                OnPropChanged();
            }
        }

        public List<SecondaryToolbarItem> SecondaryMenuItems
        {
            get => secondaryMenuItems;
            set
            {
                secondaryMenuItems = value;
                OnPropChanged();
            }
        }

        private void SetUpToolbar()
        {
            DriveNavigationCmd = new DriveNavigationCommand(this, _externalAppHandler);

            var menuItems = new List<SecondaryToolbarItem>()
            {
                new SecondaryToolbarItem()
                {
                    IconDescription = TextResources.FlightReportAction_StopAirspaceAlerts,
                    ToolbarCmd = StopAlertCmd,
                    IconImage = "ic_do_not_disturb_on_white.png"
                },
                new SecondaryToolbarItem()
                {
                    IconDescription = TextResources.FlightReportAction_CompleteFlightReport,
                    ToolbarCmd = CompleteFlightCmd,
                    IconImage = "ic_assignment_turned_in_white.png"
                }
            };

            // Only this app variant gets the pre-flight check and drive navigation entries,
            // appended after the two shared items.
            if (Settings.Settings.AppVariant == AppVariant.ZalsaVia)
            {
                menuItems.Add(
                    new SecondaryToolbarItem()
                    {
                        IconImage = "checklist_send.png",
                        IconDescription = TextResources.FlightReportAction_SendFlightReportCheck,
                        ToolbarCmd = new SendPreFlightCheckCmd(this, _flightReportApiService)
                    });
                
                menuItems.Add(
                    new SecondaryToolbarItem()
                    {
                        IconImage = "ic_drive_eta_white.png",
                        IconDescription = TextResources.FlightReportAction_DriveNavigation,
                        ToolbarCmd = DriveNavigationCmd
                    });
            }

            SecondaryMenuItems = menuItems;

            DynamicToolBarItem = "ic_more_horiz_white.png";
            DynamicToolBarText = "option";
            // The overflow button only broadcasts an event; whatever subscribes to it shows
            // SecondaryMenuItems.
            DynamicToolBarCmd = new Command(() => { new SecondaryMenuItemEvent().Broadcast(); });
        }

        /// <summary>
        /// AlertActive stays unchanged if the API call throws; while polling, it is replaced each
        /// cycle by the plan's AlertIsActive.
        /// </summary>
        public async Task Complete()
        {
            await _flightReportApiService.CompleteFlightAsync(Summary.Plan);
            AlertActive = false;
        }

        /// <summary>
        /// Stops alerts by flight plan id rather than alert id; as with Complete, the poller later
        /// resets AlertActive from the plan.
        /// </summary>
        public async Task StopAlerts()
        {
            await _alertApiService.StopAlertsAsync(Summary.Plan.FlightPlanId);
            AlertActive = false;
        }
    }
}
