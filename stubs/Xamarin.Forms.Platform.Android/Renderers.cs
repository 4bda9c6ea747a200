// Stand-in for Xamarin.Forms.Platform.Android's renderers (no Android here): the renderer base classes the app
// derives from, the Export*Renderer attributes, and the helpers it calls. A renderer is handed its element with
// SetElement, which raises OnElementChanged and forwards the element's PropertyChanged to OnElementPropertyChanged.
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using AColor = global::Android.Graphics.Color;
using AContext = global::Android.Content.Context;
using AEditText = global::Android.Widget.EditText;
using ASwitch = global::Android.Widget.Switch;
using ATextView = global::Android.Widget.TextView;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;
using AWebView = global::Android.Webkit.WebView;
using Bitmap = global::Android.Graphics.Bitmap;
using BitmapFactory = global::Android.Graphics.BitmapFactory;

// As the real platform does: a Forms WebView with no renderer of the app's own gets the platform's.
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Xamarin.Forms.Platform.Android.WebViewRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
    {
        public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        /// <summary>
        /// Only the element is swapped here; no renderers are made for the element's children,
        /// unlike the platform, which creates and adds one for each child.
        /// </summary>
        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= ElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        /// <summary>
        /// Empty in this stub, whereas the platform's base updates the native view for properties
        /// such as IsEnabled and InputTransparent.
        /// </summary>
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>The platform's own handling of a property change, before the renderer's.</summary>
        private protected virtual void PlatformElementPropertyChanged(PropertyChangedEventArgs e)
        {
        }

        void ElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PlatformElementPropertyChanged(e);
            OnElementPropertyChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= ElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>A renderer with a native view (Control), made by CreateNativeControl when the first element comes.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null && CreateNativeControl() is TNativeView control)
                SetNativeControl(control);
            base.OnElementChanged(e);
        }

        /// <summary>The native view fills the renderer.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Control?.Layout(0, 0, r - l, b - t);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Control?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(AContext context) : base(context)
        {
        }
    }

    public class FormsEditText : AEditText
    {
        public FormsEditText(AContext context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(AContext context) : base(context)
        {
        }

        /// <summary>
        /// The native field is never given the entry's text, placeholder, colours or keyboard, and
        /// typing does not write back to Entry.Text, unlike the platform's EntryRenderer.
        /// </summary>
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class PickerRenderer : ViewRenderer<Picker, AEditText>
    {
        public PickerRenderer(AContext context) : base(context)
        {
        }

        /// <summary>
        /// The field shows none of the picker's items or selected value and opens no dialog when
        /// tapped; the date and time picker renderers below likewise show nothing of their element.
        /// </summary>
        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, AEditText>
    {
        public DatePickerRenderer(AContext context) : base(context)
        {
        }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, AEditText>
    {
        public TimePickerRenderer(AContext context) : base(context)
        {
        }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    /// <summary>Loads the element's source (a URL or HTML) into the native web view, again when the source changes.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public WebViewRenderer(AContext context) : base(context)
        {
        }

        protected override AWebView CreateNativeControl() => new AWebView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // No WebViewClient is set here, so Navigating and Navigated are never raised, and
            // GoBack, GoForward and EvaluateJavaScript are not handled, unlike the platform's
            // renderer.
            e.NewElement?.Source?.Load(this);
        }

        private protected override void PlatformElementPropertyChanged(PropertyChangedEventArgs e)
        {
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Element.Source?.Load(this);
        }

        public void LoadUrl(string url) => Control.LoadUrl(url);

        public void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);
    }

    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context) => GetCellCore(item, convertView, parent, context);

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context) => new BaseCellView(context, item);
    }

    public class SwitchCellRenderer : CellRenderer
    {
        /// <summary>
        /// convertView is never reused, the switch is set from cell.On only once and toggling it
        /// does not change the cell, unlike the platform's SwitchCellRenderer.
        /// </summary>
        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            var cell = (SwitchCell)item;
            var view = new SwitchCellView(context, item) { MainText = cell.Text };
            ((ASwitch)view.AccessoryView).Checked = cell.On;
            return view;
        }
    }

    /// <summary>A cell's row: an image, a panel with the main and detail texts, and an accessory view.</summary>
    public class BaseCellView : AViewGroup
    {
        readonly ATextView _mainText;
        readonly ATextView _detailText;
        Color _mainTextColor = Color.Default;
        Color _defaultMainTextColor = Color.Default;

        public BaseCellView(AContext context, Cell cell) : base(context)
        {
            Cell = cell;
            var panel = new AViewGroup(context);
            panel.AddView(_mainText = new ATextView(context));
            panel.AddView(_detailText = new ATextView(context));
            // This first child is a plain view that never shows the cell's image, unlike the
            // platform's BaseCellView, which loads it into an image view.
            AddView(new AView(context));
            AddView(panel);
        }

        public Cell Cell { get; }

        public AView AccessoryView { get; private set; }

        public string MainText
        {
            get => _mainText.Text;
            set => _mainText.Text = value;
        }

        public string DetailText
        {
            get => _detailText.Text;
            set => _detailText.Text = value;
        }

        public void SetAccessoryView(AView view)
        {
            if (AccessoryView != null)
                RemoveView(AccessoryView);
            AccessoryView = view;
            AddView(view);
        }

        public void SetMainTextColor(Color color)
        {
            _mainTextColor = color;
            _mainText.SetTextColor((color.IsDefault ? _defaultMainTextColor : color).ToAndroid());
        }

        public void SetDetailTextColor(Color color) => _detailText.SetTextColor(color.ToAndroid());

        /// <summary>The main text's colour while SetMainTextColor was given Color.Default.</summary>
        public void SetDefaultMainTextColor(Color defaultColor)
        {
            _defaultMainTextColor = defaultColor;
            SetMainTextColor(_mainTextColor);
        }
    }

    public class SwitchCellView : BaseCellView
    {
        public SwitchCellView(AContext context, Cell cell) : base(context, cell) => SetAccessoryView(new ASwitch(context));
    }

    public static class ColorExtensions
    {
        /// <summary>Color.Default, which has no colour of its own, becomes black, Android's default text colour.</summary>
        public static AColor ToAndroid(this Color self) => self.IsDefault
            ? AColor.Black
            : new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public sealed class StreamImagesourceHandler
    {
        /// <summary>The image of a stream image source, or null for other sources and empty streams.</summary>
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, AContext context, CancellationToken cancelationToken = default)
        {
            if (!(imagesource is IStreamImageSource source))
                return null;
            using (var stream = await source.GetStreamAsync(cancelationToken).ConfigureAwait(false))
                return stream == null ? null : BitmapFactory.DecodeStream(stream);
        }
    }
}
