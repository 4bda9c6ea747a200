/*
 * A geocoding search result kept in flat fields; coordinates and bounding box values are strings,
 * so callers must parse them before using them as numbers.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class GeoCodingResponse
    {
        public string place_id { get; set; }
        public string licence { get; set; }
        public string osm_type { get; set; }
        public string osm_id { get; set; }
        public string[] boundingbox { get; set; }
        public string lat { get; set; }
        public string lon { get; set; }
        public string display_name { get; set; }
        public string _class { get; set; }
        public string type { get; set; }
        public float importance { get; set; }
        public string icon { get; set; }
        public string address { get; set; }
    }
}
