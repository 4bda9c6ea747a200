/*
 * Declares the scope enum and the create and cancel request and response types for
 * conflict-resolution flight plans.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.ConflictResolution
{
    public enum ConflictResolutionScope
    {
    }

    public class CreateConflictResolutionFlightPlanRequest
    {
    }

    public class CreateConflictResolutionFlightPlanResponse
    {
    }

    public class CancelConflictResolutionFlightPlanResponse
    {
    }
}
