/*
 * A plain record of city, state, country and country code, all as strings.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class Address
    {
        public string city { get; set; }

        public string state { get; set; }

        public string country { get; set; }

        public string country_code { get; set; }
    }
}
