/*
 * Font Awesome code points as constants, once as XAML character entities and once as C# escapes.
 */
namespace TALRETRA.Guardian.Common.Settings;

public static class FontIcons
{
    // font awesome unicode icons
    public static class Xaml
    {
        public const string Settings = "&#xf013;";
        public const string Feedback = "&#xf0e6;";
        public const string Plane = "&#xf072;";
    }
        
    public static class Code
    {
        /// <summary>
        /// Code.Settings, Feedback and Plane hold the same code points as their Xaml counterparts.
        /// </summary>
        public const string SignOut = "\uF08B";
        public const string Clear = "\uF1F8";
        public const string User = "\uF007";
        public const string SignIn = "\uF090";
        public const string Feedback = "\uF0E6";
        public const string Settings = "\uF013";
        public const string Plane = "\uF072";
        public const string Bookmark = "\uF02E";
        public const string ExternalLink = "\uF08E";
        public const string Link = "\uF0C1";
    }
}
