/*
 * Describes a group within a tenant for JSON exchange: member user IDs, external identities and an
 * access control list read and written through AccessControlListConverter.
 */
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class Group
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
        [JsonProperty("displayName", Required = Required.AllowNull)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Friendly description
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        public string Description { get; set; }

        /// <summary>
        /// List of user IDs
        /// </summary>
        [JsonProperty("members", NullValueHandling = NullValueHandling.Include)]
        public string[] Members { get; set; }

        /// <summary>
        /// Access control list
        /// </summary>
        [JsonProperty("acl", Required = Required.AllowNull)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList Acl { get; set; }

        /// <summary>
        /// TenantId is Required.Always, so JSON without a non-null tenantId fails to deserialize,
        /// unlike the id, which may be omitted.
        /// </summary>
        [JsonProperty("tenantId", Required = Required.Always)]
        public string TenantId { get; set; }

        /// <summary>
        /// AllowNull means the externalIdentities key must be present but may be null, which
        /// replaces the empty list from the initializer, so readers of ExternalIdentities must
        /// handle null.
        /// </summary>
        [JsonProperty("externalIdentities", Required = Required.AllowNull)]
        public List<string> ExternalIdentities { get; set; } = new List<string>();
    }
}
