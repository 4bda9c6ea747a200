/*
 * Covers the account side of the app: signing in and out across restarts, refused and cancelled
 * sign-ins, a token refresh under a short token lifetime, and an unverified account blocked from
 * starting a flight. Each fixture subclass starts the server with one command-line flag. A second
 * RunApp under the same name continues from what the first left, which is how restarts are tested.
 * Operator is the tests' own HTTP client for the server: it changes server behaviour, raises
 * alerts and instructions, and files flight plans as the configured user through a full
 * authorization-code sign-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class SignInTests : IClassFixture<ServerFixture>
    {
        internal const string SignIn = "tap SigninChoicePage_SignInWithExistingBtnText";
        /// <summary>
        /// Skips the welcome pages and reaches Settings through the side menu before signing in;
        /// other test classes prepend it to their own commands.
        /// </summary>
        internal static readonly string[] FirstSignIn = { "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Settings", "tap Settings_Login_ButtonText", SignIn };

        private readonly ServerFixture _server;

        public SignInTests(ServerFixture server) => _server = server;

        [Fact]
        public void SignInShowsTheUserKeepsItOverARestartAndSignsOut()
        {
            // A layer switched off after signing in is kept too (the sign-in leaves nothing in the app's properties that cannot be saved).
            var first = _server.RunApp("signin", FirstSignIn.Concat(new[] { "tap Settings_Diagnostics_ButtonText", "menu", "switch Airspace off" }).ToArray());
            // Straight after sign-in, the settings page leads with the logout button.
            Assert.Contains($"> {SignIn}\n== SettingsPage: Settings_Title\n[0] button Settings_Logout_ButtonText", first);
            Assert.Contains("Id  :  pilot-0001 Email Address  :  pilot@example.com First Name  :  Alex Last Name  :  Pilot Mobile Number  :  +61400000000", first);

            // A second run under the same name is a restart: the app is already signed in and the
            // airspace switch is still off.
            var restarted = _server.RunApp("signin", "menu", "tap Menu_Settings", "tap Settings_Logout_ButtonText", "wait 1");
            Assert.Contains("[1] switch Airspace: off", restarted);
            Assert.Contains("> tap Menu_Settings\n== SettingsPage: Settings_Title\n[0] button Settings_Logout_ButtonText", restarted);
            Assert.Contains("> wait 1\n== SettingsPage: Settings_Title\n[0] button Settings_Login_ButtonText", restarted);
            // Signing out removed the device's push registration (its id holds a "/").
            Assert.Matches(@"DELETE /v1/mobile/push/google/\S+ -> 204", _server.Log);
        }

        [Fact]
        public void RefusedOrCancelledSignInLeavesItSignedOut()
        {
            // Operator.Post sets how the server answers the next sign-in.
            Operator.Post(_server, "/operator/sign-in?answer=refuse");
            var refused = _server.RunApp("refused", FirstSignIn.Append("answer OK").ToArray());
            // The refusal shows an alert whose OK must be answered before the settings page
            // returns.
            Assert.Contains("alert: Authentication Error | The user refused to sign in. | buttons: OK", refused);
            Assert.Contains("> answer OK\n== SettingsPage: Settings_Title\n[0] button Settings_Login_ButtonText", refused);

            Operator.Post(_server, "/operator/sign-in?answer=cancel");
            // Skip(1) drops the welcome tap, since this app already passed its welcome pages in
            // the refused run. The cancel shows no alert and leaves the user signed out.
            var cancelled = _server.RunApp("refused", FirstSignIn.Skip(1).ToArray());
            Assert.Contains($"> {SignIn}\n== SettingsPage: Settings_Title\n[0] button Settings_Login_ButtonText", cancelled);
            Assert.DoesNotContain("alert:", cancelled);
        }
    }

    public class ShortTokenServer : ServerFixture
    {
        // The app refreshes a token 30 s before it runs out, so this one is refreshed once 5 s old.
        public ShortTokenServer() : base("--token-lifetime", "35")
        {
        }
    }

    public class TokenRefreshTests : IClassFixture<ShortTokenServer>
    {
        private readonly ShortTokenServer _server;

        public TokenRefreshTests(ShortTokenServer server) => _server = server;

        [Fact]
        public void AnExpiringTokenIsRefreshedAndTheUserStaysSignedIn()
        {
            // The six-second wait passes the point, five seconds in, where a refresh is due.
            _server.RunApp("refresh", SignInTests.FirstSignIn.Append("wait 6").ToArray());

            var restarted = _server.RunApp("refresh", "menu", "tap Menu_Settings");
            Assert.Contains("token request: grant_type=refresh_token", _server.Log);
            // The alternation fails on either a 400 from the token endpoint or a 401 anywhere in
            // the log.
            Assert.DoesNotMatch(@"POST /oauth/v2/token\S* -> 400|-> 401", _server.Log);
            Assert.Contains("> tap Menu_Settings\n== SettingsPage: Settings_Title\n[0] button Settings_Logout_ButtonText", restarted);
        }
    }

    public class UnverifiedServer : ServerFixture
    {
        public UnverifiedServer() : base("--unverified")
        {
        }
    }

    public class VerifiedAccountTests : IClassFixture<UnverifiedServer>
    {
        private readonly UnverifiedServer _server;

        public VerifiedAccountTests(UnverifiedServer server) => _server = server;

        [Fact]
        public void AnUnverifiedUserIsSentToConfirmTheAccountInsteadOfStartingAFlight()
        {
            Operator.PlanFlight(_server, "Test flight");
            // Unapproved plans can be started once that developer feature is on.
            var output = _server.RunApp("unverified", SignInTests.FirstSignIn.Concat(new[]
            {
                "tap Settings_Diagnostics_ButtonText", "pinch 0", "switch Feature_UnapprovedFlights on", "back", "back",
                "menu", "tap SafetyMap_LogbookButton_Title", "tap Test flight", "tap StartFlightPage_StartFlightButton",
                "tap VerifiedAccountRequiredPage_LogoutButton_Text", "wait 1", "menu", "tap Menu_Settings"
            }).ToArray());
            // Starting the flight leads to the confirm-account page, and the server never receives
            // a flight POST; that page's logout button signs the user out.
            Assert.Contains("> tap StartFlightPage_StartFlightButton\n== VerifiedAccountRequiredPage\n[0] label VerifiedAccountRequiredPage_ConfirmedAccountRequired_Text", output);
            Assert.DoesNotContain("POST /flight/v2/flights ", _server.Log);
            Assert.Contains("> tap Menu_Settings\n== SettingsPage: Settings_Title\n[0] button Settings_Login_ButtonText", output);
        }
    }

    /// <summary>The operator's side of the stand-in server, and what a user does there outside the app; tests only (trusting just its certificate).</summary>
    internal static class Operator
    {
        /// <summary>
        /// .Result blocks for the response, and EnsureSuccessStatusCode throws on any non-success
        /// status, so a refused operator call fails the test at once.
        /// </summary>
        public static void Post(ServerFixture server, string pathAndQuery) =>
            Client(server).PostAsync(pathAndQuery, null).Result.EnsureSuccessStatusCode();

        /// <summary>Issues a flight instruction to a flight, as its operator does.</summary>
        public static void Instruct(ServerFixture server, string flightId, string instruction) =>
            Client(server).PostAsync("/operator/instructions", new StringContent(new JsonObject { ["flightId"] = flightId, ["instruction"] = instruction }.ToJsonString(), Encoding.UTF8, "application/json"))
                .Result.EnsureSuccessStatusCode();

        /// <summary>Raises an airspace alert (traffic at a point) for a plan whose alerts are on.</summary>
        public static void Alert(ServerFixture server, string flightPlanId, double lat, double lng) =>
            Client(server).PostAsync("/operator/alerts", new StringContent(new JsonObject { ["flightPlanId"] = flightPlanId, ["lat"] = lat, ["lng"] = lng }.ToJsonString(), Encoding.UTF8, "application/json"))
                .Result.EnsureSuccessStatusCode();

        /// <summary>A plan of the configured user's (signed in with another client), from now (or minutes later) on for an hour.</summary>
        public static void PlanFlight(ServerFixture server, string name, string area = "[[[151.2,-33.86],[151.21,-33.86],[151.21,-33.87],[151.2,-33.86]]]", int startInMinutes = 0)
        {
            // The area string is spliced in as the polygon's coordinates, so it must be a JSON
            // array of rings in GeoJSON longitude, latitude order; the default ring closes on its
            // first point. Start and end are UTC round-trip strings an hour apart; for example,
            // startInMinutes 15 gives 15 to 75 minutes from now.
            var plan = new JsonObject
            {
                ["name"] = name,
                ["flightParts"] = new JsonArray(new JsonObject
                {
                    ["geography"] = JsonNode.Parse("{\"type\":\"Feature\",\"properties\":{},\"geometry\":{\"type\":\"Polygon\",\"coordinates\":" + area + "}}"),
                    ["start"] = DateTime.UtcNow.AddMinutes(startInMinutes).ToString("o"), ["end"] = DateTime.UtcNow.AddMinutes(startInMinutes + 60).ToString("o"), ["maxAltitude"] = 100
                }),
                // As the app's own plans carry them (starting a flight reads the phone number).
                ["contactDetails"] = new JsonObject { ["phoneNumber"] = "+61400000000" }
            };
            AsUser(server, HttpMethod.Post, "/flightapprovals", plan);
        }

        /// <summary>The configured user's call to the server, signed in with the tests' own client.</summary>
        public static JsonNode AsUser(ServerFixture server, HttpMethod method, string path, JsonNode body = null)
        {
            // Each call signs in afresh. The authorize request is not followed, so its redirect's
            // Location query carries the code, which is exchanged at the token endpoint for an
            // access token sent as a Bearer header.
            using var client = Client(server);
            var authorize = client.GetAsync("/oauth/v2/authorize?client_id=tests&redirect_uri=https%3A%2F%2Ftests%2F&response_type=code").Result;
            var code = HttpUtility.ParseQueryString(authorize.Headers.Location.Query)["code"];
            var token = JsonNode.Parse(client.PostAsync("/oauth/v2/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["client_id"] = "tests", ["code"] = code, ["redirect_uri"] = "https://tests/"
            })).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)["access_token"].ToString();
            var request = new HttpRequestMessage(method, path) { Content = body == null ? null : new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json") };
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            // A non-success status throws; otherwise the response body is parsed as JSON.
            return JsonNode.Parse(client.SendAsync(request).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }

        private static HttpClient Client(ServerFixture server)
        {
            // The server's certificate is read from the PEM file the fixture names. The handler
            // accepts a connection only when the presented certificate's raw bytes equal it, and
            // redirects are left for callers to read.
            var certificate = X509Certificate2.CreateFromPem(File.ReadAllText(server.CertificateFile));
            return new HttpClient(new HttpClientHandler
            {
                AllowAutoRedirect = false,
                ServerCertificateCustomValidationCallback = (_, presented, _, _) => presented.RawData.AsSpan().SequenceEqual(certificate.RawData)
            }) { BaseAddress = new Uri($"https://127.0.0.1:{server.Port}") };
        }
    }
}
