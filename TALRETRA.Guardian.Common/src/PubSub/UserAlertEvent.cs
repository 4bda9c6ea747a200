/*
 * Requests an alert dialog with a title, message and button texts, and is also telemetry that is
 * always tracked.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class UserAlertEvent : PubSubEventBase<UserAlertEvent>, ITelemetryEvent
	{
		public string Title { get; set; } = TextResources.UserAlert_DefaultTitle;
		public string Message { get; set; }

		public string AcceptButtonText { get; set; }
		public string CancelButtonText { get; set; } = TextResources.ButtonText_OK; //null means no cancel button

		public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
		public Action<bool> CompletedAction { get; set; }

		/// <summary>
		/// For example, Title "Error" and Message "Failed" give "UserAlertEvent.Error.Failed".
		/// </summary>
		public string EventName => $"UserAlertEvent.{Title}.{Message}";

		public bool ShouldTrackTelemetry => true;
	}
}
