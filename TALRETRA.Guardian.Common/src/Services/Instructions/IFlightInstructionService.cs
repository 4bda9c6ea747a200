/*
 * Exposes the current flight instructions, fetches them for a flight or by id, and signals updates
 * through an Rx Subject.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;

namespace TALRETRA.Guardian.Common.Services.Instructions;

public interface IFlightInstructionService
{
    List<FlightInstructionModel> Instructions { get; }
    /// <summary>
    /// Because this is a Subject, any holder can call OnNext as well as subscribe.
    /// </summary>
    Subject<int> InstructionsUpdated { get; }
    Task<List<FlightInstructionModel>> GetInstructionsForFlight(FlightSummary flight, CancellationToken token = default);
    Task CheckNow();
    Task<FlightInstructionModel> GetInstruction(string instructionId, CancellationToken token = default);
}
