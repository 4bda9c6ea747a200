using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Represents a user's roles.
    /// </summary>
    [Serializable]
    public class UserRoles
    {
        /// <summary>
        /// The roles that belong to this user.
        /// </summary>
        [JsonProperty("roles", Required = Required.Always)]
        public List<string> Roles { get; set; } = new List<string>();

    }
}
