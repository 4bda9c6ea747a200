using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class PushNotificationEvent : PubSubEventBase<PushNotificationEvent>
	{
		public PushEvent Status { get; set; }

		/// <summary>
		/// Empty (not null) unless the sender sets one, so handlers can read its members.
		/// </summary>
		public PushNotificationModel Notification { get; set; } = new PushNotificationModel();
	}
}
