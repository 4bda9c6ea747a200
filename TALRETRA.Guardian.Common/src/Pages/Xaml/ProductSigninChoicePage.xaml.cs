using System;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Sign-in choice when the product check is required: sign in with an existing account, or buy
    /// a product in the store. Once signed in, the product check runs again.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSigninChoicePage : ContentPage
    {
        private IDisposable _loginSubscription;

        public ProductSigninChoicePage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            // Kept while the sign-in modal covers this page, so it is not tied to OnDisappearing.
            _loginSubscription = AuthenticationEvent.SubscribeOnUIThread(e =>
            {
                if (e.EventType != AuthenticationEventType.LoggedIn)
                {
                    return;
                }
                _loginSubscription?.Dispose();
                new NavigationEvent { ClearModals = true, InstantiateNewNavigationStackWithPage = typeof(ProductCheckPage) }.Broadcast();
            });
        }

        protected override void OnAppearing()
        {
            new SlideMenuEvent { Enabled = false }.Broadcast();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            new SlideMenuEvent { Enabled = true }.Broadcast();
            base.OnDisappearing();
        }

        private void ExistingButton_OnClicked(object sender, EventArgs e)
        {
            new TrackUserEvent("ExistingUserLoginClicked").Broadcast();
            new NavigationEvent { NavigateToModal = typeof(AuthenticationPage) }.Broadcast();
        }

        private void NewButton_OnClicked(object sender, EventArgs e) => ProductCheckPage.OpenStore(ProductStoreMode.Purchase);
    }
}
