/*
 * An event carrying a received extended GeoJSON feature collection to subscribers.
 */
using TALRETRA.Guardian.Common.ExtendedGeoJson;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class GeoJsonReceivedEvent : PubSubEventBase<GeoJsonReceivedEvent>
	{
		public AAFeatureCollection Collection { get; set; }
	}
}
