/*
 * Refit contract under flight/v2/flights for a flight's lifecycle. A POST starts a flight from a
 * StartFlightRequest, GETs read flights by flight id, by flight plan id or all incomplete ones, a
 * PUT replaces the state, and a DELETE completes the flight. Every call sends a Bearer
 * Authorization header.
 */
using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// These APIs all have to do with either the start or the stop of a flight.
    /// <para />
    /// Each RC has its own method of start and stop
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightV2Client
    {
        [Post("/flight/v2/flights")]
        Task<StartFlightResponse> StartFlight([Body] StartFlightRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the raw response, so the caller checks the status code to see whether completion
        /// succeeded.
        /// </summary>
        [Delete("/flight/v2/flights/{flightId}")]
        Task<HttpResponseMessage> CompleteFlight(string flightId, CancellationToken cancellationToken = default);

        [Get("/flight/v2/flights/{flightId}")]
        Task<GetFlightResponse> GetFlight(string flightId, CancellationToken cancellationToken = default);

        /// <summary>
        /// The template puts flightPlanId in the query string, and results come back as a paged
        /// set.
        /// </summary>
        [Get("/flight/v2/flights?flightPlanId={flightPlanId}")]
        Task<PagedResult<GetFlightResponse>> GetFlightByFlightPlan(string flightPlanId, CancellationToken cancellationToken = default);

        [Get("/flight/v2/flights/incomplete")]
        Task<PagedResult<GetFlightResponse>> GetIncompleteFlights(CancellationToken cancellationToken = default);

        [Put("/flight/v2/flights/{flightId}/state")]
        Task<GetFlightResponse> UpdateFlightState(string flightId, [Body] FlightStates flightStates, CancellationToken cancellationToken = default);
    }
}
