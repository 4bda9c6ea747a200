/*
 * An event carrying the custom map tile set that the overlay changed to.
 */
namespace TALRETRA.Guardian.Common.PubSub
{
	public class MapOverlayChangedEvent : PubSubEventBase<MapOverlayChangedEvent>
	{
		public CustomMapTileSet TileSet { get; set; }
	}
}
