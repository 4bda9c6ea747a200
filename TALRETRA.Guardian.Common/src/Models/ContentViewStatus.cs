/*
 * Loading, loaded, network-issue or error state of a content view.
 */
namespace TALRETRA.Guardian.Common.Models
{
	public enum ContentViewStatus
	{
		Loading,
		Loaded,
		NetworkIssue,
		Error
	}
}
