using Xunit;

namespace TALRETRA.Tests.App
{
    public class StartTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public StartTests(ServerFixture server) => _server = server;

        [Fact]
        public void DroneAssistShowsTheSafetyMapAndItsMenu()
        {
            var output = _server.RunApp("start", "menu", "tap Menu_Settings", "back");
            Assert.StartsWith("== SafetyMapPage", output);
            Assert.Contains("> menu\n== MenuPage", output);
            Assert.Contains("> tap Menu_Settings\n== SettingsPage", output);
            Assert.Contains("> back\n== SafetyMapPage", output);
        }
    }
}
