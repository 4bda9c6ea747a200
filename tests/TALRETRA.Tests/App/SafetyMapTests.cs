/*
 * Exercises the safety map through app runs: the zones fetched for the visible box, category
 * filters, tap lookups, advisories, the scale bar and place search. It ends with a GeoJSON round
 * trip of the map data model, done without running the app. The app tests slice the run's text
 * output with After and Between, so each assertion looks only at the screen dump that follows one
 * command. They also check the server log for the requests the map made.
 */
using System;
using System.IO;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Extensions;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class SafetyMapTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public SafetyMapTests(ServerFixture server) => _server = server;

        // A fresh app shows its welcome pages over the map first.
        private const string SkipWelcome = "tap WelcomePage_Skip_ButtonText";

        /// <summary>
        /// Serialises with default settings and reparses, so a model object can be compared with
        /// JToken.DeepEquals against the file's JSON by structure rather than by text.
        /// </summary>
        private static JToken Json(object value) => JToken.Parse(JsonConvert.SerializeObject(value));

        /// <summary>
        /// Starts at the last echo of the command, so a command repeated in a run selects its final
        /// occurrence. A command never echoed makes LastIndexOf return -1, and Substring then
        /// throws.
        /// </summary>
        private static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));

        /// <summary>
        /// Returns the text from the first echo of from up to, but not including, the first echo of
        /// to after it. For example, Between(output, "map", "menu") in the filter test keeps the
        /// map dump made while Airspace was off. A missing marker gives -1 and Substring throws,
        /// failing the test.
        /// </summary>
        private static string Between(string output, string from, string to)
        {
            var start = output.IndexOf("> " + from, StringComparison.Ordinal);
            return output.Substring(start, output.IndexOf("> " + to, start, StringComparison.Ordinal) - start);
        }

        [Fact]
        public void TheMapDrawsTheZonesOfTheVisibleBoxAndFetchesANewBoxWhenMoved()
        {
            var output = _server.RunApp("map-data", SkipWelcome, "wait 3", "map", "movemap -33.93 151.0 13", "wait 2", "map");

            Assert.Matches(@"GET /v2/mapdata/geojson\?n=-33\.83\d*&e=151\.22\d*&s=-33\.90\d*&w=151\.19\d*&include=flight_report", _server.Log);
            var start = Between(output, "map", "movemap");
            Assert.Contains("polygon pg0 5 points fill #402C82C9 stroke #E52C82C9 width 2 | Sydney control zone (class C) (airspace)", start);
            Assert.Contains("fill #40F39C12 stroke #E5F39C12 width 2 | Sydney Cricket Ground events (risk)", start);
            Assert.Contains("| Sydney Tower (groundHazard)", start);
            Assert.DoesNotContain("Sydney Airport", start);

            // After the move the box centres on the moved-to point. North -33.86 and south -33.99
            // average to about -33.93, and west 150.96 and east 151.03 average to about 151.0; \d*
            // lets the trailing digits vary.
            Assert.Matches(@"GET /v2/mapdata/geojson\?n=-33\.86\d*&e=151\.03\d*&s=-33\.99\d*&w=150\.96\d*", _server.Log);
            var moved = After(output, "map");
            Assert.Contains("circle ci4 at -33.9244,150.9883 radius 3700m fill #402C82C9 stroke #E52C82C9 | Bankstown ATZ (airspace)", moved);
            Assert.DoesNotContain("Sydney", moved);
        }

        [Fact]
        public void AFilterSwitchedOffHidesItsCategoryUntilSwitchedOn()
        {
            var output = _server.RunApp("map-filter", SkipWelcome, "wait 3", "menu", "switch Airspace off", "back", "wait 1", "map",
                "menu", "switch Airspace on", "back", "wait 1", "map");

            // The first map dump follows the switch-off, so it must lack every airspace zone while
            // the other categories stay.
            var off = Between(output, "map", "menu");
            Assert.Contains("switch Airspace: off", output);
            Assert.DoesNotContain("(airspace)", off);
            Assert.Contains("| Sydney Cricket Ground events (risk)", off);
            Assert.Contains("| Sydney control zone (class C) (airspace)", After(output, "map"));
        }

        [Fact]
        public void ATapListsTheZonesUnderItAndNoneWhereNoZoneLies()
        {
            var output = _server.RunApp("map-tap", SkipWelcome, "wait 3", "movemap -33.95 151.18 12", "wait 2", "tapmap -33.95 151.18",
                "tapmap -33.80 151.05", "wait 2");

            var tapped = output.Substring(output.IndexOf("> tapmap -33.95", StringComparison.Ordinal));
            Assert.Contains("item Sydney control zone (class C) | airspace", tapped);
            Assert.Contains("item Sydney Airport | airport", tapped);
            Assert.True(tapped.IndexOf("control zone", StringComparison.Ordinal) < tapped.IndexOf("Sydney Airport", StringComparison.Ordinal));
            // The last wait follows the tap where no zone lies, so its dump must hold no list
            // items.
            var none = After(output, "wait 2");
            Assert.DoesNotContain("item", none);
            Assert.DoesNotContain("AirspaceAlertsHelp_Close", none);
        }

        [Fact]
        public void AdvisoriesListWhatTheServerComputedForTheBox()
        {
            var output = _server.RunApp("map-advisories", SkipWelcome, "wait 3", "tap 0", "wait 1");

            Assert.Contains("POST /ops/tower/report -> 200", _server.Log);
            var page = After(output, "wait 1");
            Assert.Contains("== AdvisoryPage", page);
            // Overall the Opera House area (60); airspace 60, events and ground hazards 20; no airports in the box.
            Assert.Matches(@"\[0\] label Advisories_HazardFactorName_HighRisk\n", page);
            // In .NET regex a dot does not match a newline, so each .* stays on one line. Every
            // factor label must therefore sit on the line just after its category label.
            Assert.Matches(@"label HAZARDCATEGORY_REGULATEDAIRSPACE\n.*label ADVISORIES_HAZARDFACTORNAME_HIGHRISK\n", page);
            Assert.Matches(@"label HAZARDCATEGORY_INCREASEDACTIVITY\n.*label ADVISORIES_HAZARDFACTORNAME_DRONECODE\n", page);
            Assert.Matches(@"label HAZARDCATEGORY_AIRPORTS\n.*label Advisories_HazardFactorName_DroneCode\n.*label Advisories_NoHazards\n", page);
            Assert.Contains("label HazardCategory_Weather\n", page);
        }

        [Fact]
        public void TheScaleFollowsTheZoomAndMyLocationShows()
        {
            var output = _server.RunApp("map-scale", SkipWelcome, "wait 3", "map", "movemap -33.9 151.0 12", "wait 1");

            // The scale label changes unit from metres to kilometres when the zoom goes from 14
            // out to 12.
            Assert.Contains("label 793 m\n", Between(output, "wait 3", "map"));
            Assert.Contains("zoom 14 my-location on", output);
            Assert.Contains("label 3.2 km\n", After(output, "wait 1"));
        }

        [Fact]
        public void OneTapShowsTheSearchAFoundPlaceIsPinnedAndShownAndAnUnknownOneMovesNothing()
        {
            var output = _server.RunApp("map-search", SkipWelcome, "wait 3", "tap LocationSearch_Finding", "type 4 parramatta", "wait 1", "map",
                "type 4 Nowhere", "wait 1", "map");

            Assert.Contains("GET /v1/search/place?q=parramatta -> 200", _server.Log);
            // The found place both moves the map there and adds a marker with its name; the marker
            // id is matched loosely.
            Assert.Matches(@"map at -33\.815,151\.0011 zoom 14.*\nmarker m\d+ Parramatta at -33\.815,151\.0011", Between(output, "map", "type 4 Nowhere"));
            Assert.Contains("label LocationSearch_NotFound", Between(output, "type 4 Nowhere", "wait 1"));
            Assert.Contains("map at -33.815,151.0011", After(output, "map"));
        }

        [Fact]
        public void ATapInsideARoundZoneListsItAndOneOutsideListsNone()
        {
            // 3 km and 4.9 km north of the Bankstown ATZ's centre (radius 3.7 km).
            var output = _server.RunApp("map-round", SkipWelcome, "wait 3", "movemap -33.9 150.99 13", "wait 2", "tapmap -33.8974 150.9883",
                "tapmap -33.8801 150.9883", "wait 2");

            // 3 km is inside the 3.7 km radius, so only the first tap's list names the zone; 4.9
            // km is outside it.
            Assert.Contains("label Bankstown ATZ", Between(output, "tapmap -33.8974", "tapmap -33.8801"));
            Assert.DoesNotContain("Bankstown", After(output, "wait 2"));
        }

        [Fact]
        public void MapDataSurvivesAGeoJsonRoundTripThroughTheAppsModel()
        {
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "mapdata.geojson"));
            var read = JsonConvert.DeserializeObject<AAFeatureCollection>(json, new GeometryConverter());
            // Reading, writing and reading again means the compared model has passed through both
            // the reader and the writer.
            var again = JsonConvert.DeserializeObject<AAFeatureCollection>(JsonConvert.SerializeObject(read), new GeometryConverter());

            var original = (JArray)JObject.Parse(json)["features"];
            // Features are compared by index, so the round trip must keep their order; each
            // feature's id is the failure message.
            Assert.Equal(original.Count, again.Features.Count);
            for (var i = 0; i < original.Count; i++)
            {
                var feature = again.Features[i];
                Assert.Equal((string)original[i]["id"], feature.Id);
                Assert.True(JToken.DeepEquals(original[i]["geometry"], Json(feature.Geometry)), feature.Id);
                Assert.True(JToken.DeepEquals(original[i]["properties"], Json(feature.Properties)), feature.Id);
                // Through NetTopologySuite and back, as the app does for areas.
                Assert.True(JToken.DeepEquals(original[i]["geometry"], Json(feature.FeatureToGeometry().ToGeometryObject())), feature.Id);
            }

            // The round zone's name, category, radius in metres and filters are read from its
            // properties.
            var atz = again.Features.Single(f => f.Id == "bankstown-atz").AsAAFeature();
            Assert.Equal(("Bankstown ATZ", "airspace", 3700d), (atz.Name, atz.Category, atz.Radius));
            Assert.Equal(new[] { "airspace", "type:atz" }, atz.Filters.Select(f => f.Name));
        }
    }
}
