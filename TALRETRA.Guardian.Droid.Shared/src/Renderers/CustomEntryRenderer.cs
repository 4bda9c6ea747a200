/*
 * Draws each Xamarin.Forms Entry on Android with a stroked rectangle border in place of its native
 * background, then adds fixed padding and applies the element's text color.
 */
using static Android.Graphics.Color;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TALRETRA.Guardian.Droid.Shared.Renderers;
using Android.Widget;
using Android.Views;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }
 
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            // The base call must run first because it creates the native EditText that Control
            // returns below.
            base.OnElementChanged(e);

            // NewElement is null when the renderer is being detached, so nothing is styled in that
            // case.
            if (e.NewElement != null)
            {
                 // Plain Entry elements get a black border and keep their own text color.
                 var borderedEntry = e.NewElement as BorderedEntry;
                 var editText = this.Control;

                var shape = new ShapeDrawable(new RectShape());
                shape.Paint.Color = borderedEntry != null ? borderedEntry.BorderColor.ToAndroid() : Black;
                shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                // Stroke width and padding are raw pixels, not density-scaled.
                shape.Paint.StrokeWidth = 5;

                // Replacing the background drops the default EditText background drawable,
                // including its underline.
                editText.Background = shape;
                editText.SetPadding(20,5,20,5);
                editText.SetTextColor(e.NewElement.TextColor.ToAndroid()); 
            }
        }
    }
}
