using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// Button drawn with a border; its look comes from its Style.
    /// </summary>
    public class BorderButton : Button
    {
    }

    /// <summary>
    /// Entry drawn with a rectangular border of BorderColor (by its platform renderer).
    /// </summary>
    public class BorderedEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderedEntry), Color.Black);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }

    /// <summary>
    /// Picker drawn with a rectangular border of BorderColor.
    /// </summary>
    public class BorderedPicker : Picker
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderedPicker), Color.Black);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }

    /// <summary>
    /// Picker with centred text and a border of BorderColor.
    /// </summary>
    public class CenterTextPicker : Picker
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CenterTextPicker), Color.Black);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }

    /// <summary>
    /// Date picker with centred text and a border of BorderColor.
    /// </summary>
    public class CenterTextDatePicker : DatePicker
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CenterTextDatePicker), Color.Black);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }

    /// <summary>
    /// Time picker with centred text and a border of BorderColor.
    /// </summary>
    public class CenterTextTimePicker : TimePicker
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CenterTextTimePicker), Color.Black);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
