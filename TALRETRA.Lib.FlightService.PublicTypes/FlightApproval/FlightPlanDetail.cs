/*
 * Response shapes for one flight plan: FlightPlanDetail adds approvals to the inherited summary
 * fields, and the other three classes declare no members.
 */
using System.Collections.Generic;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightApproval
{
    /// <summary>
    /// A single plan as the service answers for it.
    /// </summary>
    public class FlightPlanDetail : FlightPlanSummary
    {
        /// <summary>
        /// One entry per zone, with its approval state and payment status.
        /// </summary>
        public List<FlightPlanApproval> Approvals { get; set; }
    }

    public class FlightPlanDetailPublic
    {
    }

    public class FlightPlanApprovalMetrics
    {
    }

    public class FlightPlanDetailOrganization
    {
    }
}
