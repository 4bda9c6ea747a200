/*
 * Copies text to the Android system clipboard through the application context's clipboard manager,
 * and does nothing when that service cannot be obtained.
 */
using Android.App;
using Android.Content;
using TALRETRA.Guardian.Common.Interfaces;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class ClipboardService : IClipboardService
    {
        public void CopyToClipboard(string text)
        {
            ClipboardManager clipboard = Application.Context.GetSystemService(Android.Content.Context.ClipboardService) as ClipboardManager;
            if (clipboard != null)
            {
                clipboard.Text = text;
            }
        }
    }
}
