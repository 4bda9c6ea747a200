using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Resources
{
    /// <summary>
    /// Images the XAML reaches through x:Static.
    /// </summary>
    public static class ImageResourcesExtension
    {
        public static ImageSource ExclamationMarkToolBarItemIcon => ImageSource.FromFile("exclamation_mark.png");
    }
}
