/*
 * Holds one page of results; Items starts as an empty list rather than null.
 */
using System.Collections.Generic;

namespace TALRETRA.Lib.FlightService.PublicTypes
{
    public class PagedResult<T>
    {
        public List<T> Items { get; set; } = new List<T>();
    }
}
