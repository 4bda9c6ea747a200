/*
 * Declares FlightPartPurpose, which names no members, so its default is plain zero.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public enum FlightPartPurpose
    {
    }
}
