namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Asks the safety map to start creating a flight plan.
	/// </summary>
	public class FlyNowEvent : PubSubEventBase<FlyNowEvent>
	{
	}
}
