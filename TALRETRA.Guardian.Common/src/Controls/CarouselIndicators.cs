/*
 * Draws carousel indicators as a horizontal row of icon-font labels, rebuilt from scratch whenever
 * any property, the item count or Position changes. Rebuild counts the items, then lays out a
 * previous arrow, one glyph per item and a next arrow. Every tap just assigns Position. Because
 * Position is two-way bound, the carousel follows, and that assignment triggers the next rebuild.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// A row of icon-font glyphs for a carousel: a "previous" arrow, one dot per item of
    /// ItemsSource (SelectedIcon at Position, UnselectedIcon elsewhere) and a "next" arrow.
    /// Tapping an arrow or a dot moves Position.
    /// </summary>
    public class CarouselIndicators : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), null,
                propertyChanged: (b, o, n) => ((CarouselIndicators)b).OnItemsSourceChanged(o, n));

        /// <summary>
        /// Two-way, so taps written here flow back to the bound carousel. Position is not clamped,
        /// and a value at or past the item count selects no dot and hides the next arrow.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselIndicators)b).Rebuild());

        public static readonly BindableProperty IconSizeProperty = CreateProperty(nameof(IconSize), typeof(double), 10.0);
        public static readonly BindableProperty SelectedIconProperty = CreateProperty(nameof(SelectedIcon), typeof(string), null);
        public static readonly BindableProperty UnselectedIconProperty = CreateProperty(nameof(UnselectedIcon), typeof(string), null);
        public static readonly BindableProperty PreviousIconProperty = CreateProperty(nameof(PreviousIcon), typeof(string), null);
        public static readonly BindableProperty NextIconProperty = CreateProperty(nameof(NextIcon), typeof(string), null);

        public CarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public double IconSize { get => (double)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }
        public string SelectedIcon { get => (string)GetValue(SelectedIconProperty); set => SetValue(SelectedIconProperty, value); }
        public string UnselectedIcon { get => (string)GetValue(UnselectedIconProperty); set => SetValue(UnselectedIconProperty, value); }
        public string PreviousIcon { get => (string)GetValue(PreviousIconProperty); set => SetValue(PreviousIconProperty, value); }
        public string NextIcon { get => (string)GetValue(NextIconProperty); set => SetValue(NextIconProperty, value); }

        private static BindableProperty CreateProperty(string name, System.Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(CarouselIndicators), defaultValue,
                propertyChanged: (b, o, n) => ((CarouselIndicators)b).Rebuild());

        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one, so adds
        /// and removes in an observable source redraw the dots.
        /// </summary>
        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // All children are discarded and recreated each time, so the labels carry no state
            // between rebuilds.
            Children.Clear();
            var count = 0;
            if (ItemsSource != null)
            {
                // ItemsSource is a plain IEnumerable, so counting needs a full enumeration.
                foreach (var _ in ItemsSource)
                    count++;
            }
            // With no items the control stays empty, arrows included.
            if (count == 0)
                return;

            // The previous arrow is hidden at position 0. For example, 3 items at Position 2 give:
            // previous visible, unselected, unselected, selected, next hidden.
            Children.Add(CreateIcon(PreviousIcon, () => Position = System.Math.Max(0, Position - 1), Position > 0));
            for (var i = 0; i < count; i++)
            {
                // Copied per iteration so each dot's lambda keeps its own index rather than the
                // shared loop variable, which would read 3 for every dot after a loop over 3
                // items.
                var index = i;
                Children.Add(CreateIcon(i == Position ? SelectedIcon : UnselectedIcon, () => Position = index, true));
            }
            // Clamped to count - 1 so a tap never moves past the last item; the arrow is hidden
            // once Position reaches it.
            Children.Add(CreateIcon(NextIcon, () => Position = System.Math.Min(count - 1, Position + 1), Position < count - 1));
        }

        private View CreateIcon(string glyph, System.Action onTapped, bool isVisible)
        {
            // IconSize is read at creation time, so a later size change reaches the labels only
            // through the rebuild that its property change triggers.
            var label = new Label
            {
                Text = glyph,
                FontFamily = "fontawesome",
                FontSize = IconSize,
                IsVisible = isVisible,
                VerticalOptions = LayoutOptions.Center
            };
            label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(onTapped) });
            return label;
        }
    }
}
