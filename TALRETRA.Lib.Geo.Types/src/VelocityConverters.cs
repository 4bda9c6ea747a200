/*
 * Rescales a Velocity to another distance and time unit pair by building a single multiplier from
 * a distance factor and a time factor. That multiplier is then applied to X, Y, Z and the error.
 * The distance factor comes from DistanceConverters and the time factor from the constants here.
 * Unlike Velocity.ChangeUnits, which only relabels, this changes the numbers.
 */
using System;

namespace TALRETRA.Lib.Geo.Types
{
    public static class VelocityConverters
    {
        /// <summary>
        /// The three constants here are 60, 3600 and 60, and the next three are their reciprocals;
        /// each time case multiplies by one of these six.
        /// </summary>
        public const double MinutesToHours = 60.0;
        public const double SecondsToHours = 3600;
        public const double SecondsToMinutes = 60;

        public const double HoursToMinutes = 1 / MinutesToHours;
        public const double HoursToSeconds = 1 / SecondsToHours;
        public const double MinutesToSeconds = 1 / SecondsToMinutes;

        public static Velocity ConvertUnits(this Velocity source, DistanceUnits distanceUnits, TimeUnits timeUnits)
        {
            // Checked up front for both source and target, so the distance switch never meets
            // Other.
            if (source.DistanceUnits == DistanceUnits.Other || distanceUnits == DistanceUnits.Other)
            {
                throw new ArgumentOutOfRangeException(nameof(distanceUnits), "distance units cannot be other");
            }

            // Starts at 1, so matching units on both axes leave every component unchanged while
            // still returning a new Velocity.
            var multiplier = 1d;

            // distance units
            switch (distanceUnits)
            {
                // The inner default branches are reached only by values outside the enum, since
                // Other was rejected above.
                case DistanceUnits.Feet:
                    switch (source.DistanceUnits)
                    {
                        case DistanceUnits.Feet:
                            break;
                        case DistanceUnits.Meters:
                            multiplier *= DistanceConverters.MetersToFeet;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case DistanceUnits.Meters:
                    switch (source.DistanceUnits)
                    {
                        case DistanceUnits.Meters:
                            break;
                        case DistanceUnits.Feet:
                            multiplier *= DistanceConverters.FeetToMeters;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(distanceUnits), distanceUnits, null);
            }

            // time 
            switch (timeUnits)
            {
                // A rate per longer period becomes smaller per shorter one. Moving from Minute or
                // Hour to Second therefore multiplies by 1/60 or 1/3600, and the Hour target
                // multiplies by 60 or 3600.
                case TimeUnits.Second:
                    switch (source.TimeUnits)
                    {
                        case TimeUnits.Second:
                            break;
                        case TimeUnits.Minute:
                            multiplier *= HoursToMinutes;
                            break;
                        case TimeUnits.Hour:
                            multiplier *= HoursToSeconds;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case TimeUnits.Minute:
                    switch (source.TimeUnits)
                    {
                        case TimeUnits.Minute:
                            break;
                        case TimeUnits.Second:
                            multiplier *= SecondsToMinutes;
                            break;
                        case TimeUnits.Hour:
                            multiplier *= HoursToMinutes;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case TimeUnits.Hour:
                    switch (source.TimeUnits)
                    {
                        case TimeUnits.Hour:
                            break;
                        case TimeUnits.Second:
                            multiplier *= SecondsToHours;
                            break;
                        case TimeUnits.Minute:
                            multiplier *= MinutesToHours;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timeUnits), timeUnits, null);
            }

            // Example: converting 10 m/s to Feet and Hour gives a multiplier of 3.28084 × 3600 =
            // 11811.024, so X becomes 118110.24; the scaled error is narrowed to float.
            return new Velocity(source.X * multiplier, source.Y * multiplier, source.Z * multiplier, distanceUnits,
                timeUnits, (float) (source.Error * multiplier));
        }
    }
}
