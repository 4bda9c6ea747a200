using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightApproval
{
    /// <summary>
    /// A single plan as the service answers for it.
    /// </summary>
    public class FlightPlanDetail : FlightPlanSummary
    {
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
