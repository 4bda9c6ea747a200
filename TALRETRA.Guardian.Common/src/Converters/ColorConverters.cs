using System;
using System.Globalization;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Services.Instructions;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Converters
{
    /// <summary>
    /// Colour helpers shared by the converters: app resource colours, returned as a Color or,
    /// for string targets (the views' HazardBackground), as a hex string.
    /// </summary>
    internal static class ConverterColors
    {
        public static Color FromResource(string key, Color fallback) =>
            Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value) && value is Color color
                ? color
                : fallback;

        public static object ForTarget(Color color, Type targetType) =>
            targetType == typeof(string) ? color.ToHex() : color;
    }

    /// <summary>
    /// TrueColor for true, FalseColor otherwise.
    /// </summary>
    public class BoolToDisabledColorConverter : IValueConverter
    {
        public Color TrueColor { get; set; } = Color.Gray;

        public Color FalseColor { get; set; } = Color.Black;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? TrueColor : FalseColor;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Background of a toggle button: the accent colour when selected (true), else the toggle
    /// button background colour.
    /// </summary>
    public class ToggleButtonColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b
                ? ConverterColors.FromResource("AccentColor", Color.FromHex(Settings.AAStyles.AccentColor))
                : ConverterColors.FromResource("ToggleButtonBackgroundColor", Color.Transparent);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Text of a toggle button: white on the selected (true) button, else the text colour.
    /// </summary>
    public class ToggleButtonTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? Color.White : ConverterColors.FromResource("TextColor", Color.Black);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A flight instruction's state as a colour: new = warning, accepted = success, rejected = danger.
    /// </summary>
    public class InstructionStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value switch
            {
                FlightInstructionState.Accepted => "SuccessColor",
                FlightInstructionState.Rejected => "DangerColor",
                FlightInstructionState.New => "WarningColor",
                _ => "SubtleColor"
            };
            return ConverterColors.ForTarget(ConverterColors.FromResource(key, Color.White), targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A flight's permission state as a colour: granted = success, pending or manual = warning,
    /// rejected or withdrawn = danger.
    /// </summary>
    public class PermissionStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value switch
            {
                FlightPermissionState.PermissionGranted => "SuccessColor",
                FlightPermissionState.PermissionPending => "WarningColor",
                FlightPermissionState.ManualPermissionRequired => "WarningColor",
                FlightPermissionState.PermissionRejected => "DangerColor",
                FlightPermissionState.PermissionWithdrawn => "DangerColor",
                _ => "SubtleColor"
            };
            return ConverterColors.ForTarget(ConverterColors.FromResource(key, Color.White), targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
