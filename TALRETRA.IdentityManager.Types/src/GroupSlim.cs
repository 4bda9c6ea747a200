using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Group without members or tenant; unlike Group, displayName must be present and non-null
    /// here.
    /// </summary>
    [Serializable]
    public class GroupSlim
    {
        /// <summary>
        /// Group id (ado)
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// Moniker
        /// </summary>
        [JsonProperty("moniker", NullValueHandling = NullValueHandling.Ignore)]
        public string Moniker { get; set; }

        /// <summary>
        /// Write once on create
        /// </summary>
        [JsonProperty("displayName", Required = Required.Always)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Friendly description
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        public string Description { get; set; }

        /// <summary>
        /// External identities associated with group
        /// </summary>
        [JsonProperty("externalIdentities", Required = Required.Default)]
        public List<string> ExternalIdentities { get; set; }

        /// <summary>
        /// Access control list
        /// </summary>
        [JsonProperty("acl", Required = Required.AllowNull)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList Acl { get; set; }
    }
}
