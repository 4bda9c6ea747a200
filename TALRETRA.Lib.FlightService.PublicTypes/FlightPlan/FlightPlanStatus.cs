/*
 * Lists a flight plan's statuses; an unset status reads as Pending, the zero member.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public enum FlightPlanStatus
    {
        Pending,
        Active,
        InProgress,
        Complete,
        Completed,
        Cancelled,
        RequestForVlos,
        RequestForBvlos
    }
}
