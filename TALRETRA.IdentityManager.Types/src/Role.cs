using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents a role within an organization.
    /// </summary>
    [Serializable]
    public class Role
    {
        /// <summary>
        /// The name of the role
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        /// <summary>
        /// A friendly description for the role
        /// </summary>
        [JsonProperty("description", Required = Required.Always)]
        public string Description { get; set; }

        /// <summary>
        /// An array of organizational role names that can assign this role
        /// </summary>
        [JsonProperty("grantableBy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<string> GrantableBy { get; set; } = new List<string>();
    }
}
