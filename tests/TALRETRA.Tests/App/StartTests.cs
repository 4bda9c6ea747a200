/*
 * Checks the first launch: the welcome pages come first, skipping them opens the safety map, and
 * going back from settings reached through the menu returns to the map.
 */
using Xunit;

namespace TALRETRA.Tests.App
{
    public class StartTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public StartTests(ServerFixture server) => _server = server;

        [Fact]
        public void DroneAssistStartsOnTheWelcomePagesThenTheSafetyMap()
        {
            var output = _server.RunApp("start", "tap WelcomePage_Skip_ButtonText", "menu", "tap Menu_Settings", "back");
            Assert.StartsWith("== WelcomeExperiencePage", output);
            Assert.Contains("> tap WelcomePage_Skip_ButtonText\n== SafetyMapPage", output);
            Assert.Contains("> menu\n== MenuPage", output);
            Assert.Contains("> back\n== SafetyMapPage", output);
        }
    }
}
