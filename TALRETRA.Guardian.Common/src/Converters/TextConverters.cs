using System;
using System.Globalization;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Converters
{
    /// <summary>
    /// A string in capitals (of the converter's culture).
    /// </summary>
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value?.ToString().ToUpper(culture ?? CultureInfo.CurrentCulture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Text for a label's FormattedText: the value as one span.
    /// </summary>
    public class EmbeddedContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            new FormattedString { Spans = { new Span { Text = value?.ToString() ?? string.Empty } } };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
