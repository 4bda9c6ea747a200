namespace TALRETRA.Lib.FlightService.PublicTypes.FlightApproval
{
    public class FlightPlanDetail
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
