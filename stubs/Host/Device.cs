// The host runner's commands: what a person does with the phone (look, tap, type, pick, switch, pinch,
// back, open the menu, answer an alert, tap a notification) and what they can see of the device (links and e-mails
// opened, notifications, the map's shapes), driven on the stand-in device's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Host
{
    public class Device
    {
        private readonly TextWriter _errors;
        private readonly List<object> _shown = new List<object>();

        public Device(TextWriter errors)
        {
            _errors = errors;
            StandInMainThread.UnhandledException += e => _errors.WriteLine("! " + e.GetType().Name + ": " + e.Message);
        }

        public void Start(Assembly app)
        {
            StandInMainThread.Start();
            StandInDevice.Launch(app);
            Settle(TimeSpan.FromSeconds(30));
        }

        /// <summary>Runs one command and gives what it prints.</summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            try
            {
                string result;
                switch (words[0])
                {
                    case "screen": result = StandInMainThread.Invoke(Screen); break;
                    case "wait":
                        Settle(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)), true);
                        return StandInMainThread.Invoke(Screen);
                    case "opened": lock (StandInDevice.Opened) result = string.Join(Environment.NewLine, StandInDevice.Opened); break;
                    case "clipboard": result = ((Android.Content.ClipboardManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ClipboardService)).Text ?? "(empty)"; break;
                    case "notifications": result = StandInMainThread.Invoke(Notifications); break;
                    case "map": result = StandInMainThread.Invoke(MapShapes); break;
                    case "alert": result = StandInMainThread.Invoke(Alert); break;
                    case "web":
                        result = Web(rest);
                        Settle(TimeSpan.FromSeconds(10));
                        result += Environment.NewLine + StandInMainThread.Invoke(Screen);
                        break;
                    default:
                        result = StandInMainThread.Invoke(() => Act(words[0], rest));
                        Settle(TimeSpan.FromSeconds(10));
                        if (result == null)
                            result = StandInMainThread.Invoke(Screen);
                        break;
                }
                return result;
            }
            catch (Exception e)
            {
                return "error: " + (e.InnerException ?? e).Message;
            }
        }

        /// <summary>Lets the app work until its main thread has been idle for a moment (or the time is up).</summary>
        private static void Settle(TimeSpan timeout, bool full = false)
        {
            var until = DateTime.UtcNow + timeout;
            var quiet = 0;
            while (DateTime.UtcNow < until && (full || quiet < 5))
            {
                StandInDevice.Alarms.RunDue(DateTimeOffset.UtcNow);
                StandInMainThread.Drain(TimeSpan.FromSeconds(1));
                Thread.Sleep(100);
                quiet = HeadlessPlatform.Alerts.Count + HeadlessPlatform.ActionSheets.Count > 0 ? 5 : quiet + 1;
            }
        }

        private string Act(string command, string rest)
        {
            switch (command)
            {
                case "tap": Tap(Find(rest)); return null;
                case "pinch":
                    var view = (View)Find(rest);
                    foreach (var pinch in view.GestureRecognizers.OfType<PinchGestureRecognizer>())
                    {
                        // Each pinch recognizer gets a single update between start and end, scale
                        // 2 about the view's centre, whereas a finger pinch on a device sends a
                        // stream of small scale steps.
                        pinch.SendPinchStarted(view, new Point(0.5, 0.5));
                        pinch.SendPinch(view, 2, new Point(0.5, 0.5));
                        pinch.SendPinchEnded(view);
                    }
                    return null;
                case "type":
                    var (target, text) = Split(rest);
                    switch (Find(target))
                    {
                        // The whole text arrives in one change and the search or Completed event
                        // follows at once, whereas on a device the text changes key by key and
                        // these events wait for the keyboard's action key.
                        case SearchBar search: search.Text = text; search.OnSearchButtonPressed(); break;
                        case InputView input: input.Text = text; (input as Entry)?.SendCompleted(); break;
                        case EntryCell cell: cell.Text = text; break;
                        case DatePicker date: date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture); break;
                        case TimePicker time: time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture); break;
                        default: throw new InvalidOperationException("not a text field: " + target);
                    }
                    return null;
                case "pick":
                    var (pickerName, item) = Split(rest);
                    var picker = (Picker)Find(pickerName);
                    var items = picker.ItemsSource?.Cast<object>().Select(i => picker.ItemDisplayBinding == null ? i?.ToString() : Display(picker, i)).ToList() ?? picker.Items.ToList();
                    var index = items.FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
                    picker.SelectedIndex = index >= 0 ? index : throw new InvalidOperationException("no item " + item);
                    return null;
                case "switch":
                    var (switchName, state) = Split(rest);
                    var on = state == "on";
                    switch (Find(switchName))
                    {
                        case Switch s: s.IsToggled = on; break;
                        case SwitchCell cell: cell.On = on; break;
                        default: throw new InvalidOperationException("not a switch: " + switchName);
                    }
                    return null;
                case "back": StandInDevice.CurrentActivity.OnBackPressed(); return null;
                case "menu":
                    var flyout = HeadlessPlatform.VisibleChain().OfType<FlyoutPage>().FirstOrDefault()
                        ?? throw new InvalidOperationException("this screen has no menu");
                    // As on Android: with its gesture off, the drawer is locked closed (no swipe, no toolbar button).
                    if (!flyout.IsGestureEnabled)
                        return "menu is off";
                    flyout.IsPresented = true;
                    return null;
                case "answer": return HeadlessPlatform.Answer(rest) ? null : "no alert is waiting";
                case "tapnotification":
                    // As the tray does: the notification's content intent is sent, and an auto-cancel one goes.
                    var tapped = StandInDevice.Notifications.GetActiveNotifications().Single(n => n.Id == int.Parse(rest, CultureInfo.InvariantCulture));
                    tapped.Notification.ContentIntent?.Send();
                    if (tapped.Notification.Flags.HasFlag(NotificationFlags.AutoCancel))
                        StandInDevice.Notifications.Cancel(tapped.Id);
                    return null;
                case "help": return Help;
                case "tapmap":
                    var (lat, lng) = Split(rest);
                    StandInDevice.Maps.Last().PerformClick(new Android.Gms.Maps.Model.LatLng(double.Parse(lat, CultureInfo.InvariantCulture), double.Parse(lng, CultureInfo.InvariantCulture)));
                    return null;
                case "movemap":
                    var to = rest.Split(' ').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                    var moved = StandInDevice.Maps.Last();
                    moved.MoveCamera(Android.Gms.Maps.CameraUpdateFactory.NewLatLngZoom(new Android.Gms.Maps.Model.LatLng(to[0], to[1]), to.Length > 2 ? (float)to[2] : moved.CameraPosition.Zoom));
                    return null;
                default: return "unknown command: " + command + Environment.NewLine + Help;
            }
        }

        public const string Help = "commands: screen, tap <index|text>, pinch <index>, type <index|placeholder> <text>, pick <index> <item>, "
            + "switch <index> on|off, back, menu, alert, answer <button>, opened, clipboard, notifications, tapnotification <id>, map, tapmap <lat> <lng>, movemap <lat> <lng> [zoom], web [link text|button text|url], wait <seconds>, quit";

        private static (string, string) Split(string rest)
        {
            var parts = rest.Split(' ', 2);
            return (parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        private object Find(string what)
        {
            if (_shown.Count == 0)
                Screen();
            if (int.TryParse(what, out var index) && index >= 0 && index < _shown.Count)
                return _shown[index];
            return _shown.FirstOrDefault(o => string.Equals(Text(o), what, StringComparison.OrdinalIgnoreCase))
                ?? _shown.FirstOrDefault(o => Text(o)?.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new InvalidOperationException("nothing on the screen is " + what);
        }

        private static void Tap(object target)
        {
            switch (target)
            {
                case Button button: button.SendClicked(); return;
                case ImageButton imageButton: imageButton.SendClicked(); return;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return;
                case ListItem listItem:
                    listItem.List.NotifyRowTapped(listItem.Index, listItem.Cell);
                    return;
                case CollectionItem collectionItem:
                    // Selection is set here whatever the view's SelectionMode, whereas on a device
                    // a tap selects nothing when the mode is None.
                    if (!TapGestures(collectionItem.View))
                        collectionItem.List.SelectedItem = collectionItem.Item;
                    return;
                case Cell cell:
                    if (cell is SwitchCell switchCell)
                        switchCell.On = !switchCell.On;
                    typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(cell, null);
                    return;
                case View view when TapGestures(view): return;
                case View view when view.Parent is View parent && TapGestures(parent): return;
                default: throw new InvalidOperationException("that can't be tapped");
            }
        }

        private static bool TapGestures(View view)
        {
            var taps = Gestures(view).OfType<TapGestureRecognizer>().ToList();
            taps.ForEach(t => t.SendTapped(view));
            return taps.Count > 0;
        }

        private string Screen()
        {
            _shown.Clear();
            var page = HeadlessPlatform.ShownPage;
            if (page == null)
                return "(no page: " + StandInDevice.CurrentActivity?.GetType().Name + ")";
            var output = new StringBuilder();
            output.AppendLine("== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? string.Empty : ": " + page.Title));
            foreach (var item in HeadlessPlatform.VisibleChain().SelectMany(p => p.ToolbarItems))
                Line(output, item, "toolbar", item.Text);
            Walk(output, page, 0);
            if (HeadlessPlatform.Alerts.Count + HeadlessPlatform.ActionSheets.Count > 0)
                output.AppendLine(Alert());
            return output.ToString().TrimEnd();
        }

        private void Walk(StringBuilder output, Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label: Line(output, label, "label", Text(label), Taps(label)); return;
                case Button button: Line(output, button, "button", button.Text ?? button.ImageSource?.ToString()); return;
                case ImageButton imageButton: Line(output, imageButton, "button", imageButton.Source?.ToString()); return;
                case Entry entry: Line(output, entry, "entry", $"{entry.Placeholder} = \"{(entry.IsPassword ? "***" : entry.Text)}\""); return;
                case Editor editor: Line(output, editor, "editor", $"{editor.Placeholder} = \"{editor.Text}\""); return;
                case SearchBar search: Line(output, search, "search", $"{search.Placeholder} = \"{search.Text}\""); return;
                case Switch toggle: Line(output, toggle, "switch", toggle.IsToggled ? "on" : "off"); return;
                case CheckBox check: Line(output, check, "checkbox", check.IsChecked ? "on" : "off"); return;
                case Picker picker: Line(output, picker, "picker", $"{picker.Title} = \"{(picker.SelectedItem == null ? null : Display(picker, picker.SelectedItem))}\""); return;
                case DatePicker date: Line(output, date, "date", date.Date.ToString("yyyy-MM-dd")); return;
                case TimePicker time: Line(output, time, "time", time.Time.ToString()); return;
                case WebView web: Line(output, web, "web", (web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html?.Length + " characters of html"); return;
                case Xamarin.Forms.Maps.Map map: Line(output, map, "map", "(see: map)"); return;
                // A picture the app loaded itself (from a stream) is shown; its own drawables only when tappable.
                case Image image: if (Taps(image) != null || image.Source is StreamImageSource) Line(output, image, "image", image.Source is StreamImageSource ? "(picture)" : image.Source?.ToString(), Taps(image)); return;
                case ListView list: Items(output, list); return;
                case CollectionView collection: Items(output, collection); return;
                case CarouselView carousel:
                    var pages = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    Line(output, carousel, "carousel", $"page {carousel.Position + 1} of {pages.Count}: {pages.ElementAtOrDefault(carousel.Position)}");
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                            output.AppendLine("  -- " + section.Title);
                        foreach (var cell in section)
                            CellLine(output, cell, cell, depth);
                    }
                    return;
            }
            if (element is View view && Taps(view) != null && !(element is Layout))
                Line(output, view, "view", Text(view), Taps(view));
            else if (element is Layout layout && Taps(layout) != null)
                Line(output, layout, "area", string.Join(" ", layout.Descendants().OfType<Label>().Where(l => Shown(l, layout)).Select(Text)), Taps(layout));
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(output, child, depth + 1);
        }

        private void Items(StringBuilder output, ListView list)
        {
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    output.AppendLine("  -- " + (group.HeaderContent is ViewCell header ? Text(header.View) : (group.HeaderContent as TextCell)?.Text ?? group.Name));
                    for (var i = 0; i < group.Count; i++)
                        CellLine(output, new ListItem(list, i, group[i]), group[i], 0);
                }
                return;
            }
            for (var i = 0; i < templated.Count; i++)
                CellLine(output, new ListItem(list, i, templated[i]), templated[i], 0);
        }

        private void Items(StringBuilder output, CollectionView collection)
        {
            var index = 0;
            foreach (var item in collection.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var template = collection.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, collection) : collection.ItemTemplate;
                var view = template?.CreateContent() as View;
                if (view != null)
                {
                    view.BindingContext = item;
                    view.Parent = collection;
                }
                var text = view == null ? item?.ToString() : string.Join(" | ", view.Descendants().OfType<Label>().Where(l => l.IsVisible).Select(Text).Where(t => !string.IsNullOrEmpty(t)));
                Line(output, new CollectionItem(collection, item, view), "item", text);
                index++;
            }
        }

        private void CellLine(StringBuilder output, object tappable, Cell cell, int depth)
        {
            switch (cell)
            {
                case SwitchCell s: Line(output, s, "switch", $"{s.Text}: {(s.On ? "on" : "off")}"); break;
                case EntryCell e: Line(output, e, "entry", $"{e.Label} {e.Placeholder} = \"{e.Text}\""); break;
                case TextCell t: Line(output, tappable, "item", string.Join(" | ", new[] { t.Text, t.Detail }.Where(x => !string.IsNullOrEmpty(x)))); break;
                case ViewCell v when v.View != null:
                    var texts = v.View.Descendants().Prepend(v.View).OfType<VisualElement>().Where(e => Shown(e, v.View) && !(e is ImageButton));
                    Line(output, tappable, "item", string.Join(" | ", texts.Select(e => e is Switch sw ? (sw.IsToggled ? "[on]" : "[off]") : Text(e)).Where(x => !string.IsNullOrEmpty(x))));
                    foreach (var control in v.View.Descendants().Where(e => e is Switch || e is Button || e is Entry || e is Picker).Cast<VisualElement>().Where(e => Shown(e, v.View)))
                        Walk(output, control, depth + 1);
                    break;
                default: Line(output, tappable, "item", (cell as ImageCell)?.Text ?? cell.GetType().Name); break;
            }
        }

        /// <summary>
        /// What the shown web view's engine would do: the page it is at is fetched (from the stand-in server only), each
        /// redirect being a navigation its client may take over; with a link's text or an address, that link is followed
        /// the same way first. Gives the page's text and links.
        /// </summary>
        private string Web(string target)
        {
            var view = StandInMainThread.Invoke(() => (HeadlessPlatform.GetRenderer(HeadlessPlatform.VisibleChain().SelectMany(p => p.Descendants()).OfType<WebView>().LastOrDefault()
                ?? throw new InvalidOperationException("no web view is shown")) as WebViewRenderer)?.Control);
            System.Net.Http.HttpContent posted = null;
            if (target.Length > 0)
            {
                if (_webPage.Url != StandInMainThread.Invoke(() => view.Url))
                    FetchPage(view);
                var link = WebLinks().FirstOrDefault(l => string.Equals(l.Text, target, StringComparison.OrdinalIgnoreCase)).Url;
                var form = link == null ? WebForms().FirstOrDefault(f => string.Equals(f.Button, target, StringComparison.OrdinalIgnoreCase)) : default;
                var url = new Uri(new Uri(_webPage.Url), link ?? form.Action ?? target).ToString();
                // A form's post goes to its action without asking the web view's client, as on Android.
                if (form.Fields != null)
                    posted = new System.Net.Http.FormUrlEncodedContent(form.Fields);
                StandInMainThread.Invoke(() => { if (posted != null) view.LoadUrl(url); else Navigate(view, url); });
            }
            if (FetchPage(view, posted) is { } refused)
                return refused;
            // Only tags and the title are removed, so the contents of script and style elements
            // stay in the text, unlike on a rendered page.
            var text = System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(_webPage.Html, "<title>.*?</title>|<[^>]+>", " "), @"\s+", " ");
            return $"web at {_webPage.Url}:{System.Net.WebUtility.HtmlDecode(text).TrimEnd()}"
                + string.Concat(WebLinks().Select(l => $"{Environment.NewLine}  link {l.Text} -> {l.Url}"))
                + string.Concat(WebForms().Select(f => $"{Environment.NewLine}  button {f.Button} -> post {f.Action}"));
        }

        private static readonly System.Net.Http.HttpClient WebClient = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false });
        private (string Url, string Html) _webPage;

        private string FetchPage(Android.Webkit.WebView view, System.Net.Http.HttpContent posted = null)
        {
            // At most ten redirects are followed here, whereas the Chromium-based Android WebView
            // allows twenty.
            for (var hops = 0; hops < 10; hops++)
            {
                var url = StandInMainThread.Invoke(() => view.Url);
                if (!url.StartsWith($"https://{Environment.GetEnvironmentVariable("GUARDIAN_SERVER")}/", StringComparison.Ordinal))
                    return $"web at {url}: not the stand-in server's, not loaded";
                // A post's redirect is fetched with GET, as browsers do.
                using var request = new System.Net.Http.HttpRequestMessage(posted == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post, url) { Content = posted };
                // Every redirect after the first request is fetched with GET, whereas a browser
                // does this after 301, 302 and 303 but repeats the POST with its body after 307
                // and 308.
                posted = null;
                foreach (var header in StandInMainThread.Invoke(() => view.AdditionalHttpHeaders) ?? new Dictionary<string, string>())
                    request.Headers.Add(header.Key, header.Value);
                using var response = WebClient.SendAsync(request).Result;
                _webPage = (url, response.Content.ReadAsStringAsync().Result);
                if (response.Headers.Location == null)
                    return null;
                var next = new Uri(new Uri(url), response.Headers.Location).ToString();
                StandInMainThread.Invoke(() => Navigate(view, next));
            }
            return "web: too many redirects";
        }

        private static void Navigate(Android.Webkit.WebView view, string url)
        {
            if (!view.WebViewClient.ShouldOverrideUrlLoading(view, new WebRequest(url)))
                view.LoadUrl(url);
        }

        /// <summary>
        /// Only anchors written as &lt;a ... href="..."&gt; with double quotes on a single line are
        /// found, and the link text keeps any inner tags, whereas a browser finds links written in
        /// any of HTML's forms.
        /// </summary>
        private IEnumerable<(string Text, string Url)> WebLinks() =>
            System.Text.RegularExpressions.Regex.Matches(_webPage.Html ?? string.Empty, "<a [^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>")
                .Select(m => (System.Net.WebUtility.HtmlDecode(m.Groups[2].Value), System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)));

        /// <summary>The page's post forms: each one's button text, action and fields (its inputs' names and values).</summary>
        private IEnumerable<(string Button, string Action, Dictionary<string, string> Fields)> WebForms() =>
            System.Text.RegularExpressions.Regex.Matches(_webPage.Html ?? string.Empty, "<form ([^>]*method=\"post\"[^>]*)>(.*?)</form>", System.Text.RegularExpressions.RegexOptions.Singleline)
                .Select(m => (System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(m.Groups[2].Value, "<button[^>]*>(.*?)</button>").Groups[1].Value),
                    System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(m.Groups[1].Value, "action=\"([^\"]*)\"").Groups[1].Value),
                    System.Text.RegularExpressions.Regex.Matches(m.Groups[2].Value, "<input [^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"")
                        .ToDictionary(i => System.Net.WebUtility.HtmlDecode(i.Groups[1].Value), i => System.Net.WebUtility.HtmlDecode(i.Groups[2].Value))));

        private class WebRequest : Java.Lang.Object, Android.Webkit.IWebResourceRequest
        {
            public WebRequest(string url) => Url = Android.Net.Uri.Parse(url);

            public Android.Net.Uri Url { get; }
        }

        /// <summary>Whether the element and each of its parents up to top are visible.</summary>
        private static bool Shown(Element element, Element top)
        {
            for (var e = element; e != null && e != top.Parent; e = e.Parent)
                if (e is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }

        private void Line(StringBuilder output, object target, string kind, string text, string suffix = null)
        {
            output.AppendLine($"[{_shown.Count}] {kind} {text}{(suffix == null ? string.Empty : " " + suffix)}".TrimEnd());
            _shown.Add(target);
        }

        private static string Taps(View view) =>
            Gestures(view).Any(g => g is TapGestureRecognizer || g is PinchGestureRecognizer)
                ? "(" + string.Join(",", Gestures(view).Select(g => g is PinchGestureRecognizer ? "pinch" : "tap").Distinct()) + ")"
                : null;

        /// <summary>A view's gestures, with those of a label's spans (a tap on the label reaches them, as on the text).</summary>
        private static IEnumerable<IGestureRecognizer> Gestures(View view) =>
            view.GestureRecognizers.Concat((view as Label)?.FormattedText?.Spans.SelectMany(s => s.GestureRecognizers) ?? Enumerable.Empty<IGestureRecognizer>());

        private static string Text(object o)
        {
            switch (o)
            {
                case Label label: return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                case Button button: return button.Text;
                case ImageButton imageButton: return imageButton.Source?.ToString();
                case ToolbarItem item: return item.Text;
                case Entry entry: return entry.Placeholder;
                case Editor editor: return editor.Placeholder;
                case Picker picker: return picker.Title;
                case TextCell cell: return cell.Text;
                case SwitchCell cell: return cell.Text;
                case ListItem item: return (item.Cell as TextCell)?.Text ?? string.Join(" ", (item.Cell as ViewCell)?.View?.Descendants().OfType<Label>().Select(Text) ?? new string[0]);
                case CollectionItem item: return string.Join(" ", item.View?.Descendants().OfType<Label>().Select(Text) ?? new string[0]);
                case Layout layout: return string.Join(" ", layout.Descendants().OfType<Label>().Where(l => Shown(l, layout)).Select(Text));
                default: return null;
            }
        }

        private static string Display(Picker picker, object item)
        {
            if (picker.ItemDisplayBinding is Binding binding && !string.IsNullOrEmpty(binding.Path))
                return item.GetType().GetProperty(binding.Path)?.GetValue(item)?.ToString();
            return item?.ToString();
        }

        private static string Alert()
        {
            if (HeadlessPlatform.Alerts.Count > 0)
            {
                var a = HeadlessPlatform.Alerts[0];
                return $"alert: {a.Title} | {a.Message} | buttons: {string.Join(", ", new[] { a.Accept, a.Cancel }.Where(b => b != null))}";
            }
            if (HeadlessPlatform.ActionSheets.Count > 0)
            {
                var s = HeadlessPlatform.ActionSheets[0];
                return $"action sheet: {s.Title} | buttons: {string.Join(", ", s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null))}";
            }
            return "no alert";
        }

        private static string Notifications() =>
            string.Join(Environment.NewLine, StandInDevice.Notifications.Active.Select(n =>
                $"[{n.Id}] {n.Notification.Extras?.GetString(Notification.ExtraTitle)} | {n.Notification.Extras?.GetString(Notification.ExtraText)}"));

        private static string MapShapes()
        {
            var output = new StringBuilder();
            foreach (var map in StandInDevice.Maps)
            {
                var camera = map.CameraPosition;
                output.AppendLine($"map at {camera.Target.Latitude:0.####},{camera.Target.Longitude:0.####} zoom {camera.Zoom:0.#} my-location {(map.MyLocationEnabled ? "on" : "off")}");
                foreach (var p in map.Polygons)
                    output.AppendLine($"polygon {p.Id} {p.Points.Count} points fill #{p.FillColor:X8} stroke #{p.StrokeColor:X8} width {p.StrokeWidth}{Zone(map, p.Id)}");
                foreach (var c in map.Circles)
                    output.AppendLine($"circle {c.Id} at {c.Center.Latitude:0.####},{c.Center.Longitude:0.####} radius {c.Radius:0}m fill #{c.FillColor:X8} stroke #{c.StrokeColor:X8}{Zone(map, c.Id)}");
                foreach (var l in map.Polylines)
                    output.AppendLine($"polyline {l.Id} {l.Points.Count} points #{l.Color:X8}{Zone(map, l.Id)}");
                foreach (var m in map.Markers)
                    output.AppendLine($"marker {m.Id} {m.Title} at {m.Position.Latitude:0.####},{m.Position.Longitude:0.####}{Zone(map, m.Id)}");
                foreach (var t in map.TileOverlays)
                    output.AppendLine($"tiles {t.Id} {t.TileProvider?.GetType().Name}");
            }
            return output.Length == 0 ? "no map" : output.ToString().TrimEnd();
        }

        /// <summary>" | name (category)" of the feature a shape was drawn for, from its map renderer's shape lookup.</summary>
        private static string Zone(Android.Gms.Maps.GoogleMap map, string shapeId)
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var element in HeadlessPlatform.VisibleChain(false).SelectMany(p => p.Descendants()).OfType<TALRETRA.Guardian.Common.Controls.CustomMap>())
            {
                if (HeadlessPlatform.GetRenderer(element) is TALRETRA.Guardian.Droid.Shared.Renderers.CustomMapRenderer renderer
                    && typeof(TALRETRA.Guardian.Droid.Shared.Renderers.CustomMapRenderer).GetField("_currentMap", Private).GetValue(renderer) == map
                    && typeof(TALRETRA.Guardian.Droid.Shared.Renderers.CustomMapRenderer).GetField("_featureCache", Private).GetValue(renderer)
                        is TALRETRA.Guardian.Droid.Shared.Renderers.CustomMapRendererCache cache
                    && cache.GetByShapeId(shapeId) is { } feature
                    && TALRETRA.Guardian.Common.Extensions.GeoJsonExtensions.AsAAFeature(feature) is { } zone)
                    return $" | {zone.Name} ({zone.Category})";
            }
            return string.Empty;
        }

        private class ListItem
        {
            public ListItem(ListView list, int index, Cell cell)
            {
                List = list;
                Index = index;
                Cell = cell;
            }

            public ListView List { get; }
            public int Index { get; }
            public Cell Cell { get; }
        }

        private class CollectionItem
        {
            public CollectionItem(CollectionView list, object item, View view)
            {
                List = list;
                Item = item;
                View = view;
            }

            public CollectionView List { get; }
            public object Item { get; }
            public View View { get; }
        }
    }
}
