// Stand-in for the Xamarin.FFImageLoading.Forms library (not served here): CachedImage shows its Source like a Forms Image.
namespace FFImageLoading.Forms
{
    /// <summary>
    /// Source, Aspect and the layout members come from the Forms Image; there is no cache of its own.
    /// </summary>
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
