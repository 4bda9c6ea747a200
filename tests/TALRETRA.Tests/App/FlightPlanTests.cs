/*
 * Drives the app through scripted commands to create, preview, edit and move flight areas, then
 * checks both the printed pages and the plans stored on the server. Each test builds a command
 * list, usually starting with PlaceArea, and passes it to the fixture's RunApp or RunGuardian. The
 * returned text echoes every step as "> command", followed by page headings and "[n]" items.
 * Stored plans are read back through Plans, which calls the flight approvals endpoint through Api,
 * and Time turns the returned times into UTC. The fixture's log is shared with the class's other
 * tests, so request counts are taken relative to a starting value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace TALRETRA.Tests.App
{
    /// <summary>
    /// xUnit gives every test in this class one ServerFixture instance, so plans made by one test
    /// stay on the server for the next; lookups therefore pick plans by names used only once.
    /// </summary>
    public class FlightPlanTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public FlightPlanTests(ServerFixture server) => _server = server;

        /// <summary>Signed in, back on the map, the flight area placed at the point and the form's first step open.</summary>
        private static string[] PlaceArea(string lat, string lng, params string[] beforeDone) => SignInTests.FirstSignIn.Concat(new[]
        {
            "wait 2", "back", "wait 1", "tap SafetyMap_CreateFlightButton_Title", "tap FlyNow_MapPage_IUnderstandButton",
            $"movemap {lat} {lng}", "wait 1", $"tapmap {lat} {lng}"
        }).Concat(beforeDone).Concat(new[] { "tap FlyNow_Done", "wait 2" }).ToArray();

        /// <summary>
        /// Returns the output from the last echo of the command to the end, so a repeated command
        /// such as "wait 2" selects its final occurrence; if the command never ran, LastIndexOf
        /// gives -1 and Substring throws, failing the test.
        /// </summary>
        private static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));

        [Fact]
        public void APlanFilledInOnTheFormIsStoredWithItsDetailsAndListedInTheLogbook()
        {
            // The start date is three days ahead and is typed as yyyy-MM-dd, so 10:30 on it lies
            // in the future whenever the run happens.
            var day = DateTime.Today.AddDays(3);
            // Index 18 receives the height (200) before the switch at 14 and the start time
            // (10:30) after it; "pick 20 2 hours" sets the length that becomes the end time.
            var output = _server.RunApp("plan-create", PlaceArea("-33.88", "151.21").Concat(new[]
            {
                "tap FlyNow_Recreational", "type FlightDetails_TitlePlaceholder Harbour survey", "type FlightDetails_DescriptionPlaceholder Bridge photos",
                "type 18 200", "switch 14 on", "type 16 " + day.ToString("yyyy-MM-dd"), "type 18 10:30", "pick 20 2 hours", "tap FlyNow_Next",
                "type FlyNow_MobileNumberPlaceholder 0412345678", "tap FlyNow_Next",
                "type FlyNowPage_DroneMakePlaceholder DJI", "type FlyNowPage_DroneModelPlaceholder Mavic 3", "type FlyNowPage_DroneWeightPlaceholder 0.9", "type FlyNowPage_DroneSerialNumberPlaceholder SN123", "tap FlyNow_Submit", "wait 2",
                "tap FlyNowPage_ReturnToMap", "menu", "tap SafetyMap_LogbookButton_Title", "wait 2"
            }).ToArray());

            Assert.Contains("label FlyNow_CreateFlightReportApproved_Title", output);
            // After the final wait the logbook is shown, and its item at index 1 must be the new
            // plan.
            Assert.Matches(@"\[1\] item Harbour survey ", After(output, "wait 2"));
            // Single throws if no plan or several carry this name, so the name must stay unique
            // among the class's tests.
            var plan = Plans().Single(p => (string)p["name"] == "Harbour survey");
            var part = plan["flightParts"][0];
            // Worked: the local date plus 10.5 hours is 10:30 that day, converted to UTC to match
            // Time's result; the two-hour pick makes the end start + 2 h.
            var start = DateTime.SpecifyKind(day.AddHours(10.5), DateTimeKind.Local).ToUniversalTime();
            Assert.Equal(("Bridge photos", "Recreational", start, start.AddHours(2)),
                ((string)plan["description"], (string)plan["flightType"], Time(part["start"]), Time(part["end"])));
            // The 200 typed on the form is in feet and is stored in metres: 200 × 0.3048 = 60.96,
            // compared to two decimal places.
            Assert.Equal(60.96, (double)part["maxAltitude"], 2);
            // GeoJSON puts longitude first, so the point tapped at latitude -33.88, longitude
            // 151.21 is stored as [151.21,-33.88].
            Assert.Equal("{\"type\":\"Point\",\"coordinates\":[151.21,-33.88]}", part["geography"]["geometry"].ToJsonString());
            // No command sets a radius, so this 500 comes from the app itself, stored as a string
            // property beside the geometry.
            Assert.Equal("500", (string)part["geography"]["properties"]["radius"]);
            Assert.Equal(("0412345678", 0.9, "SN123"), ((string)plan["contactDetails"]["phoneNumber"],
                (double)plan["droneDetails"]["maxWeight"], (string)plan["droneDetails"]["registrationIds"]["droneSerialNumber"]));
        }

        [Fact]
        public void ThePreviewNamesTheZonesUnderTheAreaAtItsHeightAndAnEmptyTitleIsRefused()
        {
            // Counted before the run because the shared log already holds earlier tests' posts; an
            // equal count at the end proves this run posted no plan.
            var posted = Regex.Matches(_server.Log, "POST /flightapprovals -> ").Count;
            var output = _server.RunApp("plan-preview", PlaceArea("-33.92", "151.24").Concat(new[]
            {
                "answer ButtonText_OK", "tap FlyNow_Recreational", "wait 1", "type 18 200", "wait 2", "tap FlyNow_Next"
            }).ToArray());

            // The zones needing approval are announced first; 400 ft by default: above the control zone's floor (90 m); 200 ft is below it.
            Assert.Contains("alert: FlyNow_ECommerce_Title | FlyNow_ECommerce_ApprovalServicesRequired", After(output, "tap FlyNow_Done"));
            // The last "wait 1" follows choosing the flight type and comes before any height is
            // typed, so this slice shows the zones at the default height.
            var atDefault = After(output, "wait 1");
            // The control zone's approval status follows it at index 21 as Pending.
            Assert.Contains("label Sydney control zone (class C)\n[21] label Pending\n", atDefault);
            Assert.DoesNotContain("Sydney Airport", atDefault);
            // The slice after the last "wait 2" is the form at 200 ft, and its zone list no longer
            // names the control zone.
            Assert.DoesNotContain("Sydney control zone", After(output, "wait 2"));
            // Pressing Next with the title still empty raises the validation alert instead of
            // advancing.
            Assert.Contains("alert: FlyNow_Next_Error_AlertTitle | FlyNow_ValidationError_TitleRequired", After(output, "tap FlyNow_Next"));
            Assert.Equal(posted, Regex.Matches(_server.Log, "POST /flightapprovals -> ").Count);
        }

        [Fact]
        public void EditingAPlansAreaAndStartTimeIsSaved()
        {
            // A GeoJSON Feature holding a point with a radius property, the same shape the app
            // stores in the first test.
            var area = JsonNode.Parse("{\"type\":\"Feature\",\"properties\":{\"radius\":\"500\"},\"geometry\":{\"type\":\"Point\",\"coordinates\":[151.21,-33.88]}}");
            // The plan is made directly through the API, starting one hour from now and lasting
            // one hour; the edited end time is checked against that length.
            Api(HttpMethod.Post, "/flightapprovals", new JsonObject
            {
                ["name"] = "Plan to edit",
                ["flightParts"] = new JsonArray(new JsonObject
                {
                    ["geography"] = area, ["maxAltitude"] = 100,
                    ["start"] = DateTime.UtcNow.AddHours(1).ToString("o"), ["end"] = DateTime.UtcNow.AddHours(2).ToString("o")
                })
            });
            var day = DateTime.Today.AddDays(2);

            // Only the stored plan and the server log are checked, so the output is not kept; the
            // tap replaces the area's point before Done, and the date and time are typed before
            // Update.
            _server.RunGuardian("plan-edit", SignInTests.FirstSignIn.Concat(new[]
            {
                "wait 2", "back", "menu", "tap SafetyMap_LogbookButton_Title", "wait 2", "tap Plan to edit", "wait 2", "tap FlyNow_EditFormHeader", "wait 2",
                "tapmap -33.885 151.215", "tap FlyNow_Done", "wait 1", "type 16 " + day.ToString("yyyy-MM-dd"), "type 18 09:00", "tap FlyNow_Update", "wait 2"
            }).ToArray());

            var part = Plans().Single(p => (string)p["name"] == "Plan to edit")["flightParts"][0];
            // Worked: 09:00 local two days ahead, in UTC; the expected end is one hour later, the
            // same length the plan was created with.
            var start = DateTime.SpecifyKind(day.AddHours(9), DateTimeKind.Local).ToUniversalTime();
            Assert.Equal((start, start.AddHours(1)), (Time(part["start"]), Time(part["end"])));
            // The tap at -33.885, 151.215 becomes the new point, longitude first.
            Assert.Equal("[151.215,-33.885]", part["geography"]["geometry"]["coordinates"].ToJsonString());
            // The edit must reach the server as a PATCH on the plan's id, answered with 200.
            Assert.Matches(@"PATCH /flightapprovals/\w+ -> 200", _server.Log);
        }

        [Fact]
        public void InGuardianAnAreaOverAZoneWithARateCardGetsTheRateStepAndItsPaymentSummary()
        {
            // The area sits over a zone with a rate card, so the Guardian form adds a rate step
            // after the drone details, where "switch 8 on" selects the offered service.
            var output = _server.RunGuardian("plan-ratecard", PlaceArea("-33.869", "151.263").Concat(new[]
            {
                "answer ButtonText_OK", "tap FlyNow_Recreational", "type FlightDetails_TitlePlaceholder Bay run", "tap FlyNow_Next",
                "type FlyNow_MobileNumberPlaceholder 0412345678", "tap FlyNow_Next", "type FlyNowPage_DroneMakePlaceholder DJI",
                "type FlyNowPage_DroneModelPlaceholder Mavic 3", "type FlyNowPage_DroneWeightPlaceholder 0.9", "tap FlyNow_Next", "switch 8 on"
            }).ToArray());

            // After the last Next, the rate step lists the zone, the prompt to pick a service
            // level and the Standard approval option at indices 4 to 6.
            Assert.Contains("[4] label Rose Bay water aerodrome\n[5] label FlyNow_ECommerce_SelectServiceLevelText\n[6] label Standard approval\n", After(output, "tap FlyNow_Next"));
            // With the option on, the summary pairs the zone with its chosen service and a price
            // of 27.50.
            Assert.Contains("[9] label Rose Bay water aerodrome: Standard approval\n[10] label $27.50\n", After(output, "switch 8 on"));
        }

        [Fact]
        public void AMovedAreaIsDrawnAtItsNewPointOnlyAndEditVolumeMovesItAgain()
        {
            // The extra commands tap a second point and dump the map before Done, so the first
            // dump shows a moved area; the tap inside Edit volume moves it again before the second
            // dump.
            var output = _server.RunGuardian("plan-move", PlaceArea("-33.870", "151.262", "tapmap -33.8685 151.2635", "map").Concat(new[]
            {
                "answer ButtonText_OK", "tap FlyNow_EditVolume", "wait 2", "tapmap -33.872 151.26", "wait 1", "map"
            }).ToArray());

            // The area after the second tap, then in Edit volume's map after a third: one circle each time, at the last point.
            var maps = output.Split("> map\n").Skip(1).Select(m => Regex.Matches(m, @"circle \w+ at (\S+) radius 500m .*\| FlyNow_MapPage_TakeoffLocation").Select(c => c.Groups[1].Value));
            // Worked: each dump's coordinates joined by spaces must give "-33.8685,151.2635" and
            // then "-33.872,151.26"; a circle left at an earlier point would add a second
            // coordinate and fail the match.
            Assert.Equal(new[] { "-33.8685,151.2635", "-33.872,151.26" }, maps.Select(m => string.Join(" ", m)));
            // The moves must not bring up the network unavailable message.
            Assert.DoesNotContain("NetworkNotAvailable", output);
        }

        [Fact]
        public void InGuardianTheOperationalAuthorisationIdReachesTheServerAndThePlansPage()
        {
            // Index 8 on the contact step takes the operational authorisation id, typed after the
            // mobile number.
            var output = _server.RunGuardian("plan-oa", PlaceArea("-33.88", "151.21").Concat(new[]
            {
                "answer ButtonText_OK", "tap FlyNow_Recreational", "type FlightDetails_TitlePlaceholder OA run", "tap FlyNow_Next",
                "type FlyNow_MobileNumberPlaceholder 0412345678", "type 8 OA-123", "tap FlyNow_Next", "type FlyNowPage_DroneMakePlaceholder DJI",
                "type FlyNowPage_DroneModelPlaceholder Mavic 3", "type FlyNowPage_DroneWeightPlaceholder 0.9", "tap FlyNow_Next", "tap FlyNow_Submit", "wait 2",
                "tap FlyNow_ViewMissionDetailsBtn", "wait 2"
            }).ToArray());

            // The server stores the id under the contact details' registration ids, as pfcoNumber.
            Assert.Equal("OA-123", (string)Plans().Single(p => (string)p["name"] == "OA run")["contactDetails"]["registrationIds"]["pfcoNumber"]);
            // The last "wait 2" follows opening the mission details, where the id appears under
            // its title.
            Assert.Contains("label FlyNowPage_OperationalAuthorisationId_Title\n[11] label OA-123\n", After(output, "wait 2"));
        }

        /// <summary>
        /// Parses the ISO text and adjusts it to UTC, so stored times compare equal to expected
        /// local times converted with ToUniversalTime.
        /// </summary>
        private static DateTime Time(JsonNode node) => DateTime.Parse((string)node, null, System.Globalization.DateTimeStyles.AdjustToUniversal);

        /// <summary>
        /// Lists every plan of the user through Api; AsArray throws if the answer is not a JSON
        /// array.
        /// </summary>
        private IEnumerable<JsonNode> Plans() => Api(HttpMethod.Get, "/flightapprovals", null).AsArray();

        /// <summary>
        /// Passes the request to Operator.AsUser with this class's fixture and returns the parsed
        /// JSON answer.
        /// </summary>
        private JsonNode Api(HttpMethod method, string path, JsonNode body) => Operator.AsUser(_server, method, path, body);
    }
}
