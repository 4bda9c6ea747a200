/*
 * A view model that wraps one combined flight-plan-and-flight summary and turns it into values a
 * list row binds to: status text, colours, grid spans, edit and start flags and a payment status
 * line. Assigning CombinedSummaries asks the optional state aggregator for an aggregated approval
 * state, which in turn yields a FlightStateVM, then raises change notifications for the derived
 * properties through NotifyComputedPropsChanged. IsActive, IsUpComing and FlightStatusText read
 * the local clock service on each get, so they only refresh in the UI when those notifications
 * fire. The EditFlightPlan command may reload full plan details through the flight report API
 * service before broadcasting navigation to the map page in edit mode.
 * PopulateECommerceStatusTextAndColor has to be called explicitly to fill the payment line.
 */
using TALRETRA.ECommerce.Types.Models;
using TALRETRA.ECommerce.Types.Models.Transactions;
using TALRETRA.Guardian.Common.Features;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Lib.AccessControlList;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using TALRETRA.Lib.ResourceManagement;
using FFImageLoading.Forms;
using Humanizer;
using NetTopologySuite.Geometries;
using NodaTime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms.Internals;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class FlightPlanSummaryVm : NotifyPropertyChangedBase
    {
        /// <summary>
        /// May be null. Only EditFlightPlan uses it, and only when the current plan lacks full
        /// details.
        /// </summary>
        private readonly FlightReportApiService _flightReportApiService;

        public FlightPlanSummaryVm(FlightPlanFlightSummary combinedSummaries, IStateAggregator aggregator = null, FlightReportApiService flightReportApiService = null)
        {
            CombinedSummaries = combinedSummaries;
            _aggregator = aggregator ?? Settings.Settings.StateAggregator;
            _flightReportApiService = flightReportApiService;
            // Needed because the CombinedSummaries assignment above ran before _aggregator was
            // set, so its _aggregator?.GetState call produced null; this call computes the real
            // state now that the aggregator is known.
            RefreshAggregatedApprovalState();
        }

        FlightPlanFlightSummary _combinedSummaries;
        public FlightPlanFlightSummary CombinedSummaries
        {
            get => _combinedSummaries;
            set
            {
                // When the value equals the current summary, nothing is recomputed and no
                // notifications are raised.
                if (_combinedSummaries == value)
                    return;
                _combinedSummaries = value;
                // The state is recomputed before any notification, so bound properties such as
                // IsInTerminalState and SummaryColor read the new state when they re-evaluate.
                AggregatedState = _aggregator?.GetState(value);
                OnPropChanged(nameof(CombinedSummaries));
                NotifyComputedPropsChanged();
            }
        }

        /// <summary>
        /// Null when CombinedSummaries is null. Members that read Plan.StartUtc,
        /// Plan.FlightPlanState and similar fields directly need a non-null plan.
        /// </summary>
        public FlightReportSummary Plan => CombinedSummaries?.FlightPlan;

        public FlightSummary FlightSummary => CombinedSummaries?.Flight;


        private AggregatedApprovalState? _aggregatedState;
        public AggregatedApprovalState? AggregatedState
        {
            get => _aggregatedState;
            private set
            {
                if (_aggregatedState == value)
                    return;
                _aggregatedState = value;
                // FlightState is regenerated only when the new state has a value. A change to null
                // leaves FlightState as it was.
                if (_aggregatedState != null)
                    FlightState = _aggregator?.GenerateFlightState(_aggregatedState.Value);
                OnPropChanged(nameof(AggregatedState));
            }
        }

        public void RefreshAggregatedApprovalState()
        {
            // Public so callers can re-evaluate after mutating the current summary in place,
            // because the CombinedSummaries setter only reacts to a different value.
            AggregatedState = _aggregator?.GetState(CombinedSummaries);
        }

        public void ManualApprovalGiven()
        {
            // Mutates the flight inside the existing summary, so the CombinedSummaries setter does
            // not run. The state refresh and notifications below must therefore be triggered by
            // hand.
            CombinedSummaries.Flight.PermissionState = FlightPermissionState.PermissionGranted;
            RefreshAggregatedApprovalState();
            NotifyComputedPropsChanged();
        }


        private FlightStateVM _flightState;
        private readonly IStateAggregator _aggregator;
        private string _userMessageViewId;
        private bool _editIsLoading;
        private string _eCommerceStatusText;

        public FlightStateVM FlightState
        {
            get => _flightState;
            private set
            {
                // Raises a notification on every assignment, even when the value is unchanged.
                _flightState = value;
                OnPropChanged(nameof(FlightState));
            }
        }
        public string UserMessageViewId
        {
            get => _userMessageViewId;
            set
            {
                _userMessageViewId = value;
            }
        }
        /// <summary>
        /// True only when the plan is not completed, cancelled or terminal and the current time
        /// lies in the half-open window [StartUtc, EndUtc). For a plan from 10:00 to 11:00, it is
        /// active at 10:00 but not at 11:00.
        /// </summary>
        public bool IsActive => IsCompleted == false && IsCancelled == false && IsInTerminalState == false && Plan.StartUtc <= LocalClockService.Instance.GetCurrentTimeUTC() && Plan.EndUtc > LocalClockService.Instance.GetCurrentTimeUTC();

        /// <summary>
        /// Has the same exclusions as IsActive but needs a start strictly after now, so the two are
        /// never both true at one moment. A finished window makes both false.
        /// </summary>
        public bool IsUpComing => IsCompleted == false && IsInTerminalState == false && IsCancelled == false && Plan.StartUtc > LocalClockService.Instance.GetCurrentTimeUTC();

        public bool IsEditable
        {
            get
            {
                // By default only the Active state is editable. EnableFlightPlanEditAfterStart
                // also allows InProgress, and EnableEditFlightPlans must be on in every case.
                bool isActive = Plan.FlightPlanState == FlightPlanStatus.Active;
                if (Settings.Settings.EnableFlightPlanEditAfterStart)
                    isActive = Plan.FlightPlanState == FlightPlanStatus.Active || Plan.FlightPlanState == FlightPlanStatus.InProgress;
                return Settings.Settings.EnableEditFlightPlans && isActive;
            }
        }


        /// <summary>
        /// The order of checks sets priority. A missing payment method beats any transaction
        /// status, followed by Failed, RequiresAction, Cancelled, Processing and Succeeded. An
        /// order with one Succeeded and one Failed transaction therefore shows the declined text.
        /// When no branch matches, the previous text is kept.
        /// </summary>
        public void PopulateECommerceStatusTextAndColor()
        {
            var order = Plan?.Order;
            if (order == null)
                return;

            // This warning colour is the default. It stays for the first three branches and when
            // no transaction status matches.
            ECommerceStatusTextColor = (Color)Application.Current.Resources["WarningColor"];

            if (string.IsNullOrEmpty(order.PaymentMethodId))
                ECommerceStatusText = TextResources.FlightReport_PaymentMethodRequired;
            else if (order.Transactions.Any(t => t.PaymentStatus == PaymentStatus.Failed))
                ECommerceStatusText = TextResources.FlightReport_PaymentDeclined;
            else if (order.Transactions.Any(t => t.PaymentStatus == PaymentStatus.RequiresAction))
                ECommerceStatusText = TextResources.FlightReport_PaymentFailed;
            else if (order.Transactions.Any(t => t.PaymentStatus == PaymentStatus.Cancelled))
            {
                ECommerceStatusText = TextResources.FlightReport_PaymentCancelled;
                ECommerceStatusTextColor = (Color)Application.Current.Resources["SubtleColor"];
            }
            else if (order.Transactions.Any(t => t.PaymentStatus == PaymentStatus.Processing))
            {
                ECommerceStatusText = TextResources.FlightReport_PaymentProcessing;
                ECommerceStatusTextColor = (Color)Application.Current.Resources["InfoColor"];
            }
            else if (order.Transactions.Any(t => t.PaymentStatus == PaymentStatus.Succeeded))
            {
                ECommerceStatusText = TextResources.FlightReport_PaymentSuccess;
                ECommerceStatusTextColor = (Color)Application.Current.Resources["SuccessColor"];
            }
        }

        public string ECommerceStatusText
        {
            // The stored text is hidden unless the plan is upcoming. For active or past plans, the
            // row span and status row then fall back to their smaller values.
            get => IsUpComing ? _eCommerceStatusText : string.Empty;
            set
            {
                _eCommerceStatusText = value;
                // These two layout properties depend on the text, so they are notified on every
                // set.
                OnPropChanged(nameof(BackgroundRowSpan));
                OnPropChanged(nameof(FlightStatusTextRow));
            }
        }

        public Color ECommerceStatusTextColor { get; set; }

        /// <summary>
        /// Each get builds a new Command. The shared _editIsLoading flag blocks a second run while
        /// one is loading. A blocked or non-editable call re-raises IsEditable so the UI can
        /// re-evaluate the button.
        /// </summary>
        public System.Windows.Input.ICommand EditFlightPlan => new Command(async () =>
        {
            if (_editIsLoading || !IsEditable)
            {
                OnPropChanged(nameof(IsEditable));
                return;
            }
            _editIsLoading = true;

            // The same id goes on the busy message and on the clearing message in finally, so the
            // second message replaces the first.
            var userMessageId = Guid.NewGuid();

            try
            {
                new UserMessageEvent(_userMessageViewId)
                {
                    Text = "Loading flight plan",
                    IsBusy = true,
                    Id = userMessageId,
                    UserMessageTarget = UserMessageTarget.FlightReports
                }.Broadcast();

                if (!Plan.IsFullDetails)
                {
                    // Assigning through the property runs its setter, which refreshes state and
                    // notifications. The Plan reads below then see the reloaded summary.
                    CombinedSummaries = await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(Plan.FlightPlanId);
                }

                new NavigationEvent
                {
                    ClearModals = true,
                    NavigateToPage = typeof(SafetyMapPage),
                    NavigateParams = new Dictionary<string, object>
                    {
                        { "isEditMode", true },
                        { "feature", Plan.FlightParts[0].Geography },
                        { "plan", Plan }
                    }
                }.Broadcast();
            }
            catch (Exception ex)
            {
                // Any failure, including one from the reload, is tracked and surfaced as a generic
                // alert. The finally block still clears the busy message and resets the flag.
                new TrackErrorEvent("EditFlightPlan", ex, nameof(FlightPlanSummaryVm)).Broadcast();
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
            }
            finally
            {
                new UserMessageEvent(_userMessageViewId)
                {
                    Text = string.Empty,
                    Id = userMessageId,
                    UserMessageTarget = UserMessageTarget.FlightReports
                }.Broadcast();
                _editIsLoading = false;
            }
        });
        public bool FlightIsActivePastEndDate => AggregatedState == AggregatedApprovalState.FlightExpired;
        /// <summary>
        /// Spans 3 columns when editable and 2 otherwise.
        /// </summary>
        public int BackgroundColumnSpan => IsEditable ? 3 : 2;

        /// <summary>
        /// When payment text is shown, the background spans one extra row and the status text moves
        /// down one row: 5 and 4 instead of 4 and 3.
        /// </summary>
        public int BackgroundRowSpan => !string.IsNullOrEmpty(ECommerceStatusText) ? 5 : 4;

        public int FlightStatusTextRow => !string.IsNullOrEmpty(ECommerceStatusText) ? 4 : 3;



        public bool IsCompleted => Plan.FlightPlanState == FlightPlanStatus.Completed;

        public bool IsCancelled => Plan.FlightPlanState == FlightPlanStatus.Cancelled;

        /// <summary>
        /// Rejected, Withdrawn, Completed and PreFlightCancelled count as terminal. Any other
        /// state, including null, does not.
        /// </summary>
        public bool IsInTerminalState => AggregatedState switch
        {
            AggregatedApprovalState.Rejected or
            AggregatedApprovalState.Withdrawn or
            AggregatedApprovalState.Completed or
            AggregatedApprovalState.PreFlightCancelled
                => true,
            _ => false
        };

        /// <summary>
        /// Picks the future, past or current template, each with a cancelled variant. Future needs
        /// a plan that is not completed and starts after now. Past covers completed plans or an end
        /// at or before now, so a completed plan with a future start lands there. Every template
        /// receives the start humanized relative to now and the duration at precision 1, from weeks
        /// down to milliseconds. For a 1h30m plan, only the largest unit is shown.
        /// </summary>
        public string FlightStatusText
        {
            get
            {
                var now = LocalClockService.Instance.GetCurrentTimeUTC();
                var duration = Plan.EndUtc.Subtract(Plan.StartUtc);
                if (!IsCompleted && Plan.StartUtc > now)
                {
                    if (IsCancelled)
                        return string.Format(TextResources.FlightStatusDuration_Future_Cancelled, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                    else
                        return string.Format(TextResources.FlightStatusDuration_Future, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                }
                else if (IsCompleted || Plan.EndUtc <= now)
                {
                    if (IsCancelled)
                        return string.Format(TextResources.FlightStatusDuration_Past_Cancelled, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                    else
                        return string.Format(TextResources.FlightStatusDuration_Past, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                }
                else
                {
                    if (IsCancelled)
                        return string.Format(TextResources.FlightStatusDuration_Current_Cancelled, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                    else
                        return string.Format(TextResources.FlightStatusDuration_Current, Plan.StartUtc.Humanize(null, now, CultureInfo.CurrentUICulture), duration.Humanize(1, CultureInfo.CurrentUICulture, Humanizer.TimeUnit.Week, Humanizer.TimeUnit.Millisecond, ", ", false));
                }
            }
        }

        public string AirborneStateText
        {
            get
            {
                // The landed label is used only when IsLanded is true. Every other case, including
                // missing flight data, shows the airborne label.
                var dynamicText = (IsLanded) ? TextResources.AirborneState_Landed : TextResources.AirborneState_Airborne;

                return string.Format(TextResources.AirborneState_LabelText, dynamicText.ToUpper(CultureInfo.CurrentUICulture));
            }
        }

        /// <summary>
        /// A null anywhere in the chain yields false.
        /// </summary>
        public bool IsLanded => FlightSummary?.FlightStates?.AirborneState?.Value == AirborneState.Landed;

        public string SummaryColor
        {
            get
            {
                // Checks run in priority order: the NoService state first, then a plan that is
                // neither upcoming nor active, then rejection, then active and approved, then the
                // default.
                if (AggregatedState == AggregatedApprovalState.NoService)
                {
                    return "#4898bf";
                }
                else if (IsUpComing == false && IsActive == false)
                {
                    return "#a9a9a9";
                }
                else if (Plan.ApprovalState == FlightReportApprovalState.Rejected)
                {
                    return "#C9302C";
                }
                else if (IsActive && Plan.ApprovalState == FlightReportApprovalState.Approved)
                {
                    return "#449D44";
                }
                return "#4898bf";
            }
        }

        public string FlightStatusBackgroundColor
        {
            get
            {
                // A generated FlightState colour takes precedence. The branches below apply only
                // when the aggregator produced none.
                if (FlightState != null)
                {
                    return FlightState.Color;
                }
                else if (FlightIsActivePastEndDate == true)
                {
                    return "#FF0000";
                }
                else if (IsUpComing || IsActive)
                {
                    if (Plan.ApprovalState == FlightReportApprovalState.Rejected)
                    {
                        return "#FF0000";
                    }
                    
                    // NotRequired counts like Approved here, unlike SummaryColor, which checks
                    // only Approved.
                    if (IsActive && (Plan.ApprovalState == FlightReportApprovalState.NotRequired || Plan.ApprovalState == FlightReportApprovalState.Approved))
                    {
                        return "#449D44";
                    }
                    
                    return "#4898bf";
                }
                else
                    return "#D3D3D3";
            }
        }

        public string FlightReportIdText
        {
            get
            {
                // Shows only the first six characters of the plan id.
                return TextResources.FlightReportDetailPage_Plan + " ID: " + Plan.FlightPlanId.Substring(0, 6);
            }
        }

        public string StartUtcFriendly
        {
            get
            {
                // The "g" format gives the current culture's short date and time, after converting
                // to local time.
                return $"{TextResources.FlightReport_Starting}: {Plan.StartUtc.ToLocalTime():g}";
            }
        }

        public string EndUtcFriendly
        {
            get
            {
                return $"{TextResources.FlightReport_Ending}: {Plan.EndUtc.ToLocalTime():g}";
            }
        }

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, EnableMultiTakeoff only relaxes the
        /// already-started check. Completed or cancelled plans are never startable. The end-time
        /// check reads DateTime.UtcNow directly rather than LocalClockService. Unapproved plans
        /// pass only when UnapprovedFlightsFeature is enabled.
        /// </summary>
        public bool FlightStartable =>
            !(IsCompleted || IsCancelled || (FlightSummary?.HasStarted ?? false) && !Guardian.Common.Settings.Settings.EnableMultiTakeoff)
            && DateTime.UtcNow <= Plan.EndUtc
            && (Plan.ApprovalState == FlightReportApprovalState.Approved || FeatureToggles.Feature<UnapprovedFlightsFeature>().IsEnabled);

        /// <summary>
        /// These properties have no backing fields, so bindings learn of changes only through these
        /// explicit notifications, raised after a new summary or a manual approval.
        /// </summary>
        private void NotifyComputedPropsChanged()
        {
            OnPropChanged(nameof(Plan));
            OnPropChanged(nameof(FlightSummary));
            OnPropChanged(nameof(IsActive));
            OnPropChanged(nameof(IsUpComing));
            OnPropChanged(nameof(FlightIsActivePastEndDate));
            OnPropChanged(nameof(IsCompleted));
            OnPropChanged(nameof(IsCancelled));
            OnPropChanged(nameof(IsInTerminalState));
            OnPropChanged(nameof(FlightStatusText));
            OnPropChanged(nameof(SummaryColor));
            OnPropChanged(nameof(FlightStatusBackgroundColor));
            OnPropChanged(nameof(FlightReportIdText));
            OnPropChanged(nameof(StartUtcFriendly));
            OnPropChanged(nameof(EndUtcFriendly));
            OnPropChanged(nameof(FlightStartable));
            OnPropChanged(nameof(AirborneStateText));
            OnPropChanged(nameof(IsLanded));
        }
    }
}
