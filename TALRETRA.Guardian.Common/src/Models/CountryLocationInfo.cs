/*
 * Describes a country by ISO region names, display names and a numeric calling code.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class CountryLocationInfo
    {
        public string TwoLetterISORegionName { get; set; }
        public string ThreeLetterISORegionName { get; set; }
        public string NativeName { get; set; }
        public string EnglishName { get; set; }
        public string DisplayName { get; set; }
        public int CountryCode { get; set; }
        /// <summary>
        /// Example: code 44 with region GBR gives "+44 (GBR)".
        /// </summary>
        public string NameWithCountryCode => $"+{CountryCode} ({ThreeLetterISORegionName})";
    }
}
