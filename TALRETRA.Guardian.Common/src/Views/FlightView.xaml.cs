/*
 * A Xamarin.Forms view that shows a flight's permission state, subtitle, description and hazard
 * colour through four bindable properties. Each property has a static change callback that reads
 * the new value back through its CLR wrapper and writes it into a named element of the compiled
 * XAML layout. The view keeps no state of its own apart from these bindable values.
 */
using System;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightView : ContentView
    {
        /// <summary>
        /// Nullable so a binding can clear the state, which blanks the state label.
        /// </summary>
        public static readonly BindableProperty StateProperty = BindableProperty.Create(
            "State", typeof(PermissionState?), typeof(FlightView), null, propertyChanged: OnStateChanged);

        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(
            "Subtitle",
            typeof(string),
            typeof(FlightView), null,
            propertyChanged: OnSubtitleChanged);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(
            "Description",
            typeof(string),
            typeof(FlightView), null,
            propertyChanged: OnDescriptionChanged);

        /// <summary>
        /// Holds a hex colour string that the change callback parses with Color.FromHex. It
        /// defaults to white.
        /// </summary>
        public static readonly BindableProperty HazardBackgroundProperty = BindableProperty.Create(
            "HazardBackground",
            typeof(string),
            typeof(FlightView), "#FFFFFF",
            propertyChanged: OnHazardBackgroundChanged);

        public FlightView()
        {
            // Builds the XAML tree, which creates the named labels and boxes that every change
            // callback writes to.
            InitializeComponent();
        }

        public PermissionState? State
        {
            get => (PermissionState?)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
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

        private static void OnSubtitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightView)bindable;
            // Shows the subtitle upper-cased with invariant culture rules. A null subtitle leaves
            // the label text null.
            self.SubtitleLabel.Text = self.Subtitle?.ToUpperInvariant();
        }

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightView)bindable;
            // With no state value the label gets an empty string rather than null.
            self.StateLabel.Text = self.State.HasValue ? GetPermissionStateDescription(self.State.Value) : string.Empty;
        }

        private static string GetPermissionStateDescription(PermissionState state)
        {
            // Starts empty so that any PermissionState value outside the four cases below gives an
            // empty label.
            var text = "";
            switch (state)
            {
                case PermissionState.Pending:
                    text = TextResources.PermissionState_Pending;
                    break;
                case PermissionState.Granted:
                    text = TextResources.PermissionState_Granted;
                    break;
                case PermissionState.Rejected:
                    text = TextResources.PermissionState_Rejected;
                    break;
                case PermissionState.Withdrawn:
                    text = TextResources.PermissionState_Withdrawn;
                    break;
            }

            // Upper-cases with the current culture's rules, so a localised resource such as
            // "pending" becomes "PENDING".
            return text.ToUpper();
        }

        private static void OnDescriptionChanged(BindableObject bindable, object oldvalue, object newValue)
        {
            var self = (FlightView)bindable;
            // The description is passed through unchanged, including null.
            self.DescriptionLabel.Text = self.Description;
        }

        private static void OnHazardBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (FlightView)bindable;

            // Both the indicator and the background get the same parsed colour, so they always
            // match after a change.
            self.Indicator.BackgroundColor = Color.FromHex(self.HazardBackground);
            self.Background.BackgroundColor = Color.FromHex(self.HazardBackground);
        }
    }
}
