// Stand-in for the Xamarin.Forms.Maps library (not served here): a map region as a centre and its height and width in degrees.
using System;

namespace Xamarin.Forms.Maps
{
    public class MapSpan
    {
        // One degree of latitude (and of longitude at the equator) on a sphere of the earth's mean circumference.
        const double KilometersPerDegree = 40075.017 / 360d;
        const double MinimumDegrees = 1d / KilometersPerDegree / 1000d;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, MinimumDegrees), 90d);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, MinimumDegrees), 180d);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>
        /// Half the shorter side of the span, so a circle of this radius fits inside it.
        /// </summary>
        public Distance Radius
        {
            get
            {
                var heightKm = LatitudeDegrees * KilometersPerDegree;
                var widthKm = LongitudeDegrees * KilometersPerDegree * Math.Cos(ToRadians(Center.Latitude));
                return Distance.FromKilometers(Math.Min(heightKm, widthKm) / 2);
            }
        }

        /// <summary>
        /// The span that holds a circle of <paramref name="radius"/> around <paramref name="center"/>;
        /// away from the equator a degree of longitude is shorter, so the span is wider in degrees.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegree;
            var longitudeDegrees = latitudeDegrees / Math.Cos(ToRadians(center.Latitude));
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }

        static double ToRadians(double degrees) => degrees * Math.PI / 180d;
    }
}
