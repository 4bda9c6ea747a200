using System;
using System.Globalization;
using GeoJSON.Net.Feature;
using TALRETRA.Guardian.Common.Extensions;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Drawing
{
    /// <summary>
    /// How a map feature is drawn, with colours as ARGB integers for the native map.
    /// </summary>
    public class DrawingInfo
    {
        public int FillColor { get; set; }
        public int BorderColor { get; set; }
        public int StrokeColor { get; set; }
        public float BorderWidth { get; set; }
        public float StrokeWidth { get; set; }
        public byte FillOpacity { get; set; }
    }

    public static class DrawingHelpers
    {
        /// <summary>
        /// Reads the feature's style properties (fillColor, fillOpacity, borderColor, borderOpacity,
        /// borderWidth, strokeColor, strokeOpacity, strokeWidth); a missing colour is black and a
        /// missing border or stroke opacity is fully opaque.
        /// </summary>
        public static DrawingInfo GetDrawingInfo(Feature feature)
        {
            var item = feature.AsAAFeature();
            var fillOpacity = ToAlpha(item.FillOpacity);
            var strokeOpacity = double.TryParse(item.StrokeOpacity, NumberStyles.Any, CultureInfo.InvariantCulture, out var value) ? value : 1;
            return new DrawingInfo
            {
                FillColor = ToArgb(item.FillColor, fillOpacity),
                FillOpacity = fillOpacity,
                BorderColor = ToArgb(item.BorderColor, ToAlpha(item.BorderOpacity ?? 1)),
                BorderWidth = (float)(item.BorderWidth ?? 1),
                StrokeColor = ToArgb(item.StrokeColor, ToAlpha(strokeOpacity)),
                StrokeWidth = (float)item.StrokeWidth,
            };
        }

        static byte ToAlpha(double opacity) => (byte)Math.Round(Math.Clamp(opacity, 0, 1) * 255);

        static int ToArgb(string hex, byte alpha)
        {
            var color = string.IsNullOrEmpty(hex) ? Color.Black : Color.FromHex(hex);
            return alpha << 24 | (int)(color.R * 255) << 16 | (int)(color.G * 255) << 8 | (int)(color.B * 255);
        }
    }
}
