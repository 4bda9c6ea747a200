/*
 * Xamarin.Forms card that shows one flight report, with a title, an approval state, a subtitle, a
 * description and a hazard colour. Each of the five bindable properties has a static change
 * callback that writes the new value into a named element from the XAML. The callbacks read the
 * value back through the CLR property rather than using newValue. The subtitle and the state are
 * upper-cased with invariant culture, and the hazard colour is applied to two elements at once.
 */
using System;
using TALRETRA.Guardian.Common.Models.FlightReport;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Views
{
    public partial class FlightReportView : ContentView
    {
        public FlightReportView ()
        {
            // This must run before any property is assigned, because the change callbacks write to
            // TitleLabel, StateLabel and the other named elements that it creates.
            this.InitializeComponent();
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Nullable so the state can be cleared. A null value blanks StateLabel instead of showing
        /// an enum name.
        /// </summary>
        public FlightReportApprovalState? State
        {
            get => (FlightReportApprovalState?) GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public string Subtitle
        {
            get => (string) GetValue(SubtitleProperty);
            set => SetValue(SubtitleProperty, value);
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string HazardBackground
        {
            get => (string) GetValue(HazardBackgroundProperty);
            set => SetValue(HazardBackgroundProperty, value);
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
            typeof(FlightReportView), propertyChanged: OnTitleChanged);

        public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State), typeof(FlightReportApprovalState?),
            typeof(FlightReportView), propertyChanged: OnStateChanged);

        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(nameof(Subtitle), typeof(string),
            typeof(FlightReportView), propertyChanged: OnSubtitleChanged);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string),
            typeof(FlightReportView), propertyChanged: OnDescriptionChanged);

        /// <summary>
        /// The "#FFFFFF" default is not sent through OnHazardBackgroundChanged, so Indicator and
        /// Background keep their XAML colours until a value is assigned.
        /// </summary>
        public static readonly BindableProperty HazardBackgroundProperty = BindableProperty.Create(nameof(HazardBackground), typeof(string),
            typeof(FlightReportView), "#FFFFFF", propertyChanged: OnHazardBackgroundChanged);

        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FlightReportView)bindable;
            view.TitleLabel.Text = view.Title;
        }

        private static void OnSubtitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FlightReportView)bindable;
            // A null subtitle stays null through the ?. operator, so the label shows nothing. For
            // example, "pending review" becomes "PENDING REVIEW".
            view.SubtitleLabel.Text = view.Subtitle?.ToUpperInvariant();
        }

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FlightReportView)bindable;
            // Uses the localized display name, not the enum identifier, then upper-cases it.
            view.StateLabel.Text = view.State.HasValue ? view.State.Value.GetLocalizedDisplayName().ToUpperInvariant() : "";
        }

        private static void OnDescriptionChanged(BindableObject bindable, object oldvalue, object newValue)
        {
            var view = (FlightReportView) bindable;
            view.DescriptionLabel.Text = view.Description;
        }

        private static void OnHazardBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FlightReportView)bindable;
            // The string must be a hex colour such as "#FF0000". The same parsed colour fills both
            // the indicator strip and the card background.
            view.Indicator.BackgroundColor = Color.FromHex(view.HazardBackground);
            view.Background.BackgroundColor = Color.FromHex(view.HazardBackground);
        }
    }
}
