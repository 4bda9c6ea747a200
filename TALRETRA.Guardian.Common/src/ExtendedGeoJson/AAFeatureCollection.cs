/*
 * A GeoJSON FeatureCollection that also carries, in JSON, whether the data is complete and a list
 * of errors for data that was left out.
 */
using System.Collections.Generic;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.ExtendedGeoJson
{
    public class AAFeatureCollection : FeatureCollection
    {
        [JsonProperty(PropertyName = "isCompleteData")]
        public bool IsCompleteData { get; set; }

        [JsonProperty(PropertyName = "excludedData")]
        public List<ApiError> ExcludedData { get; set; } = new List<ApiError>();
    }
}
