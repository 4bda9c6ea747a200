/*
 * Image placement options. ImageToLeft is 0, the default.
 */
namespace XLabs.Enums
{
    public enum ImageOrientation
    {
        ImageToLeft,
        ImageOnTop,
        ImageToRight,
        ImageOnBottom,
        ImageCentered
    }
}
