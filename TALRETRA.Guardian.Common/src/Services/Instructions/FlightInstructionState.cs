/*
 * State of a flight instruction. New is 0, the default.
 */
namespace TALRETRA.Guardian.Common.Services.Instructions; 

public enum FlightInstructionState
{
    New,
    Accepted,
    Rejected
}
