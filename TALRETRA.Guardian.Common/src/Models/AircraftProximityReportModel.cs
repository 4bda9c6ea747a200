/*
 * Pairs a ground speed in knots with the closest point on a predicted flight path.
 */
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Guardian.Common.Models
{
    public class AircraftProximityReportModel
    {
        public double SpeedOverGroundKnots { get; set; }
        public PredictedFlighPath ClosestPoint { get; set; }
    }
}
