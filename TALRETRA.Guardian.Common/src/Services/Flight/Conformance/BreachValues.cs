namespace TALRETRA.Guardian.Common.Services.Flight.Conformance
{
    /// <summary>
    /// Shapes of a conformance breach value, one per breach type.
    /// </summary>
    public class BreachValues
    {
        /// <summary>
        /// Where a geospatial breach was seen, in WGS84 degrees.
        /// </summary>
        public class GeospatialBreachValue
        {
            public double Lat { get; set; }

            public double Lon { get; set; }
        }
    }
}
