namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Switches the side menu's swipe gesture on or off.
	/// </summary>
	public class SlideMenuEvent : PubSubEventBase<SlideMenuEvent>
	{
		public bool Enabled { get; set; }
	}
}
