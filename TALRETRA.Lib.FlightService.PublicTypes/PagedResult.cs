namespace TALRETRA.Lib.FlightService.PublicTypes
{
    public class PagedResult<T>
    {
    }
}
