using GeoJSON.Net.Feature;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Highlights the feature on the map; a null Item clears the selection.
	/// </summary>
	public class MapItemSelectedEvent : PubSubEventBase<MapItemSelectedEvent>
	{
		public Feature Item { get; set; }
	}
}
