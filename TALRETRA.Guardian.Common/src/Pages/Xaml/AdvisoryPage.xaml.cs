/*
 * Hosts the advisories view model, built here with its own API service, and asks it to load the
 * last seen map bounds each time the page appears. A fly-now toolbar item is added only when
 * flight planning is enabled.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Details of the hazard check for the area the map showed last (AdvisoriesVM.LastSeenBounds).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvisoryPage : ContentPage
    {
        private AdvisoriesVM ViewModel => (AdvisoriesVM)BindingContext;

        public AdvisoryPage()
        {
            InitializeComponent();
            BindingContext = new AdvisoriesVM(new TowerApiService(HttpClientFactory.Instance, RegionLimiterService.Instance));

            if (Settings.Settings.EnableFlightPlanning)
            {
                ToolbarItems.InsertFlyNowToolbarItem(ViewModel.ActionBarClickedCmd);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing is async void, so an exception from LoadLastBounds escapes to the
            // synchronisation context rather than to any caller.
            await ViewModel.LoadLastBounds();
        }
    }
}
