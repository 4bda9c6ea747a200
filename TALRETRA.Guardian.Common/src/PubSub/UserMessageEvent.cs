/*
 * Carries text and an icon for the user message view whose id the constructor requires. Each new
 * instance gets its own Guid, so two events with the same text stay distinct.
 */
using System;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class UserMessageEvent : PubSubEventBase<UserMessageEvent>
	{
		public Guid Id { get; set; } = Guid.NewGuid();

		public string UserMessageViewId { get; set; }

		public MessageAction Action { get; set; } = MessageAction.Default;
		public UserMessageTarget UserMessageTarget { get; set; } = UserMessageTarget.Default;


		public string Text { get; set; }
		public string Icon { get; set; }

		public TimeSpan? TimeSpan { get; set; } = null;
		public bool IsBusy { get; set; } = false;

		public UserMessageEvent(string userMessageViewId)
		{
			UserMessageViewId = userMessageViewId;
		}
	}
}
