/*
 * Holds a latitude/longitude pair with an error, range-checked and rounded to six decimal places
 * on every construction. The Change methods and the addition operator all rebuild through the
 * constructor, so their results are checked and rounded too.
 */
using System;
using Newtonsoft.Json;

namespace TALRETRA.Lib.Geo.Types
{
    public struct LatLng : IPositionValue
    {
        [JsonProperty("lat")] public readonly double Latitude;
        [JsonProperty("lng")] public readonly double Longitude;
        public readonly float Error;

        private const int DecimalAccuracy = 6;

        [JsonConstructor]
        public LatLng(double latitude, double longitude, float error = 0f)
        {
            // Bounds are inclusive: -90 and 180 are accepted, while 90.000001 throws.
            if (latitude < -90 || latitude > 90)
            {
                throw new ArgumentOutOfRangeException(nameof(latitude),
                    "Latitude must be between -90 and +90 degrees.");
            }

            if (longitude < -180 || longitude > 180)
            {
                throw new ArgumentOutOfRangeException(nameof(longitude),
                    "Longitude must be between -180 and +180 degrees.");
            }

            // Rounding happens after the range check and uses Math.Round's default
            // round-half-to-even rule, so 51.12345678 becomes 51.123457.
            Latitude = Math.Round(latitude, DecimalAccuracy);
            Longitude = Math.Round(longitude, DecimalAccuracy);
            Error = (float) Math.Round(error, DecimalAccuracy);
        }

        public LatLng ChangeLatitude(double newLatitude)
        {
            return new LatLng(newLatitude, Longitude, Error);
        }

        public LatLng ChangeLongitude(double newLongitude)
        {
            return new LatLng(Latitude, newLongitude, Error);
        }

        public LatLng ChangeError(float newError)
        {
            return new LatLng(Latitude, Longitude, newError);
        }

        public override string ToString()
        {
            return $"{Latitude}, {Longitude} ±{Error}";
        }

        #region Operators

        /// <summary>
        /// Components and errors add directly, so latitudes of 60 and 40 sum to 100 and throw
        /// instead of wrapping.
        /// </summary>
        public static LatLng operator +(LatLng one, LatLng two)
        {
            return new LatLng(one.Latitude + two.Latitude, one.Longitude + two.Longitude, one.Error + two.Error);
        }

        #endregion
    }
}
