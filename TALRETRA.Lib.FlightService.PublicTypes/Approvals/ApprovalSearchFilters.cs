namespace TALRETRA.Lib.FlightService.PublicTypes.Approvals
{
    /// <summary>
    /// Sent as a query object: its public properties become query string parameters.
    /// </summary>
    public class ApprovalSearchFilters
    {
    }
}
