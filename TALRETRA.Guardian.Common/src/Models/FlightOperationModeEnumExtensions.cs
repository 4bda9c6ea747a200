/*
 * Maps the local flight operation mode enum onto the flight service's FlightOperationMode by
 * matching case names.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Flight;

namespace TALRETRA.Guardian.Common.Models
{
    public static class FlightOperationModeEnumExtensions
    {
        public static FlightOperationMode ToFlightOperationMode(this FlightOperationModeEnum flightOperationModeEnum)
        {
            switch (flightOperationModeEnum)
            {
                case FlightOperationModeEnum.Unspecified:
                    return FlightOperationMode.Unspecified;
                case FlightOperationModeEnum.VLOS:
                    return FlightOperationMode.VLOS;
                case FlightOperationModeEnum.BVLOS:
                    return FlightOperationMode.BVLOS;
                case FlightOperationModeEnum.EVLOS:
                    return FlightOperationMode.EVLOS;
                // Any value outside the four named cases, such as an undefined integer cast to the
                // enum, falls back to Unspecified.
                default:
                    return FlightOperationMode.Unspecified;
            }
        }
    }
}
