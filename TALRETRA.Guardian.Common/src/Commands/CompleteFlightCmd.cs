using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Confirms, then completes the flight report shown by the alert view model.
    /// </summary>
    public class CompleteFlightCmd : ConfirmedCommand
    {
        private readonly ActiveAlertWithToolBarVM _vm;

        public CompleteFlightCmd(ActiveAlertWithToolBarVM vm)
            : base(TextResources.FlightReportDetail_ConfirmCompleteTitle, TextResources.FlightReportDetail_ConfirmCompleteMsg)
        {
            _vm = vm;
        }

        protected override Task RunAsync() => _vm.Complete();
    }
}
