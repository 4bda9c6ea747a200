/*
 * A request body with the flight position and bounding box, an aircraft and the requested type
 * names. aircraft starts with id "empty" and a null takeoff weight, while flight has no default.
 */
using TALRETRA.Guardian.Common.Models.Alert;

namespace TALRETRA.Guardian.Common.Models
{
    public class TowerRequest
    {
        public Flight flight { get; set; }
        public Aircraft aircraft { get; set; } = new Aircraft();
        public string[] types { get; set; }
    }

    public class Flight
    {
        public LatLon pos { get; set; }
        public Bounds bounds { get; set; }
    }

    public class Bounds
    {
        public LatLon sw { get; set; }
        public LatLon ne { get; set; }
    }

    public class Aircraft
    {
        public string id { get; set; } = "empty";
        public object takeoffWeightKg { get; set; } = null;
    }
}
