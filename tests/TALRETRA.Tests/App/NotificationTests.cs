/*
 * Drives the app through the server fixture to check two kinds of push notification: an airspace
 * alert raised for a plan whose alerts were switched on, and an instruction sent to a flight in
 * progress. Each test first sets the server up through Operator. It then runs the app once to sign
 * in and reach the needed state, and runs it again under the same name to tap the notification.
 * Checks read both the app's output and the server's request log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class AirspaceAlertNotificationTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public AirspaceAlertNotificationTests(ServerFixture server) => _server = server;

        [Fact]
        public void TheSignedInDeviceGetsAnAlertPushWhoseTapOpensThePlansAlertsWhichAreStopped()
        {
            Operator.PlanFlight(_server, "Watched flight");
            _server.RunApp("alerts", SignInTests.FirstSignIn.Concat(new[] { "menu", "tap SafetyMap_LogbookButton_Title", "tap Watched flight", "switch 9 on", "wait 1" }).ToArray());
            Assert.Contains("POST /v1/mobile/push/google -> 200", _server.Log);
            // The plan id is read back from the flightAlertDefinition PUT that switching the
            // alerts on produced, so the alert can be raised for that same plan.
            var planId = Regex.Match(_server.Log, @"PUT /flightapprovals/(\w+)/flightAlertDefinition -> 200").Groups[1].Value;
            Operator.Alert(_server, planId, -33.85, 151.22);

            var output = _server.RunApp("alerts", "wait 2", "notifications", "tapnotification 1", "wait 3",
                "tap FlightReportAction_StopAirspaceAlerts", "answer ButtonText_OK", "wait 1");

            Assert.Contains("> notifications\n[1] Alert | AIRCRAFT ALERT: Aircraft within 1 NM of your flight\n", output);
            Assert.Contains("> wait 3\n== ActiveAlertPage: Active Alerts\n[0] toolbar option\n[1] item Aircraft NE", output);
            // Two PUTs are expected: one from switching the alerts on in the first run, and one
            // from stopping them on the report page.
            Assert.Equal(2, Regex.Matches(_server.Log, $@"PUT /flightapprovals/{planId}/flightAlertDefinition -> 200").Count);
            Assert.DoesNotContain("! ", output);
        }
    }

    public class InstructionNotificationTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public InstructionNotificationTests(ServerFixture server) => _server = server;

        [Fact]
        public void ATappedInstructionPushOpensTheInstructionFullScreen()
        {
            Operator.PlanFlight(_server, "First flight", FlyTests.Helipad);
            _server.RunApp("instruction-push", SignInTests.FirstSignIn.Concat(FlyTests.StartFirstFlight).ToArray());
            // The flight id comes from the instructions request that the started flight makes.
            var flightId = Regex.Match(_server.Log, @"GET /flight/v2/instructions\?flightId=(\w+)").Groups[1].Value;
            Operator.Instruct(_server, flightId, "Land at once");

            var output = _server.RunApp("instruction-push", "wait 2", "tapnotification 1", "wait 3");

            Assert.Contains("> wait 3\n== FullScreenAlertPage", output);
            Assert.Contains("Land at once", FlyTests.After(output, "wait 3"));
            Assert.DoesNotContain("! ", output);
        }
    }
}
