using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.Models.Emergency;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.Aircraft;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using GetFlightResponse = TALRETRA.Lib.FlightService.PublicTypes.Flight.V2.GetFlightResponse;

namespace TALRETRA.Guardian.Common.Services.Flight;

/// <summary>
/// Contract for flight operations: flight plan create, update, read, cancel and complete; starting
/// and completing flights; instructions and emergencies; flight state changes; airspace alerts; and
/// zone approvals. Almost every member returns a Task.
/// </summary>
public interface IFlightService
{
    Task<FlightReportResponseModel> CreateFlightPlan(FlightReportRequest createRequest, CancellationToken cancellationToken);
    Task<FlightReportResponseModel> UpdateFlightPlan(string flightPlanId, UpdateFlightReportRequest updateFlightPlanRequest, CancellationToken cancellationToken);
    /// <summary>
    /// flightAlertSubscriptionId defaults to an empty string, not null, when the caller gives none.
    /// </summary>
    Task<List<FlightReportSummary>> GetFlightPlans(CancellationToken cancellationToken, string flightAlertSubscriptionId = "");
    Task<List<FlightPlanFlightSummary>> GetFlightPlansWithFlights(CancellationToken cancellationToken, DateTime? start = null, DateTime? end = null);
    Task<FlightReportSummary> GetFlightPlan(string id);
    Task<FlightReportSummary> CancelFlightPlan(string id);
    Task<FlightReportSummary> CompleteFlightPlan(string id);
    Task<FlightSummary> GetFlightByFlightPlanId(string flightPlanId);
    Task<FlightSummary> GetFlight(string flightId);
    /// <summary>
    /// Returns the V2 GetFlightResponse, which the using alias at the top of the file names.
    /// </summary>
    Task<List<GetFlightResponse>> GetIncompleteFlights();
    /// <summary>
    /// default(CancellationToken) is CancellationToken.None, so leaving it out means the call
    /// cannot be cancelled.
    /// </summary>
    Task<AircraftStateModel> GetFlightPlanAircraftStatus(string id, CancellationToken cancellationToken = default(CancellationToken));
    Task<FlightSummary> StartFlight(string flightPlanId, string mobileNumber);
    Task CompleteFlight(string flightId);
    Task<FlightInstructionModel> AcceptFlightInstruction(string notificationId);
    Task<FlightInstructionModel> RejectFlightInstruction(string notificationId);
    Task StartEmergency(string flightId, string flightPlanId, string reasonId, string reason);
    Task EndEmergency(string flightId);
    /// <summary>
    /// Both ids are optional and default to null. This member is synchronous and returns an
    /// ActiveEmergency directly rather than a Task.
    /// </summary>
    ActiveEmergency IsEmergencyInProgress(string flightId = null, string flightPlanId = null);
    Task LoadActiveFlight();
    Task<FlightStates> UpdateFlightState(string flightId, FlightStates newState);
    Task<bool> ToggleAirspaceAlerts(FlightReportSummary flightPlan, bool enabled);
    Task<List<FlightPlanApproval>> GetZoneApprovals(AAFeature feature);
    /// <summary>
    /// from and to default to null. maxAltitude is read in the unit that altitudeUnits gives.
    /// </summary>
    Task<ApprovalsPreview> GetZoneApprovalsWithRateCards(AAFeature feature, double maxAltitude, AltitudeUnits altitudeUnits, DateTime? from = null, DateTime? to = null);
}
