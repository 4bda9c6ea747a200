using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// A user action worth tracking, such as a button tap.
	/// </summary>
	public class TrackUserEvent : PubSubEventBase<TrackUserEvent>, ITelemetryEvent
	{
		public TrackUserEvent(string userAction)
		{
			EventName = $"TrackUserEvent.{userAction}";
		}

		public string EventName { get; }

		public bool ShouldTrackTelemetry => true;

		public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
	}
}
