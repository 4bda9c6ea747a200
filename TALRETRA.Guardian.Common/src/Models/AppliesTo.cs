/*
 * Describes the device types, app variants and build range that a status message or feature
 * targets.
 */
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Models
{
    public class AppliesTo
    {
        /// <summary>
        /// Null JSON values are ignored, so DeviceType and AppVariant keep Default and null build
        /// bounds are left out.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DeviceType DeviceType { get; set; } = DeviceType.Default;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public AppVariant AppVariant { get; set; } = AppVariant.Default;

        // Build less than specified build
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? BuildsBelow { get; set; }

        // Build greater than specified build
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? BuildsAbove { get; set; }
    }
}
