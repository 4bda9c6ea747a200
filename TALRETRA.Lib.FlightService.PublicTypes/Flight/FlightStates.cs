/*
 * Wraps each reported state of a flight in a FlightState whose Value holds it. FlightStates
 * carries the airborne state, which is null until set.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public class FlightStates
    {
        public FlightState<AirborneState> AirborneState { get; set; }
    }

    public class FlightState<T>
    {
        public FlightState()
        {
        }

        public FlightState(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
