/*
 * A prediction of an aircraft's path relative to an observer: distance, arrival point and time,
 * and heading and direction as four-point compass values, plus two flags that default to false.
 */
using TALRETRA.Guardian.Common.Models.Alert;
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class PredictedFlighPath
    {
        public double DistanceFromObserver { get; set; }

        public bool FlyingAwayFromObserver { get; set; } = false;

        public int SecondsUntilArrival { get; set; }

        public LatLon Point { get; set; }

        public DateTime ArrivalTimeLocal { get; set; }

        public FourPointCompassPoints CompassPointOfAircraftHeading { get; set; }

        public FourPointCompassPoints CompassPointToClosestPoint { get; set; }

        public bool WillPassWithinOneMile { get; set; } = false;
    }
}
