/*
 * Event that announces a change to showing the user location, with a permission flag.
 */
namespace TALRETRA.Guardian.Common.PubSub.Map
{
	public class ShowUserLocationChangeEvent : PubSubEventBase<ShowUserLocationChangeEvent>
	{
		public bool HasPermission { get; set; }
	}
}
