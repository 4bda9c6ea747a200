namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// A search result to pin on the map; a default event (ShowSearchPin false) clears the pin.
	/// </summary>
	public class MapSearchEvent : PubSubEventBase<MapSearchEvent>
	{
		public bool ShowSearchPin { get; set; }
		public double Lat { get; set; }
		public double Lon { get; set; }
		public string SearchResultName { get; set; }
	}
}
