/*
 * A single stateless function, so it can be called from any thread.
 */
using System;

namespace TALRETRA.Guardian.Common.Utilities
{
    public static class MapScaleHelper
    {
        const double EarthRadiusMeters = 6371008.8;

        /// <summary>
        /// Great-circle (haversine) distance in metres between two points given in degrees.
        /// </summary>
        public static double DistanceFromPoints(double lat1, double lon1, double lat2, double lon2)
        {
            double Rad(double degrees) => degrees * Math.PI / 180;
            var dLat = Rad(lat2 - lat1);
            var dLon = Rad(lon2 - lon1);
            // Example: latitude 0 to 1 at the same longitude gives a ≈ 7.615e-5, sqrt ≈ 0.0087265,
            // distance ≈ 111,195 m.
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(dLon / 2), 2);
            // Math.Min keeps the Asin argument at most 1, since rounding can push sqrt(a) just
            // above 1 for near-antipodal points and Asin would return NaN.
            return 2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}
