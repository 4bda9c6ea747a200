// Stand-in for Mono.Android's Android.Graphics and its Drawables (no Android here): only the members this app calls.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        public Color(int argb) => _argb = argb;

        public Color(byte r, byte g, byte b, byte a) => _argb = a << 24 | r << 16 | g << 8 | b;

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));

        /// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            // Only the hex forms are accepted here, so a colour name such as "red", which
            // Android's ParseColor accepts, throws in this stub.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                return new Color(unchecked((int)(colorString.Length == 7 ? 0xFF000000 | value : value)));
            throw new ArgumentException("Unknown color");
        }

        /// <summary>The HSL lightness, 0 to 1.</summary>
        public float GetBrightness() => (Math.Max(R, Math.Max(G, B)) + Math.Min(R, Math.Min(G, B))) / 510f;

        public int ToArgb() => _argb;

        public static implicit operator int(Color color) => color._argb;

        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }

    public class Paint : Java.Lang.Object
    {
        Style _style = Style.Fill;

        public Color Color { get; set; } = Color.Black;

        public float StrokeWidth { get; set; }

        public void SetStyle(Style style) => _style = style;

        public Style GetStyle() => _style;

        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke,
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string path) => AssetPath = path;

        /// <summary>Stand-in: the font file the typeface was made from.</summary>
        public string AssetPath { get; }

        /// <summary>Fails, as on the device, when the app has no such font file.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Open(path).Dispose();
            return new Typeface(path);
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            SrcIn,
            SrcAtop,
            Multiply,
        }
    }

    /// <summary>Stand-in: keeps the encoded image it was decoded from; it is not drawn.</summary>
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] _encoded;

        internal Bitmap(byte[] encoded) => _encoded = encoded;

        /// <summary>Writes the image out as it was encoded.</summary>
        public async Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            // The format and quality arguments are ignored here, so the original bytes come out
            // unchanged, whereas Android re-encodes the bitmap.
            await stream.WriteAsync(_encoded, 0, _encoded.Length);
            return true;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            // Any non-empty stream gives a bitmap here, while Android's DecodeStream returns null
            // when the data cannot be decoded as an image.
            return copy.Length == 0 ? null : new Bitmap(copy.ToArray());
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>Stand-in: the colour filter set, if any.</summary>
        public (Color Color, PorterDuff.Mode Mode)? ColorFilter { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = (color, mode);
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape s) => Shape = s;

        public Shapes.Shape Shape { get; }

        public Paint Paint { get; } = new Paint();
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
