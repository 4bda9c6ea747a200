// Stand-in for the Xamarin.Forms.Maps library (not served here): a map position in degrees.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Latitude is held within -90..90 and longitude within -180..180.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90d), 90d);
            Longitude = Math.Min(Math.Max(longitude, -180d), 180d);
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
