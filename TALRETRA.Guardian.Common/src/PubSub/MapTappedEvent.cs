/*
 * An event carrying a map tap's position and the features near it; the feature list starts empty
 * rather than null.
 */
using System.Collections.Generic;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class MapTappedEvent : PubSubEventBase<MapTappedEvent>
	{
		public Position TappedAtPosition { get; set; }
		public List<Feature> MapItemsNearTap { get; set; } = new List<Feature>();
	}
}
