using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Droid.Shared.Renderers;
using Xamarin.Forms;

// The renderers both apps use, registered once beside them.
[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
[assembly: ExportRenderer(typeof(AuthenticationPage), typeof(AuthenticationPageRenderer))]
[assembly: ExportRenderer(typeof(CenterTextDatePicker), typeof(CenterTextDatePickerRenderer))]
[assembly: ExportRenderer(typeof(CenterTextPicker), typeof(CenterTextPickerRenderer))]
[assembly: ExportRenderer(typeof(CenterTextTimePicker), typeof(CenterTextTimePickerRenderer))]
[assembly: ExportRenderer(typeof(CustomContentPageNoBackBtn), typeof(CustomContentPageNoBackBtnRenderer))]
[assembly: ExportRenderer(typeof(BorderedEntry), typeof(CustomEntryRenderer))]
[assembly: ExportRenderer(typeof(BorderedPicker), typeof(CustomPickerRenderer))]
[assembly: ExportRenderer(typeof(TintedSwitchCell), typeof(CustomSwitchRenderer))]
[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
[assembly: ExportRenderer(typeof(FullWidthWebView), typeof(FullWidthWebViewRender))]
