// Stand-in for the XLabs.Forms library (not served here): a button that shows an icon-font glyph beside its text.
namespace XLabs.Forms.Controls
{
    public class IconButton : Xamarin.Forms.Button
    {
        public static readonly Xamarin.Forms.BindableProperty IconProperty =
            Xamarin.Forms.BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconButton), string.Empty);

        public static readonly Xamarin.Forms.BindableProperty IconSizeProperty =
            Xamarin.Forms.BindableProperty.Create(nameof(IconSize), typeof(float), typeof(IconButton), 0f);

        /// <summary>
        /// The glyph, a character of the icon font.
        /// </summary>
        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public float IconSize
        {
            get => (float)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }
    }
}
