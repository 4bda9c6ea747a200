/*
 * An access check result with camelCase JSON keys and enums read as names. PolicyType is nullable
 * but DisallowedReason is not, so a missing reason becomes the enum's default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Guardian.Common.Models
{
    public class ProductCheckResponse
    {
        [JsonProperty("allowedAccess")]
        public bool AllowedAccess { get; set; }

        [JsonProperty("policyType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FlightTypeEnum? PolicyType { get; set; }

        [JsonProperty("disallowedReason")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DisallowedReason DisallowedReason { get; set; }

        [JsonProperty("disallowedReasonText")]
        public string DisallowedReasonText { get; set; }
    }
}
