/*
 * Flight operation modes, with Unspecified first as the zero default.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public enum FlightOperationModeEnum
    {
        Unspecified,
        VLOS,
        BVLOS,
        EVLOS
    }
}
