using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Lib.FlightService.PublicTypes.ConflictResolution;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Refit;

namespace TALRETRA.Lib.FlightService.Client;

/// <summary>
/// Refit HTTP client for conflict resolution and strategic flight plan operations.
/// </summary>
public interface IStrategicConflictResolutionFlightPlanClient
{
    /// <summary>
    /// Submits a new flight plan for conflict resolution processing.
    /// </summary>
    /// <param name="flightPlanRequest">The flight plan to process for conflicts</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Response indicating whether the flight plan was accepted</returns>
    [Post("/v1/conflict-resolution/strategic/flight-plans")]
    Task<CreateConflictResolutionFlightPlanResponse> CreatePlan(
        CreateConflictResolutionFlightPlanRequest flightPlanRequest, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves flight plan details by ID.
    /// </summary>
    /// <param name="flightPlanId">The unique identifier of the flight plan</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>The flight plan details</returns>
    [Get("/v1/conflict-resolution/strategic/flight-plans/{flightPlanId}")]
    Task<FlightPlanV2Detail> GetPlan(string flightPlanId, CancellationToken cancellationToken);

    /// <summary>
    /// Cancels a flight plan.
    /// </summary>
    /// <param name="flightPlanId">The unique identifier of the flight plan to cancel</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Response indicating whether the flight plan was successfully cancelled</returns>
    [Post("/v1/conflict-resolution/strategic/flight-plans/{flightPlanId}/cancel")]
    Task<CancelConflictResolutionFlightPlanResponse> CancelPlan(string flightPlanId, CancellationToken cancellationToken);
}
