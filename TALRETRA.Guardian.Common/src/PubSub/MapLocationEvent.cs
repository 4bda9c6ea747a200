namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Moves the map with MapId Target (every map when Target is empty) to Lat/Lon; a radius also
	/// sets the zoom.
	/// </summary>
	public class MapLocationEvent : PubSubEventBase<MapLocationEvent>
	{
		public double Lat { get; set; }
		public double Lon { get; set; }
		public double? RadiusMeters { get; set; }
		public string Target { get; set; }
	}
}
