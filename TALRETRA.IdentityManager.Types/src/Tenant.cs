/*
 * Describes a tenant for JSON exchange, with a required display name and an access control list
 * handled by AccessControlListConverter.
 */
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class Tenant
    {
        /// <summary>
        /// If no ID is provided then let it generate one
        /// </summary>
        [JsonProperty("id", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// Required.Always: JSON lacking displayName, or giving it as null, fails to deserialize.
        /// </summary>
        [JsonProperty("displayName", Required = Required.Always)]
        public string DisplayName { get; set; }

        [JsonProperty("description", Required = Required.Default)]
        public string Description { get; set; }

        /// <summary>
        /// DisallowNull lets acl be omitted on input but rejects an explicit null.
        /// </summary>
        [JsonProperty("acl", Required = Required.DisallowNull)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList AccessControlList { get; set; }
    }
}
