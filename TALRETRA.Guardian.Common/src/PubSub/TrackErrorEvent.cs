/*
 * Wraps a failure and its context as a pub-sub event that always asks for telemetry; each
 * constructor chains into the first, which builds a multi-line EventName and records an optional
 * plain reason in Properties.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class TrackErrorEvent : PubSubEventBase<TrackErrorEvent>, ITelemetryEvent
	{
		public Dictionary<string, string> Properties { get; } = new System.Collections.Generic.Dictionary<string, string>();
		public TrackErrorEvent(string performingAction, Exception ex, string callingClass, string plainErrorReason = null)
		{
			ExceptionDetails = ex;
			// The exception may be null; the message and stack trace lines are then empty.
			EventName =
			$"\n Name: TrackErrorEvent" +
			$"\nCalling Class:{callingClass}" +
			$"\nPeforming Action:{performingAction}" +
			$"\nException Message:{ex?.Message}" +
			$"\nException Stack Trace:{ex?.StackTrace}";

			// An empty or null reason adds no key, so Properties may stay empty.
			if (!string.IsNullOrEmpty(plainErrorReason))
			{
				Properties["PlainErrorReason"] = plainErrorReason;
			}
			// Local time, not UTC, so times taken on devices in different zones cannot be compared
			// directly.
			EventTime = DateTime.Now;
		}


		public TrackErrorEvent(string performingAction, Exception ex, string module = null)
			: this(performingAction, ex, module, null)
		{
		}

		/// <summary>
		/// A fourth argument typed as string, or a bare null, binds to the first constructor
		/// instead, so this one runs only for other argument types.
		/// </summary>
		public TrackErrorEvent(string flightreportid, Exception exception, string pageclassname, object source)
			: this("FlightReport", exception, pageclassname, null)
		{
			// Set after the chained constructor has run, so it is added alongside anything that
			// constructor recorded.
			Properties["FlightReportId"] = flightreportid;
			if (source != null)
			{
				Properties["Source"] = source.ToString();
			}
		}

		public bool IsUnhandled { get; set; }

		public DateTime EventTime { get; set; }

		public string EventName { get; }

		public Exception ExceptionDetails { get; set; }

		public bool ShouldTrackTelemetry => true;
	}
}
