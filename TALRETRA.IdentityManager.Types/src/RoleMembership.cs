/*
 * Extends the required role list of UserRoles with the organization's name, which JSON may omit.
 */
using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class RoleMembership : UserRoles
    {
        [JsonProperty("orgName", Required = Required.Default)]
        public string OrgName { get; set; }
    }
}
