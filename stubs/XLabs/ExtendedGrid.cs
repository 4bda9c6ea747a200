// Stand-in for the XLabs.Forms library (not served here): XLabs' Grid control, which the app imports but uses nothing of.
namespace XLabs.Forms.Controls
{
    public class ExtendedGrid : Xamarin.Forms.Grid
    {
    }
}
