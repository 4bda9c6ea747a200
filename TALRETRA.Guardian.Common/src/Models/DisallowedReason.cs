/*
 * Why something is disallowed: no policy, not yet active, or expired.
 */
namespace TALRETRA.Guardian.Common.Models
{
	public enum DisallowedReason
	{
		None,
		NoPolicy,
		NotYetActive,
		Expired
	}
}
