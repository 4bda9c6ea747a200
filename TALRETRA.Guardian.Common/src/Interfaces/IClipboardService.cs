/*
 * Platform hook that copies a string to the clipboard.
 */
namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IClipboardService
	{
		void CopyToClipboard(string text);
	}
}
