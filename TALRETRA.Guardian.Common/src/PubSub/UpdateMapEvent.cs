using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Asks the map with MapId Target (every map when empty) to report its visible region again.
	/// </summary>
	public class UpdateMapEvent : PubSubEventBase<UpdateMapEvent>
	{
		public string Target { get; set; }
		public MapViewState State { get; set; }
	}
}
