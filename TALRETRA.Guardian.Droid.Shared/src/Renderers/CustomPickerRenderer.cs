/*
 * Gives pickers a rectangular outline and padding. The outline color comes from
 * BorderedPicker.BorderColor, or black for any other Picker. The element's text color is applied
 * to the native field. Unlike the centered pickers, this renderer leaves text alignment as the
 * base renderer sets it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Null for a plain Picker, which selects the black outline below.
                var borderedPicker = e.NewElement as BorderedPicker;

                Android.Widget.EditText editText = Control;
                ShapeDrawable shape = new ShapeDrawable(new RectShape());
                shape.Paint.Color = (borderedPicker is not null) ? borderedPicker.BorderColor.ToAndroid() : Android.Graphics.Color.Black;
                shape.Paint.SetStyle(Paint.Style.Stroke);
                shape.Paint.StrokeWidth = 5.0f;
                // The stroke-style shape replaces the field's background, leaving a 5-pixel
                // outline around an empty interior.
                editText.Background = shape;

                // Pixel padding of 20 horizontally and 5 vertically keeps the text off the
                // outline.
                editText.SetPadding(20, 5, 20, 5);

                editText.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
        }
    }
}
