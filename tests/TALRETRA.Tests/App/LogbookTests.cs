/*
 * Checks what the logbook and a plan's detail page show for plans made on the server through
 * Operator.PlanFlight: approval answers, completion and cancellation, charged zones with their
 * contacts and payments, alerts, and a plan moved between charged zones. Each test creates its
 * plans first. It then runs the app or its Guardian variant with FirstSignIn and the logbook
 * command, and reads the slice after a chosen command with After. Assertions also look in the
 * fixture's request log, which the class's tests share, so the alert test takes its plan id from
 * the latest matching entry.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class LogbookTests : IClassFixture<ServerFixture>
    {
        private const string Logbook = "tap SafetyMap_LogbookButton_Title";
        /// <summary>
        /// Polygon rings as GeoJSON coordinate strings, each closing on its first corner; the first
        /// lies over a restricted area and the second over a zone that charges for approval.
        /// </summary>
        private const string OperaHouse = "[[[151.213,-33.858],[151.216,-33.858],[151.216,-33.855],[151.213,-33.858]]]";
        private const string RoseBay = "[[[151.26,-33.866],[151.266,-33.866],[151.266,-33.872],[151.26,-33.866]]]";

        private readonly ServerFixture _server;

        public LogbookTests(ServerFixture server) => _server = server;

        private static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));

        [Fact]
        public void TheLogbookListsStoredPlansAndADetailShowsTheApproversAnswer()
        {
            Operator.PlanFlight(_server, "Listed flight");
            Operator.PlanFlight(_server, "Refused flight", OperaHouse, 120);

            // The run opens the logbook and then the refused plan's detail.
            var output = _server.RunApp("logbook", SignInTests.FirstSignIn.Concat(new[] { "menu", Logbook, "tap Refused flight", "wait 2" }).ToArray());

            // From the logbook command on, both plans are listed; the slice also holds the detail
            // page, which the patterns ignore.
            var list = After(output, Logbook);
            // The listed plan has no state word, hence the two spaces between its id and the
            // duration.
            Assert.Matches(@"item Listed flight FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6}  FlightStatusDuration_Current", list);
            // The refused plan shows the pre-flight rejected state and a future duration.
            Assert.Matches(@"item Refused flight FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6} FLIGHTSTATE_PREFLIGHTREJECTED FlightStatusDuration_Future", list);
            var detail = After(output, "wait 2");
            Assert.Contains("label Refused flight", detail);
            Assert.Contains("label FlightReportDetailPage_ApprovalComments", detail);
            // The approver's comment names the zone, followed by its reason.
            Assert.Contains("label Sydney Opera House restricted area: Flights are not allowed in Sydney Opera House restricted area", detail);
            Assert.DoesNotContain("! ", output);
        }

        [Fact]
        public void CompletingAndCancellingChangeThePlansStateInTheList()
        {
            Operator.PlanFlight(_server, "Flown today");
            // Starting 120 minutes ahead, this plan stays future, and after cancelling it is
            // listed as a cancelled future flight.
            Operator.PlanFlight(_server, "Called off", startInMinutes: 120);

            // Each action is confirmed with OK, and "back" returns to the list between them.
            var output = _server.RunApp("cancel-complete", SignInTests.FirstSignIn.Concat(new[]
            {
                "menu", Logbook, "tap Flown today", "tap FlightReportAction_Complete_Generic", "answer ButtonText_OK", "wait 2", "back",
                "tap Called off", "tap FlightReportAction_Cancel_Generic", "answer ButtonText_OK", "wait 4"
            }).ToArray());

            var list = After(output, "wait 4");
            // The final screen must be the list itself.
            Assert.StartsWith("> wait 4\n== FlightReportsPage", list);
            // Completed, the first plan turns past with no state word; the cancelled one shows the
            // cancelled approval state.
            Assert.Matches(@"item Flown today FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6}  FlightStatusDuration_Past ", list);
            Assert.Matches(@"item Called off FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6} APPROVALSTATE_CANCELLED FlightStatusDuration_Future_Cancelled ", list);
            Assert.Matches(@"POST /flightapprovals/\w+/complete -> 200", _server.Log);
            Assert.Matches(@"POST /flightapprovals/\w+/cancel -> 200", _server.Log);
        }

        [Fact]
        public void AChargedPlansCardShowsItsZonesContactThatOpensAnEmailAndTheTotalsTheirAmounts()
        {
            Operator.PlanFlight(_server, "Contact flight", RoseBay, 90);

            // Tapping the contact address and then "opened" prints what the app asked the device
            // to open.
            var output = _server.RunGuardian("contact", SignInTests.FirstSignIn.Concat(new[]
            {
                "menu", Logbook, "tap Contact flight", "wait 2", "tap approvals@rosebay.example", "opened"
            }).ToArray());

            // The card (the page's own template): service, cost, payment status, and the contact from the zone's manager.
            var detail = After(output, "wait 2");
            // Lines in between are matched with .+ because indices vary; the order checked is
            // service level, price, awaiting-approval status, contact, total and outstanding
            // total, with 27.50 each time.
            Assert.Matches(@"label Rose Bay water aerodrome\n.+\n.+ FlyNow_ECommerce_SelectedServiceLevelText\n.+ label Standard approval: Rose Bay water aerodrome\n.+ label \$27.50\n" +
                @".+ label FlyNow_Ecommerce_PaymentSummary_StatusAwaiting Approval\n.+ label FlyNow_ECommerce_Contact approvals@rosebay.example \(tap\)\n" +
                @".+ label FlyNow_Ecommerce_PaymentSummary_TotalWithTaxPercent\n.+ label \$27.50\n.+ label FlyNow_Ecommerce_PaymentSummary_OutstandingTotalWithPercent\n.+ label \$27.50\n", detail);
            // The contact tap composes an email to that address.
            Assert.StartsWith("> opened\nemail to approvals@rosebay.example subject", After(output, "opened"));
            // The contact comes from the zone's public contact endpoint.
            Assert.Contains("GET /v1/zones/rose-bay-wa/public/contact -> 200", _server.Log);
            Assert.DoesNotContain("! ", output);
        }

        [Fact]
        public void PayingForAnApprovalSetsThePaymentMethodOnlyOnceTheCardIsSaved()
        {
            Operator.PlanFlight(_server, "Bay flight", RoseBay, 90);

            // The first web step leaves the payment page without a card; Retry opens it again, and
            // there the test card is saved.
            var output = _server.RunGuardian("payment", SignInTests.FirstSignIn.Concat(new[]
            {
                "menu", Logbook, "tap Bay flight", "tap FlightReportDetailPage_SetupPaymentMethod", "wait 2", "web Guardian", "wait 4",
                "tap FlyNow_Ecommerce_RetryPaymentButtonText", "wait 2", "web Save the test card", "wait 4", "back"
            }).ToArray());

            Assert.Contains("label FlyNow_Ecommerce_PaymentSummary_StatusAwaiting Approval", After(output, "tap Bay flight"));
            // Back in the app without a card: the order is still unpaid and the payment can be tried again.
            var unpaid = After(output, "wait 4\n== FlightReportDetailPageV2: FlightReportDetailPage_Title\n[0] toolbar\n[1] label FlightReportDetailPage_EcommercePaymentRequired");
            Assert.Contains("button FlyNow_Ecommerce_RetryPaymentButtonText", unpaid);
            // The server's completion page on the fixture's port confirms the saved card.
            Assert.Contains("web at https://127.0.0.1:" + _server.Port + "/payment-complete: Payment method saved", output);
            // The last "wait 4" follows saving the card.
            var paid = After(output, "wait 4");
            Assert.Contains("label FlyNow_Ecommerce_PaymentSummary_StatusPaid", paid);
            // Paid: the order total stays, nothing is outstanding.
            Assert.Matches(@"label FlyNow_Ecommerce_PaymentSummary_TotalWithTaxPercent\n\[\d+\] label \$27.50\n\[\d+\] label FlightDetails_EnableAirspaceAlerts", paid);
            Assert.DoesNotContain("FlightReportDetailPage_SetupPaymentMethod", paid);
            // Back in the logbook, the item carries the payment success tag.
            Assert.Matches(@"item Bay flight FLIGHTREPORTDETAILPAGE_PLAN ID: \w{6}  FlightStatusDuration_Future FlightReport_PaymentSuccess", After(output, "back"));
            // Only one request saved a payment method, and it was answered with a redirect.
            Assert.Single(Regex.Matches(_server.Log, @"GET /payment/method/save\?\S+ -> 302"));
        }

        [Fact]
        public void APlansDetailListsTheAlertsReceivedForItOnceItsAlertsAreOn()
        {
            Operator.PlanFlight(_server, "Alerted flight");
            // The first run turns on the plan's alerts with switch 9, and at that point the detail
            // has no alerts section.
            var before = _server.RunApp("history", SignInTests.FirstSignIn.Concat(new[] { "menu", Logbook, "tap Alerted flight", "wait 2", "switch 9 on", "wait 1" }).ToArray());
            // RightToLeft takes the latest PUT in the shared log, which belongs to this run's
            // plan.
            var planId = Regex.Match(_server.Log, @"PUT /flightapprovals/(\w+)/flightAlertDefinition -> 200", RegexOptions.RightToLeft).Groups[1].Value;
            // Two alerts at different points are sent to that plan between the runs.
            Operator.Alert(_server, planId, -33.865, 151.21);
            Operator.Alert(_server, planId, -33.87, 151.22);

            // Run under the same name, it opens the logbook without signing in again.
            var output = _server.RunApp("history", "menu", Logbook, "tap Alerted flight", "wait 3");

            Assert.DoesNotContain("FlightReportDetail_AlertsReceived_Title", before);
            // Worked: each alert shows as an Aircraft label, two more lines, then an AIRCRAFT
            // ALERT line, and the pattern needs two such entries after the section title.
            Assert.Matches(@"label FlightReportDetail_AlertsReceived_Title\n.+ label Aircraft\n(.+\n){2}.+ label AIRCRAFT ALERT: .+\n(.+\n){2}.+ label Aircraft\n(.+\n){2}.+ label AIRCRAFT ALERT: ", After(output, "wait 3"));
            Assert.DoesNotContain("! ", before + output);
        }

        [Fact]
        public void APlanMovedFromOneChargedZoneToAnotherShowsTheNewCardAndTheEarlierService()
        {
            Operator.PlanFlight(_server, "Moved flight", RoseBay, 90);

            // The plan's area is moved to a point in another charged zone and the plan is updated.
            var output = _server.RunGuardian("moved", SignInTests.FirstSignIn.Concat(new[]
            {
                "menu", Logbook, "tap Moved flight", "wait 2", "tap FlyNow_EditFormHeader", "wait 1", "movemap -33.799 151.285", "wait 1",
                "tapmap -33.799 151.285", "tap FlyNow_Done", "wait 2", "tap FlyNow_Update", "wait 3"
            }).ToArray());

            // The live card for the new zone, then the removed Rose Bay item on the historic card.
            Assert.Matches(@"label Standard approval: Manly water aerodrome\n.+ label \$33.00\n(.+\n){5}.+ label Standard approval: Rose Bay water aerodrome\n.+ label \$27.50\n" +
                @".+StatusUnknown\n.+ approvals@rosebay.example \(tap\)\n.+TotalWithTaxPercent\n.+ label \$33.00\n", After(output, "wait 3"));
        }
    }
}
