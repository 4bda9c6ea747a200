/*
 * Map screen view states: search shown or hidden, table, detail view, clear.
 */
namespace TALRETRA.Guardian.Common.Models
{
	public enum MapViewState
	{
		ShowSearch,
		Table,
		DetailView,
		Clear,
		HideSearch
	}
}
