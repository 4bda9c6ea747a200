/*
 * Refit contract that starts an emergency for a flight with a POST carrying a
 * StartEmergencyRequest body, and ends it with a DELETE on the same route.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// APIs for beginning and ending emergency status for a flight.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightEmergencyClient
    {
        /// <summary>
        /// Both calls return the raw response, so the caller checks its status code.
        /// </summary>
        [Post("/flight/v2/flights/{flightId}/emergency")]
        Task<HttpResponseMessage> BeginEmergency(string flightId, [Body] StartEmergencyRequest startEmergencyRequest, CancellationToken cancellationToken = default);

        [Delete("/flight/v2/flights/{flightId}/emergency")]
        Task<HttpResponseMessage> EndEmergency(string flightId, CancellationToken cancellationToken = default);
    }
}
