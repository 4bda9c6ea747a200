using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.Aircraft;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using TALRETRA.Lib.FlightService.PublicTypes.FlightFlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using NetTopologySuite.Geometries;
using NodaTime;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// Most plan operations go through the /flightapprovals routes. The name of that path reflects
    /// the older API, not approvals specifically.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanClient
    {
        /// <summary>
        /// Creates the plan.<br />
        /// 
        /// Operation_CreatePlan
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Post("/flightapprovals")]
        Task<CreateFlightPlanResponse> CreatePlan([Body] CreateFlightPlanRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updates an existing plan.<br />
        /// 
        /// Operation_UpdatePlan
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Patch("/flightapprovals/{id}")]
        Task<UpdateFlightPlanResponse> UpdatePlan(string id, [Body] UpdateFlightPlanRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a flight plan by a specific id or by identifier. Returns null when flight plan is not found.
        /// <br />
        /// 
        /// Operation_GetPlan
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/{id}")]
        Task<FlightPlanDetail> GetPlan(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get flight plan versions.<br />
        /// 
        /// Operation_GetPlanVersions
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/{id}/versions")]
        Task<VersionInfo> GetPlanVersions(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a flight plan by a specific id containing summary information to be shared with both internal and public systems
        /// <br />
        /// 
        /// Operation_GetFlightPlan
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/{id}/summary")]
        Task<FlightPlanDetailPublic> GetFlightPlan(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a flight plan by a specific id and version id. Returns null when flight plan is not found.
        /// <br />
        /// 
        /// Operation_GetPlanByVersionId
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/{id}/versions/{versionId}")]
        Task<FlightPlanDetail> GetPlan(string id, string versionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Queries for plans with the ID of a subscription because a pilot subscribed
        /// to receive flight alerts. Returns empty if not found. Typically
        /// operates on stuff in the future, but you can query for stuff in the past.<br />
        /// 
        /// Operation_GetPlans
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals")]
        Task<List<FlightPlanSummary>> GetPlans(string flightAlertSubscriptionId ="", CancellationToken cancellationToken = default);


        /// <summary>
        /// Queries for flight plan summary and geoJson by flight plan identifier only<br />
        /// 
        /// Operation_GetPlansByQuery
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Headers("Authorization: Bearer")]
        [Get("/flightapprovals/geometries")]
        Task<PagedResult<FlightPlanGeometrySummary>> GetPlansByQuery(string identifier, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the flight plans for an organization<br />
        /// 
        /// Operation_GetOrganizationPlans
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/organizations/{organizationId}")]
        Task<List<FlightPlanSummary>> GetOrganizationPlans(string organizationId, string userId =null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets statistics of flight plans for an organization within a range<br />
        /// 
        /// Operation_GetStatistics
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/organizations/{organizationId}/statistics")]
        Task<FlightPlanStatistics> GetStatistics(string organizationId, Instant from, Instant until, CancellationToken cancellationToken = default);

        /// <summary>
        /// Cancel and Complete both return the updated plan detail, so the caller can read the
        /// resulting state.
        /// </summary>
        [Post("/flightapprovals/{id}/cancel")]
        Task<FlightPlanDetail> CancelPlan(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// This completes the plan itself. Ending a flight that runs under the plan is done through
        /// IFlightV2Client.CompleteFlight.
        /// </summary>
        [Post("/flightapprovals/{id}/complete")]
        Task<FlightPlanDetail> CompletePlan(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Replaces the alert definition on the plan and returns the resulting subscription.
        /// </summary>
        [Put("/flightapprovals/{id}/flightAlertDefinition")]
        Task<FlightAlertSubscription> UpdateFlightAlertDefinition(string id, FlightAlertDefinition updatedDefinition, CancellationToken cancellationToken = default);

        /// <summary>
        /// A POST is used so the geometry can travel in the request body. The call only reads
        /// approvals and does not create anything.
        /// </summary>
        [Post("/flightapprovals/zone-approvals")]
        Task<List<FlightPlanApproval>> GetZoneApprovals([Body] Geometry geometry, CancellationToken cancellationToken = default);

        /// <summary>
        /// (Obsolete - Use /approvals/summary endpoint to preview approvers) Gets approval preview to preview approvers required for the flight plan proto.
        /// <br /><br />Will calculate the impact of a pre-approved flight plan proto which includes the
        /// geojson, pilot, estimated time of departure & arrival.
        /// Geojon will be scanned for all relevant offices and pilot info will
        /// be used to decide cross boundary teams and insurance teams.
        /// <br />
        /// 
        /// Operation_GetApprovalsPreview
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Post("/flightapprovals/preview")]
        Task<ApprovalsPreview> GetApprovalsPreview([Body] ProtoFlightPlanRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the status and aircraft metrics for a flight plan<br />
        /// 
        /// Operation_GetAircraftStatus
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/flightapprovals/{flightPlanId}/aircraft")]
        Task<AircraftStateModel> GetAircraftStatus(string flightPlanId, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Conformance is looked up by flight plan id. The PUT replaces the whole conformance record
    /// for that plan.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanConformanceClient
    {
        [Get("/conformance/{flightPlanId}")]
        Task<ConformanceDetails> GetConformance(string flightPlanId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the full ConformanceDetails body, and the server's stored version is returned.
        /// </summary>
        [Put("/conformance/{flightPlanId}")]
        Task<ConformanceDetails> UpdateConformance(string flightPlanId, ConformanceDetails conformanceDetails, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Returns the flights of the calling user's flight plans. Both time bounds are optional.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanFlightClient
    {
        /// <summary>
        /// Leaving start or end null removes that bound from the query.
        /// </summary>
        [Get("/flightplan-flights")]
        Task<PagedResult<GetFlightPlanFlightResponse>> GetUserFlightPlanFlights(Instant? start = null, Instant? end = null, CancellationToken cancellationToken = default);
    }
}
