using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using NodaTime;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// Tools for getting flight plan metrics relevant to an approver.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanApproverClient
    {
        /// <summary>
        /// startOfDay is sent as a NodaTime Instant. The caller works out the start of the
        /// approver's day, because the endpoint is given no time zone.
        /// </summary>
        [Get("/approvers/v1/flight-plans/{approverId}/metrics")]
        Task<FlightPlanApprovalMetrics> GetMetrics(string approverId, Instant startOfDay, CancellationToken cancellationToken = default);
    }
}
