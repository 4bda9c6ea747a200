namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Tells subscribers that the active flight has changed; they read it from FlightService.ActiveFlight.
	/// </summary>
	public class ActiveFlightEvent : PubSubEventBase<ActiveFlightEvent>
	{
	}
}
