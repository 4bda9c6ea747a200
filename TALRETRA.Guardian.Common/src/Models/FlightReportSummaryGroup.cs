/*
 * A titled, colored list of plan summaries that re-sorts itself by start and end time whenever it
 * is filled through AddItems.
 */
using TALRETRA.Guardian.Common.ViewModels;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Models
{
	public class FlightReportSummaryGroup : List<FlightPlanSummaryVm>
	{
		/// <summary>
		/// Newest first: a start of 10:00 sorts before 09:00, and with equal starts an end of 12:00
		/// comes before 11:00.
		/// </summary>
		public static readonly IComparer<FlightPlanSummaryVm> SortDescending = Comparer<FlightPlanSummaryVm>
			.Create((x, y) =>
			{
				var compare = y.Plan.StartUtc.CompareTo(x.Plan.StartUtc);
				if (compare == 0)
				{
					compare = y.Plan.EndUtc.CompareTo(x.Plan.EndUtc);
				}

				return compare;
			});

		public static readonly IComparer<FlightPlanSummaryVm> SortAscending = Comparer<FlightPlanSummaryVm>
			.Create((x, y) =>
			{
				var compare = x.Plan.StartUtc.CompareTo(y.Plan.StartUtc);
				if (compare == 0)
				{
					compare = x.Plan.EndUtc.CompareTo(y.Plan.EndUtc);
				}

				return compare;
			});

		private readonly IComparer<FlightPlanSummaryVm> _sortComparer;

		public FlightReportSummaryGroup(string title, string color,
			IComparer<FlightPlanSummaryVm> sortComparer = null)
		{
			Title = title;
			HeaderColor = color;
			// A null comparer gives descending order.
			_sortComparer = sortComparer ?? SortDescending;
		}

		public string Title { get; set; }

		public string HeaderColor { get; set; }

		public void AddItems(IEnumerable<FlightPlanSummaryVm> collection)
		{
			AddRange(collection);
			// The whole list is re-sorted after each batch. The inherited Add and AddRange do not
			// sort, and List.Sort is unstable, so items with equal start and end may swap places.
			Sort(_sortComparer);
		}
	}
}
