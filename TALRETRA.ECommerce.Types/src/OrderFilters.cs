namespace TALRETRA.ECommerce.Types;

/// <summary>
/// Filter criteria for orders
/// </summary>
public class OrderFilters
{
    private DateTimeOffset? _orderDateFrom;
    private DateTimeOffset? _orderDateTo;
    private DateTimeOffset? _updatedDateFrom;
    private DateTimeOffset? _updatedDateTo;

    /// <summary>
    /// Start date for order creation date filter
    /// </summary>
    public DateTimeOffset? OrderDateFrom
    {
        // Setters normalise the bounds so a range covers whole seconds whatever sub-second
        // precision the caller sent.
        get => _orderDateFrom;
        set => _orderDateFrom = RoundDownToStartOfSecond(value);
    }

    /// <summary>
    /// End date for order creation date filter
    /// </summary>
    public DateTimeOffset? OrderDateTo
    {
        get => _orderDateTo;
        // Stored as the last tick of its second, so an upper bound taken from a value truncated to
        // seconds still includes records later in that same second.
        set => _orderDateTo = RoundUpToEndOfSecond(value);
    }

    /// <summary>
    /// Start date for order updated date filter
    /// </summary>
    public DateTimeOffset? UpdatedDateFrom
    {
        get => _updatedDateFrom;
        set => _updatedDateFrom = RoundDownToStartOfSecond(value);
    }

    /// <summary>
    /// End date for order updated date filter
    /// </summary>
    public DateTimeOffset? UpdatedDateTo
    {
        get => _updatedDateTo;
        set => _updatedDateTo = RoundUpToEndOfSecond(value);
    }

    /// <summary>
    /// Filter by specific payment method ID
    /// </summary>
    public string PaymentMethodId { get; set; }

    /// <summary>
    /// Rounds down the given <see cref="DateTimeOffset"/> to the start of the second by removing sub-second ticks.
    /// </summary>
    /// <param name="value">The <see cref="DateTimeOffset"/> to round down.</param>
    /// <returns>
    /// The <see cref="DateTimeOffset"/> rounded down to the start of the second, or <c>null</c> if the input is <c>null</c>.
    /// </returns>
    /// <remarks>
    /// This method removes any ticks representing less than a full second (i.e., ticks less than one second).
    /// The rounded value will have <see cref="DateTimeOffset.Ticks"/> that are evenly divisible by <see cref="TimeSpan.TicksPerSecond"/>.
    /// </remarks>
    private DateTimeOffset? RoundDownToStartOfSecond(DateTimeOffset? value)
    {
        if (value == null) return null;
        return value.Value.AddTicks(-(value.Value.Ticks % TimeSpan.TicksPerSecond));
    }

    /// <summary>
    /// Moves the value to the last tick of its second and keeps null as null. Example: 12:00:05.3
    /// becomes 12:00:05.9999999, which is 9,999,999 ticks past 12:00:05.
    /// </summary>
    private DateTimeOffset? RoundUpToEndOfSecond(DateTimeOffset? value)
    {
        if (value == null) return null;
        // Even a value already on a whole second moves forward by TicksPerSecond - 1, so
        // 12:00:05.0 becomes 12:00:05.9999999.
        return value.Value.AddTicks(-(value.Value.Ticks % TimeSpan.TicksPerSecond) + TimeSpan.TicksPerSecond - 1);
    }
}
