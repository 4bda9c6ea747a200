/*
 * Shows one full-screen alert, either for a flight instruction or for one of the plan-level alert
 * types. Title, description and detail text are chosen from the alert type and the plan summary
 * passed in. The instruction constructor fixes the type to Instruction; the other passes no
 * instruction to the base, so FlightInstructionDetails stays null. Setting AlertExpiredReceived
 * adds a timestamp line to Details, and the command reuses the same summary object when opening
 * the plan's detail page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Instructions;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// A full-screen alert: either a flight instruction to acknowledge, or a notice that the plan
    /// has expired or its approval was withdrawn, with a way to the plan to complete it.
    /// </summary>
    public class FullScreenAlertVm : FlightInstructionVm
    {
        /// <summary>
        /// May be null; Details, FlightInstructionDetails and the command each handle that case.
        /// </summary>
        private readonly FlightPlanSummaryVm _summary;
        private readonly FullScreenAlertType _alertType;
        /// <summary>
        /// Null until the caller sets it; once set, Details gains a timestamp line.
        /// </summary>
        private DateTime? _alertExpiredReceived;

        public FullScreenAlertVm(FlightInstructionModel instruction, FlightPlanSummaryVm summary) : base(instruction)
        {
            _alertType = FullScreenAlertType.Instruction;
            _summary = summary;
        }

        public FullScreenAlertVm(FullScreenAlertType alertType, FlightPlanSummaryVm summary) : base(null)
        {
            _alertType = alertType;
            _summary = summary;
        }

        public DateTime? AlertExpiredReceived
        {
            get => _alertExpiredReceived;
            set
            {
                _alertExpiredReceived = value;
                OnPropChanged();
                // Details depends on this value, so it is notified as well.
                OnPropChanged(nameof(Details));
            }
        }

        /// <summary>
        /// Instruction alerts, and any other type, fall back to the instruction title.
        /// </summary>
        public string Title => _alertType switch
        {
            FullScreenAlertType.FlightPlanExpired => TextResources.FullScreenAlertPage_FlightPlanExpiredTitle,
            FullScreenAlertType.FlightApprovalWithdrawn => TextResources.FlightApprovalWithdrawn_Title,
            _ => TextResources.FlightInstruction_Title
        };

        /// <summary>
        /// Instruction alerts have no description.
        /// </summary>
        public string Description => _alertType switch
        {
            FullScreenAlertType.FlightPlanExpired => TextResources.FullScreenAlertPage_FlightPlanExpiredDescription,
            FullScreenAlertType.FlightApprovalWithdrawn => TextResources.AggregatedApprovalState_Description_TakeOffWithdrawn,
            _ => null
        };

        /// <summary>
        /// The plan, its approved window and when the alert arrived, one per line.
        /// </summary>
        public string Details
        {
            get
            {
                var plan = _summary?.Plan;
                // Without a loaded plan, the whole text is a failure message.
                if (plan == null)
                {
                    return TextResources.FullScreenAlertPage_FailedToLoad;
                }

                var lines = new List<string>
                {
                    string.Format(TextResources.FullScreenAlertPage_ForFlight, plan.Name),
                    string.Format(TextResources.FullScreenAlertPage_ApprovedFlightTime, plan.StartUtc.ToLocalTime(), plan.EndUtc.ToLocalTime())
                };

                if (AlertExpiredReceived.HasValue)
                {
                    // A withdrawn approval labels the time as the withdrawal; other types label it
                    // as when the alert was received.
                    var receivedFormat = _alertType == FullScreenAlertType.FlightApprovalWithdrawn
                        ? TextResources.FullScreenAlertPage_ApprovalWithdrawnTime
                        : TextResources.FullScreenAlertPage_Received;
                    lines.Add(string.Format(receivedFormat, AlertExpiredReceived.Value.ToLocalTime()));
                }

                return string.Join(Environment.NewLine, lines);
            }
        }

        public string ButtonLabel => TextResources.FullScreenAlert_CompleteButtonLabel;

        /// <summary>
        /// The second line always appears, with an empty flight name when no plan is loaded.
        /// </summary>
        public string FlightInstructionDetails => Instruction == null
            ? null
            : string.Join(Environment.NewLine,
                Instruction.Instruction,
                string.Format(TextResources.FlightInstruction_ForFlightFormat, _summary?.Plan?.Name));

        /// <summary>
        /// Closes the alert and opens the plan's detail page, where the flight can be completed.
        /// </summary>
        public ICommand GotToFlightReportCmd => new Command(() =>
        {
            // Without a summary there is no page to open, so the alert just closes; the getter
            // builds a new Command each time it is read.
            if (_summary == null)
            {
                GoBackCmd.Execute(null);
                return;
            }

            // Passes the existing summary view model instead of fetching it again.
            new NavigationEvent
            {
                ClearModals = true,
                NavigateToPage = Settings.Settings.UseV2FlightReportPage
                    ? typeof(Pages.Xaml.FlightReportDetailPageV2)
                    : typeof(Pages.Xaml.FlightReportDetailPage),
                NavigateParams = new Dictionary<string, object>
                {
                    [nameof(FlightPlanSummaryVm)] = _summary
                }
            }.Broadcast();
        });
    }
}
