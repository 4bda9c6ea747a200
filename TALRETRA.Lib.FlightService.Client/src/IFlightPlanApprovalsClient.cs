using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.Approvals;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using NodaTime;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// These APIs are for setting the approval state of a flight plan.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanApprovalsClient
    {
        /// <summary>
        /// Gets the Flight approval summaries for the specified filters.<br />
        /// 
        /// Operation_GetApprovalSummaries
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/approvals/v1/flight-plans")]
        Task<PagedResult<FlightPlanApprovalSummary>> GetApprovalSummaries(ApprovalSearchFilters filters, bool includeArchived = false);

        /// <summary>
        /// Gets the flight plan details for the specified id.<br />
        /// 
        /// Operation_GetFlightPlanDetails
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/approvals/v1/flight-plans/{id}")]
        Task<FlightPlanDetail> GetFlightPlan(string id);

        /// <summary>
        /// Gets the approvals for the specified Flight Plan id.<br />
        /// 
        /// Operation_GetFlightPlanApprovals
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/approvals/v1/flight-plans/{id}/approvals")]
        Task<PagedResult<FlightPlanApproval>> GetFlightPlanApprovals(string id);

        /// <summary>
        /// Gets the approval for the specified Flight Plan and approval ids.<br />
        /// 
        /// Operation_GetFlightPlanApproval
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Get("/approvals/v1/flight-plans/{id}/approvals/{approvalId}")]
        Task<FlightPlanApproval> GetFlightPlanApproval(string id, string approvalId);

        /// <summary>
        /// Updates the status of a flight plan approval for the specified Flight Plan and approval ids.
        /// <br /><br />If updating a flight plan approval to Approved or Rejected, the current date and time is set as the Issued Date.
        /// Added missing API endpoint which is required for the batch approval web job.<br />
        /// 
        /// Operation_UpdateFlightPlanApprovalStatus
        /// </summary>
        /// <exception cref="ApiException">Any error occurred.</exception>
        [Put("/approvals/v1/flight-plans/{id}/approvals/{approvalId}/status")]
        Task<FlightPlanApproval> UpdateFlightPlanApprovalStatus(string id, string approvalId, [Body] ApprovalStatus status);

        /// <summary>
        /// identifier is required. The from and to bounds are optional and are left out of the
        /// query when null. The result is paged.
        /// </summary>
        [Get("/approvals/v1/flight-plans/summary")]
        Task<PagedResult<FlightPlanSummaryWithIdentification>> GetSummaryWithContactInformation(string identifier,
            Instant? from = null, Instant? to = null, CancellationToken cancellationToken = default);
    }
}
