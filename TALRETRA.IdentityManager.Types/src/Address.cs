using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents an address of an entity.
    /// </summary>
    [Serializable]
    public class Address
    {
        /// <summary>
        /// The first line of the address
        /// </summary>
        [JsonProperty("firstLine", Required = Required.Always)]
        public string FirstLine { get; set; }

        /// <summary>
        /// The second line of the address
        /// </summary>
        [JsonProperty("secondLine", Required = Required.Default)]
        public string SecondLine { get; set; }

        /// <summary>
        /// The third line of the address
        /// </summary>
        [JsonProperty("thirdLine", Required = Required.Default)]
        public string ThirdLine { get; set; }

        /// <summary>
        /// The city
        /// </summary>
        [JsonProperty("city", Required = Required.Always)]
        public string City { get; set; }

        /// <summary>
        /// The state / province / region
        /// </summary>
        [JsonProperty("region", Required = Required.Default)]
        public string Region { get; set; }

        /// <summary>
        /// The postal / zip code
        /// </summary>
        [JsonProperty("postalCode", Required = Required.Default)]
        public string PostalCode { get; set; }

        /// <summary>
        /// The standard 3-character code representing the country
        /// </summary>
        [JsonProperty("countryCode", Required = Required.Always)]
        public string CountryCode { get; set; }
    }
}
