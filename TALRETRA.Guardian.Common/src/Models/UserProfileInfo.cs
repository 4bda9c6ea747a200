/*
 * User profile record read from JSON with snake_case keys. Each property is also tagged with a
 * readable DisplayName from the app's own attributes namespace.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Attributes;

// ReSharper disable InconsistentNaming
namespace TALRETRA.Guardian.Common.Models
{
    public class UserProfileInfo
    {
        [JsonProperty("aa_id"), DisplayName("Id")]
        public string UserId { get; set; }
        [JsonProperty("email"), DisplayName("Email Address")]
        public string EmailAddress { get; set; }
        [JsonProperty("first_name"), DisplayName("First Name")]
        public string FirstName { get; set; }
        [JsonProperty("last_name"), DisplayName("Last Name")]
        public string LastName { get; set; }
        /// <summary>
        /// Free-form string preferences; when the JSON has no preferences key this stays null
        /// rather than empty.
        /// </summary>
        [JsonProperty("preferences"), DisplayName("Preferences")]
        public Dictionary<string, string> Preferences { get; set; }

        [JsonProperty("mobile_number"), DisplayName("Mobile Number")]
        public string MobileNumber { get; set; }
    }
}
