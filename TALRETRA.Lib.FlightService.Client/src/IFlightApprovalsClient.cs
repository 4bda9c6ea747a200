/*
 * Refit contract under approvals/v1/flights for reading flights and approval summaries and for
 * setting one approval's status; every request sends a Bearer Authorization header.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Approvals;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using Refit;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    [Headers("Authorization: Bearer")]
    public interface IFlightApprovalsClient
    {
        [Get("/approvals/v1/flights/{id}")]
        Task<GetFlightResponse> GetFlight(string id, CancellationToken cancellationToken = default);

        [Get("/approvals/v1/flights/flight-plan/{id}")]
        Task<List<GetFlightResponse>> GetFlightByFlightPlan(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// The properties of filters are sent as query string values, since the object is not in
        /// the route.
        /// </summary>
        [Get("/approvals/v1/flights")]
        Task<List<FlightApprovalSummary>> GetApprovalSummaries(ApprovalSearchFilters filters);

        /// <summary>
        /// flightId and approvalId fill the route, and status is sent as the request body.
        /// </summary>
        [Put("/approvals/v1/flights/{flightId}/{approvalId}/status")]
        Task<FlightApprovalSummary> UpdateApprovalStatus(string flightId, string approvalId, [Body] ApprovalStatus status);
    }
}
