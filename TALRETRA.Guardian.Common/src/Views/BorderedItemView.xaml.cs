/*
 * Lays out a bordered notice whose five bindable properties are pushed into named child controls
 * from the XAML by propertyChanged callbacks, rather than by bindings in the markup. Each getter
 * reads the bindable store, so a value set in XAML or by a binding both reaches its control and
 * can be read back. The callbacks touch TitleLabel, SubtitleLabel, DescriptionLabel, ItemImage and
 * Indicator, which exist only after InitializeComponent. The constructor must therefore call it
 * before any property is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views
{
    /// <summary>
    /// A notice with an image, title, subtitle and description beside a coloured border.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorderedItemView : ContentView
    {
        public BorderedItemView()
        {
            InitializeComponent();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Subtitle
        {
            get => (string)GetValue(SubtitleProperty);
            set => SetValue(SubtitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public ImageSource ImageSrc
        {
            get => (ImageSource)GetValue(ImageSrcProperty);
            set => SetValue(ImageSrcProperty, value);
        }

        public string HazardBackground
        {
            get => (string)GetValue(HazardBackgroundProperty);
            set => SetValue(HazardBackgroundProperty, value);
        }

        /// <summary>
        /// Xamarin.Forms runs a propertyChanged callback only when the value actually changes, so a
        /// property left at its null default never touches its label.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
            typeof(BorderedItemView), propertyChanged: (b, o, n) => ((BorderedItemView)b).TitleLabel.Text = (string)n);

        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(nameof(Subtitle), typeof(string),
            typeof(BorderedItemView), propertyChanged: (b, o, n) => ((BorderedItemView)b).SubtitleLabel.Text = (string)n);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string),
            typeof(BorderedItemView), propertyChanged: (b, o, n) => ((BorderedItemView)b).DescriptionLabel.Text = (string)n);

        public static readonly BindableProperty ImageSrcProperty = BindableProperty.Create(nameof(ImageSrc), typeof(ImageSource),
            typeof(BorderedItemView), propertyChanged: (b, o, n) => ((BorderedItemView)b).ItemImage.Source = (ImageSource)n);

        /// <summary>
        /// Expects a hex colour string such as "#E53935", which Color.FromHex converts on every
        /// change.
        /// </summary>
        public static readonly BindableProperty HazardBackgroundProperty = BindableProperty.Create(nameof(HazardBackground), typeof(string),
            typeof(BorderedItemView), propertyChanged: (b, o, n) => ((BorderedItemView)b).Indicator.BackgroundColor = Color.FromHex((string)n));
    }
}
