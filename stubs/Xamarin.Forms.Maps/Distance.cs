// Stand-in for the Xamarin.Forms.Maps library (not served here): a distance kept in metres.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        const double MetersPerMile = 1609.344;
        const double MetersPerKilometer = 1000d;

        public Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public double Kilometers => Meters / MetersPerKilometer;

        public double Miles => Meters / MetersPerMile;

        public static Distance FromMeters(double meters) => new Distance(meters);

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);

        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }
}
