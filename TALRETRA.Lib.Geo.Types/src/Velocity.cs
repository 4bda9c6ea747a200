/*
 * Holds a three-component velocity with one error value and a distance-per-time unit pair. The
 * constructor rejects Other distance units, and every Change method rebuilds through it, so that
 * rule also holds for their results.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Lib.Geo.Types
{
    public struct Velocity
    {
        public readonly double X;

        public readonly double Y;

        public readonly double Z;

        public readonly float Error;

        [JsonConverter(typeof(StringEnumConverter))]
        public DistanceUnits DistanceUnits;

        [JsonConverter(typeof(StringEnumConverter))]
        public TimeUnits TimeUnits;

        [JsonConstructor]
        public Velocity(double x, double y, double z, DistanceUnits distanceUnits, TimeUnits timeUnits, float error = 0f)
        {
            // Time units get no such check.
            if (distanceUnits == DistanceUnits.Other)
            {
                throw new ArgumentException("distanceUnits cannot be other", nameof(distanceUnits));
            }

            X = x;
            Y = y;
            Z = z;
            DistanceUnits = distanceUnits;
            TimeUnits = timeUnits;
            Error = error;
        }

        public Velocity ChangeComponents(double x, double y, double z)
        {
            return new Velocity(x, y, z, DistanceUnits, TimeUnits, Error);
        }

        /// <summary>
        /// Uses X and Y only and ignores Z, so X 3 and Y 4 give 5 in the velocity's own units.
        /// </summary>
        public double Magnitude2D =>
            Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));

        public Velocity ChangeError(float error)
        {
            return new Velocity(X, Y, Z, DistanceUnits, TimeUnits, error);
        }

        public Velocity ChangeUnits(DistanceUnits distanceUnits, TimeUnits timeUnits)
        {
            // Only relabels the units without scaling the components;
            // VelocityConverters.ConvertUnits is the call that rescales.
            return new Velocity(X, Y, Z, distanceUnits, timeUnits, Error);
        }

        public override string ToString()
        {
            return $"{X}, {Y}, {Z}  ±{Error} {DistanceUnits}/{TimeUnits}";
        }
    }
}
