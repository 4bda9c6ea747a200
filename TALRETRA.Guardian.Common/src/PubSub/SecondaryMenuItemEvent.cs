namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Toggles the secondary (overflow) menu.
	/// </summary>
	public class SecondaryMenuItemEvent : PubSubEventBase<SecondaryMenuItemEvent>
	{
	}
}
