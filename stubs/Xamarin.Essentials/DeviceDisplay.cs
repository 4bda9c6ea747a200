// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): DeviceDisplay, a plain phone-sized display (1080 x 2340 pixels at density 2.625, about 411 x 891 dp).
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.625);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }
}
