/*
 * Reduces a flight plan and its optional flight to one AggregatedApprovalState, then turns that
 * state into a FlightStateVM for display. GetState tests in a fixed order: a flight waiting for
 * manual permission, a plan needing no service, a plan with no permission back yet or a completed
 * flight, an expired started flight, and finally the flight's permission outcome. The first test
 * that matches decides the result. Local helper functions read the plan status, flight and plan
 * captured from GetState. GenerateFlightState is a lookup from state to a style and step texts.
 */
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Lib.FlightService.PublicTypes;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using System;
using Flight = TALRETRA.Guardian.Common.Services.Flight.Model.Flight;

namespace TALRETRA.Guardian.Common.Aggregators
{
	/// <summary>
	/// Both methods are virtual, so a subclass can override either mapping.
	/// </summary>
	public class DefaultStateAggregator : IStateAggregator
	{
		/// <summary>
		/// Returns null when the summary or its plan is null, or when the pre-flight branch meets a
		/// null approval state. Combinations it does not map return Unknown.
		/// </summary>
		public virtual AggregatedApprovalState? GetState(FlightPlanFlightSummary combinedSummary)
		{
			var plan = combinedSummary?.FlightPlan;
			// flight may be null, and permissionState below is then null too, which sends the plan
			// to the pre-flight branch unless its service is not required.
			var flight = combinedSummary?.Flight;

			if (plan == null)
			{
				return null;
			}

			var approvalState = plan.ApprovalState;
			var status = plan.FlightPlanState;
			var permissionState = flight?.PermissionState;

			//is awaiting manual permission
			if (permissionState == FlightPermissionState.ManualPermissionRequired)
			{
				// This is checked before the service-not-required test, so a flight waiting for
				// manual permission reports that even when the plan's approval is NotRequired.
				return AggregatedApprovalState.ManualPermissionRequired;
			}

			//service is not required
			if (approvalState == FlightReportApprovalState.NotRequired)
			{
				// With no service needed, only the plan status matters: both request statuses
				// become NoService, and statuses other than the four listed become Unknown.
				return status switch
				{
					FlightPlanStatus.RequestForVlos => AggregatedApprovalState.NoService,
					FlightPlanStatus.RequestForBvlos => AggregatedApprovalState.NoService,
					FlightPlanStatus.Complete => AggregatedApprovalState.Completed,
					FlightPlanStatus.Cancelled => AggregatedApprovalState.PreFlightCancelled,
					_ => AggregatedApprovalState.Unknown
				};
			}

			//no permissions returned, so pre-flight
			if (permissionState == null || flight.FlightStatus == Flight.FlightStatus.Completed)
			{
				// Reached when no permission has come back or the flight has completed. The null
				// test runs first, and permissionState is null whenever flight is null, so
				// flight.FlightStatus is read only on an existing flight. Example: approval
				// Approved, status RequestForBvlos and no flight give PendingTakeoffRequest.
				switch (approvalState)
				{
					case FlightReportApprovalState.Pending:
						return CreatePreFlightStateForStatus();
					case FlightReportApprovalState.Approved:
						return CreateTakeoffPendingForStatus();
					case FlightReportApprovalState.Rejected:
						return AggregatedApprovalState.Rejected;
					case FlightReportApprovalState.Cancelled:
						return AggregatedApprovalState.PreFlightCancelled;
					case FlightReportApprovalState.Rescinded:
						return AggregatedApprovalState.Withdrawn;
					case FlightReportApprovalState.PreliminaryApproved:
						return CreatePreFlightStateForStatus();
					// A null approval state yields null, the same result as a missing plan.
					case null:
						return null;
					default:
						return AggregatedApprovalState.Unknown;
				}
			}

			//permissions returned, if flight has started and is expired, do not bother checking with server
			if (flight.FlightStatus == Flight.FlightStatus.Started
				&& LocalClockService.Instance.GetCurrentTimeUTC() > plan.EndUtc)
			{
				// The current time comes from LocalClockService, so a started flight past
				// plan.EndUtc is reported expired before its permission is looked at.
				return AggregatedApprovalState.FlightExpired;
			}

			// ManualPermissionRequired has already returned above and never reaches this switch.
			// Only a granted permission goes on to look at the flight's progress.
			return permissionState switch
			{
				FlightPermissionState.PermissionGranted => CreateRequestedForStatus(),
				FlightPermissionState.PermissionPending 
										=> AggregatedApprovalState.AwaitingTakeoffApproval,
				FlightPermissionState.PermissionRejected 
										=> AggregatedApprovalState.RejectedTakeoffApproval,
				FlightPermissionState.PermissionWithdrawn 
										=> AggregatedApprovalState.TakeoffApprovalWithdrawn,
				_ => AggregatedApprovalState.Unknown,
			};

			// Maps the plan status while pre-flight approval is pending or preliminary: a VLOS
			// request gives InFlight and a BVLOS request gives PreFlightApprovalPending.
			AggregatedApprovalState CreatePreFlightStateForStatus()
			{
				return status switch
				{
					FlightPlanStatus.RequestForVlos => AggregatedApprovalState.InFlight,
					FlightPlanStatus.RequestForBvlos => AggregatedApprovalState.PreFlightApprovalPending,
					FlightPlanStatus.Complete => AggregatedApprovalState.Completed,
					FlightPlanStatus.Cancelled => AggregatedApprovalState.PreFlightCancelled,
					_ => AggregatedApprovalState.Unknown
				};
			}

			// Used for an approved plan in the pre-flight branch. Both request statuses give
			// PendingTakeoffRequest, while Complete and Cancelled plans keep their end states.
			AggregatedApprovalState CreateTakeoffPendingForStatus()
			{
				return status switch
				{
					FlightPlanStatus.RequestForVlos => AggregatedApprovalState.PendingTakeoffRequest,
					FlightPlanStatus.RequestForBvlos => AggregatedApprovalState.PendingTakeoffRequest,
					FlightPlanStatus.Complete => AggregatedApprovalState.Completed,
					FlightPlanStatus.Cancelled => AggregatedApprovalState.PreFlightCancelled,
					_ => AggregatedApprovalState.Unknown
				};
			}

			// After permission is granted, the flight's own status decides the result. A started
			// flight past plan.EndUtc by DateTime.UtcNow becomes FlightExpired, and every other
			// non-completed status takes the in-flight state.
			AggregatedApprovalState CreateRequestedForStatus()
			{
				AggregatedApprovalState outState;

				switch (flight.FlightStatus)
				{
					case Flight.FlightStatus.Completed:
						outState = AggregatedApprovalState.Completed;
						break;
					case Flight.FlightStatus.Started:
						if (DateTime.UtcNow > plan.EndUtc)
						{
							outState = AggregatedApprovalState.FlightExpired;
						}
						else
						{
							outState = GetAdjustedInFlightState();
						}
						break;
					default:
						outState = GetAdjustedInFlightState();
						break;
				}

				return outState;
			}

			// Returns InFlightAirborne only when EnableAirborneState is on and the airborne state
			// is Airborne. A missing FlightStates or AirborneState gives plain InFlight.
			AggregatedApprovalState GetAdjustedInFlightState()
			{
				if(!Settings.Settings.Env.EnableAirborneState)
				{
					return AggregatedApprovalState.InFlight;
				}

				return flight.FlightStates?.AirborneState?.Value == AirborneState.Airborne ? AggregatedApprovalState.InFlightAirborne : AggregatedApprovalState.InFlight;
			}
		}

		
		/// <summary>
		/// Each call builds a new view model: the constructor argument sets the style, and the
		/// initializer fills the previous, current and next step texts that apply.
		/// </summary>
		public virtual FlightStateVM GenerateFlightState(AggregatedApprovalState aggregatedApprovalState)
		{
			FlightStateVM state;

			switch (aggregatedApprovalState)
			{
				case AggregatedApprovalState.ManualPermissionRequired:
					state = new FlightStateVM(FlightStateStyles.Warning)
					{
						PreviousStateText = TextResources.FlightState_PreFlightApproval,
						CurrentStateText = TextResources.FlightState_Authorisation,
						NextStateText = TextResources.FlightState_Completed,
						DisplayName = TextResources.FlightState_ConfirmAuthorisation,
					};
					break;


				// Plan rejection and withdrawal share one Danger view with an X and no next step.
				case AggregatedApprovalState.Rejected:
				case AggregatedApprovalState.Withdrawn:
					state = new FlightStateVM(FlightStateStyles.Danger)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlightRejected,
						ShowX = true
					};
					break;

				case AggregatedApprovalState.PreFlightApprovalPending:
					state = new FlightStateVM(FlightStateStyles.Warning)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlightPending,
						NextStateText = TextResources.FlightState_TakeOffApproval
					};
					break;
				case AggregatedApprovalState.PendingTakeoffRequest:
					state = new FlightStateVM(FlightStateStyles.Warning)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlightApproved,
						NextStateText = TextResources.FlightState_TakeOffApproval
					};
					break;
				case AggregatedApprovalState.PreFlightApproved:
					state = new FlightStateVM(FlightStateStyles.Success)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlightApproved,
					};
					break;
				case AggregatedApprovalState.AwaitingTakeoffApproval:
					state = new FlightStateVM(FlightStateStyles.Warning)
					{
						PreviousStateText = TextResources.FlightState_PreFlightApproval,
						CurrentStateText = TextResources.FlightState_TakeOffRequested,
						NextStateText = TextResources.FlightState_InFlight
					};
					break;
				case AggregatedApprovalState.RejectedTakeoffApproval:
					state = new FlightStateVM(FlightStateStyles.Danger)
					{
						PreviousStateText = TextResources.FlightState_PreFlightApproval,
						CurrentStateText = TextResources.FlightState_TakeOffRejected,
						ShowX = true
					};
					break;
				case AggregatedApprovalState.TakeoffApprovalWithdrawn:
					state = new FlightStateVM(FlightStateStyles.Danger)
					{
						PreviousStateText = TextResources.FlightState_InFlight,
						CurrentStateText = TextResources.FlightState_TakeOffWithdrawn,
						ShowX = true
					};
					break;
				// All three in-flight variants share one Success view, so the airborne distinction
				// does not change what is shown.
				case AggregatedApprovalState.InFlight:				
				case AggregatedApprovalState.InFlightAirborne:
				case AggregatedApprovalState.InFlightLanded:
					state = new FlightStateVM(FlightStateStyles.Success)
					{
						PreviousStateText = TextResources.FlightState_TakeOffApproval,
						CurrentStateText = TextResources.FlightState_InFlight,
						NextStateText = TextResources.FlightState_Completed
					};
					break;
				case AggregatedApprovalState.Completed:
					state = new FlightStateVM(FlightStateStyles.Grey)
					{
						PreviousStateText = TextResources.FlightState_InFlight,
						CurrentStateText = TextResources.FlightState_Completed
					};
					break;

				case AggregatedApprovalState.PreFlightCancelled:
					state = new FlightStateVM(FlightStateStyles.Grey)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlight,
						DisplayName = TextResources.ApprovalState_Cancelled,
						ShowX = true
					};
					break;
				case AggregatedApprovalState.NoService:
					state = new FlightStateVM(FlightStateStyles.Blue)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_PreFlight,
						DisplayName = TextResources.ApprovalState_NotRequired
					};
					break;
				case AggregatedApprovalState.FlightExpired:
					state = new FlightStateVM(FlightStateStyles.Danger)
					{
						PreviousStateText = TextResources.FlightState_SubmitPlan,
						CurrentStateText = TextResources.FlightState_FlightExpired
					};
					break;
				// States without a case here, such as Unknown, get a Grey view with no texts set.
				default:
					state = new FlightStateVM(FlightStateStyles.Grey);
					break;
			}

			return state;
		}
	}
}
