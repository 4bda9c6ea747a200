/*
 * Contract for an event that telemetry can track: a name, an on/off flag and string properties.
 */
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.PubSub;

public interface ITelemetryEvent
{
    string EventName { get; }
    bool ShouldTrackTelemetry { get; }
    Dictionary<string, string> Properties { get; }
}
