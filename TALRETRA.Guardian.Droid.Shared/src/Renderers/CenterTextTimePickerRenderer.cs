/*
 * Renders the custom time picker as a centered text field inside a rectangular outline. The
 * outline color comes from CenterTextTimePicker.BorderColor, or black for any other TimePicker.
 * The element's text color is copied to the native field.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CenterTextTimePickerRenderer : TimePickerRenderer
    {
        public CenterTextTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);
            // Gravity is set on any existing native control, even when no new element is present.
            if (Control != null)
            {
                Control.Gravity = GravityFlags.Center;
            }

            if (e.NewElement != null)
            {
                var centerTextTimePicker = e.NewElement as CenterTextTimePicker;

                Android.Widget.EditText editText = Control;
                ShapeDrawable shape = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
                // A TimePicker that is not a CenterTextTimePicker gets a black outline.
                shape.Paint.Color = (centerTextTimePicker is not null) ? centerTextTimePicker.BorderColor.ToAndroid() : Android.Graphics.Color.Black;
                shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                shape.Paint.StrokeWidth = 5.0f;
                // The stroke-style drawable replaces the field's background, so only a 5-pixel
                // rectangle outline is drawn.
                editText.Background = shape;

                // Pixel padding of 20 horizontally and 5 vertically keeps the time text inside the
                // border.
                editText.SetPadding(20, 5, 20, 5);

                editText.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
        }
    }
}
