/*
 * Lists line-of-sight modes; Unspecified, the zero member, is the default value.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public enum FlightOperationMode
    {
        Unspecified,
        VLOS,
        EVLOS,
        BVLOS
    }
}
