/*
 * Refit contract for searching flight plans. It returns paged summaries from four numeric query
 * values with an optional Period, or by identifier within an optional time window.
 */
using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using NodaTime;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// Flight Plan Search endpoints
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightPlanQueryClient
    {
        /// <summary>
        /// Parameters run n, s, e, w; the template places to, and the doubles follow as query
        /// values.
        /// </summary>
        [Get("/v1/flight-plans?to={to}")]
        Task<PagedResult<FlightPlanSummary>> Query(double n, double s, double e, double w, Period to = null,
            CancellationToken cancellationToken = default);

        [Get("/v1/flight-plans/summary")]
        Task<PagedResult<FlightPlanSummaryWithIdentification>> GetSummaryWithIdentifier(string identifier,
            Instant? from = null, Instant? to = null,
            CancellationToken cancellationToken = default);
    }
}
