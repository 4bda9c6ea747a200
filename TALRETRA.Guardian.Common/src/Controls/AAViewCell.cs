using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// The app's list cell: a plain ViewCell, so the platform can give app list rows one look.
    /// </summary>
    public class AAViewCell : ViewCell
    {
    }
}
