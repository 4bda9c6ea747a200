// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): Geolocation, answering the stand-in device's configured location.
using System;
using System.Threading.Tasks;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request) =>
            Task.FromResult(new Location(StandInDevice.Latitude, StandInDevice.Longitude));
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Default
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
