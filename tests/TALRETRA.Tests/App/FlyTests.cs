/*
 * Checks the life of a started flight in the app: starting a planned flight, refusing a second
 * while one is active, declaring and ending an emergency, taking off, and accepting an instruction
 * before completing. Plans are created on the server through Operator before each run. The app is
 * then driven from the logbook with StartFirstFlight, which FlightInstructionTests reuses from
 * FlyTests along with Helipad and After. Assertions read the printed pages and the fixture's
 * request log. AirborneStateTests runs against its own purchases server fixture.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class FlyTests : IClassFixture<ServerFixture>
    {
        // Near the Royal North Shore Hospital helipad, whose approval is given at once.
        internal const string Helipad = "[[[151.19,-33.82],[151.193,-33.82],[151.193,-33.823],[151.19,-33.82]]]";
        /// <summary>
        /// The same command starts the flight; StartFirstFlight issues it twice, and the fly test
        /// strips its "tap " prefix to get the button's name.
        /// </summary>
        internal const string Start = "tap StartFlightPage_StartFlightButton";
        /// <summary>
        /// Opens the logbook from the map's menu, selects the plan named "First flight", presses
        /// start twice and waits; a plan with that name must already exist, made by
        /// Operator.PlanFlight.
        /// </summary>
        internal static readonly string[] StartFirstFlight = { "menu", "tap SafetyMap_LogbookButton_Title", "tap First flight", Start, Start, "wait 3" };

        private readonly ServerFixture _server;

        public FlyTests(ServerFixture server) => _server = server;

        /// <summary>
        /// Shared with the other classes in this file; it throws if the command never ran, since
        /// LastIndexOf then gives -1.
        /// </summary>
        internal static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));

        [Fact]
        public void AStartedFlightIsActiveASecondIsRefusedAndAnEmergencyIsDeclaredAndEnded()
        {
            // Both plans use the same area; only the first is started.
            Operator.PlanFlight(_server, "First flight", Helipad);
            Operator.PlanFlight(_server, "Second flight", Helipad);

            // After starting the first flight, the run opens the second plan and returns to the
            // map, then declares a low fuel emergency and ends it.
            var output = _server.RunApp("fly", SignInTests.FirstSignIn.Concat(StartFirstFlight).Concat(new[]
            {
                "back", "back", "tap Second flight", "wait 1", "back", "back", "back", "wait 2",
                "tap FlyNow_MapPage_FlightEmergency", "pick 1 EmergencyReason_LOW_FUEL", "tap EmergencyPage_Start_ButtonText", "wait 1",
                "tap EmergencyPage_End_ButtonText", "wait 1"
            }).ToArray());

            // Right after the wait, the start page reports the start as granted.
            Assert.Contains("> wait 3\n== StartFlightPage: Start flight\n[0] label StartFlightPage_StartFlightGranted_Title", output);
            // The logbook item for the active flight carries the in-flight state and the active
            // flight tag; the six-character plan id varies, so it is matched by pattern.
            Assert.Matches(@"item First flight FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6} FLIGHTSTATE_INFLIGHT FlightStatusDuration_Current  FlightReportsPage_ActiveFlight", output);
            // Another plan cannot be started while this flight is active: the app says why instead.
            var second = After(output, "tap Second flight");
            // Cut at the next "back" so only the second plan's page is checked, not later screens.
            second = second.Substring(0, second.IndexOf("> back", StringComparison.Ordinal));
            Assert.Contains("label StartFlight_OtherActiveFlightTitle", second);
            // Substring(4) drops "tap " from Start, leaving the start button's name, which must be
            // absent from this page.
            Assert.DoesNotContain(Start.Substring(4), second);
            // Exactly one flight was created on the server, the first one; the second plan's page
            // posted none.
            Assert.Single(Regex.Matches(_server.Log, @"POST /flight/v2/flights -> 200"));
            // The map offers the active flight's emergency.
            Assert.Contains("toolbar FlyNow_MapPage_FlightEmergency", After(output, "wait 2"));
            // While the emergency runs, its reason is shown with the end button at index 3.
            Assert.Contains("label EmergencyReason_LOW_FUEL\n[3] button EmergencyPage_End_ButtonText", After(output, "tap EmergencyPage_Start_ButtonText"));
            // The server records the declared reason both as its code and as its text key.
            Assert.Matches(@"emergency declared for flight \w+: LOW_FUEL \(EmergencyReason_LOW_FUEL\)", _server.Log);
            // Ending the emergency sends a DELETE on the flight's emergency.
            Assert.Matches(@"DELETE /flight/v2/flights/\w+/emergency -> 200", _server.Log);
            // Airborne and landed are off in every variant.
            Assert.DoesNotContain("AirborneState_", output);
            Assert.DoesNotContain("! ", output);
        }
    }

    /// <summary>Airborne and landed, on in the tests' own settings (tests/TALRETRA.TestApp).</summary>
    public class AirborneStateTests : IClassFixture<TestPurchasesServer>
    {
        private readonly TestPurchasesServer _server;

        public AirborneStateTests(TestPurchasesServer server) => _server = server;

        [Fact]
        public void AStartedFlightsPageTakesItOffAtTheServer()
        {
            Operator.Post(_server, "/operator/purchases?policyType=rec");
            Operator.PlanFlight(_server, "Started flight", FlyTests.Helipad);
            // The plan's id is looked up by name among the user's plans, so the flight can be
            // started on the server directly and the app finds it already in flight.
            var planId = (string)Operator.AsUser(_server, HttpMethod.Get, "/flightapprovals").AsArray().Single(p => (string)p["name"] == "Started flight")["id"];
            var flightId = (string)Operator.AsUser(_server, HttpMethod.Post, "/flight/v2/flights", new JsonObject { ["flightPlanId"] = planId, ["mobileNumber"] = "+61400000000" })["id"];

            // This run signs in through the existing-product choice instead of FirstSignIn, then
            // opens the started flight and takes off.
            var output = _server.RunWithTestSettings("airborne", "tap WelcomePage_", "tap ProductSignin_Existing", "wait 2",
                "menu", "tap SafetyMap_LogbookButton_Title", "tap Started flight", "wait 1", "tap AirborneState_TakeOff_ButtonText", "wait 1");

            // Before take-off, the flight page shows the in-flight state, the airborne label and a
            // take-off button; indices vary, so they are matched with \d+.
            Assert.Matches(@"label FlightState_InFlight\n\[\d+\] label AirborneState_LabelText\n\[\d+\] button AirborneState_TakeOff_ButtonText\n", FlyTests.After(output, "tap Started flight"));
            // The last "wait 1" follows take-off, and the button there has become Land.
            Assert.Matches(@"label AirborneState_LabelText\n\[\d+\] button AirborneState_Land_ButtonText\n", FlyTests.After(output, "wait 1"));
            // The take-off reached the server: the flight's airborne state reads Airborne.
            Assert.Equal("Airborne", (string)Operator.AsUser(_server, HttpMethod.Get, "/flight/v2/flights/" + flightId)["flightStates"]["airborneState"]["value"]);
            Assert.DoesNotContain("! ", output);
        }
    }

    public class FlightInstructionTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public FlightInstructionTests(ServerFixture server) => _server = server;

        [Fact]
        public void AnIssuedInstructionIsShownAndAcceptedAndCompletingTheFlightEndsIt()
        {
            Operator.PlanFlight(_server, "First flight", FlyTests.Helipad);
            // The first run signs in and starts "First flight", and the app's request for that
            // flight's instructions writes its id into the log.
            _server.RunApp("instruction", SignInTests.FirstSignIn.Concat(FlyTests.StartFirstFlight).ToArray());
            // Regex.Match takes the first match in the log, and its group holds the flight id.
            var flightId = Regex.Match(_server.Log, @"GET /flight/v2/instructions\?flightId=(\w+)").Groups[1].Value;
            // Operator issues the instruction to that flight between the two runs.
            Operator.Instruct(_server, flightId, "Land at once");

            // Run under the same name, it begins at the map without signing in again; it accepts
            // the new instruction, then completes the flight with an OK and returns to the map.
            var output = _server.RunApp("instruction", "menu", "tap SafetyMap_LogbookButton_Title", "tap First flight", "wait 1",
                "tap NEW Land at once", "tap FlightInstruction_Accept", "wait 1",
                "tap FlightReportAction_Complete_Generic", "answer ButtonText_OK", "wait 2", "back", "back", "wait 2");

            // The instruction page opens with its NEW state, the time it was issued and its text.
            Assert.Contains("== FlightInstructionPage\n[0] label FLIGHTINSTRUCTIONSTATE_NEW\n[1] label FlightInstruction_IssuedAt\n[2] label Land at once", output);
            Assert.Matches(@"PUT /flight/v2/instructions/\w+/accept -> 200", _server.Log);
            // After accepting, the page shows the ACCEPTED state.
            Assert.Contains("label FLIGHTINSTRUCTIONSTATE_ACCEPTED\n", FlyTests.After(output, "wait 1"));
            // Completed: the logbook lists it as past and the map no longer offers an emergency.
            Assert.Matches(@"item First flight FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6}  FlightStatusDuration_Past", output);
            // Back on the map after completing, the toolbar at index 0 holds nothing before the
            // map.
            Assert.StartsWith("> wait 2\n== SafetyMapPage\n[0] toolbar\n[1] map", FlyTests.After(output, "wait 2"));
            Assert.DoesNotContain("FlyNow_MapPage_FlightEmergency", FlyTests.After(output, "wait 2"));
            // Completing posts to the plan's complete endpoint.
            Assert.Matches(@"POST /flightapprovals/\w+/complete -> 200", _server.Log);
            Assert.DoesNotContain("! ", output);
        }
    }
}
