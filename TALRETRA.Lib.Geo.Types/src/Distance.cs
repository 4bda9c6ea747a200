using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Lib.Geo.Types
{
    [Serializable]
    public struct Distance
    {
        // This is a standard error for all distances. The idea is that the error
        // represents how much difference is considered "normal" due to some systemic
        // issues when comparing. This way, when 3feet is compared to 1meter, the
        // error of 3 feet is compared with the error of 1meter ±0.00001f error,
        // meaning the 0.00001f acts as a buffer for issues like rounding between metric systems.
        private const float StandardError = 0.00001f;

        /// <summary>
        /// The value of the distance/length.
        /// </summary>
        public readonly double Length;

        /// <summary>
        /// The amount of error associated with the distance.
        /// </summary>
        public readonly float Error;

        /// <summary>
        /// The units the distance is defined in.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public readonly DistanceUnits Units;

        /// <summary>
        /// Initializes a new instance of <see cref="Distance"/>.
        /// </summary>
        /// <param name="length">The value of the length.</param>
        /// <param name="units">The units of the value.</param>
        /// <param name="error">The error associated with the value.</param>
        [JsonConstructor]
        public Distance(double length, DistanceUnits units, float error = 0f)
        {
            // Values are stored as given, with no range or sign check.
            Length = length;
            Units = units;
            Error = error;
        }

        public Distance ChangeLength(double newLength)
        {
            return new Distance(newLength, Units, Error);
        }

        public Distance ChangeUnits(DistanceUnits newUnits)
        {
            return new Distance(Length, newUnits, Error);
        }

        public Distance ChangeError(float newError)
        {
            return new Distance(Length, Units, newError);
        }

        public override string ToString()
        {
            return $"{Length} ±{Error} {Units}";
        }

        #region Equatability

        public bool Equals(Distance other)
        {
            // The conversion throws InvalidOperationException when exactly one side is Other.
            if (Units != other.Units)
            {
                other = other.ConvertUnits(Units);
            }

            // Equal when the ranges overlap, each widened by its Error plus StandardError. For
            // example, 10 ±0.5 ft equals 10.4 ft because 10.50001 ≥ 10.39999 and 9.49999 ≤
            // 10.40001. Overlap is not transitive.
            return (Length + (Error + StandardError)) >= (other.Length - (other.Error + StandardError))
                   && (Length - (Error + StandardError)) <= (other.Length + (other.Error + StandardError));
        }

        public override bool Equals(object obj)
        {
            if (obj is Distance distance)
            {
                return Equals(distance);
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Equality allows tolerance and unit conversion, so equal values may differ in every field.
                return 0;
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// + and - work on Length alone and return a plain double, dropping units and error.
        /// </summary>
        public static double operator +(Distance distance, double amount)
        {
            return distance.Length + amount;
        }

        public static double operator -(Distance distance, double amount)
        {
            return distance.Length - amount;
        }

        /// <summary>
        /// &gt; tests the upper bound and &lt; the lower bound. So 10 ±1 is both &gt; 10.5 and &lt;
        /// 10.5.
        /// </summary>
        public static bool operator >(Distance distance, double amount)
        {
            return (distance.Length + distance.Error) > amount;
        }

        public static bool operator >=(Distance distance, double amount)
        {
            return (distance.Length + distance.Error) >= amount;
        }

        public static bool operator <(Distance distance, double amount)
        {
            return (distance.Length - distance.Error) < amount;
        }

        public static bool operator <=(Distance distance, double amount)
        {
            return (distance.Length - distance.Error) <= amount;
        }

        #endregion
    }
}
