/*
 * Carries tenant, optional date-range and billable-event criteria for narrowing cost unit queries.
 */
namespace TALRETRA.ECommerce.Types;

public class CostUnitFilters
{
    public string Tenant { get; set; }
    public DateTimeOffset? From { get; set; }
    public DateTimeOffset? To { get; set; }
    public string BillableEvent { get; set; }
}
