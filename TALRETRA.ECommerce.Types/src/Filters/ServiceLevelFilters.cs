/*
 * Carries billable-event, ordinal and tenant criteria, each nullable so it can be left unset.
 */
namespace TALRETRA.ECommerce.Types.Filters;

public class ServiceLevelFilters
{
    public string? BillableEvent { get; set; }
    public int? Ordinal { get; set; }
    public string? TenantId { get; set; }
}
