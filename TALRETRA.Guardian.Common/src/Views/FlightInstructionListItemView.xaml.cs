/*
 * Displays one flight instruction as a list row. Each bindable property has a change callback that
 * copies the new value, sometimes reformatted, straight into a named child element built by
 * InitializeComponent. The callbacks read the typed property rather than newValue, so they see the
 * value just stored. The state text depends only on State, but a change to AcknowledgedAt
 * re-renders it too.
 */
using System;
using TALRETRA.Guardian.Common.Services.Instructions;
using NodaTime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TALRETRA.Guardian.Common.TextResources;

namespace TALRETRA.Guardian.Common.Views
{
    public partial class FlightInstructionListItemView : ContentView
    {
        /// <summary>
        /// The null default is a real value here: GetStateDescription shows null the same as New.
        /// </summary>
        public static readonly BindableProperty StateProperty = BindableProperty.Create(
            "State", typeof(FlightInstructionState?), typeof(FlightInstructionListItemView), null,
            propertyChanged: OnStateChanged);

        public static readonly BindableProperty AcknowledgedAtProperty = BindableProperty.Create(
            "AcknowledgedAt", typeof(Instant?), typeof(FlightInstructionListItemView), null,
            propertyChanged: OnAcknowledgedAtChanged);

        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(
            "Subtitle", typeof(string), typeof(FlightInstructionListItemView), null, propertyChanged: OnSubtitleChanged);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(
            "Description", typeof(string), typeof(FlightInstructionListItemView), null,
            propertyChanged: OnDescriptionChanged);

        /// <summary>
        /// Xamarin.Forms does not call propertyChanged for the default, so the white default never
        /// reaches Indicator or Background until a value is set.
        /// </summary>
        public static readonly BindableProperty HazardBackgroundProperty =
            BindableProperty.Create("HazardBackground", typeof(string), typeof(FlightInstructionListItemView),
                "#FFFFFF", propertyChanged: OnHazardBackgroundChanged);

        // ctor
        public FlightInstructionListItemView() => InitializeComponent();

        // properties

        public FlightInstructionState? State
        {
            get => (FlightInstructionState?)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public Instant? AcknowledgedAt
        {
            get => (Instant?)GetValue(AcknowledgedAtProperty);
            set => SetValue(AcknowledgedAtProperty, value);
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

        public string HazardBackground
        {
            get => (string)GetValue(HazardBackgroundProperty);
            set => SetValue(HazardBackgroundProperty, value);
        }

        // observers

        static void OnSubtitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The properties are registered on this type, so bindable is always an instance of
            // this view.
            var self = (FlightInstructionListItemView)bindable;
            // A null Subtitle leaves the label text null instead of throwing.
            self.SubtitleLabel.Text = self.Subtitle?.ToUpperInvariant();
        }

        static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightInstructionListItemView)bindable;
            self.StateLabel.Text = GetStateDescription(self.State);
        }

        static void OnAcknowledgedAtChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightInstructionListItemView)bindable;
            // Only State is passed in, so the acknowledged time itself never appears in the text;
            // it only causes the label to be refreshed.
            self.StateLabel.Text = GetStateDescription(self.State);
        }

        /// <summary>
        /// Maps a state to localized text from TextResources and upper-cases it for StateLabel.
        /// </summary>
        static string GetStateDescription(FlightInstructionState? state)
        {
            string result;
            switch (state)
            {
                // A missing state falls through to New, so an unset row reads as new.
                case null:
                case FlightInstructionState.New:
                    result = FlightInstructionState_New; break;

                case FlightInstructionState.Accepted:
                    result = FlightInstructionState_Accepted; break;

                case FlightInstructionState.Rejected:
                    result = FlightInstructionState_Rejected; break;

                default:
                    // Any enum value without a case gives an empty label rather than an error.
                    result = string.Empty; break;
            }

            // ToUpper uses the current culture, whereas the subtitle uses ToUpperInvariant.
            return result.ToUpper();
        }

        static void OnDescriptionChanged(BindableObject bindable, object oldvalue, object newValue)
        {
            var self = (FlightInstructionListItemView)bindable;
            self.DescriptionLabel.Text = self.Description;
        }

        static void OnHazardBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightInstructionListItemView)bindable;
            // The same parsed color goes to both the indicator and the row background, so they
            // always match.
            self.Indicator.BackgroundColor = Color.FromHex(self.HazardBackground);
            self.Background.BackgroundColor = Color.FromHex(self.HazardBackground);
        }
    }
}
