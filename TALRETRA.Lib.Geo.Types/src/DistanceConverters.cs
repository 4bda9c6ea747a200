/*
 * Converts a Distance between feet and meters by scaling both its length and its error with one
 * multiplier. Matching units return the source untouched. Any conversion to or from Other throws,
 * since Other has no fixed scale.
 */
using System;

namespace TALRETRA.Lib.Geo.Types
{
    public static class DistanceConverters
    {
        public const double MetersToFeet = 3.28084;
        /// <summary>
        /// Very nearly the reciprocal of MetersToFeet, so a round trip lands within rounding of the
        /// starting length.
        /// </summary>
        public const double FeetToMeters = 0.3047999902464003;

        /// <summary>
        /// Converts the source <see cref="Distance"/> to the given units and returns the result.
        /// </summary>
        /// <param name="source">The source to convert.</param>
        /// <param name="units">The units to convert to.</param>
        /// <returns>The converted distance.</returns>
        public static Distance ConvertUnits(this Distance source, DistanceUnits units)
        {
            if (source.Units == units)
            {
                return source;
            }

            if (source.Units == DistanceUnits.Other || units == DistanceUnits.Other)
            {
                throw new InvalidOperationException("Unable to convert units of type other");
            }

            var multiplier = 1d;
            switch (units)
            {
                // By this point the source differs from the target and is not Other, so with the
                // three defined units the else branches only catch values outside the enum.
                case DistanceUnits.Feet:
                    if (source.Units == DistanceUnits.Meters)
                    {
                        multiplier = MetersToFeet;
                    }
                    else
                    {
                        throw new InvalidOperationException("Unable to convert from feet to those units");
                    }
                    break;
                case DistanceUnits.Meters:
                    if (source.Units == DistanceUnits.Feet)
                    {
                        multiplier = FeetToMeters;
                    }
                    else
                    {
                        throw new InvalidOperationException("Unable to convert from meters to those units");
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(units), units, null);
            }

            // Example: 10 m ±0.5 converted to feet gives 32.8084 ft ±1.64042; the error is
            // narrowed to float.
            return new Distance(source.Length * multiplier, units, (float) (source.Error * multiplier));
        }
    }
}
