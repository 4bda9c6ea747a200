/*
 * Holds a tenant's default access control list record for JSON exchange. Every property is
 * Required.Always, so deserializing JSON that lacks any of the five keys, or gives one as null,
 * throws. Both ACL properties are read and written through AccessControlListConverter rather than
 * default serialization.
 */
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class DefaultAcl
    {
        [JsonProperty("id", Required = Required.Always)]
        public string Id { get; set; }

        [JsonProperty("tenantId", Required = Required.Always)]
        public string TenantId { get; set; }

        [JsonProperty("defaultAclType", Required = Required.Always)]
        public string DefaultAclType { get; set; }

        [JsonProperty("default", Required = Required.Always)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList Default { get; set; }

        [JsonProperty("acl", Required = Required.Always)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList Acl { get; set; }
    }
}
