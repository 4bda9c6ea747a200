// Stand-in for Mono.Android's Android.Views, Android.Widget and Android.Webkit (no Android here): views are kept as
// a tree of objects and not drawn; only the members this app calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Center = 17,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }

        public ViewGroup Parent { get; internal set; }

        public bool IsAttachedToWindow { get; private set; }

        public Drawable Background { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>Places the view (in pixels, relative to its parent); OnLayout is told whether that changed anything.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow)
                return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow)
                return;
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        /// <summary>
        /// A child that already has a parent is added again here without complaint, whereas
        /// Android's ViewGroup throws IllegalStateException until the child is removed from its old
        /// parent.
        /// </summary>
        public void AddView(View child)
        {
            _children.Add(child);
            child.Parent = this;
            if (IsAttachedToWindow)
                child.DispatchAttachedToWindow();
        }

        public void RemoveView(View child)
        {
            if (!_children.Remove(child))
                return;
            child.Parent = null;
            child.DispatchDetachedFromWindow();
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in _children.ToArray())
                child.DispatchAttachedToWindow();
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in _children.ToArray())
                child.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public GravityFlags Gravity { get; set; }

        public Color TextColor { get; private set; } = Color.Black;

        public Typeface Typeface { get; private set; }

        public void SetTextColor(Color color) => TextColor = color;

        /// <summary>
        /// The style argument is ignored in this stub and only the typeface is kept; Android's
        /// TextView applies the style and fakes bold or italic when the typeface lacks it.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : TextView
    {
        public CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }

        public ColorStateList ButtonTintList { get; set; }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; set; } = new Drawable();

        public ColorStateList TrackTintList { get; set; }

        public PorterDuff.Mode TrackTintMode { get; set; }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    /// <summary>Stand-in: a web view with no engine; a load records the address and its headers and reports the page finished.</summary>
    public class WebView : View
    {
        WebViewClient _client = new WebViewClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public int Progress { get; private set; }

        public string Url { get; private set; }

        /// <summary>The headers the last load was given, sent with its request (the host runner fetches the page).</summary>
        public IDictionary<string, string> AdditionalHttpHeaders { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public WebViewClient WebViewClient => _client;

        public void LoadUrl(string url) => LoadUrl(url, null);

        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) => Load(url, additionalHttpHeaders);

        /// <summary>
        /// The data, MIME type and encoding are ignored and nothing is displayed, so only the
        /// address is recorded; Android's WebView shows the given data.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) =>
            Load(historyUrl ?? baseUrl ?? "about:blank");

        public void Reload()
        {
            if (Url != null)
                Load(Url, AdditionalHttpHeaders);
        }

        void Load(string url, IDictionary<string, string> headers = null)
        {
            Url = url;
            AdditionalHttpHeaders = headers;
            // Progress is 100 as soon as a load begins, whereas Android's WebView raises it step
            // by step while the page loads.
            Progress = 100;
            var client = _client;
            MainLoop.Post(() => client.OnPageFinished(this, url));
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        /// <summary>
        /// A fixed user agent in this stub; on a device the default comes from the installed
        /// WebView.
        /// </summary>
        public string UserAgentString { get; set; } =
            "Mozilla/5.0 (Linux; Android 13; StandIn) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/120.0.0.0 Mobile Safari/537.36";
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

        [Obsolete]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) => handler.Cancel();
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public bool Cancelled { get; private set; }

        public void Cancel() => Cancelled = true;
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The stand-in web view keeps no cookies, so there are none to remove.</summary>
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// The callback gets null here, whereas Android's CookieManager passes a Boolean telling
        /// whether any cookie was removed.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback) => callback?.OnReceiveValue(null);
    }
}
