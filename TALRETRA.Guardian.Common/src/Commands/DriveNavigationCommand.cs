/*
 * Opens driving directions to the current flight plan's location. The coordinates are read from
 * the summary provider at the moment of execution and passed as a navigation URI to the
 * external-app handler. Failures of that launch are broadcast as a TrackErrorEvent.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Hands the flight plan's location to an external navigation app for driving directions.
    /// </summary>
    public class DriveNavigationCommand : ICommand
    {
        private readonly IFlightReportSummaryProvider _provider;
        private readonly IExternalAppHandler _externalAppHandler;

        public DriveNavigationCommand(IFlightReportSummaryProvider provider, IExternalAppHandler externalAppHandler)
        {
            _provider = provider;
            _externalAppHandler = externalAppHandler;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <summary>
        /// Any link in the chain may be null; the command is available only when a location exists.
        /// </summary>
        public bool CanExecute(object parameter) => _provider?.Summary?.Plan?.Location != null;

        public void Execute(object parameter)
        {
            var location = _provider?.Summary?.Plan?.Location;
            if (location == null || _externalAppHandler == null)
                return;

            // Invariant culture keeps a decimal point even on a comma-decimal locale, so 51.5 and
            // -0.12 give q=51.5,-0.12.
            var uri = string.Format(CultureInfo.InvariantCulture, "google.navigation:q={0},{1}", location.Lat, location.Lng);
            _externalAppHandler.LaunchExternalApp(uri).FireAndForgetSafeAsync(ex =>
                new TrackErrorEvent("DriveNavigation", ex, nameof(DriveNavigationCommand)).Broadcast());
        }
    }
}
