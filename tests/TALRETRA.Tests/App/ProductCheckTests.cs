/*
 * Checks the product check that sits between sign-in and the map. An unpaid user is held on the
 * check page with the reason and a way to the store, and the menu cannot get past it. After
 * Operator records a purchase on the server, a second run under the same name goes straight to the
 * map. The fixture subclass only adds a server flag for test purchases.
 */
using Xunit;

namespace TALRETRA.Tests.App
{
    public class TestPurchasesServer : ServerFixture
    {
        public TestPurchasesServer() : base("--allow-test-purchases")
        {
        }
    }

    /// <summary>The product check, on in the tests' own settings (tests/TALRETRA.TestApp).</summary>
    public class ProductCheckTests : IClassFixture<TestPurchasesServer>
    {
        private readonly TestPurchasesServer _server;

        public ProductCheckTests(TestPurchasesServer server) => _server = server;

        [Fact]
        public void TheCheckHoldsAnUnpaidUserWithTheReasonAndLetsAPaidOneThroughToTheMap()
        {
            // "WelcomePage_" taps the welcome pages' skip (or finish) button.
            var unpaid = _server.RunWithTestSettings("product", "tap WelcomePage_", "tap ProductSignin_Existing", "wait 2", "menu",
                "tap ProductStoreVM_PageTitle_Purchase", "web", "menu", "back", "menu");
            Assert.Contains("> tap WelcomePage_\n== ProductSigninChoicePage", unpaid);
            Assert.Contains("> wait 2\n== ProductCheckPage\n[0] label Product_Policy\n[1] label No qualifying purchase is held by pilot@example.com.\n" +
                "[2] button ProductStoreVM_PageTitle_Purchase\n[3] button ProductStoreVM_PageTitle_Redeem", unpaid);
            Assert.Contains("> tap ProductStoreVM_PageTitle_Purchase\n== ProductStorePage: ProductStoreVM_PageTitle_Purchase\n[0] toolbar ProductStoreVM_ToolbarItemText_Cancel\n" +
                $"[1] web https://127.0.0.1:{_server.Port}/login/app?returnUrl=%2Fzalsavia%2FpolicyStore%2Fselect", unpaid);
            Assert.Contains($"> web\nweb at https://127.0.0.1:{_server.Port}/zalsavia/policyStore/select: Store This stand-in store sells nothing", unpaid);
            // The side menu stays shut at the check and in its store, so neither the map nor the logbook can be reached.
            Assert.Equal(3, unpaid.Split("> menu\nmenu is off").Length - 1);
            Assert.Contains("> back\n== ProductCheckPage\n[0] label Product_Policy\n[1] label No qualifying purchase", unpaid);
            Assert.DoesNotContain("SafetyMapPage", unpaid);

            // The purchase is posted outside the app, so the next run's check has to learn of it
            // from the server.
            Operator.Post(_server, "/operator/purchases?policyType=rec");
            Assert.Contains("> wait 1\n== SafetyMapPage", _server.RunWithTestSettings("product", "wait 1"));
        }
    }
}
