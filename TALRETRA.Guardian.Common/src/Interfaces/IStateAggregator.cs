/*
 * Maps a plan-and-flight summary to a nullable approval state, then maps a state to its display
 * view model.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IStateAggregator
	{
		AggregatedApprovalState? GetState(FlightPlanFlightSummary combinedSummary);

		FlightStateVM GenerateFlightState(AggregatedApprovalState aggregatedApprovalState);
	}

}
