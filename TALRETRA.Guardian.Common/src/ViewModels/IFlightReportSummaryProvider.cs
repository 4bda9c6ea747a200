/*
 * Implemented by any type that exposes a flight plan summary view model.
 */
namespace TALRETRA.Guardian.Common.ViewModels;

public interface IFlightReportSummaryProvider
{
    FlightPlanSummaryVm Summary { get; }
}
