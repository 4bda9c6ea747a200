// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and the platform behind it (no
// Android here): LoadApplication sets the app going (start, sleep, resume with the activity), the
// page on top gets its Appearing/Disappearing, the renderers the app registered with ExportRenderer
// are created for the shown page's elements and handed them, and alerts and action sheets wait for
// the host's answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private Application _application;
        private bool _started;
        private bool _sleeping;

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            HeadlessPlatform.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application != null && !_started)
            {
                _started = true;
                _application.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_application != null && _sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }
        }

        protected override void OnPause()
        {
            if (_application != null && _started && !_sleeping)
            {
                _sleeping = true;
                _application.SendSleep();
            }
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            if (_application != null && HeadlessPlatform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }

    /// <summary>What the headless platform shows: the page on top, its renderers, and the alerts waiting.</summary>
    public static class HeadlessPlatform
    {
        private static readonly ConditionalWeakTable<object, object> Renderers = new ConditionalWeakTable<object, object>();
        private static Application _application;
        private static Page _shown;
        private static List<Page> _appeared = new List<Page>();

        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        public static List<ActionSheetArguments> ActionSheets { get; } = new List<ActionSheetArguments>();

        public static Page ShownPage => _shown;

        internal static void Load(Application application)
        {
            _application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(application, Page.AlertSignalName, (_, args) => Alerts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(application, Page.ActionSheetSignalName, (_, args) => ActionSheets.Add(args));
            StandInMainThread.Idle += Refresh;
            Refresh();
        }

        /// <summary>The page on top: the last modal page or the main page, through its containers to the page shown (the menu while it is open, unless <paramref name="menu"/> is false).</summary>
        public static IEnumerable<Page> VisibleChain(bool menu = true)
        {
            var modal = _application?.NavigationProxy.ModalStack;
            var page = modal != null && modal.Count > 0 ? modal[modal.Count - 1] : _application?.MainPage;
            while (page != null)
            {
                yield return page;
                switch (page)
                {
                    case FlyoutPage flyout: page = flyout.IsPresented && menu ? flyout.Flyout : flyout.Detail; break;
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    case TabbedPage tabbed: page = tabbed.CurrentPage; break;
                    default: page = null; break;
                }
            }
        }

        public static void Refresh()
        {
            if (_application == null)
                return;
            var chain = VisibleChain().ToList();
            var leaf = chain.LastOrDefault();
            _shown = leaf;
            // The pages shown are on the platform, as on Android; their alerts (waiting until then) go out.
            chain.ForEach(p => p.IsPlatformEnabled = true);
            // An open menu is a drawer over the page under it, which stays appeared as on Android.
            var appeared = new[] { VisibleChain(false).LastOrDefault(), leaf }.Where(p => p != null).Distinct().ToList();
            var old = _appeared;
            _appeared = appeared;
            old.Except(appeared).ToList().ForEach(p => p.SendDisappearing());
            appeared.Except(old).ToList().ForEach(p => p.SendAppearing());
            foreach (var element in chain.Cast<Element>().Concat(leaf?.Descendants() ?? Enumerable.Empty<Element>()))
                GetRenderer(element);
        }

        /// <summary>The renderer the app registered for the element's type, created and handed the element on first use.</summary>
        public static object GetRenderer(Element element)
        {
            if (Renderers.TryGetValue(element, out var existing))
                return existing;
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            if (type == null)
                return null;
            var renderer = type.GetConstructor(new[] { typeof(global::Android.Content.Context) }) != null
                ? Activator.CreateInstance(type, Forms.Context)
                : Activator.CreateInstance(type);
            Renderers.Add(element, renderer);
            if (renderer is IVisualElementRenderer visual && element is VisualElement visualElement)
                visual.SetElement(visualElement);
            else if (renderer is CellRenderer cellRenderer && element is Cell cell)
                cellRenderer.GetCell(cell, null, null, Forms.Context);
            return renderer;
        }

        public static bool SendBackButtonPressed()
        {
            // An open menu (the drawer) closes first, as on Android.
            if (VisibleChain().OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented) is FlyoutPage menu)
            {
                menu.IsPresented = false;
                return true;
            }
            var modal = _application.NavigationProxy.ModalStack;
            if (modal.Count > 0)
            {
                if (!modal[modal.Count - 1].SendBackButtonPressed())
                    _application.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return _application.MainPage?.SendBackButtonPressed() ?? false;
        }

        /// <summary>Answers the alert or action sheet waiting, with the text of one of its buttons.</summary>
        public static bool Answer(string button)
        {
            if (Alerts.Count > 0)
            {
                var alert = Alerts[0];
                Alerts.RemoveAt(0);
                alert.SetResult(string.Equals(button, alert.Accept, StringComparison.OrdinalIgnoreCase));
                return true;
            }
            if (ActionSheets.Count > 0)
            {
                var sheet = ActionSheets[0];
                ActionSheets.RemoveAt(0);
                sheet.SetResult(button);
                return true;
            }
            return false;
        }
    }
}
