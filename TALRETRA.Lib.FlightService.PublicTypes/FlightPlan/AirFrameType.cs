/*
 * Lists airframe kinds; FixedWing, the zero member, is the default value.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public enum AirFrameType
    {
        FixedWing,
        Rotary,
        VTOL,
        Tethered
    }
}
