/*
 * A plain altitude with a free-text datum name and a meter value, and no validation.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Measures
{
    public class Altitude
    {
        /// <summary>
        /// E.g. "Wgs84".
        /// </summary>
        public string Datum { get; set; }

        public double Meters { get; set; }
    }
}
