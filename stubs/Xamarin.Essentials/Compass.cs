// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): Compass; the stand-in device has no compass sensor, so it runs without sending readings.
using System;

namespace Xamarin.Essentials
{
    public static class Compass
    {
        public static bool IsMonitoring { get; private set; }

        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        public static void Start(SensorSpeed sensorSpeed, bool applyLowPassFilter) => IsMonitoring = true;

        public static void Stop() => IsMonitoring = false;
    }

    public enum SensorSpeed
    {
        Default
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) => Reading = reading;

        public CompassData Reading { get; }
    }

    public readonly struct CompassData
    {
        public CompassData(double headingMagneticNorth) => HeadingMagneticNorth = headingMagneticNorth;

        public double HeadingMagneticNorth { get; }
    }
}
