/*
 * Holds descriptive details of a drone as plain settable properties: airframe type, maximum mass,
 * serial number, make, model and registration, with no behavior of its own.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Guardian.Common.Services
{
    public class DroneInfo
    {
        public AirFrameType AirFrameType { get; set; }

        public double MaximumMass { get; set; }

        public string SerialNumber { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string Registration { get; set; }
    }
}
