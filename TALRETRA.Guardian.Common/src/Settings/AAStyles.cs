/*
 * Holds the shared layout values for Xamarin.Forms views. Font sizes and spacing steps are
 * compile-time constants, and the Thickness presets for padding and margins are built from those
 * steps. The presets read only the constants, so their values are fixed once the type initializes.
 * The one exception is the map-scale padding, which also depends on the platform at that moment.
 * Changing a spacing constant shifts every preset built from it.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Settings
{
    public class AAStyles
    {
        /// <summary>
        /// Font sizes, from largest to smallest, in Xamarin.Forms device-independent units.
        /// </summary>
        public const double HeaderFontSize = 22;
        public const double LargeTitleFontSize = 19;
        public const double TitleFontSize = 16;
        public const double SectionTitleFontSize = 15;
        public const double LittleFontSize = 14;
        public const double TinyFontSize = 13;
        public const double ReallyTinyFontSize = 10;

        /// <summary>
        /// Spacing steps that the Thickness presets below combine; Thin (8) falls between Half (6)
        /// and Single (12).
        /// </summary>
        public const double ElementSpacingSingle = 12;
        public const double ElementSpacingHalf = 6;
        public const double ElementSpacingThin = 8;
        public const double ElementSpacingLarge = 20;
        public const double ElementSpacingDouble = 24;

        public const double ElementSpacingExtraLarge = 55;//Up for adjustments as needed.
        public const double DefaultBtnWidth = 180;
        public const double FeatureImageHeight = 160;

        public const string AccentColor = "#00b9e6";

        /// <summary>
        /// A Thickness built from one value pads all four sides. The four-value form runs left,
        /// top, right, bottom, so the _Left, _Top and similar suffixes name the non-zero edges.
        /// </summary>
        public static Thickness ElementSpacingHalf_Padding = new Thickness(ElementSpacingHalf);
        public static Thickness ElementSpacingHalf_Padding_Left = new Thickness(ElementSpacingHalf, 0, 0, 0);
        public static Thickness ElementSpacingHalf_Padding_Right = new Thickness(0, 0, ElementSpacingHalf, 0);
        public static Thickness ElementSpacingHalf_Padding_LeftRight = new Thickness(ElementSpacingHalf, 0, ElementSpacingHalf, 0);
        public static Thickness ElementSpacingHalf_Padding_LeftTopRight = new Thickness(ElementSpacingHalf, ElementSpacingHalf, ElementSpacingHalf, 0);
        public static Thickness ElementSpacingHalf_Padding_LeftRightBottom = new Thickness(ElementSpacingHalf, 0, ElementSpacingHalf, ElementSpacingHalf);
        public static Thickness ElementSpacingHalf_Padding_Top = new Thickness(0, ElementSpacingHalf, 0, 0);
        public static Thickness ElementSpacingHalf_Padding_Bottom = new Thickness(0, 0, 0, ElementSpacingHalf);
        public static Thickness ElementSpacingHalf_Padding_TopBottom = new Thickness(0, ElementSpacingHalf, 0, ElementSpacingHalf);

        public static Thickness ElementSpacingSingle_Padding = new Thickness(ElementSpacingSingle);
        public static Thickness ElementSpacingSingle_Padding_Left = new Thickness(ElementSpacingSingle, 0, 0, 0);
        public static Thickness ElementSpacingSingle_Padding_Right = new Thickness(0, 0, ElementSpacingSingle, 0);
        public static Thickness ElementSpacingSingle_Padding_LeftRight = new Thickness(ElementSpacingSingle, 0, ElementSpacingSingle, 0);
        public static Thickness ElementSpacingSingle_Padding_LeftTopRight = new Thickness(ElementSpacingSingle, ElementSpacingSingle, ElementSpacingSingle, 0);
        public static Thickness ElementSpacingSingle_Padding_LeftRightBottom = new Thickness(ElementSpacingSingle, 0, ElementSpacingSingle, ElementSpacingSingle);
        public static Thickness ElementSpacingSingle_Padding_Top = new Thickness(0, ElementSpacingSingle, 0, 0);
        public static Thickness ElementSpacingSingle_Padding_Bottom = new Thickness(0, 0, 0, ElementSpacingSingle);
        /// <summary>
        /// Sets left and bottom to ElementSpacingLarge (20), with top and right at zero.
        /// </summary>
        public static Thickness ElementSpacingSingle_Padding_Large = new Thickness(ElementSpacingLarge, 0, 0, ElementSpacingLarge);
        public static Thickness ElementSpacingSingle_Padding_TopBottom = new Thickness(0, ElementSpacingSingle, 0, ElementSpacingSingle);

        public static Thickness ElementSpacingDouble_Padding_Left = new Thickness(ElementSpacingDouble, 0, 0, 0);
        public static Thickness ElementSpacingDouble_Padding_Top = new Thickness(0, ElementSpacingDouble, 0, 0);
        public static Thickness ElementSpacingDouble_Padding_Bottom = new Thickness(0, 0, 0, ElementSpacingDouble);
        /// <summary>
        /// The two-value form takes horizontal then vertical, so this gives 24 on top and bottom
        /// and zero at the sides; the next line is the reverse.
        /// </summary>
        public static Thickness ElementSpacingDouble_Padding_TopBottom = new Thickness(0, ElementSpacingDouble);
        public static Thickness ElementSpacingDouble_Padding_LeftRight = new Thickness(ElementSpacingDouble, 0);
        public static Thickness ElementSpacingDouble_Padding_LeftRight_Bottom = new Thickness(ElementSpacingDouble, 0, ElementSpacingDouble, ElementSpacingDouble);
        public static Thickness ElementSpacingDouble_Padding_LeftRight_Top = new Thickness(ElementSpacingDouble, ElementSpacingDouble, ElementSpacingDouble, 0);
        public static Thickness ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom = new Thickness(ElementSpacingDouble, 0, ElementSpacingDouble, ElementSpacingSingle);
        public static Thickness ElementSpacingDouble_Padding_LeftRight_SpacingSingle_TopBottom = new Thickness(ElementSpacingDouble, ElementSpacingSingle, ElementSpacingDouble, ElementSpacingSingle);

        /// <summary>
        /// Read once during type initialization. On iOS the top is 55 (ElementSpacingExtraLarge),
        /// elsewhere 24; both cases use 12 at the sides and no bottom padding.
        /// </summary>
        public static Thickness ElementSpacingMapScale_Padding = Device.RuntimePlatform == "iOS" ? new Thickness(ElementSpacingSingle, ElementSpacingExtraLarge, ElementSpacingSingle, 0) : new Thickness(ElementSpacingSingle, ElementSpacingDouble, ElementSpacingSingle, 0);
        public static Thickness ElementSpacingButton_Padding = new Thickness(ElementSpacingThin);

        /// <summary>
        /// Horizontal 10, vertical 4.5.
        /// </summary>
        public static Thickness FlyNow_ButtonPadding = new Thickness(10, 4.5);

        /// <summary>
        /// Gives 24 at the sides and 48 above and below; ModalPagePaddingThin gives 6 and 24.
        /// </summary>
        public static Thickness ModalPagePadding = new Thickness(ElementSpacingDouble, ElementSpacingDouble * 2);
        public static Thickness ModalPagePaddingThin = new Thickness(ElementSpacingHalf, ElementSpacingSingle * 2);

        public static Thickness FormPagePadding = new Thickness(0, ElementSpacingDouble * 2);
        /// <summary>
        /// Parsed from the hex string when the type initializes.
        /// </summary>
        public static Color iOSFormBackgroundColor = Color.FromHex("#F0EFF4");

        /// <summary>
        /// Kept as a hex string like AccentColor. Because it is static and not readonly, it can be
        /// reassigned at run time, unlike the constants.
        /// </summary>
        public static string FilterOffDefaultColor = "#ffffff";
    }
}
