/*
 * Describes an invitation to an organization, carrying role names and GroupBasic group references.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class Invite
    {
        /// <summary>
        /// Every property uses DisallowNull with NullValueHandling.Ignore: keys may be omitted,
        /// explicit nulls are rejected on input, and null values are left out of output.
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("orgId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string OrgId { get; set; }

        [JsonProperty("orgName", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string OrgName { get; set; }

        [JsonProperty("tenantDisplayName", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string TenantDisplayName { get; set; }

        /// <summary>
        /// Roles and Groups start as empty lists, so an invite deserialized without these keys
        /// still has non-null collections.
        /// </summary>
        [JsonProperty("roles", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Roles { get; set; } = new List<string>();

        [JsonProperty("groups", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<GroupBasic> Groups { get; set; } = new List<GroupBasic>();
    }
}
