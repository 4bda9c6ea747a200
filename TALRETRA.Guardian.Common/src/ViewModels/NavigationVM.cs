/*
 * Backs the side menu, which holds the map filter switches and the links to other screens and to
 * an insurance page. Filter switches read from and write to the shared FilteringService, and each
 * FiltersChanged event makes the bound list be read again on the main thread. Screen links
 * broadcast a NavigationEvent carrying a page type, so this class never pushes pages itself.
 * Whether the logbook link and the enrolment offer show depends on login state and on the
 * enrolment status fetched in OnAppearing, which runs again after every AuthenticationEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// The side menu: the map layer switches and the links to the app's other screens.
    /// </summary>
    public class NavigationVM : NotifyPropertyChangedBase
    {
        private readonly IDroneRegistrationSchemeService _droneRegistrationSchemeService;
        private readonly IUserService _userService;
        private readonly NavigationService _navigationService;
        /// <summary>
        /// The shared instance. Its FiltersChanged event is the only thing that makes this menu
        /// rebuild FilterItems when filters change elsewhere.
        /// </summary>
        private readonly FilteringService _filteringService = FilteringService.Instance;

        /// <summary>
        /// Both sections start visible.
        /// </summary>
        private bool _showFilters = true;
        private bool _showSettings = true;
        private bool _showAdvancedFilters;
        private bool _isEnrolled;

        public NavigationVM(IDroneRegistrationSchemeService droneRegistrationSchemeService, IUserService userService,
            NavigationService navigationService)
        {
            _droneRegistrationSchemeService = droneRegistrationSchemeService;
            _userService = userService;
            _navigationService = navigationService;

            // A null parameter is ignored. Otherwise the model's current Value is handed back to
            // the service, which then raises FiltersChanged and refreshes the list.
            ChangeFilterCmd = new Command<MenuFilterModel>(filter =>
            {
                if (filter != null)
                {
                    _filteringService.SetFilter(filter, filter.Value);
                }
            });
            ResetFiltersToDefault = new Command(() => _filteringService.ResetToDefaults());
            ToggleAdvancedFilters = new Command(() => ShowAdvancedFilters = !ShowAdvancedFilters);
            // Each of these commands broadcasts the page type and leaves it to whoever handles
            // NavigationEvent to open it.
            ShowFlightReportsCmd = Navigate(typeof(FlightReportsPage));
            ShowFeedbackCmd = Navigate(typeof(FeedbackPage));
            ShowSettingsCmd = Navigate(typeof(SettingsPage));
            ShowResourcesCmd = Navigate(typeof(ExternalResourcesPage));
            NavigateToEnrollCommand = new Command(() => _navigationService.NavigateToEnrollPage(false));
            // Only the first configured insurance link is opened. With none configured the command
            // does nothing.
            ManageCoverdroneCmd = new Command(async () =>
            {
                var link = Settings.Settings.Current.InsuranceLinks.FirstOrDefault();
                if (link != null)
                {
                    await Launcher.OpenAsync(link.Url);
                }
            });

            // The bound list is re-read on the main thread, whatever thread raised the event.
            Observable.FromEventPattern(h => _filteringService.FiltersChanged += h, h => _filteringService.FiltersChanged -= h)
                .Subscribe(_ => Device.BeginInvokeOnMainThread(() => OnPropChanged(nameof(FilterItems))))
                .AddToCompositeDisposable(Subscriptions);

            // Any authentication event, whether login, logout or another type, re-runs the whole
            // refresh in OnAppearing without awaiting it.
            PubSubEventBase<AuthenticationEvent>.SubscribeOnUIThread(_ => OnAppearing().FireAndForgetSafeAsync())
                .AddToCompositeDisposable(Subscriptions);
        }

        public bool ShowFilters
        {
            get => _showFilters;
            set
            {
                _showFilters = value;
                OnPropChanged();
            }
        }

        public bool ShowSettings
        {
            get => _showSettings;
            set
            {
                _showSettings = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The top-level switches, and with the advanced ones shown also the switches under them.
        /// </summary>
        public List<MenuFilterModel> FilterItems => _filteringService.FilterItems
            .Where(f => ShowAdvancedFilters || string.IsNullOrEmpty(f.ParentName))
            .ToList();

        public bool ShowAdvancedFilters
        {
            get => _showAdvancedFilters;
            set
            {
                _showAdvancedFilters = value;
                OnPropChanged();
                // FilterItems is computed from this flag, so its binding must be told to re-read
                // as well.
                OnPropChanged(nameof(FilterItems));
            }
        }

        public bool SplitFiltersFromSettings => Settings.Settings.Current.SplitFiltersFromSettings;

        public bool ShowFlightReports => Settings.Settings.EnableLogin && _userService.IsLoggedIn();

        public bool ShowResourcesLink => Settings.Settings.Current.ShowResourcesLink;

        /// <summary>
        /// _isEnrolled starts false and only OnAppearing sets it. A logged-in user therefore sees
        /// the enrolment link until the status has loaded, and also whenever loading fails before
        /// the first success.
        /// </summary>
        public bool ShowEnroll => Settings.Settings.ShowDroneRegistrationScheme && _userService.IsLoggedIn() && !_isEnrolled;

        public bool ShowCoverdroneManagement => Settings.Settings.AppVariant == AppVariant.ZalsaVia
            && Settings.Settings.Current.InsuranceLinks.Any();

        public ICommand ChangeFilterCmd { get; }
        public ICommand ResetFiltersToDefault { get; }
        public ICommand ToggleAdvancedFilters { get; }
        public ICommand ShowFlightReportsCmd { get; }
        public ICommand ShowFeedbackCmd { get; }
        public ICommand ShowSettingsCmd { get; }
        public ICommand ShowResourcesCmd { get; }
        public ICommand NavigateToEnrollCommand { get; }
        public ICommand ManageCoverdroneCmd { get; }

        /// <summary>
        /// Refreshes what depends on the signed-in user: the logbook link and the enrolment offer.
        /// </summary>
        public async Task OnAppearing()
        {
            // The status is only fetched under the same two conditions ShowEnroll checks. Outside
            // them the stale _isEnrolled value does not matter.
            if (Settings.Settings.ShowDroneRegistrationScheme && _userService.IsLoggedIn())
            {
                try
                {
                    _isEnrolled = await _droneRegistrationSchemeService.GetEnrollmentStatus();
                }
                catch (Exception ex)
                {
                    // On failure _isEnrolled keeps its previous value, and the notifications below
                    // still fire.
                    new TrackErrorEvent("Menu.GetEnrollmentStatus", ex, nameof(NavigationVM)).Broadcast();
                }
            }

            // These are raised even when nothing was fetched, because login state alone can change
            // ShowFlightReports and ShowEnroll.
            OnPropChanged(nameof(ShowFlightReports));
            OnPropChanged(nameof(ShowEnroll));
            OnPropChanged(nameof(FilterItems));
        }

        /// <summary>
        /// Builds a command that broadcasts a NavigationEvent for the given page type, so every
        /// screen link shares one code path.
        /// </summary>
        private static ICommand Navigate(Type page) =>
            new Command(() => new NavigationEvent { NavigateToPage = page }.Broadcast());
    }
}
