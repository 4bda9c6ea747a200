/*
 * Corners of a visible map area as GeoJSON positions; one constructor copies both corners from a
 * MapVisibleRegionEvent, and the other leaves them null.
 */
using TALRETRA.Guardian.Common.PubSub;
using GeoJSON.Net.Geometry;

namespace TALRETRA.Guardian.Common.Models
{
    public class MapRegionGeoJson
    {
        public MapRegionGeoJson()
        {

        }

        public MapRegionGeoJson(MapVisibleRegionEvent regionEvent)
        {
            NorthEast = regionEvent.NorthEast;
            SouthWest = regionEvent.SouthWest;
        }

        public Position NorthEast { get; set; }

        public Position SouthWest { get; set; }
    }
}
