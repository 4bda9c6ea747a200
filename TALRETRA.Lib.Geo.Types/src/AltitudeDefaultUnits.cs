/*
 * Gives the units ConvertDatum assigns when an altitude crosses between Wgs84/Agl/Msl and
 * Sps/FlightLevel. Each pairing passes Altitude's unit validation for its datum.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TALRETRA.Lib.Geo.Types
{
    public static class AltitudeDefaultUnits
    {
        /// <summary>
        /// Wrapped read-only so callers cannot alter the shared mapping. Sfc needs no entry because
        /// it shares Agl's value.
        /// </summary>
        public static IReadOnlyDictionary<AltitudeDatum, DistanceUnits> Map { get; } =
            new ReadOnlyDictionary<AltitudeDatum, DistanceUnits>(
                new Dictionary<AltitudeDatum, DistanceUnits>
                {
                    {AltitudeDatum.Agl, DistanceUnits.Feet},
                    {AltitudeDatum.FlightLevel, DistanceUnits.Other},
                    {AltitudeDatum.Msl, DistanceUnits.Feet},
                    {AltitudeDatum.Wgs84, DistanceUnits.Meters},
                    {AltitudeDatum.Sps, DistanceUnits.Other}
                });
    }
}
