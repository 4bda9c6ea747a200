/*
 * Checks end to end that a signed-in user can enrol in drone registration from the menu, view and
 * share the QR code, and unenrol from Settings, with the matching requests reaching the server.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace TALRETRA.Tests.App
{
    public class DroneRegistrationTests : IClassFixture<TestPurchasesServer>
    {
        private readonly TestPurchasesServer _server;

        public DroneRegistrationTests(TestPurchasesServer server) => _server = server;

        [Fact]
        public void SignedInUserEnrolsFromTheMenuSeesTheQrCodeAndUnenrolsInSettings()
        {
            Operator.Post(_server, "/operator/purchases?policyType=rec");
            // The app's state lives in the drs subfolder of the fixture's folder, which is also
            // where the shared file is looked for below.
            var output = _server.RunWithTestSettings("drs", "tap WelcomePage_", "tap ProductSignin_Existing", "wait 2",
                "menu", "tap Menu_NationalRegisterDronePilots", "tap DroneRegistration_Button_Yes", "wait 1",
                "tap Settings_DroneRegister_QrCode_ButtonText", "wait 1", "tap DroneRegistration_ShareQRCode", "opened",
                "back", "back", "menu", "tap Menu_Settings", "wait 1", "tap Settings_DroneRegister_Unenroll_ButtonText", "wait 1",
                "answer OK", "back", "menu", "wait 1");
            // Each piece after the first starts with the command echoed after a prompt, followed
            // by the screen it produced, so a piece is found by its command.
            var screens = output.Split("\n> ");

            Assert.Contains("tap Menu_NationalRegisterDronePilots\n== EnrollPage", output);
            Assert.Contains("tap DroneRegistration_Button_Yes\n== EnrolledPage", output);
            Assert.Contains("== ViewQRCodePage: Settings_DroneRegister_QrCode_ButtonText\n[0] image (picture)\n[1] button DroneRegistration_ShareQRCode", output);
            // Shared as the PNG the server made from the enrolment.
            var shared = Path.Combine(_server.Folder, "drs", "external", "Download", "qrcode.png");
            Assert.Contains("opened\nfile://" + shared, output);
            // These are the first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shared).Take(4));
            // Enrolled: the menu no longer offers enrolment, Settings (from the enrolment's status) offers the code and unenrolment.
            var menus = screens.Where(s => s.StartsWith("menu\n")).ToList();
            // menus[1] is the second of the three menu screens, opened after enrolling; the first
            // came before it.
            Assert.DoesNotContain("Menu_NationalRegisterDronePilots", menus[1]);
            Assert.Contains("button Settings_DroneRegister_Unenroll_ButtonText", screens.Single(s => s.StartsWith("tap Menu_Settings")));
            Assert.Contains("alert: SettingsVm_UnenrollAlert_Title | SettingsVm_Unenroll_Message", output);
            Assert.DoesNotContain("Settings_DroneRegister_Unenroll_ButtonText", screens.Single(s => s.StartsWith("answer OK")));
            Assert.Contains("button Menu_NationalRegisterDronePilots", screens.Last());
            // The server log has one line per request: method, path, an arrow and the status code.
            Assert.Contains("POST /api/v1/enrollment -> 201", _server.Log);
            Assert.Contains("GET /api/v1/enrollment/qrcode -> 200", _server.Log);
            Assert.Contains("DELETE /api/v1/enrollment -> 204", _server.Log);
        }
    }
}
