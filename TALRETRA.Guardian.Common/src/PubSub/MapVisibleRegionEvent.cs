using GeoJSON.Net.Geometry;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// The region a map (MapId Target) now shows.
	/// </summary>
	public class MapVisibleRegionEvent : PubSubEventBase<MapVisibleRegionEvent>
	{
		public Position NorthEast { get; set; }
		public Position SouthWest { get; set; }
		public Position Center { get; set; }
		public string Target { get; set; }
	}
}
