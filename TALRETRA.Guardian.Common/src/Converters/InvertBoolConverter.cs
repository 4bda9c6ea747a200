using System;
using System.Globalization;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Converters
{
    /// <summary>
    /// true becomes false and back; a null (or non-bool) value gives ReturnValueWhenNull.
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        public bool ReturnValueWhenNull { get; set; } = true;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b ? !b : ReturnValueWhenNull;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b ? !b : ReturnValueWhenNull;
    }
}
