namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers
{
    public enum ApprovalState
    {
    }
}
