// Stand-in for the GeoJSON.Net library (not served here): Feature and FeatureCollection, (de)serialized by Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Converters;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;

namespace GeoJSON.Net.Feature
{
    /// <summary>
    /// Properties read from JSON keep Newtonsoft's types: strings, bools, longs and doubles as
    /// themselves, objects and arrays as JObject and JArray.
    /// </summary>
    public class Feature
    {
        [JsonConstructor]
        public Feature(IGeometryObject geometry, IDictionary<string, object> properties = null, string id = null)
        {
            Geometry = geometry;
            Properties = properties ?? new Dictionary<string, object>();
            Id = id;
        }

        /// <summary>
        /// The public properties of <paramref name="properties"/> (e.g. an anonymous object) become the feature's properties.
        /// </summary>
        public Feature(IGeometryObject geometry, object properties, string id = null)
            : this(geometry, properties?.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(properties)), id)
        {
        }

        [JsonProperty("type", Order = 0)]
        public GeoJSONObjectType Type => GeoJSONObjectType.Feature;

        [JsonProperty("id", Order = 1, NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; }

        [JsonProperty("geometry", Order = 2)]
        [JsonConverter(typeof(GeometryConverter))]
        public IGeometryObject Geometry { get; }

        [JsonProperty("properties", Order = 3)]
        public IDictionary<string, object> Properties { get; }
    }

    public class FeatureCollection
    {
        public FeatureCollection() : this(new List<Feature>())
        {
        }

        public FeatureCollection(List<Feature> features) => Features = features;

        [JsonProperty("type", Order = 0)]
        public GeoJSONObjectType Type => GeoJSONObjectType.FeatureCollection;

        [JsonProperty("features", Order = 1)]
        public List<Feature> Features { get; }
    }
}
