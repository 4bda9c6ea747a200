using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight.Model;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.Utilities;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Humanizer;
using Newtonsoft.Json.Linq;
using NodaTime;
using NodaTime.Extensions;
using Refit;
using Xamarin.Essentials;
using Xamarin.Forms;
using ApiException = Refit.ApiException;
using FlightService = TALRETRA.Guardian.Common.Services.Flight.FlightService;
using TaskExtensions = TALRETRA.Guardian.Common.Extensions.TaskExtensions;
using XForms = Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    using Settings = TALRETRA.Guardian.Common.Settings.Settings;

    /// <summary>
    /// Nearly every computed property dereferences Summary and usually Summary.Plan without a null
    /// check, so a summary with a plan must be assigned before bindings are evaluated. The
    /// constructor assigns it before any event subscription can fire.
    /// </summary>
    public class FlightReportDetailVM : NotifyPropertyChangedBase, IFlightReportSummaryProvider
    {
        private readonly AlertsApiService _alertApiService;
        private readonly IExternalAppHandler _externalAppHandler;
        private readonly IFlightReportApiService _flightReportApiService;
        private readonly Services.Flight.IFlightService _flightService;
        private readonly Services.Client.INavigationService _navigationService;
        private readonly IFlightInstructionService _flightInstructionService;
        private readonly IUserService _userService;

        /// <summary>
        /// Starts as null until LoadHistoricAlerts assigns it. AlertsReceived treats null the same
        /// as an empty list.
        /// </summary>
        private List<AirspaceAlertItemVM> _historicAlertItems;

        /// <summary>
        /// Kept in a field so that the environment-changed handler in the constructor can dispose
        /// this one subscription.
        /// </summary>
        private IDisposable _activeFlightEventSubscription;

        private string _dynamicToolBarItem;
        /// <summary>
        /// Set to true by ShowAlertOnMap once MapItems holds the plan feature. EditFlightPlan reads
        /// it to decide whether to navigate now or defer navigation.
        /// </summary>
        private bool _hasMapItemInitialized;
        /// <summary>
        /// Guards EditFlightPlan against re-entry from the tap until
        /// BroadcastEditFlightPlanNavigationEvent clears it.
        /// </summary>
        private bool _editIsLoading;
        private string _dynamicToolBarText;
        private ActiveAlertVM _activeAlertViewVM;
        private bool _isLoading = false;
        private bool _showLoadingSpinner = false;

        /// <summary>
        /// True while a deferred edit-navigation timer is pending, so repeated taps queue at most
        /// one timer.
        /// </summary>
        private bool _isTimerActive = false;
        private string _processMsg;
        private List<SecondaryToolbarItem> _secondaryMenuItems;
        private bool _receivedAirspaceAlertsVisible;
        private bool _extraInfoVisible;
        private bool _commentsVisible;
        private FlightPlanSummaryVm _summary;
        private bool _airspaceAlertsEnabled = false;
        /// <summary>
        /// True from BeginPaymentMethodProcess until a successful check or a cancel. While it is
        /// set, OnAppearing leaves IsLoading on, so the payment prompts stay on screen.
        /// </summary>
        private bool _paymentProcessInProgress;
        private bool _eCommerceInfoVisible;
        private bool _eCommerceHistoricInfoVisible;
        private bool _showRetryPaymentButton = false;
        private bool _showPaymentMethodSetupCheckRetryButton = false;
        private bool _showCancelPaymentButton = false;
        private List<GeoJSON.Net.Feature.Feature> _mapItems = new List<GeoJSON.Net.Feature.Feature>();
        /// <summary>
        /// The payment method id captured when a payment flow starts. HandlePaymentMethodSetupCheck
        /// compares the freshly fetched id against it.
        /// </summary>
        private string _existingPaymentMethodId;
        private bool _instructionsListVisible = true;
        /// <summary>
        /// Starts as an empty list rather than null, so HasInstructions is false and the
        /// responded-to handler's Find works before anything has loaded.
        /// </summary>
        private List<FlightInstructionModel> _receivedInstructions = new List<FlightInstructionModel>();
        /// <summary>
        /// Written both on the UI path and from the background polling task. The telemetry
        /// properties derive their values from it and are re-notified through
        /// TelemetryPropsChanged.
        /// </summary>
        private FlightTelemetryStatus _flightTelemetryStatus = FlightTelemetryStatus.Pending;
        public ICommand PreFlightReportCommand { get; } = new OpenLinkCommand();
        /// <summary>
        /// The command parameter becomes the single recipient of a new message in the platform mail
        /// composer. No subject or body is filled in.
        /// </summary>
        public ICommand OpenEmailLink { get; set; } = new Xamarin.Forms.Command<string>(emailToOpen =>
        {
            Email.ComposeAsync(new EmailMessage
            {
                To = new List<string> {emailToOpen}
            });
        });
        /// <summary>
        /// A new GUID per view model instance. It is used as the Target of MapLocationEvent, so the
        /// broadcast addresses this screen's map by id.
        /// </summary>
        public string MapId { get; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Replaced on every OnAppearing and cancelled by OnDisappearing. The telemetry polling
        /// loop reads it for both its delays and its requests.
        /// </summary>
        private CancellationTokenSource _pageCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Stays null until the first BeginPaymentMethodProcess. After that it holds the listener
        /// that waits for the return from the payment web page.
        /// </summary>
        private IDisposable _paymentSubscription = null;

        /// <summary>
        /// Stores the services, assigns the summary through its setter and then subscribes to three
        /// pub/sub events: active-flight changes, environment changes and instruction responses.
        /// </summary>
        public FlightReportDetailVM(
            AlertsApiService alertsApiService,
            IFlightReportApiService flightReportApiService,
            FlightPlanSummaryVm summary,
            IExternalAppHandler externalAppHandler,
            Services.Flight.IFlightService flightService,
            IFlightInstructionService flightInstructionService,
            Services.Client.INavigationService navigationService,
            IUserService userService
            )
        {
            _alertApiService = alertsApiService;
            _flightReportApiService = flightReportApiService;
            _externalAppHandler = externalAppHandler;
            _flightService = flightService;
            _flightInstructionService = flightInstructionService;
            _navigationService = navigationService;
            _userService = userService;

            // Assigned through the property rather than the field. The setter then attaches
            // SummaryPropertyChanged and runs it once, which builds the secondary toolbar. The
            // toolbar captures _flightReportApiService and _externalAppHandler, so the services
            // must be stored first.
            Summary = summary;
            // Until a payment or cancel flow replaces it, the overlay shows the generic loading
            // text. Setting it also refreshes the three payment button texts.
            ProcessMsg = TextResources.Loading_Loading;

            // The handler is async and is started by the event. Any exception from the summary
            // fetch is swallowed inside it, so a failed refetch leaves the previous summary in
            // place.
            _activeFlightEventSubscription = PubSubEventBase<ActiveFlightEvent>.Subscribe(async x =>
            {
                try
                {
                    // The summary is fetched again only when the active flight differs from the
                    // flight this summary already holds. Either way, the active-flight bindings
                    // are refreshed.
                    if (FlightService.ActiveFlight != Summary.CombinedSummaries.Flight)
                    {
                        Summary.CombinedSummaries = await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
                    }

                    UpdateActiveFlightProps();
                }
                catch (Exception ex)
                {
                }
            });

            PubSubEventBase<EnvironmentChangedEvent>.Subscribe(x =>
            {
                try
                {
                    // After an environment change, this screen stops reacting to active-flight
                    // events.
                    _activeFlightEventSubscription?.Dispose();
                }
                catch (Exception ex)
                {
                }
            });
            
            PubSubEventBase<InstructionRespondedToEvent>.Subscribe(x =>
            {
                // When an instruction the user has responded to is one this screen shows, it is
                // swapped for the updated copy. The list is then re-sorted newest first by
                // IssuedAt and reassigned, so the setter raises change notifications. Instructions
                // not already in the list are ignored.
                FlightInstructionModel instruction = ReceivedInstructions?.Find(instruction => instruction.Id == x.FlightInstructionModel.Id);
                if (instruction != null)
                {
                    ReceivedInstructions.Remove(instruction);
                    ReceivedInstructions.Add(x.FlightInstructionModel);
                    ReceivedInstructions = ReceivedInstructions.OrderByDescending(i => i.IssuedAt).ToList();
                }

            });
        }
        
         /// <summary>
         /// Runs only when this screen shows the app's active flight. For any other plan the
         /// telemetry status stays at its initial value.
         /// </summary>
         private void StartFlightTelemetryChecking()
        {
            if (IsActiveFlight)
            {
                PollForTelemetry();
            }
        }

        /// <summary>
        /// The reset to Pending and its notification happen before the background task starts, so
        /// the pending indicator shows at once. Later status changes are notified from the
        /// thread-pool task.
        /// </summary>
        private void PollForTelemetry()
        {
            _flightTelemetryStatus = FlightTelemetryStatus.Pending;
            TelemetryPropsChanged();

            Task.Run(async () =>
            {
                try
                {
                    // Both the fetch and the delay take the page token. If OnDisappearing cancels
                    // during either one, an OperationCanceledException ends the task and is caught
                    // below, and the status is left unchanged.
                    var aircraft = await _flightService.GetFlightPlanAircraftStatus(Summary.Plan.FlightPlanId, _pageCancellationTokenSource.Token);
                    var timesTried = 0;
                    // Polls at most 9 more times, 3 seconds apart, after the first fetch, so
                    // telemetry gets roughly 27 seconds to appear before the status becomes
                    // TimedOut. The loop also stops as soon as a position is present or the page
                    // is cancelled.
                    while (++timesTried < 10 && !HasSentTelemetry(aircraft) && !_pageCancellationTokenSource.IsCancellationRequested)
                    {
                        await Task.Delay(3000, _pageCancellationTokenSource.Token);
                        aircraft = await _flightService.GetFlightPlanAircraftStatus(Summary.Plan.FlightPlanId, _pageCancellationTokenSource.Token);
                    }

                    // When the page has gone away, the status is left as it is, so the screen is
                    // not updated after OnDisappearing has cancelled the token.
                    if (!_pageCancellationTokenSource.IsCancellationRequested)
                    {
                        _flightTelemetryStatus = HasSentTelemetry(aircraft) ? FlightTelemetryStatus.Received : FlightTelemetryStatus.TimedOut;
                        TelemetryPropsChanged();
                    }
                }
                catch (OperationCanceledException e)
                {
                }
            });
        }
         
         /// <summary>
         /// Telemetry counts as sent only when the aircraft state carries a position fix. A null
         /// aircraft, null position or null Pos all count as not sent.
         /// </summary>
         private bool HasSentTelemetry(Lib.FlightService.PublicTypes.Aircraft.AircraftStateModel aircraft)  => aircraft?.Position?.Pos != null;

        /// <summary>
        /// Loads the data the screen needs and then refreshes bindings that the summary change
        /// handler does not cover. RefreshCommand calls it again after fetching the summary, so
        /// running it repeatedly must stay harmless.
        /// </summary>
        public async Task OnAppearing()
        {
            IsLoading = true;

            // A fresh token is needed on every appearance, because OnDisappearing cancels the
            // previous one and a cancelled source cannot be reused.
            _pageCancellationTokenSource = new CancellationTokenSource();

            // The two loads run concurrently. Each catches its own exceptions and reports them as
            // events, so awaiting WhenAll does not throw because either of them failed.
            var loadingTasks = new List<Task>
            {
                DetermineFlightStatus(),
                LoadHistoricAlerts()
            };

            await Task.WhenAll(loadingTasks);

            // Instructions are loaded only after the status load, because LoadFlightInstructions
            // reads IsActiveFlight and Summary.FlightSummary, and DetermineFlightStatus refreshes
            // both.
            if (ShowFlightInstructions)
            {
                await LoadFlightInstructions();
            }
            
            // Polling also waits for the status load, since StartFlightTelemetryChecking depends
            // on IsActiveFlight being computed from the reloaded active flight.
            if (Settings.StartFlightTelemetryChecking)
            {
                StartFlightTelemetryChecking();
            }
            
            // While a payment setup is in progress, the loading overlay stays up so that the
            // payment messages and retry buttons remain visible.
            if (!_paymentProcessInProgress)
            {
                IsLoading = false;
            }

            // The map is centred one second after loading, and the timer returns false so that it
            // runs only once.
            Device.StartTimer(TimeSpan.FromSeconds(1),  () =>
            {
                ShowAlertOnMap();
                return false;
            });

            // IsEditable and ShouldManualApprovalButtonsShow are not in UpdateSummaryProps, so
            // they are raised here. The payment bindings are raised only when facility options
            // exist and e-commerce is enabled.
            OnPropChanged(nameof(ShouldManualApprovalButtonsShow));
            OnPropChanged(nameof(IsEditable));
            if (AreApprovalServicesPresent)
            {
                OnPropChanged(nameof(FacilityOptions));
                OnPropChanged(nameof(HasPaymentMethodBeenSetup));
                OnPropChanged(nameof(OrderTotal));
                OnPropChanged(nameof(OutstandingOrderTotal));
                OnPropChanged(nameof(ShowOutstandingTotal));
                OnPropChanged(nameof(ShowEditPaymentButton));
            }

            if (AreHistoricApprovalServicesPresent)
            {
                OnPropChanged(nameof(HistoricFacilityOptions));
            }
        }

        /// <summary>
        /// Cancelling the token stops any telemetry polling. Disposing the payment subscription
        /// stops HandlePaymentMethodSetupCheck from running on a later return-from-payment event.
        /// </summary>
        public async Task OnDisappearing()
        {
            _pageCancellationTokenSource.Cancel();
            _paymentSubscription?.Dispose();
        }

        /// <summary>
        /// Bound to the loading overlay. ProcessMsg supplies its text, and the payment buttons
        /// share the same overlay.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                // Setting IsLoading to true also shows the spinner. Setting it to false leaves the
                // spinner as it is, so whoever cleared loading decides when to hide it.
                if (value)
                {
                    ShowLoadingSpinner = value;
                }

                OnPropChanged(nameof(IsLoading));
            }
        }

        public bool ShowLoadingSpinner
        {
            get => _showLoadingSpinner;
            set
            {
                // The spinner and the retry payment button must not show together. While the retry
                // button is visible, a request to show the spinner is ignored, but hiding it is
                // still allowed.
                if (ShowRetryPaymentButton && value)
                {
                    return;
                }

                _showLoadingSpinner = value;
                OnPropChanged(nameof(ShowLoadingSpinner));
            }
        }

        /// <summary>
        /// AlertsReceived is derived from this list, so both names are raised. Mutating the list in
        /// place would notify neither.
        /// </summary>
        public List<AirspaceAlertItemVM> HistoricAlertItems
        {
            get => _historicAlertItems;
            set
            {
                _historicAlertItems = value;
                OnPropChanged(nameof(HistoricAlertItems));
                OnPropChanged(nameof(AlertsReceived));
            }
        }

        /// <summary>
        /// False for both a null list and an empty one.
        /// </summary>
        public bool AlertsReceived => HistoricAlertItems?.Any() == true;
        public bool HasInstructions => ReceivedInstructions?.Any() == true;

        /// <summary>
        /// The setter is private and is the only path that raises HasInstructions. Callers
        /// therefore replace the whole list instead of editing it in place.
        /// </summary>
        public List<FlightInstructionModel> ReceivedInstructions
        {
            get => _receivedInstructions;
            private set
            {
                _receivedInstructions = value;
                OnPropChanged(nameof(ReceivedInstructions));
                OnPropChanged(nameof(HasInstructions));
            }
        }

        public string FlightApprovalStateText
        {
            get
            {
                // An active flight that has run past its end date shows the expired text, whatever
                // its aggregated approval state.
                if (Summary.FlightIsActivePastEndDate)
                {
                    return TextResources.FlyNow_FlightIsExpiredText;
                }

                // Each aggregated state maps to one text. Rejected gives two lines, the
                // cannot-proceed sentence with the upper-cased state name followed by the
                // rejection description. Withdrawn gives only the cannot-proceed sentence.
                // NoService fills in the app and flight-plan names from settings. Unknown and any
                // state not listed give an empty string, so the label shows nothing.
                return Summary.AggregatedState switch
                {
                    AggregatedApprovalState.Rejected => string.Join("\n", string.Format(TextResources.AggregatedApprovalState_Description_CannotProceed, TextResources.AggregatedApprovalState_Rejected.ToUpper()),
                                                    TextResources.ApprovalState_Rejected_Description),
                    AggregatedApprovalState.Withdrawn => string.Format(TextResources.AggregatedApprovalState_Description_CannotProceed, TextResources.AggregatedApprovalState_Withdrawn.ToUpper()),
                    AggregatedApprovalState.PreFlightApprovalPending => TextResources.AggregatedApprovalState_Description_PreFlightApprovalPending,
                    AggregatedApprovalState.PendingTakeoffRequest => TextResources.AggregatedApprovalState_Description_PendingTakeoffRequest,
                    AggregatedApprovalState.AwaitingTakeoffApproval => TextResources.AggregatedApprovalState_Description_AwaitingTakeoffApproval,
                    AggregatedApprovalState.RejectedTakeoffApproval => TextResources.AggregatedApprovalState_Description_RejectedTakeoffApproval,
                    AggregatedApprovalState.TakeoffApprovalWithdrawn => TextResources.AggregatedApprovalState_Description_TakeOffWithdrawn,
                    AggregatedApprovalState.InFlight => TextResources.AggregatedApprovalState_Description_Approved,
                    AggregatedApprovalState.Completed => TextResources.AggregatedApprovalState_Description_Completed,
                    AggregatedApprovalState.PreFlightCancelled => TextResources.ApprovalState_Cancelled_Description,
                    AggregatedApprovalState.NoService => string.Format(TextResources.FlightReportDetailPage_NoServiceFormat, Settings.AppName, Settings.FlightPlanName),
                    AggregatedApprovalState.InFlightAirborne => TextResources.AggregatedApprovalState_Description_TakeoffApprovedAirborne,
                    AggregatedApprovalState.InFlightLanded => TextResources.AggregatedApprovalState_Description_TakeoffApprovedLanded,
                    AggregatedApprovalState.Unknown => string.Empty,
                    AggregatedApprovalState.ManualPermissionRequired => "Please confirm that you have obtained approval from the facility before proceeding. If you have not received approval you DO NOT have approval to enter controlled or restricted airspace",
                    AggregatedApprovalState.PreFlightApproved => TextResources.ApprovalState_Approved_Description,
                    _ => string.Empty
                };
            }
        }

        /// <summary>
        /// When the plan has no approval state, the null-conditional call yields null, and the text
        /// ends after the label and colon with nothing following.
        /// </summary>
        public string SummaryNameApprovalStatus
            => $"{TextResources.FlyNow_Summary_ApprovalStatusLabel}" +
               $": {Summary.Plan.ApprovalState?.GetLocalizedDisplayName()}";

        /// <summary>
        /// Title-casing uses the current UI culture, so for example a resource reading "flight
        /// details" is shown as "Flight Details". Words already written in capitals are left as
        /// they are.
        /// </summary>
        public string FlightDetailsTitle =>
            CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(TextResources.FlightReport_FlightDetailsTitle);

        public string PilotDetailsTitle =>
            CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(TextResources.FlyNowPage_PilotDetails_Title);

        public string DroneDetailsTitle =>
            CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(TextResources.FlyNowPage_DroneDetails);

        /// <summary>
        /// Rounds to whole metres with Math.Round's default midpoint-to-even rule. For example,
        /// 120.6 shows as "121m" and 120.5 shows as "120m". A missing altitude gives an empty
        /// string rather than "0m".
        /// </summary>
        public string AltitudeDisplay =>
            Summary.Plan.Altitude == null ? "" : $"{Math.Round(Summary.Plan.Altitude.Meters, 0)}m";

        public bool ReceivedAirspaceAlertsVisible
        {
            get => _receivedAirspaceAlertsVisible;
            set
            {
                _receivedAirspaceAlertsVisible = value;
                OnPropChanged(nameof(ReceivedAirspaceAlertsVisible));
            }
        }

        /// <summary>
        /// A plan with no flight summary never shows the manual approval buttons, because the
        /// null-conditional comparison is then false.
        /// </summary>
        public bool ShouldManualApprovalButtonsShow => Summary.FlightSummary?.PermissionState == FlightPermissionState.ManualPermissionRequired;

        public bool ExtraInfoVisible
        {
            get => _extraInfoVisible;
            set
            {
                _extraInfoVisible = value;
                OnPropChanged(nameof(ExtraInfoVisible));
            }
        }

        /// <summary>
        /// Requires both the setting and an organization on the plan, so turning the setting on for
        /// a plan without an organization still hides the section.
        /// </summary>
        public bool OrgInfoVisible => Settings.ShowOrganizationFields && Summary.Plan.Organization != null;

        /// <summary>
        /// A missing drone record or weight becomes 0, and the value is rounded to one decimal. For
        /// example, 2.46 shows as 2.5.
        /// </summary>
        public double DroneWeight
        {
            get
            {
                var weight = Summary.Plan.DroneDetails?.MaxWeight ?? 0;
                return Math.Round(weight, 1);
            }
        }

        /// <summary>
        /// The serial number stored in the drone's registration ids takes precedence. When that
        /// entry is absent, the plan's own DroneSerialNumber field is used, which may be null.
        /// </summary>
        public string DroneSerialNumber =>
            Summary.Plan.DroneDetails?.RegistrationIds?.ContainsKey(FlightConsts.DroneSerialNumber) == true
                ? Summary.Plan.DroneDetails.RegistrationIds[FlightConsts.DroneSerialNumber]
                : Summary.Plan.DroneSerialNumber;

        /// <summary>
        /// The key must exist and its token must not be JSON null. A key present with a null value
        /// still hides the field. ShowIltNumber below applies the same rule to its own key.
        /// </summary>
        public bool ShowRocNumber =>
            Settings.ShowRocNumberField
            && Summary.Plan.DataFields.ContainsKey(FlightConsts.RocNumber)
            && Summary.Plan.DataFields[FlightConsts.RocNumber].Type != JTokenType.Null;

        public string RocNumber => Summary.Plan.DataFields?.Value<string>(FlightConsts.RocNumber);

        public bool ShowIltNumber =>
            Settings.ShowIltNumberField
            && Summary.Plan.DataFields.ContainsKey(FlightConsts.Iltnumber)
            && Summary.Plan.DataFields[FlightConsts.Iltnumber].Type != JTokenType.Null;

        public string IltNumber => Summary.Plan.DataFields?.Value<string>(FlightConsts.Iltnumber);

        /// <summary>
        /// Visible only when registration is required by settings and the drone actually carries a
        /// registration entry. DroneRegistration returns an empty string in every other case.
        /// </summary>
        public bool DroneRegistrationVisible =>
            Settings.RequireDroneRegistration && 
            Summary.Plan.DroneDetails?.RegistrationIds != null 
            && Summary.Plan.DroneDetails.RegistrationIds.ContainsKey(FlightConsts.DroneRegistration);       

        /// <summary>
        /// TryGetValue avoids a second lookup and returns an empty string when any link in the
        /// chain is missing, so the bound label never receives null.
        /// </summary>
        public string DroneRegistration
        {
            get
            {
                return Summary.Plan?.DroneDetails?.RegistrationIds != null
                       && Summary.Plan.DroneDetails.RegistrationIds.TryGetValue(
                           FlightConsts.DroneRegistration,
                           out string value)
                           ? value
                           : string.Empty;
            }
        }

        /// <summary>
        /// Like the drone registration pair, visibility needs both the setting and the key.
        /// PilotLicenseNumber returns an empty string when the key is missing.
        /// </summary>
        public bool ShowPilotLicenseNumber =>
            Settings.ShowPilotLicenseNumberField
            && Summary.Plan.ContactDetails?.RegistrationIds != null
            && Summary.Plan.ContactDetails.RegistrationIds.ContainsKey(FlightConsts.PilotLicenseNumber);

        public string PilotLicenseNumber => Summary.Plan?.ContactDetails?.RegistrationIds != null
                                            && Summary.Plan.ContactDetails.RegistrationIds.TryGetValue(
                                                FlightConsts.PilotLicenseNumber,
                                                out string value)
            ? value
            : string.Empty;

        /// <summary>
        /// Read from the pilot contact registration ids under the FlightConsts.PfcoNumber key.
        /// Whether it is shown is controlled separately by ShowOperationalAuthorisationId.
        /// </summary>
        public string OperationalAuthorisationId => Summary.Plan?.ContactDetails?.RegistrationIds != null
                                                    && Summary.Plan.ContactDetails.RegistrationIds.TryGetValue(
                                                        FlightConsts.PfcoNumber, out string value)
            ? value
            : string.Empty;

        public bool CommentsVisible
        {
            get => _commentsVisible;
            set
            {
                _commentsVisible = value;
                OnPropChanged(nameof(CommentsVisible));
            }
        }

        public bool InstructionsListVisible
        {
            get => _instructionsListVisible;
            set
            {
                _instructionsListVisible = value;
                OnPropChanged(nameof(InstructionsListVisible));
            }
        }

        public FlightPlanSummaryVm Summary
        {
            get => _summary;
            set
            {
                // Setting the same instance again does nothing. A different instance moves the
                // PropertyChanged handler from the old summary to the new one, so only the current
                // summary drives updates.
                if (value == _summary) return;
                if (_summary != null)
                {
                    _summary.PropertyChanged -= SummaryPropertyChanged;
                }

                _summary = value;
                if (_summary != null)
                {
                    _summary.PropertyChanged += SummaryPropertyChanged;
                }

                OnPropChanged(nameof(Summary));
                // Called with no arguments to refresh every dependent binding as soon as a new
                // summary is assigned.
                SummaryPropertyChanged();
            }
        }

        /// <summary>
        /// The parameters are optional so the same method serves as the PropertyChanged handler and
        /// as a direct call from the Summary setter. Any property change on the summary, whichever
        /// one it is, re-raises every dependent binding and rebuilds the secondary toolbar.
        /// </summary>
        private void SummaryPropertyChanged(object sender = null, System.ComponentModel.PropertyChangedEventArgs e = null)
        {
            UpdateSummaryProps();
            SetUpSecondaryActionBar();
        }

        /// <summary>
        /// A new property derived from Summary only updates on screen if its name is added here.
        /// Its last step also resets AirspaceAlertsEnabled from the plan.
        /// </summary>
        private void UpdateSummaryProps()
        {
            OnPropChanged(nameof(ShowCompleteOrCancel));
            OnPropChanged(nameof(ShowPreFlightReport));
            OnPropChanged(nameof(CancelOrCompleteText));
            OnPropChanged(nameof(ShowCancel));
            OnPropChanged(nameof(ShowComplete));
            OnPropChanged(nameof(IsCompletable));
            OnPropChanged(nameof(HasComments));
            OnPropChanged(nameof(ShouldShowComments));
            OnPropChanged(nameof(FlightApprovalStateText));
            OnPropChanged(nameof(OrgInfoVisible));
            OnPropChanged(nameof(DroneRegistrationVisible));
            OnPropChanged(nameof(DroneRegistration));
            OnPropChanged(nameof(DroneWeight));
            OnPropChanged(nameof(DroneSerialNumber));
            OnPropChanged(nameof(ShowRocNumber));
            OnPropChanged(nameof(RocNumber));
            OnPropChanged(nameof(ShowIltNumber));
            OnPropChanged(nameof(IltNumber));
            OnPropChanged(nameof(ShowPilotLicenseNumber));
            OnPropChanged(nameof(PilotLicenseNumber));
            OnPropChanged(nameof(ShowSecondStateArrow));
            OnPropChanged(nameof(SummaryNameApprovalStatus));
            OnPropChanged(nameof(ShowStartFlight));
            OnPropChanged(nameof(ShowHasActiveFlightMessage));
            OnPropChanged(nameof(ShowDeclareEmergency));
            OnPropChanged(nameof(DisplayFlightSummary));
            OnPropChanged(nameof(IsActiveFlight));
            OnPropChanged(nameof(ShowAirborneState));
            OnPropChanged(nameof(AirspaceAlertsToggleEnabled));
            // The alert switch is reset from the plan on every summary change, so a local toggle
            // is overwritten by the next update.
            AirspaceAlertsEnabled = Summary.Plan.AlertIsActive;
        }
        
        /// <summary>
        /// These names depend on the app-wide FlightService.ActiveFlight rather than only on
        /// Summary, so they are re-raised when an active-flight event arrives.
        /// </summary>
        private void UpdateActiveFlightProps()
        {
            OnPropChanged(nameof(HasActiveFlight));
            OnPropChanged(nameof(IsActiveFlight));
            OnPropChanged(nameof(FormattedActiveFlightId));
            OnPropChanged(nameof(ShowStartFlight));
            OnPropChanged(nameof(ShowHasActiveFlightMessage));
            OnPropChanged(nameof(ShowPreFlightReport));
        }
        
        /// <summary>
        /// ShouldShowComments simply mirrors HasComments. Both become true as soon as the plan has
        /// at least one approval comment.
        /// </summary>
        public bool HasComments => Summary.Plan.ApprovalComments.Any();
        public bool ShouldShowComments => HasComments;

        public List<GeoJSON.Net.Feature.Feature> MapItems
        {
            get => _mapItems;
            set
            {
                _mapItems = value;
                OnPropChanged(nameof(MapItems));
            }
        }
        
        /// <summary>
        /// The retry, check-retry and cancel button texts depend on HasPaymentMethodBeenSetup,
        /// which tends to change together with the message, so they are re-raised with every
        /// message change.
        /// </summary>
        public string ProcessMsg
        {
            get => _processMsg;
            set
            {
                _processMsg = value;
                OnPropChanged(nameof(ProcessMsg));
                OnPropChanged(nameof(RetryPaymentButtonText));
                OnPropChanged(nameof(RetryPaymentCheckButtonText));
                OnPropChanged(nameof(CancelPaymentButtonText));
            }
        }

        /// <summary>
        /// The label follows IsCompletable. Its wording also depends on the app variant, through
        /// CompleteText and CancelText.
        /// </summary>
        public string CancelOrCompleteText => IsCompletable
            ? CompleteText
            : CancelText;

        public string CancelText => Settings.AppVariant == AppVariant.ZalsaVia
            ? TextResources.FlightReportAction_CancelFutureFlightReport
            : TextResources.FlightReportAction_Cancel_Generic;

        public string CompleteText => Settings.AppVariant == AppVariant.ZalsaVia
            ? TextResources.FlightReportAction_CompleteFlightReport
            : TextResources.FlightReportAction_Complete_Generic;

        /// <summary>
        /// ShowCancel and ShowComplete split ShowCompleteOrCancel by IsCompletable. When it is true
        /// exactly one of them is true, and when it is false neither is.
        /// </summary>
        public bool ShowCancel => !IsCompletable && ShowCompleteOrCancel;

        public bool ShowComplete => IsCompletable && ShowCompleteOrCancel;
        
        private bool IsCompletable
        {
            get
            {   // an active flight should always be completable
                // A started flight is always completable. Otherwise the plan must be completable
                // and must not be upcoming, so an upcoming plan falls through to Cancel.
                if (Summary.FlightSummary?.FlightStatus == Services.Flight.Model.Flight.FlightStatus.Started)
                {
                    return true;
                }
                return Summary.Plan.IsCompletable &&
                       // Ignore cancellable if it's an upcoming flight
                       !Summary.IsUpComing;
            }
        }
        
        public string DynamicToolBarItem
        {
            get => _dynamicToolBarItem;
            set
            {
                _dynamicToolBarItem = value;
                OnPropChanged(nameof(DynamicToolBarItem));
            }
        }

        /// <summary>
        /// FlightService.ActiveFlight is static and shared across the app, so this reports whether
        /// any flight is active, not whether it is this plan's.
        /// </summary>
        private bool HasActiveFlight => FlightService.ActiveFlight != null;
        /// <summary>
        /// Both ids must be non-null and equal. A plan with no flight summary is never the active
        /// flight.
        /// </summary>
        public bool IsActiveFlight => FlightService.ActiveFlight?.FlightId != null &&
                                      FlightService.ActiveFlight.FlightId ==
                                      Summary.FlightSummary?.FlightId;
        
        public List<SecondaryToolbarItem> SecondaryMenuItems
        {
            get => _secondaryMenuItems;
            set
            {
                _secondaryMenuItems = value;
                OnPropChanged(nameof(SecondaryMenuItems));
            }
        }
        public string DynamicToolBarText
        {
            get => _dynamicToolBarText;
            set
            {
                _dynamicToolBarText = value;
                OnPropChanged(nameof(DynamicToolBarText));
            }
        }

        public ActiveAlertVM ActiveAlertViewVM
        {
            get => _activeAlertViewVM;
            set
            {
                _activeAlertViewVM = value;
                OnPropChanged(nameof(ActiveAlertViewVM));
            }
        }

        /// <summary>
        /// Hidden whenever any flight is active, including this one. ShowHasActiveFlightMessage
        /// covers the case where another flight blocks this plan.
        /// </summary>
        public bool ShowStartFlight => !Settings.Env.DisableStartFlight &&
                                       Settings.UseFlightServiceFlying && Summary.FlightStartable &&
                                       !HasActiveFlight;

        /// <summary>
        /// Conformance checking needs the setting on and this plan to be the active flight.
        /// </summary>
        public bool ShowConformance => Settings.EnableFlightPlanConformance && IsActiveFlight;
        public bool ShowFlightInstructions => Settings.UseFlightServiceFlying;
        public bool ShowOperationalAuthorisationId => Settings.EnableOperationalAuthorisationId;
        public string FormattedActiveFlightId => FlightService.ActiveFlight?.FlightIdFormatted;

        /// <summary>
        /// Shown when this plan could be started but another flight is already active.
        /// </summary>
        public bool ShowHasActiveFlightMessage => (Settings.UseFlightServiceFlying &&
                                                   Summary.FlightStartable &&
                                                   HasActiveFlight &&
                                                   IsActiveFlight == false) ;

        /// <summary>
        /// All four conditions must hold. A completed, cancelled, rejected or otherwise terminal
        /// plan shows neither the Complete nor the Cancel button.
        /// </summary>
        public bool ShowCompleteOrCancel =>
            Summary.Plan.FlightPlanState != FlightPlanStatus.Completed
            && Summary.Plan.FlightPlanState != FlightPlanStatus.Cancelled
            && (Summary.Plan.ApprovalState != FlightReportApprovalState.Rejected)
            && !Summary.IsInTerminalState;

        /// <summary>
        /// The pre-flight report link appears only for a plan that is neither active nor the active
        /// flight, and only when it has a non-blank report URI.
        /// </summary>
        public bool ShowPreFlightReport =>
            Settings.ShowPreFlightReport
            && !Summary.IsActive && !IsActiveFlight 
            && !string.IsNullOrWhiteSpace(Summary.Plan?.PreFlightReportUri);

        /// <summary>
        /// Requires a started flight whose permission state is not ManualPermissionRequired, so the
        /// emergency action stays hidden while manual approval is outstanding.
        /// </summary>
        public bool ShowDeclareEmergency =>
            Settings.UseFlightServiceFlying && Summary.FlightSummary?.FlightStatus == Services.Flight.Model.Flight
                .FlightStatus.Started
            && Summary.FlightSummary?.PermissionState !=
            FlightPermissionState.ManualPermissionRequired;

        /// <summary>
        /// A missing flight summary counts as not started, because the comparison with true is
        /// false for null.
        /// </summary>
        public bool DisplayFlightSummary =>
            Settings.UseFlightServiceFlying && 
            Summary.FlightSummary?.HasStarted == true;

        public bool ShowSecondStateArrow => !string.IsNullOrEmpty(Summary?.FlightState?.NextStateText);

        /// <summary>
        /// Assigned in SetUpSecondaryActionBar together with DynamicToolBarText and
        /// DynamicToolBarItem, and set to null for cancelled or completed plans.
        /// </summary>
        public ICommand DynamicToolBarCmd { get; set; }

        /// <summary>
        /// Like the other expression-bodied commands here, each read builds a new command object
        /// that captures this view model and the API service.
        /// </summary>
        public ICommand ResendPreFlightReportCheckCmd => 
            new SendPreFlightCheckCmd(this, _flightReportApiService);

        public ICommand DeclareEmergencyCmd => new XForms.Command(async () =>
            {
                await _flightService.LoadActiveFlight();

                // The active flight is reloaded first so that an emergency is declared only for a
                // flight that is still started. Otherwise the user is told, and the screen is
                // refreshed.
                if (FlightService.ActiveFlight?.FlightStatus ==
                    Services.Flight.Model.Flight.FlightStatus.Started)
                {
                    new PubSub.NavigationEvent {NavigateToPage = typeof(EmergencyPage)}.Broadcast();
                }
                else
                {
                    new UserAlertEvent
                    {
                        Title = TextResources.EmergencyPage_Start_CannotDeclareTitle,
                        Message = TextResources.EmergencyPage_Start_CannotDeclareBody
                    }.Broadcast();
                    RefreshCommand.Execute(null);
                }
            });

        /// <summary>
        /// The summary is fetched here and, when flight-service flying is enabled, fetched again
        /// inside OnAppearing by DetermineFlightStatus. OnAppearing also clears IsLoading again
        /// unless a payment flow is in progress.
        /// </summary>
        public ICommand RefreshCommand => new XForms.Command(async () =>
            {
                IsLoading = true;
                Summary.CombinedSummaries =
                    await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
                // Re-runs the full appearance load, including a new cancellation token and any
                // telemetry polling, after fetching the summary.
                OnAppearing().FireAndForgetSafeAsync();
            });

        /// <summary>
        /// When editing is blocked or already under way, IsEditable is re-raised so a stale enabled
        /// button refreshes, and nothing else happens.
        /// </summary>
        public ICommand EditFlightPlan => new XForms.Command(() =>
        {
            if (_editIsLoading || IsEditable == false)
            {
                OnPropChanged(nameof(IsEditable));
                return;
            }

            _editIsLoading = true;

            // The map feature is filled in by a delayed timer. If it is not ready yet, navigation
            // is deferred by 2 seconds, and _isTimerActive stops repeated taps from queuing extra
            // timers. _editIsLoading blocks re-entry until the navigation event is sent.
            if (_hasMapItemInitialized == false)
            {
                if (_isTimerActive == false)
                {
                    _isTimerActive = true;
                    Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                    {
                        BroadcastEditFlightPlanNavigationEvent();
                        _isTimerActive = false;
                        return false;
                    });
                }

                return;
            }

            BroadcastEditFlightPlanNavigationEvent();
        });

        /// <summary>
        /// Navigation clears modals and opens SafetyMapPage in edit mode. The plan must have at
        /// least one flight part, because the geography of the first part is passed as the feature
        /// to edit.
        /// </summary>
        private void BroadcastEditFlightPlanNavigationEvent()
        {
            // Clearing this flag before navigating lets the edit command run again when the user
            // comes back.
            _editIsLoading = false;

            var navEvent = new NavigationEvent
            {
                ClearModals = true,
                NavigateToPage = typeof(SafetyMapPage),
                NavigateParams = new Dictionary<string, dynamic>
                {
                    ["isEditMode"] = true,
                    ["feature"] = Summary.Plan.FlightParts[0].Geography,
                    ["plan"] = Summary.Plan
                }
            };

            navEvent.Broadcast();
        }

        /// <summary>
        /// Delegates entirely to the summary. It is not in UpdateSummaryProps, so callers raise it
        /// explicitly after loading, completing or cancelling.
        /// </summary>
        public bool IsEditable => Summary.IsEditable;

        /// <summary>
        /// The summary records the manual approval. Only the button visibility is re-raised here,
        /// and any other bindings depend on the summary raising its own change events.
        /// </summary>
        public ICommand ManualApprovalCommand => new XForms.Command(() =>
        {
            Summary.ManualApprovalGiven();
            OnPropChanged(nameof(ShouldManualApprovalButtonsShow));
        });

        /// <summary>
        /// Whether this completes or cancels is decided by IsCompletable at the moment of the tap.
        /// Either path first asks for confirmation, and the work runs only when the user accepts.
        /// </summary>
        public Command CancelOrCompleteCmd => new XForms.Command(o =>
        {
            // Plans that are already finished are ignored, so a stale button cannot complete or
            // cancel them again.
            if (Summary.IsCompleted || Summary.IsCancelled || Summary.IsInTerminalState)
            {
                return;
            }

            if (IsCompletable)
            {
                // The dialog is built first and its message is filled in below, once the emergency
                // check has run.
                var userAlert = new UserAlertEvent
                {
                    AcceptButtonText = TextResources.ButtonText_OK,
                    CancelButtonText = TextResources.ButtonText_Cancel,
                    Title = TextResources.FlightReportDetail_ConfirmCompleteTitle,
                    CompletedAction = async actionResult =>
                    {
                        if (actionResult == false) return;

                        await CompleteFlight();
                        OnPropChanged(nameof(IsEditable));
                        TelemetryPropsChanged();

                    }
                };
                string id = string.Empty;
                string fpid = string.Empty;

                // The emergency lookup uses the active flight id when one exists, and the flight
                // plan id otherwise. The other argument is left as an empty string.
                if (FlightService.ActiveFlight == null)
                {
                    fpid = Summary.Plan.FlightPlanId;
                }
                else
                {
                    id = FlightService.ActiveFlight.FlightId;
                }

                // A non-null result means an emergency is in progress for that flight or plan, and
                // the confirmation then warns that the flight is ending during an emergency.
                var emergencyInProgress = _flightService.IsEmergencyInProgress(id, fpid);
                
                if (emergencyInProgress != null )
                {
                    userAlert.Message = TextResources.FlyNowPage_EndingFlightInEmergency_Text;
                }
                else
                {
                    // The flight-specific wording is used only when this plan is the active flight
                    // and multi-takeoff is enabled. Every other completion uses the general
                    // message.
                    userAlert.Message = IsActiveFlight && Settings.EnableMultiTakeoff 
                        ? TextResources.FlightReportDetail_ConfirmCompleteFlightMsg
                        : TextResources.FlightReportDetail_ConfirmCompleteMsg;
                }

                userAlert.Broadcast();
            }
            else
            {
                var userAlertMessage = string.Empty;

                // The cancel warning changes when any facility approval is locked in.
                if (FacilityOptions?.Any(fo => fo.IsApprovalLockedIn) == true)
                {
                    userAlertMessage = TextResources.FlightReportDetail_ConfirmCancelMsgApprovalServices;
                }
                else
                {
                    userAlertMessage = TextResources.FlightReportDetail_ConfirmCancelMsg;
                }

                new UserAlertEvent
                {
                    AcceptButtonText = TextResources.ButtonText_OK,
                    CancelButtonText = TextResources.ButtonText_Cancel,
                    Title = TextResources.FlightReportDetail_ConfirmCancelTitle,
                    Message = userAlertMessage,
                    CompletedAction = async a =>
                    {
                        if (!a) return;

                        // After a successful cancel, CancelFlight broadcasts a go-back navigation,
                        // so the property refreshes that follow mainly matter when the delete
                        // failed.
                        await CancelFlight();
                        OnPropChanged(nameof(IsEditable));
                        TelemetryPropsChanged();
                    }
                }.Broadcast();
            }
        });

        /// <summary>
        /// Each toggle command flips its own visibility flag, and the flag's setter raises the
        /// change.
        /// </summary>
        public ICommand ToggleReceivedAirspaceAlertsVisible =>
            new XForms.Command(() => ReceivedAirspaceAlertsVisible = !ReceivedAirspaceAlertsVisible);

        public ICommand ToggleExtraInfoVisible =>
            new XForms.Command(() => ExtraInfoVisible = !ExtraInfoVisible);

        public ICommand ToggleCommentsVisible =>
            new XForms.Command(() => CommentsVisible = !CommentsVisible);

        public ICommand ToggleInstructionsListVisible =>
            new XForms.Command(() => InstructionsListVisible = !InstructionsListVisible);

        /// <summary>
        /// Same navigation as InstructionTapped below. This one takes the instruction as a command
        /// parameter, while the other handles a list's ItemTapped event.
        /// </summary>
        public Command<FlightInstructionModel> InstructionTappedCommand => new XForms.Command<FlightInstructionModel>(instruction =>
        {
            var navEvent = new NavigationEvent
            {
                NavigateToPage = typeof(FlightInstructionPage),
                NavigateParams = new Dictionary<string, dynamic>
                {
                    ["FlightInstruction"] = instruction,
                    ["FlightPlanSummaryVm"] = Summary
                }
            };
            navEvent.Broadcast();
        });


        #region Toolbar Items

        public ICommand DriveNavigationCmd => new DriveNavigationCommand(this, _externalAppHandler);

        /// <summary>
        /// The checks run in order: a verified account, then the configured lead time before the
        /// planned start, then a fresh server check that the plan is still startable. Only when all
        /// three pass does navigation happen.
        /// </summary>
        public ICommand StartFlightCommand => new XForms.Command(async () =>
        {
            if(!_userService.IsVerifiedAccount())
            {
                new AuthenticationEvent(){EventType = AuthenticationEventType.VerifiedAccountRequested}.Broadcast();
                return;
            }
            
            var min = Settings.MinutesBeforeStartTimeWhenTakeoffAllowed;
            // When a lead time is configured, takeoff is refused until that many minutes before
            // the planned start. For example, with a start of 10:00 and a value of 15, starting is
            // blocked before 09:45.
            if (min != null && Summary.Plan.StartUtc.ToInstant()
                .Minus(Duration.FromMinutes((long)min))
                > SystemClock.Instance.GetCurrentInstant())
            {
                new UserAlertEvent
                {
                    Title = TextResources.FlightReportDetail_CannotTakeoffTitle,
                    Message = string.Format(TextResources.FlightReportDetail_TakeoffTooSoonFormat, min)
                }.Broadcast();
                return;
            }

            // Get a fresh copy of this flight plan summary and ensure the flight is still startable
            bool flightIsStartableAsOfTimeStartIsExecuted = await CheckIfFlightIsStartableAsOfTimeStartIsExecuted();

            if (flightIsStartableAsOfTimeStartIsExecuted)
            {
                // Navigation goes straight through the navigation service with the plan id and the
                // pilot's contact phone number, rather than through a broadcast event.
                _navigationService.NavigateToStartFlightPage(Summary.Plan.FlightPlanId,
                    Summary.Plan.ContactDetails.PhoneNumber);
            }
            else
            {
                // When the fresh check says the plan is no longer startable, dismissing the alert
                // runs RefreshCommand, so the screen shows the server's current state.
                new UserAlertEvent
                {
                    Title = TextResources.FlightReportDetail_CannotTakeoffTitle,
                    Message = TextResources.AggregatedApprovalState_Description_RejectedTakeoffApproval,
                    CompletedAction = result => RefreshCommand.Execute(null),
                }.Broadcast();
                return;
            }
        });
        public ICommand CheckConformanceCommand => new XForms.Command(() =>
        {
            new PubSub.NavigationEvent {NavigateToPage = typeof(ConformanceStatusPage)}.Broadcast();
        });
        public ICommand ToggleAirborneStateCommand => new XForms.Command(async airborne =>
        {
            // Does nothing for a plan that has no flight yet, because the update needs a flight
            // id.
            if(Summary?.FlightSummary?.FlightId == null) return;
            
            // The command parameter arrives as a string. Only a parseable "true" marks the flight
            // airborne, and anything else is sent as landed.
            var isAirborne = bool.TryParse(airborne as string, out var result) == true && result;
            var state = new Lib.FlightService.PublicTypes.Flight.FlightStates
            {
                AirborneState = new Lib.FlightService.PublicTypes.Flight.FlightState<Lib.FlightService.PublicTypes.Flight.AirborneState>(
                    isAirborne 
                        ? Lib.FlightService.PublicTypes.Flight.AirborneState.Airborne
                        : Lib.FlightService.PublicTypes.Flight.AirborneState.Landed)
            };
            
            // Only the airborne state is sent, either Airborne or Landed, and the server returns
            // the full set of flight states.
            var updatedState = await _flightService.UpdateFlightState(Summary.FlightSummary.FlightId, state);

            // The states the server returns replace the local ones, and the aggregated approval
            // state is recomputed before the bindings are refreshed.
            Summary.FlightSummary.FlightStates = updatedState;
            Summary.RefreshAggregatedApprovalState();
            OnPropChanged(nameof(Summary));
        });

        /// <summary>
        /// Shown only for a started flight whose permission is neither pending nor awaiting manual
        /// approval, and only when the environment enables airborne state.
        /// </summary>
        public bool ShowAirborneState => Settings.Env.EnableAirborneState 
                                         && Summary.FlightSummary?.FlightStatus == Services.Flight.Model.Flight.FlightStatus.Started  
                                         && Summary.FlightSummary.PermissionState != FlightPermissionState.PermissionPending
                                         && Summary.FlightSummary?.PermissionState != FlightPermissionState.ManualPermissionRequired;

        public bool ShowAirSpaceAlert => Settings.ShowAirSpaceAlert;

        /// <summary>
        /// The alert switch can be changed only for active or upcoming plans. Its value is reset
        /// from the plan on every summary change.
        /// </summary>
        public bool AirspaceAlertsToggleEnabled => Summary.IsActive || Summary.IsUpComing;
        public bool AirspaceAlertsEnabled
        {
            get => _airspaceAlertsEnabled;
            set
            {
                _airspaceAlertsEnabled = value;
                OnPropChanged(nameof(AirspaceAlertsEnabled));
            }
        }

        /// <summary>
        /// The switch's requested value is sent to the flight service, and the switch then takes
        /// whatever value the service returns. If the service keeps the old state, the switch moves
        /// back.
        /// </summary>
        public async Task ToggleAirspaceAlerts(object sender, ToggledEventArgs e)
        {
            var enabled = await _flightService.ToggleAirspaceAlerts(Summary.Plan, e.Value);
            AirspaceAlertsEnabled = enabled;
        }

        /// <summary>
        /// Items that are not FlightInstructionModel instances are ignored.
        /// </summary>
        public void InstructionTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is FlightInstructionModel instruction)
            {
                var navEvent = new NavigationEvent
                {
                    NavigateToPage = typeof(FlightInstructionPage),
                    NavigateParams = new Dictionary<string, dynamic>
                    {
                        ["FlightInstruction"] = instruction,
                        ["FlightPlanSummaryVm"] = Summary
                    }
                };
                navEvent.Broadcast();
            }
        }
        
        /// <summary>
        /// Every property derived from _flightTelemetryStatus is raised together. A new
        /// telemetry-dependent property must be added here, or it will not refresh when polling
        /// ends.
        /// </summary>
        private void TelemetryPropsChanged()
        {
            OnPropChanged(nameof(ShowTelemetryStatus));
            OnPropChanged(nameof(TelemetryStatusAccentColor));
            OnPropChanged(nameof(TelemetryIsPending));
            OnPropChanged(nameof(TelemetryIsReceived));
            OnPropChanged(nameof(TelemetryIsTimedOut));
            OnPropChanged(nameof(TelemetryStatusCompanionText));
        }
        
        /// <summary>
        /// Tied to the same condition that starts polling: the setting plus this being the active
        /// flight.
        /// </summary>
        public bool ShowTelemetryStatus => Settings.StartFlightTelemetryChecking && IsActiveFlight;
        /// <summary>
        /// Received and TimedOut each have their own accent value, and any other status, including
        /// Pending, falls back to the third.
        /// </summary>
        public string TelemetryStatusAccentColor => _flightTelemetryStatus switch
        {
            FlightTelemetryStatus.Received => "#449D44",
            FlightTelemetryStatus.TimedOut => "#FF0000",
            _ => "#4898bf"
        };
        public bool TelemetryIsPending => _flightTelemetryStatus == FlightTelemetryStatus.Pending;
        public bool TelemetryIsReceived => _flightTelemetryStatus == FlightTelemetryStatus.Received;
        public bool TelemetryIsTimedOut => _flightTelemetryStatus == FlightTelemetryStatus.TimedOut;
        /// <summary>
        /// Each of the three statuses has its own resource text, and any other value gives an empty
        /// string.
        /// </summary>
        public string TelemetryStatusCompanionText => _flightTelemetryStatus switch
        {
            FlightTelemetryStatus.Pending => TextResources.FlightReportDetailPage_TelemetryStatus_Pending,
            FlightTelemetryStatus.Received => TextResources.FlightReportDetailPage_TelemetryStatus_Received,
            FlightTelemetryStatus.TimedOut => TextResources.FlightReportDetailPage_TelemetryStatus_TimedOut,
            _ => ""
        };

        #endregion Toolbar Items
        #region E-Commerce

        public ICommand ToggleECommerceVisible =>
            new XForms.Command(() => ECommerceInfoVisible = !ECommerceInfoVisible);
        public ICommand ToggleECommerceHistoricVisible =>
            new XForms.Command(() => ECommerceHistoricInfoVisible = !ECommerceHistoricInfoVisible);
        /// <summary>
        /// A plan with no payment method set up starts an initial setup, and one that already has a
        /// method starts an edit. That choice decides which prompts appear if the user comes back
        /// without a new method.
        /// </summary>
        public ICommand SetupPaymentMethodCmd => new XForms.Command(async () =>
        {
            try
            {
                // When no payment method is set up yet, this is an initial setup. Otherwise the
                // flow is treated as an edit.
                await BeginPaymentMethodProcess(!Summary.CombinedSummaries.FlightPlan.PaymentMethodIsSetup);
            }
            catch (Exception e)
            {
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
                new TrackErrorEvent(nameof(SetupPaymentMethodCmd), e, nameof(FlightReportDetailVM)).Broadcast();
            }
        });

        /// <summary>
        /// Always treated as an edit, even when no method exists yet.
        /// </summary>
        public ICommand EditPaymentMethodCmd => new XForms.Command(async () =>
        {
            try
            {
                await BeginPaymentMethodProcess(isInitialPaymentSetup: false);
            }
            catch (Exception e)
            {
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
                new TrackErrorEvent(nameof(EditPaymentMethodCmd), e, nameof(FlightReportDetailVM)).Broadcast();
            }
        });

        /// <summary>
        /// Re-runs only the server check without reopening the payment page. Whether this counts as
        /// an initial setup is recomputed from the summary's current PaymentMethodIsSetup.
        /// </summary>
        public ICommand RetryPaymentMethodSetupCheckCmd => new XForms.Command(async () => await HandlePaymentMethodSetupCheck(Summary.CombinedSummaries.FlightPlan.FlightPlanId, !Summary.CombinedSummaries.FlightPlan.PaymentMethodIsSetup));
        /// <summary>
        /// Undoes the state BeginPaymentMethodProcess set up. It clears the in-progress flag so
        /// later appearances can drop the overlay, turns loading off, restores the default message
        /// and hides all three payment buttons.
        /// </summary>
        public ICommand CancelPaymentMethodSetupCmd => new XForms.Command(() =>
        {
            _paymentProcessInProgress = false;
            IsLoading = false;
            ProcessMsg = TextResources.Loading_Loading;
            ShowRetryPaymentButton = false;
            ShowCancelPaymentButton = false;
            ShowPaymentMethodSetupCheckRetryButton = false;
            // This command is reachable only after BeginPaymentMethodProcess has created the
            // subscription. Cancelling ends the wait for a return from the payment page.
            _paymentSubscription.Dispose();
        });

        /// <summary>
        /// A null FacilityOptions list makes the lifted comparison null &gt; 0 false, so no null
        /// check is needed. The historic variant below works the same way.
        /// </summary>
        public bool AreApprovalServicesPresent =>  IsECommerceEnabled && Summary.CombinedSummaries.FlightPlan.FacilityOptions?.Count > 0;
        public bool AreHistoricApprovalServicesPresent =>  IsECommerceEnabled && Summary.CombinedSummaries.FlightPlan.HistoricFacilityOptions?.Count > 0;
        /// <summary>
        /// The edit button needs e-commerce enabled, a plan that is neither completed nor
        /// cancelled, and at least one approval still unpaid.
        /// </summary>
        public bool ShowEditPaymentButton => IsECommerceEnabled &&
                                             Summary.CombinedSummaries.FlightPlan.FlightPlanState != FlightPlanStatus.Completed &&
                                             Summary.CombinedSummaries.FlightPlan.FlightPlanState != FlightPlanStatus.Cancelled &&
                                             !Summary.CombinedSummaries.FlightPlan.AllApprovalsArePaid;
        /// <summary>
        /// Unlike the neighbouring properties, this does not check IsECommerceEnabled. It only
        /// requires a non-cancelled plan that needs payment.
        /// </summary>
        public bool ShowECommercePaymentInformation => Summary.CombinedSummaries.FlightPlan.FlightPlanState != FlightPlanStatus.Cancelled &&
                                                       !Summary.CombinedSummaries.FlightPlan.PaymentNotRequired;
        public bool HasPaymentMethodBeenSetup => IsECommerceEnabled && Summary.CombinedSummaries.FlightPlan.PaymentMethodIsSetup;
        public bool IsECommerceEnabled => Settings.EnableECommerce;
        public List<FacilityOptionViewModel> FacilityOptions => Summary.CombinedSummaries.FlightPlan.FacilityOptions;
        public List<FacilityOptionViewModel> HistoricFacilityOptions => Summary.CombinedSummaries.FlightPlan.HistoricFacilityOptions;
        /// <summary>
        /// These three button texts switch between setup and update wording according to
        /// HasPaymentMethodBeenSetup. ProcessMsg's setter re-raises them.
        /// </summary>
        public string RetryPaymentButtonText => HasPaymentMethodBeenSetup
                    ? TextResources.FlightReportDetailPage_EditPaymentMethod
                    : TextResources.FlyNow_Ecommerce_RetryPaymentButtonText;
        public string RetryPaymentCheckButtonText => HasPaymentMethodBeenSetup
                    ? TextResources.FlyNow_ECommerce_PaymentMethodUpdateCheckRetryButton
                    : TextResources.FlyNow_ECommerce_PaymentMethodSetupCheckRetryButton;
        public string CancelPaymentButtonText => HasPaymentMethodBeenSetup
                    ? TextResources.FlightReportalDetailPage_CancelPaymentMethodUpdate
                    : TextResources.FlightReportalDetailPage_CancelPaymentMethodSetup;
        public bool ECommerceInfoVisible
        {
            get => _eCommerceInfoVisible;
            set
            {
                _eCommerceInfoVisible = value;
                OnPropChanged(nameof(ECommerceInfoVisible));
            }
        }

        public bool ECommerceHistoricInfoVisible
        {
            get => _eCommerceHistoricInfoVisible;
            set
            {
                _eCommerceHistoricInfoVisible = value;
                OnPropChanged(nameof(ECommerceHistoricInfoVisible));
            }
        }

        /// <summary>
        /// Showing the retry button forces the spinner off. Hiding the button does not bring the
        /// spinner back, which stays off until something sets it.
        /// </summary>
        public bool ShowRetryPaymentButton
        {
            get => _showRetryPaymentButton;
            set
            {
                _showRetryPaymentButton = value;
                if (value)
                {
                    // Can't have both show at the same time
                    ShowLoadingSpinner = !value;
                }

                OnPropChanged(nameof(ShowRetryPaymentButton));
            }
        }

        /// <summary>
        /// Unlike the retry button, this always sets the spinner to the opposite of its value, so
        /// hiding it shows the spinner again. The exception is while ShowRetryPaymentButton is
        /// true, because the spinner setter then refuses. HandlePaymentMethodSetupCheck hides the
        /// retry button first for that reason.
        /// </summary>
        public bool ShowPaymentMethodSetupCheckRetryButton
        {
            get => _showPaymentMethodSetupCheckRetryButton;
            set
            {
                _showPaymentMethodSetupCheckRetryButton = value;
                ShowLoadingSpinner = !value;
                OnPropChanged(nameof(ShowPaymentMethodSetupCheckRetryButton));
            }
        }

        public bool ShowCancelPaymentButton
        {
            get => _showCancelPaymentButton;
            set
            {
                _showCancelPaymentButton = value;
                OnPropChanged(nameof(ShowCancelPaymentButton));
            }
        }

        public string OrderTotal => Summary.Plan.OrderTotal;
        public string OutstandingOrderTotal => Summary.Plan.OutstandingOrderTotal;

        private string GetTaxRate()
        {
            // The tax rate is taken from the first item of the first facility option, and an empty
            // string means no rate is shown.
            return FacilityOptions.FirstOrDefault()?.Items.FirstOrDefault()?.TaxRate ?? "";
        }

        /// <summary>
        /// With a tax rate, the rate is inserted into the percent-bearing format. Without one, the
        /// plain label is used, and a null resource becomes an empty string.
        /// </summary>
        public string OutstandingOrderTotalText
        {
            get
            {
                var taxRate = GetTaxRate();

                if (!string.IsNullOrEmpty(taxRate))
                {
                    return string.Format(TextResources.FlyNow_Ecommerce_PaymentSummary_OutstandingTotalWithPercent,
                        taxRate);
                }

                return TextResources.FlyNow_Ecommerce_PaymentSummary_OutstandingTotal ?? "";
            }
        }

        /// <summary>
        /// Follows the same tax-rate rule as OutstandingOrderTotalText, using the total-with-tax
        /// format.
        /// </summary>
        public string OrderTotalText
        {
            get
            {
                var taxRate = GetTaxRate();

                if (!string.IsNullOrEmpty(taxRate))
                {
                    return string.Format(TextResources.FlyNow_Ecommerce_PaymentSummary_TotalWithTaxPercent, taxRate);
                }

                return TextResources.FlyNow_Ecommerce_PaymentSummary_Total ?? "";
            }
        }

        /// <summary>
        /// The server uses "-" for no outstanding amount.
        /// </summary>
        public bool ShowOutstandingTotal => OutstandingOrderTotal != "-";

        /// <summary>
        /// Sequence: mark payment in progress and show loading, record the current method id, fetch
        /// a transfer URL for the order, open it in a web view, then after a second swap the
        /// spinner for retry and cancel prompts and start listening for the return event.
        /// </summary>
        private async Task BeginPaymentMethodProcess(bool isInitialPaymentSetup = true)
        {
            _paymentProcessInProgress = true;
            IsLoading = true;
            // The current payment method id is kept so that the check after returning can tell
            // whether a new method was added.
            _existingPaymentMethodId = Summary.CombinedSummaries.FlightPlan.Order.PaymentMethodId;
            // The transfer URL is requested for the plan's order id. The web view also receives
            // the environment's payment return URL.
            string transferUrl = await _userService.GetTransferUrlForPayment(Summary.CombinedSummaries.FlightPlan.OrderId);

            var navEvent = new NavigationEvent
            {
                NavigateToPage = typeof(WebViewPage),
                NavigateParams = new Dictionary<string, dynamic>
                {
                    ["url"] = transferUrl,
                    ["returnUrl"] = Settings.Env.EcommercePaymentReturnUrl
                }
            };

            navEvent.Broadcast();

            // The one-second pause lets the web view open before the retry and cancel prompts
            // replace the loading message behind it.
            await Task.Delay(1000);

            // These prompts stay behind the web view, so a user who returns without completing
            // payment sees a message suited to setup or to edit.
            ProcessMsg = isInitialPaymentSetup
                ? TextResources.FlightReportDetailPage_EcommercePaymentRequired
                : TextResources.FlightReportDetailPage_EditPaymentMethodFailure;

            ShowRetryPaymentButton = true;
            ShowCancelPaymentButton = true;

            // Only one return-from-payment listener is kept at a time, so repeated attempts do not
            // run the check several times.
            if (_paymentSubscription != null)
            {
                _paymentSubscription.Dispose();
            }

            _paymentSubscription =
                PubSubEventBase<NavigationEvent>.Subscribe(async navEvent =>
                {
                    // Only navigation events marked as returning from payment start the check. The
                    // value itself is not used.
                    if (navEvent.Properties.TryGetValue("ReturningFromPayment", out string value))
                    {
                        await HandlePaymentMethodSetupCheck(Summary.CombinedSummaries.FlightPlan.FlightPlanId, isInitialPaymentSetup);
                    }
                });
        }

        /// <summary>
        /// Hiding the check-retry button turns the spinner back on through its setter, so the
        /// overlay shows progress while the server is asked for the plan's current payment method.
        /// </summary>
        private async Task HandlePaymentMethodSetupCheck(string flightPlanId, bool isInitialPaymentSetup = true)
        {
            try
            {
                ShowRetryPaymentButton = false;
                ShowCancelPaymentButton = false;
                ShowPaymentMethodSetupCheckRetryButton = false;

                // The checking message reads HasPaymentMethodBeenSetup from the current summary,
                // before any refreshed data is fetched.
                ProcessMsg = HasPaymentMethodBeenSetup
                    ? TextResources.FlyNow_ECommerce_CheckingPaymentUpdate
                    : TextResources.FlyNow_ECommerce_CheckingPaymentSetup;
                var getFlightPlanTask = _flightReportApiService.GetFlightPlan(flightPlanId);
                // The check waits at least 2 seconds, even when the server replies sooner, so the
                // message stays readable.
                await Task.WhenAll(getFlightPlanTask, Task.Delay(2000));

                // Reading Result here does not block, because WhenAll has already completed. A
                // failed fetch throws at the await above instead and reaches the catch blocks.
                var flightReportSummary = getFlightPlanTask.Result;
                bool isPaymentMethodSetupASuccess;

                // With an earlier method, success means the id has changed. Without one, any
                // non-empty id counts as success.
                if (!string.IsNullOrEmpty(_existingPaymentMethodId))
                {
                    // For example, with a recorded id "A", a fetched "A" counts as failure and a
                    // fetched "B" as success. With no recorded id, any non-empty fetched id counts
                    // as success.
                    isPaymentMethodSetupASuccess = flightReportSummary.Order.PaymentMethodId != _existingPaymentMethodId;
                }
                else
                {
                    isPaymentMethodSetupASuccess = !string.IsNullOrEmpty(flightReportSummary.Order.PaymentMethodId);
                }

                // On success, the in-progress flag is cleared only after the summary reload, so a
                // reload failure falls to the catch blocks with the flag still set.
                if (isPaymentMethodSetupASuccess)
                {
                    ProcessMsg = TextResources.Loading_Loading;
                    // On success, the full summary is reloaded so the payment fields reflect the
                    // new method before loading is cleared.
                    Summary.CombinedSummaries = await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
                    _paymentProcessInProgress = false;
                    IsLoading = false;
                }
                else
                {
                    //Reset the process message to allow user to retry payment setup
                    if (isInitialPaymentSetup)
                    {
                        ProcessMsg = TextResources.FlightReportDetailPage_EcommercePaymentRequired;
                    }
                    else
                    {
                        ProcessMsg = TextResources.FlightReportDetailPage_EditPaymentMethodFailure;
                    }
                    ShowRetryPaymentButton = true;
                    ShowCancelPaymentButton = true;
                }
            }
            catch (ApiException)
            {
                ShowPaymentMethodSetupErrorTextAndRetryButton(isInitialPaymentSetup);
            }
            catch (Exception ex)
            {
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
                new TrackErrorEvent(nameof(HandlePaymentMethodSetupCheck), ex, nameof(FlyNowVMV2)).Broadcast();
                ShowPaymentMethodSetupErrorTextAndRetryButton(isInitialPaymentSetup);
            }
        }

        /// <summary>
        /// Only the check-retry button is shown. The retry and cancel buttons stay hidden as
        /// HandlePaymentMethodSetupCheck left them, so the user can repeat the check but not reopen
        /// the payment page from this state.
        /// </summary>
        private void ShowPaymentMethodSetupErrorTextAndRetryButton(bool isInitialPaymentSetup = true)
        {
            ShowPaymentMethodSetupCheckRetryButton = true;

            if (isInitialPaymentSetup)
            {
                ProcessMsg = TextResources.FlyNow_ECommerce_PaymentMethodSetupCheckError;
            }
            else
            {
                ProcessMsg = TextResources.FlyNow_ECommerce_EditPaymentMethodCheckError;
            }
        }
        #endregion E-Commerce

        /// <summary>
        /// Builds a throwaway FlightPlanSummaryVm from freshly fetched data just to read
        /// FlightStartable. The screen's own Summary is not updated by this check.
        /// </summary>
        private async Task<bool> CheckIfFlightIsStartableAsOfTimeStartIsExecuted()
        {
            FlightPlanFlightSummary combinedSummaries  = await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
            FlightPlanSummaryVm flightPlanSummaryVm    = new FlightPlanSummaryVm(combinedSummaries);
            return flightPlanSummaryVm.FlightStartable;
        }
        
        /// <summary>
        /// A plan with no flight id leaves the current list untouched.
        /// </summary>
        private async Task LoadFlightInstructions()
        {
            if (Summary.FlightSummary?.FlightId == null)
            {
                return;
            }

            if (!IsActiveFlight)
            {
                // A flight other than the active one gets a one-time fetch and no live updates.
                ReceivedInstructions = await _flightInstructionService.GetInstructionsForFlight(Summary.FlightSummary);
            }
            else
            {
                // For the active flight, the list comes from the instruction service's live copy
                // and follows its update stream. Other flights get a one-off fetch.
                ReceivedInstructions = _flightInstructionService.Instructions;
            
                //ensure we don't double register
                Subscriptions.Clear();
                
                Subscriptions.Add(
                    _flightInstructionService.InstructionsUpdated
                        .Subscribe((i) =>
                        {
                            // Reassigning through the setter raises both ReceivedInstructions and
                            // HasInstructions. The explicit raise after it repeats the first of
                            // those.
                            ReceivedInstructions = _flightInstructionService.Instructions;
                            OnPropChanged(nameof(ReceivedInstructions));
                        }));
                
                // Forces an immediate fetch instead of waiting for the next scheduled update.
                await _flightInstructionService.CheckNow();
            }

        }

        /// <summary>
        /// Runs with CancellationToken.None, so leaving the page does not stop this request. A
        /// failure is tracked and shown to the user, and HistoricAlertItems keeps its previous
        /// value.
        /// </summary>
        private async Task LoadHistoricAlerts()
        {
            try
            {
                HistoricAlertItems = await _alertApiService.GetAirSpaceAlerts(Summary.Plan.RtdAlertId, CancellationToken.None);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("LoadAlerts", ex, "FlightReportsVM").Broadcast();
                new UserAlertEvent { Message = TextResources.FlightReportDetail_AlertHistory_Error }.Broadcast();
            }
        }

        /// <summary>
        /// Failures are tracked and shown as an alert but never rethrown, so OnAppearing continues
        /// with whatever active flight and summary it already had.
        /// </summary>
        private async Task DetermineFlightStatus()
        {
            // If we're not using the flight service, don't bother doing this check
            if (Settings.UseFlightServiceFlying == false)
            {
                return;
            }

            try
            {
                // check for an active flight and get an updated summary
                await _flightService.LoadActiveFlight();
                Summary.CombinedSummaries = await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("LoadAlerts", ex, "FlightReportsVM").Broadcast();
                new UserAlertEvent { Message = TextResources.FlightReportDetail_FlightStatus_Error }.Broadcast();
            }
        }
        
        /// <summary>
        /// Centres this screen's map on the plan location with four times the configured report
        /// radius. For example, a radius of 500 m gives a 2000 m view.
        /// </summary>
        private void ShowAlertOnMap()
        {
            new MapLocationEvent
            {
                Lat = Summary.Plan.Location.Lat,
                Lon = Summary.Plan.Location.Lng,
                RadiusMeters = Settings.FlightReportRadiusMeters * 4,
                Target = MapId
            }.Broadcast();

            // iOS map will not update properly unless it's done within the broadcast event, so it's separated
            if (Device.RuntimePlatform == Device.iOS)
            {
                MapItems = new List<GeoJSON.Net.Feature.Feature> { Summary.Plan.Feature };
                _hasMapItemInitialized = true;
            }
            else
            {
                // On other platforms the map feature is set one second after the location event.
                // Editing waits on _hasMapItemInitialized until then.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    MapItems = new List<GeoJSON.Net.Feature.Feature> { Summary.Plan.Feature };
                    _hasMapItemInitialized = true;
                    return false;
                });
            }
        }

        /// <summary>
        /// The Options toolbar item is enabled only for plans that are neither cancelled nor
        /// completed. Its command broadcasts a SecondaryMenuItemEvent instead of acting directly.
        /// </summary>
        private void SetUpSecondaryActionBar()
        {
            // Only the ZalsaVia variant without drive navigation gets these secondary items. Other
            // configurations leave the toolbar unset.
            if (Settings.AppVariant == AppVariant.ZalsaVia)
            {
                if (Settings.ShowDriveNavigationButton == false)
                {
                    SecondaryMenuItems = new List<SecondaryToolbarItem>
                    {
                        new SecondaryToolbarItem
                        {
                            IconImage = "checklist_send.png",
                            IconDescription = TextResources.FlightReportAction_SendFlightReportCheck,
                            ToolbarCmd = ResendPreFlightReportCheckCmd
                        },
                        new SecondaryToolbarItem
                        {
                            IconImage = "ic_drive_eta_white.png",
                            IconDescription = TextResources.FlightReportAction_DriveNavigation,
                            ToolbarCmd = DriveNavigationCmd
                        }
                    };

                    // This is to disable the button until the summary is found, but there's been an issue with the button not binding to this property... So I'll just do it manually
                    if (Summary.IsCancelled || Summary.IsCompleted)
                    {
                        DynamicToolBarText = string.Empty;
                        DynamicToolBarItem = string.Empty;
                        DynamicToolBarCmd = null;
                    }
                    else
                    {
                        DynamicToolBarText = TextResources.FlightReportDetail_Toolbar_Options_Title;
                        DynamicToolBarItem = "ic_more_horiz_white.png";
                        DynamicToolBarCmd = new BroadcastEventCommand(new SecondaryMenuItemEvent());
                    }
                }
            }
        }

        /// <summary>
        /// Shows a deleting message, deletes the plan, and after a short pause shows a success
        /// message for two seconds before going back. Failures are tracked without an alert and the
        /// screen stays put.
        /// </summary>
        private async Task CancelFlight()
        {
            ProcessMsg = TextResources.FlightReport_Delete_Message;

            try
            {
                IsLoading = true;
                await _flightReportApiService.DeleteFlightAsync(Summary.Plan.FlightPlanId);
                // The short pause and then the 2-second success message let the user read the
                // outcome before the screen goes back.
                await Task.Delay(500);
                ProcessMsg = TextResources.FlightReportDetail_CancelSuccess;
                await Task.Delay(2000);
                new NavigationEvent {GoBackOrClearLastModal = true}.Broadcast();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("Cancel Flight", ex, nameof(FlightReportDetailVM)).Broadcast();
            }
            finally
            {
                // IsLoading is cleared on every path, but per its setter this leaves
                // ShowLoadingSpinner as it was.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Completes the plan and refetches the summary so the buttons and state text reflect
        /// completion.
        /// </summary>
        private async Task CompleteFlight()
        {
            try
            {
                IsLoading = true;
                ProcessMsg = TextResources.FlightReportDetail_Complete_Progress;
                await _flightReportApiService.CompleteFlightAsync(Summary.Plan);
                // After completing, the summary is fetched again so the status and button
                // visibility reflect the completed state.
                Summary.CombinedSummaries =
                    await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Summary.Plan.FlightPlanId);
                await Task.Delay(500);
                ProcessMsg = TextResources.Loading_Loading;
            }
            catch (WebException ex)
            {
                // WebException and HttpRequestException are both treated as connectivity problems,
                // so they are tracked and the user sees the network alert.
                new TrackErrorEvent($"{nameof(CompleteFlight)}.{nameof(WebException)}", ex, "CompleteFlightCmd").Broadcast();
                NetworkIssueMsg();
            }
            catch (HttpRequestException ex)
            {
                new TrackErrorEvent($"{nameof(CompleteFlight)}.{nameof(HttpRequestException)}", ex, "CompleteFlightCmd").Broadcast();
                NetworkIssueMsg();
            }
            catch (InvalidOperationException  invalidEx)
            {
                // InvalidOperationException is tracked only, with no alert to the user. All other
                // exceptions get a generic error alert.
                new TrackErrorEvent($"{nameof(CompleteFlight)}.{nameof(InvalidOperationException)}", invalidEx, "CompleteFlightCmd").Broadcast();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("Complete Flight", ex, nameof(FlightReportDetailVM)).Broadcast();
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
            }
            finally
            {
                IsLoading = false;
            }
        }
        
        /// <summary>
        /// Shows the network-unavailable alert used by both connectivity catch blocks in
        /// CompleteFlight.
        /// </summary>
        private void NetworkIssueMsg() => new UserAlertEvent { Title = TextResources.NetworkNotAvailableTitle, Message = TextResources.NetworkNotAvailable }.Broadcast();
    }
}
