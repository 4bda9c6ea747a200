/*
 * Declares approval summary types for a flight and for a flight plan.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Approvals
{
    public class FlightApprovalSummary
    {
    }

    public class FlightPlanApprovalSummary
    {
    }
}
