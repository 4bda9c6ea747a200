/*
 * Describes API errors for Json.NET: null members are left out when written, and ErrorReason is
 * written as its enum name rather than a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Guardian.Common.ExtendedGeoJson
{
    public class ApiError
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Details Detail { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ApiErrorReasons? ErrorReason { get; set; }
    }

    public class Details
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
