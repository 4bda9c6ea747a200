/*
 * Refit contract with one POST that starts a flight as the plan owner, given a flight plan id.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    public interface IFlightImpersonationClient
    {
        [Post("/flight/internal/start/as-owner")]
        Task<StartFlightResponse> StartFlightAsOwner(string flightPlanId, CancellationToken cancellationToken = default);
    }
}
