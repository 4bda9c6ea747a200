namespace TALRETRA.Lib.FlightService.PublicTypes.ECommerce
{
    public class RateCard
    {
    }
}
