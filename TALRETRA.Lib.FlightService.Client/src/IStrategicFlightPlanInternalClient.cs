using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Lib.FlightService.PublicTypes.ConflictResolution;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using NodaTime;
using Refit;

namespace TALRETRA.Lib.FlightService.Client;

/// <summary>
/// Refit HTTP client for internal strategic flight plan operations.
/// </summary>
public interface IStrategicFlightPlanInternalClient
{
    /// <summary>
    /// Retrieves flight plan details by ID (internal).
    /// </summary>
    /// <param name="flightPlanId">The unique identifier of the flight plan</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>The flight plan details</returns>
    [Get("/v1/conflict-resolution/strategic/internal/{flightPlanId}")]
    Task<FlightPlanV2Detail> GetPlan(string flightPlanId, CancellationToken cancellationToken);

    /// <summary>
    /// Queries flight plans within a spatial and temporal region.
    /// </summary>
    /// <param name="n">The north boundary (latitude)</param>
    /// <param name="e">The east boundary (longitude)</param>
    /// <param name="s">The south boundary (latitude)</param>
    /// <param name="w">The west boundary (longitude)</param>
    /// <param name="from">The start of the time window</param>
    /// <param name="to">The end of the time window (optional)</param>
    /// <param name="scope">The conflict resolution scope type (optional filter)</param>
    /// <param name="statuses">Optional comma-separated status codes (e.g., "NEW,SHARED,CANCELLED")</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>List of flight plan summaries matching the criteria</returns>
    [Get("/v1/conflict-resolution/strategic/internal/query")]
    Task<List<FlightPlanV2Summary>> QueryPlans(
        double n,
        double e,
        double s,
        double w,
        Instant from,
        Instant? to = null,
        ConflictResolutionScope? scope = null,
        string? statuses = null,
        CancellationToken cancellationToken = default);
}
