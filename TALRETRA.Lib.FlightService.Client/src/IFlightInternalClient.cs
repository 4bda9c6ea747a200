/*
 * Refit contract for older internal flight endpoints. It reads one flight, or the active flights
 * in full, as identifiers or as geography. It also starts and completes flights and publishes a
 * flight-started event. The interface is marked obsolete, so any use raises a compiler warning.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V1;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// <strong>These APIs are old internal-only APIs used to support demo scenarios. They should no longer be used</strong>
    /// </summary>
    [System.Obsolete("These APIs are old internal-only APIs used to support demo scenarios. They should no longer be used")]
    public interface IFlightInternalClient
    {
        /// <summary>
        /// The route template places flightId as a query value.
        /// </summary>
        [Get("/flight/internal?flightId={flightId}")]
        Task<DetailedFlightInformationModel> GetFlight(Guid flightId, CancellationToken cancellationToken = default);

        [Get("/flight/active/internal")]
        Task<List<FlightDto>> GetActiveFlights(CancellationToken cancellationToken = default);

        [Get("/flight/active/identifier/internal")]
        Task<List<FlightIdentifier>> GetActiveFlightIdentifiers(CancellationToken cancellationToken = default);

        [Get("/flight/active/geography/internal")]
        Task<List<FlightGeographyDto>> GetActiveFlightGeographies(CancellationToken cancellationToken = default);

        [Post("/flight/start/internal")]
        Task<StartFlightResponse> StartFlight([Body] StartFlightRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Completing a flight here is a DELETE with the id in the query string.
        /// </summary>
        [Delete("/flight/delete/internal?id={flightId}")]
        Task CompleteFlight(Guid flightId, CancellationToken cancellationToken = default);

        /// <summary>
        /// flightPlanId is not in the template, so it goes as a query value on this GET.
        /// </summary>
        [Get("/flight/publishstart/internal")]
        Task PublishFlightStartedEvent(Guid flightPlanId, CancellationToken cancellationToken = default);
    }
}
