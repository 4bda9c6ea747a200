/*
 * Renders the custom picker as a centered text field inside a rectangular outline. The outline
 * uses BorderColor from a CenterTextPicker, and black for any other Picker. The element's text
 * color is also applied to the native field.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CenterTextPickerRenderer : PickerRenderer
    {
        public CenterTextPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // Centering is applied to any existing native control before the element-specific
            // styling.
            if (Control != null)
            {
                Control.Gravity = GravityFlags.Center;
            }

            if (e.NewElement != null)
            {
                var centerTextPicker = e.NewElement as CenterTextPicker;

                Android.Widget.EditText editText = Control;
                ShapeDrawable shape = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
                // The `as` cast yields null for a plain Picker, which selects the black fallback.
                shape.Paint.Color = (centerTextPicker is not null) ? centerTextPicker.BorderColor.ToAndroid() : Android.Graphics.Color.Black;
                shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                shape.Paint.StrokeWidth = 5.0f;
                // The stroke-style shape becomes the whole background, leaving a 5-pixel outline
                // with an unfilled interior.
                editText.Background = shape;

                // Padding in pixels: 20 left and right, 5 top and bottom, so the text does not
                // touch the outline.
                editText.SetPadding(20, 5, 20, 5);

                editText.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
        }
    }
}
