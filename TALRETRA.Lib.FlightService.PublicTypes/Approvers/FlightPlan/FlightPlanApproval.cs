namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan
{
    public class FlightPlanApproval
    {
    }

    public class ApprovalsPreview
    {
    }
}
