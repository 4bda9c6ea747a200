/*
 * Lifecycle of a flight: None (0, the default), Started, Completed.
 */
namespace TALRETRA.Guardian.Common.Services.Flight.Model.Flight;

public enum FlightStatus
{
    None,
    Started,
    Completed
}
