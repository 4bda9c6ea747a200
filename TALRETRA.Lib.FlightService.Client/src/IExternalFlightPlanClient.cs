/*
 * Refit contract that puts, reads and completes one external flight plan, each call addressed by
 * the id path segment.
 */
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    public interface IExternalFlightPlanClient
    {
        [Put("/external-flight/plan/{id}")]
        Task<FlightPlanDetail> CreateOrUpdateFlightPlan(string id, FlightPlanDetail plan, CancellationToken token);
        [Get("/external-flight/plan/{id}")]
        Task<FlightPlanDetail> GetFlightPlan(string id, CancellationToken token);
        /// <summary>
        /// Returns the raw response, so the caller must check its status code.
        /// </summary>
        [Post("/external-flight/plan/{id}/complete")]
        Task<HttpResponseMessage> CompleteFlightPlan(string id, CancellationToken token);
    }
}
