using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents a profile for the user.
    /// </summary>
    [Serializable]
    public class UserProfile
    {
        /// <summary>
        /// Unique identifier for the user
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
        
        /// <summary>
        /// User's phone number (like a corporate phone number)
        /// </summary>
        [JsonProperty("phoneNumber", Required = Required.Default)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// User's mobile phone number (like a cell phone that can receive SMS)
        /// </summary>
        [JsonProperty("mobileNumber", Required = Required.Default)]
        public string MobileNumber { get; set; }

        /// <summary>
        /// Optional job title; null when the key is absent.
        /// </summary>
        [JsonProperty("title", Required = Required.Default)]
        public string Title { get; set; }

        /// <summary>
        /// A collection of user preferences.
        /// Key: Preference key
        /// Value: The value
        /// </summary>
        [JsonProperty("preferences", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Preferences { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// User's roles within organizations.
        /// The key is the organization ID.
        /// To get only the available organizations default the query
        /// of the getUserProfile method
        /// </summary>
        [JsonProperty("orgMemberships", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, RoleMembership> OrgMemberships { get; set; } = new Dictionary<string, RoleMembership>();


        /// <summary>
        /// An array of group Ids the user is a member of
        /// </summary>
        [JsonProperty("groupMemberships", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<string> GroupMemberships { get; set; } = new List<string>();
    }
}
