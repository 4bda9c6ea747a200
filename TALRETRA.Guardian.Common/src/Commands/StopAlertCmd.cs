using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Confirms, then stops the airspace alerts of the flight report shown by the view model.
    /// </summary>
    public class StopAlertCmd : ConfirmedCommand
    {
        private readonly ActiveAlertWithToolBarVM _vm;

        public StopAlertCmd(ActiveAlertWithToolBarVM vm)
            : base(TextResources.FlightReportDetail_ConfirmStopAlertTitle, TextResources.FlightReportDetail_ConfirmStopAlertMsg)
        {
            _vm = vm;
        }

        protected override Task RunAsync() => _vm.StopAlerts();
    }
}
