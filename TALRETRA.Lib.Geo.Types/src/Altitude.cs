/*
 * Represents an altitude as a Distance tagged with the datum it is measured against, and refuses
 * combinations whose units do not suit that datum. Every construction path runs ValidateValue,
 * including the Change methods and Json.NET deserialisation through the marked constructor. As a
 * result, Wgs84, Agl and Msl hold feet or meters, while Sps and FlightLevel hold Other units.
 * Equality first brings the other altitude into this one's datum through ConvertDatum and then
 * defers to Distance's tolerant comparison, so values in different datums or units can compare
 * equal.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Lib.Geo.Types
{
    public struct Altitude
    {
        public readonly Distance Distance;

        [JsonConverter(typeof(StringEnumConverter))]
        public readonly AltitudeDatum Datum;

        /// <summary>
        /// Positive infinity in feet passes validation because Wgs84 accepts feet as well as
        /// meters, even though its default unit in AltitudeDefaultUnits is meters.
        /// </summary>
        public static Altitude Unlimited { get; } =
            new Altitude(new Distance(double.PositiveInfinity, DistanceUnits.Feet), AltitudeDatum.Wgs84);

        [JsonConstructor]
        public Altitude(Distance distance, AltitudeDatum datum)
        {
            // Throws before any field is set, so no instance built through this constructor
            // carries a mismatched unit and datum.
            ValidateValue(distance, datum);

            Distance = distance;
            Datum = datum;
        }

        public Altitude ChangeValue(Distance newDistance)
        {
            ValidateValue(newDistance, Datum);

            return new Altitude(newDistance, Datum);
        }

        public Altitude ChangeDatum(AltitudeDatum newDatum)
        {
            ValidateValue(Distance, newDatum);

            return new Altitude(Distance, newDatum);
        }

        public Altitude ChangeDatumAndValue(Distance newDistance, AltitudeDatum newDatum)
        {
            ValidateValue(newDistance, newDatum);

            return new Altitude(newDistance, newDatum);
        }

        public override string ToString()
        {
            return $"{Distance} {Datum}";
        }

        /// <summary>
        /// This validates the data range supplied for a corresponding
        /// <see cref="AltitudeDatum"/> to ensure the data is accurately
        /// represented.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="datum">The datum to check.</param>
        private static void ValidateValue(Distance value, AltitudeDatum datum)
        {
            // Sfc needs no case of its own because it has the same value as Agl. Any number
            // outside the defined datums, such as a cast from 0, falls to the default branch.
            switch (datum)
            {
                case AltitudeDatum.Wgs84:
                case AltitudeDatum.Agl:
                case AltitudeDatum.Msl:
                    if (value.Units != DistanceUnits.Feet && value.Units != DistanceUnits.Meters)
                    {
                        throw new ArgumentOutOfRangeException(nameof(Distance),
                            "The specified distance units are not valid for the specified datum.");
                    }

                    break;
                case AltitudeDatum.Sps:
                case AltitudeDatum.FlightLevel:
                    if (value.Units != DistanceUnits.Other)
                    {
                        throw new ArgumentOutOfRangeException(nameof(Distance),
                            "The specified distance units are not valid for the specified datum.");
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(datum), datum, null);
            }
        }


        #region Equatability

        public bool Equals(Altitude other)
        {
            // if the data is in a different datum, then convert it before
            // performing the comparison.
            if (Datum != other.Datum)
            {
                // Converting other rather than this keeps the comparison in this altitude's datum.
                // For example, 350 Other at FlightLevel compared with an Msl altitude becomes 350
                // ft Msl, and Distance.Equals then converts units and applies its error bands.
                other = other.ConvertDatum(Datum);
            }

            return Distance.Equals(other.Distance);
        }

        public override bool Equals(object obj)
        {
            if (obj is Altitude altitude)
            {
                return Equals(altitude);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Equal values may sit in different datums with different distances, so neither field
            // can feed the hash without breaking agreement with Equals.
            return 0;
        }

        public static bool operator ==(Altitude left, Altitude right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Altitude left, Altitude right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
