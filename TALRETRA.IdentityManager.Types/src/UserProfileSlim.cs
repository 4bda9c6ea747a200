using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents a profile for the user.
    /// </summary>
    [Serializable]
    public class UserProfileSlim
    {
        /// <summary>
        /// Unique identifier for this endpoint/user
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// The user's first name
        /// </summary>
        [Required]
        [JsonProperty("firstName", Required = Required.Always)]
        public string FirstName { get; set; }

        /// <summary>
        /// The user's last name.
        /// </summary>
        [Required]
        [JsonProperty("lastName", Required = Required.Always)]
        public string LastName { get; set; }

        /// <summary>
        /// The user's email address.
        /// </summary>
        [Required]
        [JsonProperty("email", Required = Required.Always)]
        public string Email { get; set; }
    }
}
