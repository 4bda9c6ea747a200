/*
 * Shows a flight plan summary in a Xamarin.Forms view. Setting the Summary bindable property runs
 * a static change callback. That callback copies values from the view model straight into named
 * XAML elements: state label, status colours, texts, title, report id and edit icon. Every change
 * recomputes all of them, except that a null summary leaves the previous display as it was.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Views;

public partial class FlightReportSummaryView : ContentView {
    /// <summary>
    /// One-way binding with a null default, so the callback runs only when a new value is assigned.
    /// </summary>
    public static readonly BindableProperty SummaryProperty = BindableProperty.Create(
        nameof(Summary),
        typeof(FlightPlanSummaryVm),
        typeof(FlightReportSummaryView),
        null, BindingMode.OneWay,
        null,
        OnSummaryChanged);

    public FlightReportSummaryView() => InitializeComponent();

    public FlightPlanSummaryVm Summary {
        get => (FlightPlanSummaryVm)GetValue(SummaryProperty);
        set => SetValue(SummaryProperty, value);
    }

    private static void OnSummaryChanged(BindableObject bindable, object oldValue, object newValue) {
        var item = (FlightReportSummaryView)bindable;

        // Nothing is cleared on null, so the labels and grids keep whatever the last non-null
        // summary set.
        if (item.Summary == null) {
            return;
        }

        item.StateLabel.Text = item.Summary?.FlightState?.DisplayName?.ToUpper();
        // A row height of 0 collapses the active-flight row unless the flight status is Started.
        item.ActiveFlightRow.Height = item.Summary.FlightSummary?.FlightStatus == Services.Flight.Model.Flight.FlightStatus.Started ? GridLength.Auto : 0;
        item.FlightActivePastEndDateGrid.IsVisible = item.Summary.FlightIsActivePastEndDate;
        item.FlightAwaitingAuthorisationWithinPlanScheduleGrid.IsVisible = item.Summary?.FlightSummary?.PermissionState == FlightPermissionState.ManualPermissionRequired;
        // Relies on the awaiting-authorisation grid's visibility being set on the line above. For
        // example, a started flight within its end date that needs manual permission shows the
        // awaiting grid and hides this one.
        item.FlightActiveWithinPlanScheduleGrid.IsVisible = !item.Summary.FlightIsActivePastEndDate && item.Summary?.FlightSummary?.FlightStatus == Services.Flight.Model.Flight.FlightStatus.Started && !item.FlightAwaitingAuthorisationWithinPlanScheduleGrid.IsVisible;
        var statusBackgroundColor = Color.FromHex(item.Summary.FlightStatusBackgroundColor);
        item.Indicator.BackgroundColor = statusBackgroundColor;
        item.Background.BackgroundColor = statusBackgroundColor;
        item.FlightStatusTextLabel.Text = item.Summary.FlightStatusText;

        // When the text is empty, the label keeps its earlier text and colour.
        if (!string.IsNullOrEmpty(item.Summary.ECommerceStatusText)) {
            item.ECommerceStatusTextLabel.Text = item.Summary.ECommerceStatusText;
            item.ECommerceStatusTextLabel.TextColor = item.Summary.ECommerceStatusTextColor;
        }

        item.TitleLabel.Text = item.Summary.Plan.Name;
        item.FlightReportIdLabel.Text = item.Summary.FlightReportIdText.ToUpperInvariant();
        item.EditIconLayout.IsVisible = item.Summary.IsEditable;

        // A column width of 32 reveals the edit icon column and 0 collapses it.
        if (item.Summary.IsEditable) {
            item.EditColumnDefinition.Width = 32;
            // The comparison is an exact, case-sensitive string match. Any other colour leaves the
            // icon Source unchanged.
            switch (item.Summary.FlightState.Color) {
                case "#4898bf":
                    item.EditIcon.Source = "edit_flight_plan_icon_info";
                    break;
                case "#C9302C":
                    item.EditIcon.Source = "edit_flight_plan_icon_danger";
                    break;
                case "#EC971F":
                    item.EditIcon.Source = "edit_flight_plan_icon_warning";
                    break;
            }
        } else {
            item.EditColumnDefinition.Width = 0;
        }
    }
}
