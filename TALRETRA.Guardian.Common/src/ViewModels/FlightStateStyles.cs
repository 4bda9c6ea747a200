/*
 * Visual styles for a flight state. Danger is 0, the default.
 */
namespace TALRETRA.Guardian.Common.ViewModels;

public enum FlightStateStyles
{
    Danger,
    Warning,
    Success,
    Grey,
    Blue
}
