namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// The map's scale: metres covered by one device-independent pixel.
    /// </summary>
    public class CustomMapScale
    {
        public CustomMapScale(double metersPerDp)
        {
            MetersPerDp = metersPerDp;
        }

        public double MetersPerDp { get; }
    }
}
