namespace TALRETRA.ECommerce.Types;

public class PagedResponse<T>
{
    public ICollection<T> Data { get; set; } = new List<T>();

    /// <summary>
    /// An empty page has Count 0 and a null Total.
    /// </summary>
    public PagedResponse()
    {
    }

    /// <summary>
    /// Treats the collection as the whole result set, so Count and Total both equal data.Count and
    /// Start stays null. A null collection throws here.
    /// </summary>
    public PagedResponse(ICollection<T> data)
    {
        Data = data;
        Count = data.Count;
        Total = data.Count;
    }

    /// <summary>
    /// Zero based index into the total number of items in the collection
    /// </summary>
    public int? Start { get; set; }

    /// <summary>
    /// The number of data items returned from the data store for this page
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// The number of data pages
    /// </summary>
    public int? Limit { get; set; }

    /// <summary>
    /// Total number of data items
    /// </summary>
    public int? Total { get; set; }

    /// <summary>
    /// Link to next page of data
    /// </summary>
    public string? Next { get; set; }

    /// <summary>
    /// Link to prev page of data
    /// </summary>
    public string? Prev { get; set; }
}
