/*
 * A ConfirmedCommand whose confirmed action asks the flight report API to send the pre-flight
 * check for the plan the provider currently shows, using the confirm title and message handed to
 * the base.
 */
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Confirms, then asks the server to send the pre-flight check for the shown flight report.
    /// </summary>
    public class SendPreFlightCheckCmd : ConfirmedCommand
    {
        private readonly IFlightReportSummaryProvider _provider;
        private readonly IFlightReportApiService _flightReportApiService;

        public SendPreFlightCheckCmd(IFlightReportSummaryProvider provider, IFlightReportApiService flightReportApiService)
            : base(TextResources.FlightReportDetail_ConfirmSendPreFlightCheckTitle, TextResources.FlightReportDetail_ConfirmSendPreFlightCheckMsg)
        {
            _provider = provider;
            _flightReportApiService = flightReportApiService;
        }

        /// <summary>
        /// The plan id is read when the user confirms, not at construction; a null summary or plan
        /// throws, and the base class tracks and reports that failure.
        /// </summary>
        protected override Task RunAsync() =>
            _flightReportApiService.SendPreFlightCheckAsync(_provider.Summary.Plan.FlightPlanId, nameof(SendPreFlightCheckCmd));
    }
}
