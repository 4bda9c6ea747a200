using TALRETRA.Lib.Geo.Types;

namespace TALRETRA.Lib.FlightService.PublicTypes.Aircraft
{
    public class AircraftStateModel
    {
        /// <summary>
        /// Null until the aircraft has sent telemetry.
        /// </summary>
        public Position<LatLng>? Position { get; set; }
    }
}
