/*
 * Carries tenant, optional date-range and billable-event criteria for narrowing rate card queries.
 */
namespace TALRETRA.ECommerce.Types.Filters;
public class RateCardFilters
{
    public string Tenant { get; set; }
    public DateTimeOffset? From { get; set; }
    public DateTimeOffset? To { get; set; }
    public string BillableEvent { get; set; }
}
