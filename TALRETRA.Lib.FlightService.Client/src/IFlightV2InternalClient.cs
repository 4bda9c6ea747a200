using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2.Instructions;
using Refit;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// <strong>These APIs are for interacting with flights, with global knowledge of all Flights in the system</strong>
    /// </summary>
    public interface IFlightV2InternalClient
    {
        /// <summary>
        /// This posts an instruction request and returns no body. It is the internal counterpart to
        /// IFlightInstructionClient.SendInstruction, but unlike that method it carries no
        /// api-version query parameter.
        /// </summary>
        [Post("/flight/v2/instructions")]
        Task SendFlightInstruction(FlightInstructionRequest flightInstructionRequest);
    }
}
