/*
 * Telemetry event that is always tracked. For example, ("Save", "Editor") gives the name
 * "TrackEvent.Editor.Save".
 */
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class TrackEvent : PubSubEventBase<TrackEvent>, ITelemetryEvent
	{
		public TrackEvent(string performingAction, string callingClass, Dictionary<string, string> properties = null)
		{
			EventName = $"TrackEvent.{callingClass}.{performingAction}";
			// A null properties argument becomes an empty dictionary.
			Properties = properties ?? new Dictionary<string, string>();
		}

		public Dictionary<string, string> Properties { get; }

		public string EventName { get; }

		public bool ShouldTrackTelemetry => true;
	}
}
