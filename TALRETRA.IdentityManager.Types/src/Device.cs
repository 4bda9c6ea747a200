/*
 * Describes a device record for JSON exchange, with its access control list handled by
 * AccessControlListConverter.
 */
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft;
using Newtonsoft.Json;
using System;

namespace TALRETRA.IdentityManager.Types
{
    [Serializable]
    public class Device
    {
        /// <summary>
        /// DisallowNull lets the id be omitted on input but rejects an explicit null, and Ignore
        /// leaves a null id out of output.
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("name", Required = Required.Default)]
        public string Name { get; set; }

        [JsonProperty("clientId", Required = Required.Default)]
        public string ClientId { get; set; }

        [JsonProperty("deviceId", Required = Required.Default)]
        public string DeviceId { get; set; }

        /// <summary>
        /// Created is a non-nullable DateTime, so a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("created", Required = Required.Default)]
        public DateTime Created { get; set; }

        [JsonProperty("acl", Required = Required.AllowNull)]
        [JsonConverter(typeof(AccessControlListConverter))]
        public AccessControlList Acl { get; set; }
    }
}
