/*
 * Runs the check whenever the page appears. A signed-out user goes to the sign-in choice page.
 * Otherwise the page asks the qualifying-product endpoint for a ProductCheckResponse, then either
 * stores the policy type and moves on, or swaps the loading layout for the denied layout. The
 * retry button runs the same check again. The purchase and redeem buttons push the store page
 * through the static OpenStore, which passes the chosen mode as a parameter. The slide menu is
 * disabled for as long as this page is on screen.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// The product (policy) check that gates the app when RequireProductCheck is on: the signed-in
    /// user's qualifying purchases decide access. Only an answer with allowedAccess opens the
    /// safety map; otherwise the reason is shown with the store's purchase and redeem options.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCheckPage : ContentPage
    {
        public ProductCheckPage()
        {
            InitializeComponent();
            // The back button is hidden, so the check can't be stepped past from the navigation
            // bar.
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override async void OnAppearing()
        {
            // OnDisappearing enables the menu again, so the menu's state follows this page showing
            // and hiding.
            new SlideMenuEvent { Enabled = false }.Broadcast();
            base.OnAppearing();
            await CheckProduct();
        }

        protected override void OnDisappearing()
        {
            new SlideMenuEvent { Enabled = true }.Broadcast();
            base.OnDisappearing();
        }

        private async Task CheckProduct()
        {
            // A signed-out user gets no request: the navigation stack is rebuilt with the sign-in
            // choice page, and the layouts are left as they are.
            if (!UserService.Instance.IsLoggedIn())
            {
                new NavigationEvent { ClearModals = true, InstantiateNewNavigationStackWithPage = typeof(ProductSigninChoicePage) }.Broadcast();
                return;
            }

            LoadingLayout.IsVisible = true;
            DeniedLayout.IsVisible = false;
            try
            {
                var client = await HttpClientFactory.Instance.GetUserAuthenticatedAsync();
                // The body is read before the status check so that a failure message carries the
                // server's text. A non-success status is thrown into the catch below, which shows
                // it as a generic error with retry.
                var response = await client.MakeRequestRetryOnAuthFailureAsync(HttpClientFactory.Instance,
                    c => c.GetAsync(Settings.Settings.Env.QualifyingProductUrl));
                var content = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + " " + content);
                }

                var result = JsonConvert.DeserializeObject<ProductCheckResponse>(content);
                // When access is allowed, the method returns without touching the layouts, so the
                // loading layout stays up while navigation replaces the page.
                if (result.AllowedAccess)
                {
                    // The map data requests send the policy type (PublicApiService, MapApiService).
                    await LocalStorageService.Instance.InsertOrReplace("PolicyType", result.PolicyType);
                    NavigationService.Instance.NavigateToSafetyMapPage();
                    return;
                }

                // A denial without reason text shows the reason value's ToString. Retry is hidden
                // after a denial and shown only after a failed request.
                ReasonLabel.Text = result.DisallowedReasonText ?? result.DisallowedReason.ToString();
                RetryButton.IsVisible = false;
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("Product check", ex, nameof(ProductCheckPage)).Broadcast();
                ReasonLabel.Text = TextResources.GenericError_Body;
                RetryButton.IsVisible = true;
            }

            // Reached after a denial or an error; in both cases loading hides and the denied
            // layout shows, with the reason and the store buttons.
            LoadingLayout.IsVisible = false;
            DeniedLayout.IsVisible = true;
        }

        private void PurchaseButton_OnClicked(object sender, EventArgs e) => OpenStore(ProductStoreMode.Purchase);

        private void RedeemButton_OnClicked(object sender, EventArgs e) => OpenStore(ProductStoreMode.Redeem);

        private async void RetryButton_OnClicked(object sender, EventArgs e) => await CheckProduct();

        /// <summary>
        /// Used by this page's buttons and callable from elsewhere in the assembly;
        /// ProductStorePage receives the mode under the key "mode".
        /// </summary>
        internal static void OpenStore(ProductStoreMode mode)
        {
            new NavigationEvent
            {
                NavigateToPage = typeof(ProductStorePage),
                NavigateParams = new Dictionary<string, object> { { "mode", mode } }
            }.Broadcast();
        }
    }
}
