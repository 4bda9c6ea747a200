/*
 * Refit contract for internal flight plan calls. It creates, patches and reads a plan by Guid. It
 * also queries plan summaries from four numeric values and a time window, or by identifier.
 */
using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using NodaTime;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// <strong>These APIs are for different clients wanting to ask questions about global flight plan information</strong>
    /// </summary>
    public interface IFlightPlanInternalClient
    {
        [Post("/flightapprovals/internal")]
        Task<CreateFlightPlanResponse> CreatePlan([Body] CreateFlightPlanRequest request, CancellationToken cancellationToken);

        [Patch("/flightapprovals/internal/{id}")]
        Task<CreateFlightPlanResponse> UpdatePlan(Guid id, [Body] UpdateFlightPlanRequest request, CancellationToken cancellationToken);

        [Get("/flightapprovals/internal/{id}")]
        Task<FlightPlanDetail> GetPlan(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// n, e, s, w and both instants are sent as query values; at is required and to may be
        /// null.
        /// </summary>
        [Get("/flightapprovals/internal")]
        Task<List<FlightPlanSummary>> QueryPlans(double n, double e, double s, double w, Instant at, Instant? to, CancellationToken cancellationToken);

        /// <summary>
        /// The identifier goes in the path; to and from are query values that may be null.
        /// </summary>
        [Get("/flightapprovals/internal/identifier/{identifier}")]
        Task<PagedResult<FlightPlanSummaryWithIdentification>> QueryByIdentifier(string identifier, Instant? to, Instant? from,
            CancellationToken cancellationToken);
    }
}
