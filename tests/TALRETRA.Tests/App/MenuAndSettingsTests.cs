/*
 * Checks the first-start welcome pages, the menu and settings pages, account deletion and
 * diagnostics by running scripted commands and reading the printed pages. Several tests make two
 * runs under one name, and the second run's first page shows what the first run stored. Skipped
 * welcome pages stay hidden until storage is reset, and an environment switch shows on the next
 * start. Signing in goes through the settings page with SignIn rather than FirstSignIn, and After
 * picks the output from a command's last echo.
 */
using System;
using System.IO;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class MenuAndSettingsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The existing-account choice on the sign-in page, used after opening login from settings;
        /// the menu test also cuts its output at this command's echo.
        /// </summary>
        private const string SignIn = "tap SigninChoicePage_SignInWithExistingBtnText";

        private readonly ServerFixture _server;

        public MenuAndSettingsTests(ServerFixture server) => _server = server;

        private static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));

        [Fact]
        public void WelcomePagesShowOnTheFirstStartOnlyAndAgainFromResources()
        {
            // "tap 0" turns the carousel from page 1 to page 2 of 3, and skipping goes to the map.
            var first = _server.RunApp("welcome", "tap 0", "tap WelcomePage_Skip_ButtonText");
            Assert.StartsWith("== WelcomeExperiencePage", first);
            Assert.Contains("carousel page 1 of 3: welcome_1.png", first);
            Assert.Contains("carousel page 2 of 3: welcome_2.png", After(first, "tap 0"));
            Assert.Contains("> tap WelcomePage_Skip_ButtonText\n== SafetyMapPage", first);

            // Under the same name the app now starts at the map, and the Resources page can show
            // the tutorial again.
            var next = _server.RunApp("welcome", "menu", "tap Menu_Resources", "tap Command_ReRunTutorial_Title");
            Assert.StartsWith("== SafetyMapPage", next);
            Assert.Contains("> tap Menu_Resources\n== ExternalResourcesPage: ExternalResources_Title\n[0] button Command_ReRunTutorial_Title", next);
            Assert.Contains("> tap Command_ReRunTutorial_Title\n== WelcomeExperiencePage", next);
        }

        [Fact]
        public void MenuOpensFeedbackWithItsAssetAndTheLogbookOnceSignedIn()
        {
            // Feedback is opened and left before signing in, and the logbook is opened once signed
            // in.
            var output = _server.RunApp("menu", "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Feedback", "back",
                "menu", "tap Menu_Settings", "tap Settings_Login_ButtonText", SignIn, "wait 2", "menu", "tap SafetyMap_LogbookButton_Title");

            // The page's web view must hold exactly as many characters as the feedback asset
            // copied to the build output folder.
            var html = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "feedback.html"));
            Assert.Contains($"> tap Menu_Feedback\n== FeedbackPage: FeedbackPage_PageTitle\n[0] label FeedbackPage_PageText\n[1] web {html.Length} characters of html", output);
            Assert.Contains("> tap Menu_Settings\n== SettingsPage", output);
            // Before the sign-in command, no printed page shows a logbook button.
            Assert.DoesNotContain("SafetyMap_LogbookButton_Title", output.Substring(0, output.IndexOf("> " + SignIn, StringComparison.Ordinal)));
            Assert.Contains("> tap SafetyMap_LogbookButton_Title\n== FlightReportsPage", output);
        }

        [Fact]
        public void SettingsOpenTheirPagesAndLinksAndClearStorage()
        {
            // Each settings entry is opened in turn and closed with back where it opens a page;
            // "opened" prints the links the app opened, and the reset clears storage.
            var output = _server.RunApp("settings", "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Settings", "tap Settings_Login_ButtonText", SignIn, "wait 2",
                "menu", "tap Menu_Settings", "tap Settings_DeleteAccount_ButtonText", "back", "tap Settings_IncidentReporting_ButtonText",
                "tap Settings_ValviRen_ButtonText", "opened", "tap Settings_Attributions_ButtonText", "back", "tap Settings_ResetApplication_ButtonText", "wait 1");

            // Deleting the account opens the server's own page on the fixture's port in a web
            // view.
            Assert.Contains($"> tap Settings_DeleteAccount_ButtonText\n== DeleteAccountPage: DeleteAccountPage_Title\n[0] web https://127.0.0.1:{_server.Port}/account/delete-account", output);
            var opened = After(output, "opened");
            Assert.Contains("link https://www.droneops.example/operators-pilots/incident-reporting/", opened);
            Assert.Contains("link https://www.company.example/", opened);
            Assert.Contains("> tap Settings_Attributions_ButtonText\n== AttributionPage: Settings_Attributions_ButtonText\n[0] label Attribution_Label1", output);

            // Cleared storage has forgotten the first run: the welcome pages show again.
            Assert.StartsWith("== WelcomeExperiencePage", _server.RunApp("settings"));
        }

        [Fact]
        public void DeletingTheAccountOnTheServersPageForgetsItsPlans()
        {
            // The plan exists before the account is deleted, so the empty logbook afterwards shows
            // it was forgotten.
            Operator.PlanFlight(_server, "Forgotten flight");
            var output = _server.RunApp("delete", "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Settings", "tap Settings_Login_ButtonText", SignIn, "wait 2",
                "tap Settings_DeleteAccount_ButtonText", "web", "web Delete my account", "back", "menu", "tap SafetyMap_LogbookButton_Title", "wait 2");

            // A bare "web" prints the page's text, naming the signed-in account that is being
            // deleted.
            Assert.Contains($"> web\nweb at https://127.0.0.1:{_server.Port}/account/delete-account: Delete account Deleting the account of pilot@example.com", output);
            // Pressing the delete button on the page leads to the server's account removed page.
            Assert.Contains($"> web Delete my account\nweb at https://127.0.0.1:{_server.Port}/account/account-removed: Account removed", output);
            // Back in the app, the logbook lists no plans.
            Assert.Contains("label FlightReportsPage_Empty_FlightReports", After(output, "wait 2"));
        }

        [Fact]
        public void DiagnosticsExportLogsSwitchEnvironmentForTheNextStartAndLanguage()
        {
            // "pinch 0" brings up the advanced section; the email and copy buttons send the logs
            // out, "clipboard" prints what was copied, and the environment switch is pressed last.
            var output = _server.RunApp("diagnostics", "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Settings", "tap Settings_Login_ButtonText", SignIn, "wait 2",
                "menu", "tap Menu_Settings", "tap Settings_Diagnostics_ButtonText", "pinch 0", "tap Diagnostics_EmailCurrentSessionLog_ButtonText",
                "tap Diagnostics_CopyLogsToClipboard_ButtonText", "opened", "clipboard", "tap Diagnostics_SwitchEnvironment", "back");

            var details = After(output, "tap Settings_Diagnostics_ButtonText");
            Assert.Contains("label pilot-0001", details);
            // Cut at the pinch, so only the page before it is checked for the advanced section.
            Assert.DoesNotContain("label Diagnostics_Advanced_Title", details.Substring(0, details.IndexOf("> pinch", StringComparison.Ordinal)));
            // After the pinch the environment reads Production, with a label holding only a colon
            // in between.
            Assert.Matches(@"label Environment\n\[\d+\] label  :\n\[\d+\] label Production", After(output, "pinch 0"));
            Assert.Contains("email to iosapplogs@droneops.example subject Current Session Logs", After(output, "opened"));
            // Newest first: the session's log opens with the way to the diagnostics page.
            Assert.StartsWith("> clipboard\nCurrent session: [{\"GoBackOrClearLastModal\":false,\"ResetNavigationStack\":false,\"NavigateToPage\":\"TALRETRA.Guardian.Common.Pages.Xaml.DiagnosticsPage,", After(output, "clipboard"));
            // The switch signs out.
            Assert.Contains("> back\n== SettingsPage: Settings_Title\n[0] button Settings_Login_ButtonText", output);

            var next = _server.RunApp("diagnostics", "menu", "tap Menu_Settings", "tap Settings_Diagnostics_ButtonText", "pinch 0",
                "switch Feature_MultiLanguage on", "back", "tap Settings_Diagnostics_ButtonText", "pinch 0", "pick 43 Deutsch", "back");
            // The switch made in the previous run shows on this start: Development instead of
            // Production.
            Assert.Matches(@"label Environment\n\[\d+\] label  :\n\[\d+\] label Development", next);
            // The picker at index 43 holds the chosen language.
            Assert.Contains("[43] picker  = \"Deutsch\"", After(next, "pick"));
            // A changed language returns to the map.
            Assert.Contains("> back\n== SafetyMapPage", After(next, "back"));
        }
    }
}
