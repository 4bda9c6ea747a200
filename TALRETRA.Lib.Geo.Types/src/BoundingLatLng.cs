/*
 * Holds a latitude/longitude box as its north-east and south-west corners, serialised by Json.NET
 * under the keys ne and sw.
 */
using Newtonsoft.Json;

namespace TALRETRA.Lib.Geo.Types
{
    public struct BoundingLatLng
    {
        [JsonProperty("sw")] public readonly LatLng SouthWest;

        [JsonProperty("ne")] public LatLng NorthEast;

        /// <summary>
        /// Takes the north-east corner first, and does not check how the two corners lie relative
        /// to each other.
        /// </summary>
        [JsonConstructor]
        public BoundingLatLng(LatLng northEast, LatLng southWest)
        {
            SouthWest = southWest;
            NorthEast = northEast;
        }

        public override string ToString()
        {
            return $"NE: {NorthEast}, SW: {SouthWest}";
        }
    }
}
