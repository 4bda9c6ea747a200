/*
 * Each time the page appears it builds a new FlightReportsVM over a FlightReportApiService and
 * binds it; on disappearing it disposes that view model and the user message view's view model.
 */
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable 1591

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightReportsPage : ContentPage
    {
        /// <summary>
        /// Backed by BindingContext, so XAML bindings track the last assigned instance; reads null
        /// if the context holds another type.
        /// </summary>
        private FlightReportsVM ViewModel
        {
            get => BindingContext as FlightReportsVM;
            set => BindingContext = value;
        }

        public FlightReportsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var flightReportService = new FlightReportApiService(HttpClientFactory.Instance,
                DependencyService.Get<IDeviceDetailsService>());
            // A fresh view model is bound on every appearance, and OnDisappearing disposes it.
            ViewModel = new FlightReportsVM(flightReportService, UserMessageView.UserMessageViewId);
            if (Settings.Settings.EnableFlightPlanning)
            {
                // The inserted toolbar item runs the view model's action bar command.
                ToolbarItems.InsertFlyNowToolbarItem(ViewModel.ActionBarClickedCmd);
            }

            UserMessageView.IsUserMessageVisibleWithoutMessage = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null-conditional call covers the page disappearing before any view model was
            // assigned.
            ViewModel?.Dispose();
            ((UserMessageView.BindingContext as UserMessageVM)!).Dispose();
        }
    }
}
#pragma warning restore 1591
