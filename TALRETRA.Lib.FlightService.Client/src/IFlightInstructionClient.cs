using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2.Instructions;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TALRETRA.Lib.FlightService.Client
{
    /// <summary>
    /// These APIs are used to communicate instructions to a Flight. All 'PUT' instructions (Error, Accept, Reject)
    /// are sent *by* a Flight as a response to an instruction. This is the bottom half of a 2-way communication
    /// pattern modeled in eAIM where Controllers call an RPC-style API to give instructions, and Flights respond
    /// back with either accepting/rejecting the instructions or mentioning that they could not be executed correctly.
    /// The current use case for this pattern is to have Flights respond with why they are not conforming
    /// to their Flight Plan, when a Controller has asked whether it is conforming.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFlightInstructionClient
    {
        /// <summary>
        /// This is called by the flight, not the controller, when it could not interpret or carry
        /// out an instruction. Accept and Reject below are the other two possible replies.
        /// </summary>
        [Put("/flight/v2/instructions/{instructionId}/error")]
        Task<FlightInstruction> InstructionError(string instructionId, FlightInstructionError error, CancellationToken token);

        /// <summary>
        /// Fetches one instruction by id, so its current state and response can be checked.
        /// </summary>
        [Get("/flight/v2/instructions/{instructionId}")]
        Task<FlightInstruction> Get(string instructionId, CancellationToken token);

        /// <summary>
        /// Both filters are optional, and each one is left out of the query when it is null.
        /// instructorIds is joined as comma-separated values in a single parameter, for example
        /// instructorIds=a,b,c.
        /// </summary>
        [Get("/flight/v2/instructions")]
        Task<PagedResult<FlightInstruction>> GetInstructions([Query] string flightId = null, [Query(CollectionFormat = CollectionFormat.Csv)] IEnumerable<string> instructorIds = default, CancellationToken token = default);

        /// <summary>
        /// Send an instruction to a flight using the deprecated V1 API. Sending an instruction
        /// kicks off a series of operations. First the instruction is sent, and acknowledgements
        /// of receipt of that instruction are sent back to the instructor. After receipt of the instruction,
        /// the PDT is supposed to interpret the instruction and apply the meaning. If it accepts the instruction,
        /// it should call the <see cref="Accept(string, CancellationToken)"/> API, or the <see cref="InstructionError(string, FlightInstructionError, CancellationToken)"/> API if it is not able to interpret
        /// the instruction. If it cannot perform the instruction as-is, it should call the <see cref="Reject(string, CancellationToken)"/> API.
        /// 
        /// DEPRECATED. This API will be removed in a future release.
        /// </summary>
        [Post("/flight/v2/instructions?api-version=1.0")]
        [System.Obsolete("Use v2. This API will be removed in a future version")]
        Task<FlightInstruction> SendInstruction(FlightInstructionRequest request, CancellationToken token);

        /// <summary>
        /// Send an instruction to a flight using the V2 API. Sending an instruction
        /// kicks off a series of operations. First the instruction is sent, and acknowledgements
        /// of receipt of that instruction are sent back to the instructor. After receipt of the instruction,
        /// the PDT is supposed to interpret the instruction and apply the meaning. If it accepts the instruction,
        /// it should call the <see cref="Accept(string, CancellationToken)"/> API, or the <see cref="InstructionError(string, FlightInstructionError, CancellationToken)"/> API if it is not able to interpret
        /// the instruction. If it cannot perform the instruction as-is, it should call the <see cref="Reject(string, CancellationToken)"/> API.
        /// </summary>
        [Post("/flight/v2/instructions?api-version=2.0")]
        Task<FlightInstruction> SendInstruction(FlightInstructionRequestV2 request, CancellationToken token);

        /// <summary>
        /// The flight calls this after it has interpreted an instruction and will perform it as
        /// given.
        /// </summary>
        [Put("/flight/v2/instructions/{instructionId}/accept")]
        Task<FlightInstruction> Accept(string instructionId, CancellationToken token);

        /// <summary>
        /// The flight calls this when it understands the instruction but cannot perform it as
        /// given. A failure to interpret it goes through InstructionError instead.
        /// </summary>
        [Put("/flight/v2/instructions/{instructionId}/reject")]
        Task<FlightInstruction> Reject(string instructionId, CancellationToken token);
    }
}
