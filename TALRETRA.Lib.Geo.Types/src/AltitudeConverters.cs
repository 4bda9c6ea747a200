/*
 * Moves an Altitude into another datum by relabelling rather than recomputing height: the numeric
 * length is always carried across unchanged, and only the units can change. The result is built
 * through the Altitude constructor, so it is validated like any other altitude.
 */
using System;

namespace TALRETRA.Lib.Geo.Types
{
    public static class AltitudeConverters
    {
        /// <summary>
        /// Converts the given altitude to the specified datum.
        /// </summary>
        /// <param name="source">The altitude to convert.</param>
        /// <param name="datum">The datum to convert to.</param>
        /// <returns>The altitude expressed in the given datum.</returns>
        public static Altitude ConvertDatum(this Altitude source, AltitudeDatum datum)
        {
            // if the given datum matches our current one, just return our current altitude.
            if (source.Datum == datum)
            {
                return source;
            }

            Distance distance;

            switch (datum)
            {
                case AltitudeDatum.Wgs84:
                case AltitudeDatum.Agl:
                case AltitudeDatum.Msl:
                    switch (source.Datum)
                    {
                        case AltitudeDatum.Wgs84:
                        case AltitudeDatum.Agl:
                        case AltitudeDatum.Msl:
                            // Within Wgs84, Agl and Msl the whole Distance is reused, units and
                            // error included, so 100 m Agl becomes 100 m Msl.
                            distance = source.Distance;
                            break;
                        case AltitudeDatum.Sps:
                        case AltitudeDatum.FlightLevel:
                            // Crossing from Sps or FlightLevel takes the target's default unit and
                            // drops the error to zero. For example, 350 Other at FlightLevel
                            // converted to Wgs84 gives 350 m.
                            distance = new Distance(source.Distance.Length, AltitudeDefaultUnits.Map[datum]);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case AltitudeDatum.Sps:
                case AltitudeDatum.FlightLevel:
                    switch (source.Datum)
                    {
                        case AltitudeDatum.Wgs84:
                        case AltitudeDatum.Agl:
                        case AltitudeDatum.Msl:
                            // The reverse crossing does the same, so 3000 ft Msl becomes 3000
                            // Other at Sps, which validation then accepts.
                            distance = new Distance(source.Distance.Length, AltitudeDefaultUnits.Map[datum]);
                            break;
                        case AltitudeDatum.Sps:
                        case AltitudeDatum.FlightLevel:
                            distance = source.Distance;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(datum), datum, null);
            }

            return new Altitude(distance, datum);
        }
    }
}
