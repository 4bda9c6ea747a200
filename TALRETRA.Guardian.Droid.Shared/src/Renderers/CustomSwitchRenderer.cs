/*
 * Styles the Android view of a TintedSwitchCell after the base switch-cell renderer builds it. It
 * applies text colors, optional indentation of the text panel, an optional asset font on the
 * switch and both text views, and, from API 21, a tint color for the switch. The item is cast
 * directly, so it must be a TintedSwitchCell.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using TALRETRA.Guardian.Common.Controls;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using int32 = System.Int32;
using Object = Java.Lang.Object;
using Switch = Android.Widget.Switch;
using View = Android.Views.View;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomSwitchRenderer : SwitchCellRenderer
    {
        protected override View GetCellCore(Xamarin.Forms.Cell item, View convertView, ViewGroup parent, Context context)
        {
            var defaultCell = (TintedSwitchCell)item;
            var switchCell = (SwitchCellView)base.GetCellCore(item, convertView, parent, context);
            switchCell.SetMainTextColor(defaultCell.TextColor);
            switchCell.SetDetailTextColor(defaultCell.TextColor);

            // The text panel is taken to be the cell view's second child. If that child is not a
            // ViewGroup, both the padding and the text-view fonts are skipped.
            var panel = switchCell.GetChildAt(1) as ViewGroup;

            if (panel != null)
            {
                panel.SetPadding(defaultCell.IsIndented ? 40 : 0, 0, 0, 0);
            }

            if (defaultCell.Font != null)
            {
                // Only the part before '#' is used as the asset path; for example, "Fonts/A.ttf#A"
                // loads "Fonts/A.ttf".
                var path = defaultCell.Font.Split('#')[0];
                var typeface = Typeface.CreateFromAsset(context.Assets, path);
                var accessorySwitch = (Switch)(switchCell.AccessoryView);
                accessorySwitch.SetTypeface(typeface, TypefaceStyle.Normal);

                var mainTextView = panel?.GetChildAt(0) as TextView;
                var detailTextView = panel?.GetChildAt(1) as TextView;

                if (mainTextView != null)
                {
                    mainTextView.SetTypeface(typeface, TypefaceStyle.Normal);
                }

                if (detailTextView != null)
                {
                    detailTextView.SetTypeface(typeface, TypefaceStyle.Normal);
                }
            }

            if (!string.IsNullOrEmpty(defaultCell.TintColor) && (int)Build.VERSION.SdkInt >= 21)
            {
                var tintColor = Color.ParseColor(defaultCell.TintColor);
                var disableColor = Color.DarkGray;

                var accessorySwitch = (Switch)(switchCell.AccessoryView);
                accessorySwitch.ThumbDrawable.SetColorFilter(tintColor, PorterDuff.Mode.Multiply);
                // The state lists are matched in order: checked uses the tint, disabled uses dark
                // gray, and the empty set matches every other state with the tint.
                accessorySwitch.ButtonTintList = new ColorStateList(new[] { new[] { Android.Resource.Attribute.StateChecked }, new int32[] { -Android.Resource.Attribute.Enabled }, new int32[] { } }, new int32[] { (int32)tintColor, (int32)disableColor, (int32)tintColor });

                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    // A tint with brightness above 0.9, such as white at 1.0, makes the track
                    // light gray. Track tint properties are set only from API 23.
                    var trackColor = tintColor.GetBrightness() > 0.9 ? Color.LightGray : tintColor;
                    accessorySwitch.TrackTintList = new ColorStateList(new[] { new[] { Android.Resource.Attribute.StateChecked }, new int32[] { -Android.Resource.Attribute.Enabled }, new int32[] { } }, new int32[] { (int32)trackColor, (int32)disableColor, (int32)trackColor });
                    accessorySwitch.TrackTintMode = PorterDuff.Mode.Multiply;
                }
                switchCell.SetDefaultMainTextColor(Xamarin.Forms.Color.Black);
            }
            return switchCell;
        }
    }
}
