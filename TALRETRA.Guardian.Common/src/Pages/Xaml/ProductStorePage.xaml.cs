using System.Collections.Generic;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// The product store in a web view (ProductStoreVM); state["mode"] is a ProductStoreMode.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductStorePage : ContentPage
    {
        private readonly ProductStoreVM _viewModel;

        public ProductStorePage(Dictionary<string, object> state)
        {
            InitializeComponent();

            _viewModel = new ProductStoreVM(UserService.Instance, (ProductStoreMode)state["mode"]);
            // The view model keeps this dictionary current (signed in or anonymous headers).
            StoreWebView.RequestHeaders = _viewModel.StoreWebViewHeaders;
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            // Reached from the product check and sign-in choice, whose side menu stays off here too.
            new SlideMenuEvent { Enabled = false }.Broadcast();
            base.OnAppearing();
            _viewModel.Subscribe();
        }

        protected override void OnDisappearing()
        {
            new SlideMenuEvent { Enabled = true }.Broadcast();
            base.OnDisappearing();
            _viewModel.Unsubscribe();
        }
    }
}
