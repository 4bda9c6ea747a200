/*
 * Declares extra bindable properties for a switch cell: tint, indentation, font and text colour.
 * This class only stores them, and any effect on the drawn cell depends on code that reads them.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// Switch cell whose switch is tinted (TintColor, a hex string), whose text can be indented
    /// and coloured, and whose Font ("file.ttf#Family") the platform applies.
    /// </summary>
    public class TintedSwitchCell : SwitchCell
    {
        /// <summary>
        /// A string rather than a Color, with no default, so it is null until set.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(string), typeof(TintedSwitchCell));

        public static readonly BindableProperty IsIndentedProperty =
            BindableProperty.Create(nameof(IsIndented), typeof(bool), typeof(TintedSwitchCell), false);

        /// <summary>
        /// No format check is done here; the string is stored as given.
        /// </summary>
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create(nameof(Font), typeof(string), typeof(TintedSwitchCell));

        /// <summary>
        /// Color.Default, not a concrete colour, is the unset value.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TintedSwitchCell), Color.Default);

        public string TintColor
        {
            get => (string)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public bool IsIndented
        {
            get => (bool)GetValue(IsIndentedProperty);
            set => SetValue(IsIndentedProperty, value);
        }

        public string Font
        {
            get => (string)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }
}
