/*
 * Connects the app to the flight service. Plans, flights, emergencies, instructions and approval
 * previews are requested through per-call clients, and answers are mapped into the app's
 * summaries. Every request goes through Send, and some through EnsureSuccess. These turn a refused
 * request into InvalidOperationException and any other service failure into HttpRequestException.
 * The static ActiveFlight is changed only through SetActiveFlight, except for the in-place state
 * update in UpdateFlightState. SetActiveFlight broadcasts an ActiveFlightEvent only when the
 * flight's id, permission state or status differs. Active emergencies are also mirrored in local
 * storage, so they can be queried without a network call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Guardian.Common.Models.Emergency;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Lib.FlightService.Client;
using TALRETRA.Lib.FlightService.PublicTypes.Aircraft;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using GeoJSON.Net.Feature;
using NodaTime;
using Refit;
using GetFlightResponse = TALRETRA.Lib.FlightService.PublicTypes.Flight.V2.GetFlightResponse;
using MeasuredAltitude = TALRETRA.Lib.FlightService.PublicTypes.Measures.Altitude;

namespace TALRETRA.Guardian.Common.Services.Flight
{
    /// <summary>
    /// The app's side of the flight service: plans, flights, emergencies and instructions go
    /// through the flight service clients with the signed-in user's token, and the answers are
    /// turned into the app's models. The active flight is kept here for every screen to read.
    /// </summary>
    public class FlightService : IFlightService
    {
        /// <summary>
        /// Local storage key for the list of emergencies started from this device and not yet
        /// ended.
        /// </summary>
        private const string ActiveEmergenciesKey = "ActiveEmergencies";

        /// <summary>
        /// Shared instance, backed by the app's local storage.
        /// </summary>
        public static IFlightService Instance = new FlightService(LocalStorageService.Instance);

        /// <summary>
        /// The user's flight that has started and not completed, or null; refreshed by
        /// LoadActiveFlight, StartFlight and CompleteFlight, which announce a change with an
        /// ActiveFlightEvent.
        /// </summary>
        public static FlightSummary ActiveFlight { get; private set; }

        /// <summary>
        /// Holds only the mirrored emergency list; flights and plans are not cached on the device.
        /// </summary>
        private readonly ILocalStorageService _localStorage;

        public FlightService(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        /// <summary>
        /// Each request asks the factory for a client of type T at the flight service base URL from
        /// the current environment settings.
        /// </summary>
        private static T Client<T>() => RefitClientFactory.ForUser<T>(Settings.Settings.Env.FlightServiceBaseUrl);

        public async Task<FlightReportResponseModel> CreateFlightPlan(FlightReportRequest createRequest, CancellationToken cancellationToken)
        {
            var user = UserService.Instance;
            // The plan always has exactly one flight part. A missing altitude becomes 0 m and a
            // missing drone gives a max weight of 0. Registration ids with blank values are left
            // out of both dictionaries.
            var request = new CreateFlightPlanRequest
            {
                Name = createRequest.Name,
                Description = createRequest.Description,
                FlightType = createRequest.FlightType.ToString(),
                OperationMode = createRequest.FlightOperationMode.ToFlightOperationMode(),
                FlightParts = new List<FlightPart>
                {
                    CreatePart(createRequest.Feature, createRequest.MaxAltitude?.Meters ?? 0, ToInstant(createRequest.StartTime), ToInstant(createRequest.EndTime))
                },
                ContactDetails = new ContactDetails
                {
                    PhoneNumber = user.MobileNumber,
                    RegistrationIds = Registrations(
                        (FlightConsts.PilotLicenseNumber, user.PilotLicenseNumber),
                        (FlightConsts.PfcoNumber, createRequest.SfocNumber),
                        (FlightConsts.RocNumber, createRequest.RocNumber),
                        (FlightConsts.Iltnumber, createRequest.IltNumber))
                },
                DroneDetails = new FlightPlanDetailDroneDetails
                {
                    MaxWeight = createRequest.Drone?.MaximumMass ?? 0,
                    RegistrationIds = Registrations(
                        (FlightConsts.DroneSerialNumber, createRequest.Drone?.SerialNumber),
                        (FlightConsts.DroneRegistration, createRequest.Drone?.Registration))
                },
                IcaoAddress = createRequest.IcaoAddress,
                CreateFlightAlert = createRequest.CreateAirspaceAlert,
                TermsAndConditionsAcceptedAt = createRequest.TermsAndConditionsAcceptedAt
            };

            // Send turns a Refit ApiException from the call into the app's exception types.
            var response = await Send(() => Client<IFlightPlanClient>().CreatePlan(request, cancellationToken));
            return ToResponseModel(response);
        }

        /// <summary>
        /// Only what the request carries is changed; the other fields of the plan stay as they are.
        /// </summary>
        public async Task<FlightReportResponseModel> UpdateFlightPlan(string flightPlanId, UpdateFlightReportRequest updateFlightPlanRequest, CancellationToken cancellationToken)
        {
            // Fields missing from the app's request stay null.
            var request = new UpdateFlightPlanRequest
            {
                Geography = updateFlightPlanRequest.Feature?.GeoJsonFeature,
                MaxAltitude = updateFlightPlanRequest.Altitude?.Meters,
                Start = updateFlightPlanRequest.StartTime,
                End = updateFlightPlanRequest.EndTime
            };

            var response = await Send(() => Client<IFlightPlanClient>().UpdatePlan(flightPlanId, request, cancellationToken));
            return ToResponseModel(response);
        }

        public async Task<List<FlightReportSummary>> GetFlightPlans(CancellationToken cancellationToken, string flightAlertSubscriptionId = "")
        {
            // The subscription id is passed as given, the empty string by default.
            var plans = await Send(() => Client<IFlightPlanClient>().GetPlans(flightAlertSubscriptionId, cancellationToken));
            return plans.Select(ToFlightReportSummary).ToList();
        }

        public async Task<List<FlightPlanFlightSummary>> GetFlightPlansWithFlights(CancellationToken cancellationToken, DateTime? start = null, DateTime? end = null)
        {
            // Null start or end stay null, leaving the range open on that side.
            var result = await Send(() => Client<IFlightPlanFlightClient>().GetUserFlightPlanFlights(ToInstant(start), ToInstant(end), cancellationToken));
            // An item's flight can be null, since ToFlightSummary maps a missing flight to null.
            return result.Items
                .Select(item => new FlightPlanFlightSummary(ToFlightReportSummary(item.FlightPlan), ToFlightSummary(item.Flight)))
                .ToList();
        }

        /// <summary>
        /// The plan with its full details: the approvers' comments and, from the plan's order, each
        /// charged approval's line items, payment status and zone contact, the services charged before an
        /// edit took the plan off their zones (the order's removed line items), the totals and the payment
        /// method.
        /// </summary>
        public async Task<FlightReportSummary> GetFlightPlan(string id)
        {
            var detail = await Send(() => Client<IFlightPlanClient>().GetPlan(id));
            var plan = ToFlightReportSummary(detail);
            // A plan with no approvals list is treated as having none.
            var approvals = detail.Approvals ?? new List<FlightPlanApproval>();
            plan.IsFullDetails = true;
            // Only approvals with a comment contribute, each as "zone name: comment".
            plan.ApprovalComments = approvals.Where(a => !string.IsNullOrEmpty(a.Comment)).Select(a => $"{a.ZoneName}: {a.Comment}").ToList();
            // The order is fetched only when the plan has an order id; without one, every
            // order-based field below sees an empty item list.
            plan.Order = string.IsNullOrEmpty(plan.OrderId) ? null : await OrderService.Instance.GetOrder(plan.OrderId);
            var allItems = plan.Order?.LineItems ?? new List<TALRETRA.ECommerce.Types.Models.LineItemModel>();
            // Removed line items belong to zones the plan no longer covers; they are kept out of
            // current charges and appear in HistoricFacilityOptions instead.
            var lineItems = allItems.Where(li => !li.IsRemoved).ToList();
            // Picks the items whose RelatedId is the zone id. For the historic groups every item
            // already shares the key, so all of them are kept.
            List<Item> ItemsOf(IEnumerable<TALRETRA.ECommerce.Types.Models.LineItemModel> items, string zoneId) => items.Where(li => li.RelatedId == zoneId)
                .Select(li => new Item { Name = li.Item, Rate = li.NetTotal, Tax = li.Tax, TaxRate = li.TaxRate, Currency = li.Currency }).ToList();
            // A zone counts as charged only if its approval has a rate card and at least one
            // current line item relates to it. A rate card with no matching item produces no
            // option.
            plan.FacilityOptions = approvals.Where(a => a.RateCardId != null && lineItems.Any(li => li.RelatedId == a.ZoneId)).Select(a => new FacilityOptionViewModel
            {
                FacilityId = a.ZoneId,
                FacilityName = a.ZoneName,
                RateCardId = a.RateCardId,
                AssociatedApprovalState = a.State,
                ApprovalPaymentStatusDisplay = a.PaymentStatus.ToDisplay(),
                Items = ItemsOf(lineItems, a.ZoneId)
            }).ToList();
            await ZoneService.Instance.AddContacts(plan.FacilityOptions);
            // One entry per zone that had items removed. The rate card id is taken from the first
            // item's ExternalIdentifier, and payment status is unknown since there is no approval
            // to read it from.
            plan.HistoricFacilityOptions = allItems.Where(li => li.IsRemoved).GroupBy(li => li.RelatedId).Select(g => new FacilityOptionViewModel
            {
                FacilityId = g.Key,
                RateCardId = g.First().ExternalIdentifier,
                ApprovalPaymentStatusDisplay = ApprovalPaymentStatusDisplay.Unknown,
                Items = ItemsOf(g, g.Key)
            }).ToList();
            await ZoneService.Instance.AddContacts(plan.HistoricFacilityOptions);
            // With no current line items nothing needs paying, even if an order exists.
            plan.PaymentNotRequired = lineItems.Count == 0;
            plan.PaymentMethodIsSetup = !string.IsNullOrEmpty(plan.Order?.PaymentMethodId);
            // All is true on an empty list, so a plan with no charged zones counts as fully paid.
            plan.AllApprovalsArePaid = plan.FacilityOptions.All(f => f.ApprovalPaymentStatusDisplay == ApprovalPaymentStatusDisplay.PaymentSucceeded);
            if (plan.Order != null)
            {
                // The total is taken over the order's whole LineItems list as passed to the
                // extension.
                plan.OrderTotal = plan.Order.LineItems.GetOrderTotalIncludingTax();
                // "-" when nothing is left to pay.
                plan.OutstandingOrderTotal = plan.AllApprovalsArePaid ? "-" : plan.Order.GetOutstandingOrderTotalIncludingTax();
            }

            return plan;
        }

        public async Task<FlightReportSummary> CancelFlightPlan(string id)
        {
            // A null plan from the service maps to a null summary.
            return ToFlightReportSummary(await Send(() => Client<IFlightPlanClient>().CancelPlan(id)));
        }

        public async Task<FlightReportSummary> CompleteFlightPlan(string id)
        {
            // The plan is mapped before the active flight is cleared, so a failing call leaves
            // ActiveFlight as it was.
            var plan = ToFlightReportSummary(await Send(() => Client<IFlightPlanClient>().CompletePlan(id)));
            // Completing the plan ends its flight too.
            if (ActiveFlight?.FlightPlanId == id)
            {
                SetActiveFlight(null);
            }

            return plan;
        }

        /// <summary>
        /// A plan may have been flown more than once; the flight still running, else the last one
        /// started, is returned. Null when the plan has no flight.
        /// </summary>
        public async Task<FlightSummary> GetFlightByFlightPlanId(string flightPlanId)
        {
            // An empty list gives null.
            var flights = await Send(() => Client<IFlightV2Client>().GetFlightByFlightPlan(flightPlanId));
            // Flights not yet started sort as Instant.MinValue and so come first. The last item is
            // the most recently started one, or the last unstarted one when none has started.
            var flight = flights.Items.FirstOrDefault(f => f.Started.HasValue && !f.Completed.HasValue)
                         ?? flights.Items.OrderBy(f => f.Started ?? Instant.MinValue).LastOrDefault();
            return ToFlightSummary(flight);
        }

        public async Task<FlightSummary> GetFlight(string flightId)
        {
            return ToFlightSummary(await Send(() => Client<IFlightV2Client>().GetFlight(flightId)));
        }

        public async Task<List<GetFlightResponse>> GetIncompleteFlights()
        {
            // Returned in the service's own type, unmapped; LoadActiveFlight chooses from these.
            var flights = await Send(() => Client<IFlightV2Client>().GetIncompleteFlights());
            return flights.Items;
        }

        public Task<AircraftStateModel> GetFlightPlanAircraftStatus(string id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passed through without mapping.
            return Send(() => Client<IFlightPlanClient>().GetAircraftStatus(id, cancellationToken));
        }

        public async Task<FlightSummary> StartFlight(string flightPlanId, string mobileNumber)
        {
            var request = new StartFlightRequest { FlightPlanId = flightPlanId, MobileNumber = mobileNumber };
            // The new flight becomes active at once, which broadcasts when it differs from the
            // previous one.
            var flight = ToFlightSummary(await Send(() => Client<IFlightV2Client>().StartFlight(request)));
            SetActiveFlight(flight);
            return flight;
        }

        public async Task CompleteFlight(string flightId)
        {
            // A refused or failed completion throws before any local state changes. Only after
            // success is the stored emergency dropped and the active flight cleared.
            await EnsureSuccess(await Send(() => Client<IFlightV2Client>().CompleteFlight(flightId)));
            await RemoveEmergency(flightId);
            if (ActiveFlight?.FlightId == flightId)
            {
                SetActiveFlight(null);
            }
        }

        public async Task<FlightInstructionModel> AcceptFlightInstruction(string notificationId)
        {
            // Runs with CancellationToken.None, so an accept already sent cannot be cancelled from
            // the app.
            var instruction = await Send(() => Client<IFlightInstructionClient>().Accept(notificationId, CancellationToken.None));
            return new FlightInstructionModel(instruction);
        }

        public async Task<FlightInstructionModel> RejectFlightInstruction(string notificationId)
        {
            var instruction = await Send(() => Client<IFlightInstructionClient>().Reject(notificationId, CancellationToken.None));
            return new FlightInstructionModel(instruction);
        }

        /// <summary>
        /// A refusal by the service (400 or 409) throws InvalidOperationException; any other
        /// failure throws HttpRequestException. The emergency is remembered on the device so it
        /// can be shown again without asking the service.
        /// </summary>
        public async Task StartEmergency(string flightId, string flightPlanId, string reasonId, string reason)
        {
            // The emergency is stored locally only after the service accepted it.
            var request = new StartEmergencyRequest { FlightPlanId = flightPlanId, ReasonId = reasonId, Reason = reason };
            await EnsureSuccess(await Send(() => Client<IFlightEmergencyClient>().BeginEmergency(flightId, request)));

            var emergencies = GetEmergencies();
            // Any earlier record for the same flight is replaced, so the list holds at most one
            // emergency per flight.
            emergencies.RemoveAll(e => e.FlightId == flightId);
            emergencies.Add(new ActiveEmergency(flightPlanId, flightId, reason));
            await _localStorage.InsertOrReplace(ActiveEmergenciesKey, emergencies);
        }

        public async Task EndEmergency(string flightId)
        {
            await EnsureSuccess(await Send(() => Client<IFlightEmergencyClient>().EndEmergency(flightId)));
            await RemoveEmergency(flightId);
        }

        /// <summary>
        /// Matches on the flight id when one is given, otherwise on the flight plan id.
        /// </summary>
        public ActiveEmergency IsEmergencyInProgress(string flightId = null, string flightPlanId = null)
        {
            // Reads only local storage. With both arguments null or empty it returns null.
            var emergencies = GetEmergencies();
            return !string.IsNullOrEmpty(flightId)
                ? emergencies.FirstOrDefault(e => e.FlightId == flightId)
                : string.IsNullOrEmpty(flightPlanId) ? null : emergencies.FirstOrDefault(e => e.FlightPlanId == flightPlanId);
        }

        public async Task LoadActiveFlight()
        {
            // A signed-out user has no active flight; clearing it here broadcasts when one was
            // set.
            if (!UserService.Instance.IsLoggedIn())
            {
                SetActiveFlight(null);
                return;
            }

            var flights = await GetIncompleteFlights();
            // Of the started, uncompleted flights the latest started is taken; none gives a null
            // active flight.
            var active = flights.Where(f => f.Started.HasValue && !f.Completed.HasValue)
                .OrderBy(f => f.Started.Value)
                .LastOrDefault();
            SetActiveFlight(ToFlightSummary(active));
        }

        public async Task<FlightStates> UpdateFlightState(string flightId, FlightStates newState)
        {
            // The service's answer is used, not newState, in case the service adjusted it.
            var flight = await Send(() => Client<IFlightV2Client>().UpdateFlightState(flightId, newState));
            if (ActiveFlight?.FlightId == flightId)
            {
                // The active flight is changed in place without SetActiveFlight, so no
                // ActiveFlightEvent is broadcast for a state change.
                ActiveFlight.FlightStates = flight.FlightStates;
            }

            return flight.FlightStates;
        }

        /// <summary>
        /// Returns whether alerts are on after the change; the plan takes the subscription the
        /// service answers with.
        /// </summary>
        public async Task<bool> ToggleAirspaceAlerts(FlightReportSummary flightPlan, bool enabled)
        {
            var definition = new FlightAlertDefinition { Enabled = enabled };
            var subscription = await Send(() => Client<IFlightPlanClient>().UpdateFlightAlertDefinition(flightPlan.FlightPlanId, definition));
            // The plan keeps the service's subscription id and flag, even when these differ from
            // what was asked.
            flightPlan.RtdAlertId = subscription.Id;
            flightPlan.AlertIsActive = subscription.Enabled;
            return subscription.Enabled;
        }

        public Task<List<FlightPlanApproval>> GetZoneApprovals(AAFeature feature)
        {
            // The feature's geometry is cast to a NetTopologySuite geometry for the client; a
            // geometry of any other type makes the cast throw.
            var geometry = feature.GeoJsonFeature.FeatureToGeometry();
            return Send(() => Client<IFlightPlanClient>().GetZoneApprovals((NetTopologySuite.Geometries.Geometry)geometry));
        }

        public Task<ApprovalsPreview> GetZoneApprovalsWithRateCards(AAFeature feature, double maxAltitude, AltitudeUnits altitudeUnits, DateTime? from = null, DateTime? to = null)
        {
            // The altitude is sent in meters whatever unit the user chose. Missing times are sent
            // as null.
            var request = new ProtoFlightPlanRequest
            {
                Geography = feature.GeoJsonFeature,
                MaxAltitude = new Altitude(maxAltitude, altitudeUnits).Meters,
                Start = ToInstant(from),
                End = ToInstant(to)
            };
            return Send(() => Client<IFlightPlanClient>().GetApprovalsPreview(request));
        }

        private static void SetActiveFlight(FlightSummary flight)
        {
            // Comparing with the previous flight limits broadcasts to real changes. Null to null,
            // or the same flight with only new FlightStates, raises no event.
            var previous = ActiveFlight;
            ActiveFlight = flight;
            if (previous?.FlightId != flight?.FlightId
                || previous?.PermissionState != flight?.PermissionState
                || previous?.FlightStatus != flight?.FlightStatus)
            {
                new ActiveFlightEvent().Broadcast();
            }
        }

        private List<ActiveEmergency> GetEmergencies()
        {
            // Each call reads storage afresh; a missing entry gives an empty list.
            return _localStorage.Get<List<ActiveEmergency>>(ActiveEmergenciesKey) ?? new List<ActiveEmergency>();
        }

        private async Task RemoveEmergency(string flightId)
        {
            var emergencies = GetEmergencies();
            // Storage is rewritten only when a record was actually removed.
            if (emergencies.RemoveAll(e => e.FlightId == flightId) > 0)
            {
                await _localStorage.InsertOrReplace(ActiveEmergenciesKey, emergencies);
            }
        }

        /// <summary>
        /// Errors of the service come back as the exceptions the app's screens handle: a refused
        /// request (400, 409) as InvalidOperationException, anything else as HttpRequestException.
        /// </summary>
        private static async Task<T> Send<T>(Func<Task<T>> call)
        {
            // Only ApiException is translated; cancellations and other errors from the call pass
            // through unchanged.
            try
            {
                return await call();
            }
            catch (ApiException ex)
            {
                throw ToAppException(ex.StatusCode, ex.Content, ex);
            }
        }

        private static async Task EnsureSuccess(HttpResponseMessage response)
        {
            // The response body is read only on failure, to serve as the exception's message.
            if (!response.IsSuccessStatusCode)
            {
                throw ToAppException(response.StatusCode, await response.Content.ReadAsStringAsync(), null);
            }
        }

        private static Exception ToAppException(HttpStatusCode status, string content, Exception inner)
        {
            // The service's reply text becomes the InvalidOperationException message, so screens
            // can show it directly.
            if (status == HttpStatusCode.BadRequest || status == HttpStatusCode.Conflict)
            {
                return new InvalidOperationException(content, inner);
            }

            // The message carries the status and the reply text, e.g. "Failed response:
            // InternalServerError ...".
            return new HttpRequestException("Failed response: " + status + " " + content, inner);
        }

        private static FlightPart CreatePart(Feature geography, double maxAltitudeMeters, Instant start, Instant end)
        {
            // The plan's only part: id "1", floor at 0 m, the device's current time zone and no
            // purposes.
            return new FlightPart
            {
                Id = "1",
                MinAltitude = 0,
                MaxAltitude = maxAltitudeMeters,
                Start = start,
                End = end,
                TimeZone = DateTimeZoneProviders.Tzdb.GetSystemDefault().Id,
                Geography = geography,
                Purposes = new HashSet<FlightPartPurpose>()
            };
        }

        private static Dictionary<string, string> Registrations(params (string Key, string Value)[] values)
        {
            // Pairs with blank values are dropped. ToDictionary throws on a repeated key, so the
            // keys passed must be distinct.
            return values.Where(v => !string.IsNullOrWhiteSpace(v.Value)).ToDictionary(v => v.Key, v => v.Value);
        }

        /// <summary>
        /// Times without a kind are taken as UTC, as the app's pickers give them.
        /// </summary>
        private static Instant ToInstant(DateTime time)
        {
            // Local times are converted; Utc and Unspecified times are relabelled without
            // shifting, e.g. an unspecified 10:00 becomes 10:00Z.
            return Instant.FromDateTimeUtc(time.Kind == DateTimeKind.Local
                ? time.ToUniversalTime()
                : DateTime.SpecifyKind(time, DateTimeKind.Utc));
        }

        /// <summary>
        /// Null in, null out.
        /// </summary>
        private static Instant? ToInstant(DateTime? time) => time.HasValue ? ToInstant(time.Value) : (Instant?)null;

        private static FlightReportResponseModel ToResponseModel(CreateFlightPlanResponse response)
        {
            return new FlightReportResponseModel
            {
                PlanId = response.Id,
                ApprovalState = ToApprovalState(response.State),
                Message = response.Message,
                OrderId = response.OrderId
            };
        }

        private static FlightReportApprovalState? ToApprovalState(ApprovalState? state)
        {
            // Maps by enum member name. Enum.Parse throws ArgumentException for a state whose name
            // FlightReportApprovalState lacks.
            return state.HasValue
                ? (FlightReportApprovalState)Enum.Parse(typeof(FlightReportApprovalState), state.Value.ToString())
                : (FlightReportApprovalState?)null;
        }

        private static FlightReportSummary ToFlightReportSummary(FlightPlanSummary plan)
        {
            if (plan == null)
            {
                return null;
            }

            // The map area comes from the first part only, while Altitude below is the highest
            // MaxAltitude across all parts.
            var parts = plan.FlightParts ?? new List<FlightPart>();
            var feature = parts.FirstOrDefault()?.Geography;
            // The map keeps features by id; an area sent without one is known by the plan's id.
            feature = feature == null || feature.Id != null ? feature : new Feature(feature.Geometry, feature.Properties, plan.Id);
            // The centroid gives the plan's map location, with Lat from Y and Lng from X.
            var centre = feature?.FeatureToGeometry().Centroid;
            string serialNumber = null;
            // Stays null when the drone has no serial number registration.
            plan.DroneDetails?.RegistrationIds?.TryGetValue(FlightConsts.DroneSerialNumber, out serialNumber);

            // Duration is truncated to whole minutes, e.g. a 90.5-minute plan gives 90.
            return new FlightReportSummary
            {
                FlightPlanId = plan.Id,
                Name = plan.Name,
                Description = plan.Description,
                StartUtc = plan.Start.ToDateTimeUtc(),
                EndUtc = plan.End.ToDateTimeUtc(),
                Duration = (int)(plan.End - plan.Start).TotalMinutes,
                RtdAlertId = plan.FlightAlertSubscriptionId,
                AlertIsActive = plan.FlightAlertsEnabled,
                Location = centre == null ? null : new Models.Alert.LatLon { Lat = centre.Y, Lng = centre.X },
                Feature = feature,
                FlightParts = parts,
                Altitude = parts.Count == 0 ? null : new MeasuredAltitude { Datum = "Wgs84", Meters = parts.Max(p => p.MaxAltitude) },
                FlightOperationMode = plan.OperationMode,
                IcaoAddress = plan.IcaoAddress,
                ApprovalState = ToApprovalState(plan.State),
                FlightPlanState = plan.Status,
                ContactDetails = plan.ContactDetails,
                DroneDetails = plan.DroneDetails,
                DroneSerialNumber = serialNumber,
                Organization = plan.Organization,
                Conformance = plan.Conformance,
                OrderId = plan.OrderId
            };
        }

        private static FlightSummary ToFlightSummary(GetFlightResponse flight)
        {
            if (flight == null)
            {
                return null;
            }

            // Completed wins over Started, so a finished flight never reads as started; a flight
            // with neither time has status None.
            return new FlightSummary
            {
                FlightId = flight.Id,
                FlightPlanId = flight.FlightPlanId,
                FlightStatus = flight.Completed.HasValue ? FlightStatus.Completed
                    : flight.Started.HasValue ? FlightStatus.Started
                    : FlightStatus.None,
                PermissionState = ToPermissionState(flight),
                PermissionStatus = flight.PermissionStatus,
                FlightStates = flight.FlightStates
            };
        }

        private static FlightPermissionState? ToPermissionState(GetFlightResponse flight)
        {
            // Manual permission overrides whatever PermissionStatus says.
            if (flight.ManualPermissionRequired)
            {
                return FlightPermissionState.ManualPermissionRequired;
            }

            // Any status not listed gives a null permission state.
            switch (flight.PermissionStatus)
            {
                case PermissionState.Pending:
                    return FlightPermissionState.PermissionPending;
                case PermissionState.Granted:
                    return FlightPermissionState.PermissionGranted;
                case PermissionState.Rejected:
                    return FlightPermissionState.PermissionRejected;
                case PermissionState.Withdrawn:
                    return FlightPermissionState.PermissionWithdrawn;
                default:
                    return null;
            }
        }
    }
}
