/*
 * Switches a ContentView's content between caller-supplied views according to a status and whether
 * a source list is empty. Every bindable property and every change in an observable source funnels
 * into UpdateContent. UpdateContent picks one view and assigns it only when it differs, so Status
 * can be set before or after the views.
 */
using System.Collections;
using System.Collections.Specialized;
using TALRETRA.Guardian.Common.Models;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// Shows one of its views by Status: LoadingView while loading; once loaded, HasItemsView when
    /// Source has items and NoItemsView when it is empty; NoNetworkView on a network issue; and
    /// ErrorView on an error (NoNetworkView when no ErrorView is given).
    /// </summary>
    public class StatusListControl : ContentView
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(IEnumerable), typeof(StatusListControl), null,
                propertyChanged: (b, o, n) => ((StatusListControl)b).OnSourceChanged(o, n));

        /// <summary>
        /// Defaults to Loading, so until Status is set the control shows LoadingView.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(ContentViewStatus), typeof(StatusListControl), ContentViewStatus.Loading,
                propertyChanged: (b, o, n) => ((StatusListControl)b).UpdateContent());

        public static readonly BindableProperty LoadingViewProperty = CreateViewProperty(nameof(LoadingView));
        public static readonly BindableProperty HasItemsViewProperty = CreateViewProperty(nameof(HasItemsView));
        public static readonly BindableProperty NoItemsViewProperty = CreateViewProperty(nameof(NoItemsView));
        public static readonly BindableProperty NoNetworkViewProperty = CreateViewProperty(nameof(NoNetworkView));
        public static readonly BindableProperty ErrorViewProperty = CreateViewProperty(nameof(ErrorView));

        public StatusListControl()
        {
            // Runs once with the defaults; while LoadingView is still null nothing is shown.
            UpdateContent();
        }

        public IEnumerable Source
        {
            get => (IEnumerable)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ContentViewStatus Status
        {
            get => (ContentViewStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public View LoadingView { get => (View)GetValue(LoadingViewProperty); set => SetValue(LoadingViewProperty, value); }
        public View HasItemsView { get => (View)GetValue(HasItemsViewProperty); set => SetValue(HasItemsViewProperty, value); }
        public View NoItemsView { get => (View)GetValue(NoItemsViewProperty); set => SetValue(NoItemsViewProperty, value); }
        public View NoNetworkView { get => (View)GetValue(NoNetworkViewProperty); set => SetValue(NoNetworkViewProperty, value); }
        public View ErrorView { get => (View)GetValue(ErrorViewProperty); set => SetValue(ErrorViewProperty, value); }

        private static BindableProperty CreateViewProperty(string name) =>
            BindableProperty.Create(name, typeof(View), typeof(StatusListControl), null,
                propertyChanged: (b, o, n) => ((StatusListControl)b).UpdateContent());

        /// <summary>
        /// Keeps only the current collection subscribed, so items added to or removed from the
        /// bound list re-evaluate HasItemsView versus NoItemsView.
        /// </summary>
        private void OnSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            UpdateContent();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateContent();

        /// <summary>
        /// Status is read first; the source is inspected only in the default branch.
        /// </summary>
        private void UpdateContent()
        {
            View view;
            switch (Status)
            {
                case ContentViewStatus.Loading:
                    view = LoadingView;
                    break;
                case ContentViewStatus.NetworkIssue:
                    view = NoNetworkView;
                    break;
                case ContentViewStatus.Error:
                    view = ErrorView ?? NoNetworkView;
                    break;
                // Any other status, including the loaded one, chooses by content: a source with at
                // least one item gets HasItemsView, an empty or null one gets NoItemsView.
                default:
                    view = HasItems() ? HasItemsView : NoItemsView;
                    break;
            }

            // Reassigning only on a real change leaves the current view in place when, for
            // example, an item is added to a list that already had items.
            if (!ReferenceEquals(Content, view))
                Content = view;
        }

        /// <summary>
        /// Only the first element is requested, so a long or lazy source is not walked in full; a
        /// null Source counts as empty.
        /// </summary>
        private bool HasItems() => Source?.GetEnumerator().MoveNext() == true;
    }
}
