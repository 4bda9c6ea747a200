using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents an organization.
    /// </summary>
    [Serializable]
    public class Organization
    {
        /// <summary>
        /// Organization id
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// Friendly name for the organization
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        /// <summary>
        /// Address of the organization
        /// </summary>
        [JsonProperty("address", Required = Required.Default)]
        public Address Address { get; set; }

        /// <summary>
        /// User-facing email address
        /// </summary>
        [JsonProperty("emailAddress", Required = Required.Default)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// User-facing phone number
        /// </summary>
        [JsonProperty("phoneNumber", Required = Required.Default)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The user id that owns this organization
        /// </summary>
        /// <remarks>Required for organization creation</remarks>
        [JsonProperty("ownerId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string OwnerId { get; set; }

        /// <summary>
        /// Tailored roles for this organization
        /// </summary>
        [JsonProperty("roles", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<Role> Roles { get; set; } = new List<Role>();

    }
}
