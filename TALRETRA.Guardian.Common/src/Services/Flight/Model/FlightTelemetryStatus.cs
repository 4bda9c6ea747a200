/*
 * Telemetry arrival states for a flight. Unknown is 0, the default.
 */
namespace TALRETRA.Guardian.Common.Services.Flight.Model;

public enum FlightTelemetryStatus
{
    Unknown,
    Pending,
    Received,
    TimedOut
}
