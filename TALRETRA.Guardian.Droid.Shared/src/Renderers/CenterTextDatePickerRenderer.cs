/*
 * Renders the custom date picker as a centered text field inside a rectangular outline. The
 * outline uses the element's BorderColor when it is a CenterTextDatePicker, and black for any
 * other DatePicker. The element's text color is applied to the native field.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CenterTextDatePickerRenderer : DatePickerRenderer
    {
        public CenterTextDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // Centering runs whenever a native control exists, independent of the NewElement check
            // below.
            if (Control != null)
            {
                Control.Gravity = GravityFlags.Center;
            }

            if (e.NewElement != null)
            {
                var centerTextDatePicker = e.NewElement as CenterTextDatePicker;

                Android.Widget.EditText editText = Control;
                ShapeDrawable shape = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
                // A plain DatePicker has no BorderColor, so the outline falls back to black.
                shape.Paint.Color = (centerTextDatePicker is not null) ? centerTextDatePicker.BorderColor.ToAndroid() : Android.Graphics.Color.Black;
                shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                shape.Paint.StrokeWidth = 5.0f;
                // The stroke-only shape replaces the field's own background, so only a 5-pixel
                // outline is drawn.
                editText.Background = shape;

                // Pixel padding of 20 left and right and 5 top and bottom keeps the text clear of
                // the border.
                editText.SetPadding(20, 5, 20, 5);

                editText.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
        }
    }
}
