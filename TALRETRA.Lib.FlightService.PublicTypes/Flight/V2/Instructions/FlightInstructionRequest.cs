/*
 * Declares the flight instruction request types in the version-two namespace.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V2.Instructions
{
    public class FlightInstructionRequest
    {
    }

    public class FlightInstructionRequestV2
    {
    }
}
