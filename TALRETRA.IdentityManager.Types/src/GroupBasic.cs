/*
 * Minimal group reference used in Invite.Groups; displayName must be present and non-null in JSON.
 */
using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class GroupBasic
    {
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("displayName", Required = Required.Always)]
        public string DisplayName { get; set; }
    }
}
