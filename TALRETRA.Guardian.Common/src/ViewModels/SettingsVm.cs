/*
 * Backs the settings screen with bindable state and commands. Most commands act by broadcasting
 * pub/sub events (a login request, navigation to a page) or opening links, not by doing the work
 * here. Login state is set once in the constructor and then kept current through an
 * AuthenticationEvent subscription, and the visibility of the unenroll option is refreshed only
 * when the page calls OnAppearing. Unenrolling calls the drone registration scheme service, shows
 * an alert and hides the option.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Client;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels.Base;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class SettingsVm : ViewModelBase
    {
        private readonly IDroneRegistrationSchemeService _droneRegistrationSchemeService;
        private bool _isLoggedIn;
        private ObservableCollection<NamedCommand> _commands;

        private bool _showUnenroll;

        public SettingsVm(
            IDroneRegistrationSchemeService droneRegistrationSchemeService,
            INavigationService navigationService,
            IUserService userService
            )
        {
            _droneRegistrationSchemeService = droneRegistrationSchemeService;

            // The collection is built from the ExternalAbout items, so adding or removing items
            // here leaves that source list unchanged.
            Commands = new ObservableCollection<NamedCommand>(Settings.Settings.ExternalAbout);

            // Read once from the static UserService instance. After this, IsLoggedIn changes only
            // through the subscription below.
            IsLoggedIn = UserService.Instance.IsLoggedIn();

            LoginUserCmd = new Command(() =>
            {
                var evt = new AuthenticationEvent()
                {
                    EventType = AuthenticationEventType.LoginRequested
                };

                evt.Broadcast();
            });

            // LoggedIn and LoggedOut flip IsLoggedIn, which also raises ShowLogIn. Other event
            // types, including the LoginRequested event that LoginUserCmd broadcasts, fall through
            // the switch and change nothing.
            AuthenticationEvent.Subscribe((e) =>
            {
                switch (e.EventType)
                {
                    case AuthenticationEventType.LoggedIn:
                        IsLoggedIn = true;
                        break;
                    case AuthenticationEventType.LoggedOut:
                        IsLoggedIn = false;
                        break;
                }
            });
            LogoutUserCmd = new Command(userService.LogoutIfLoggedIn);
            ClearStorageCmd = new Command(() =>
            {
                // The returned task is not awaited, so the command returns before storage is
                // cleared.
                LocalStorageService.Instance.ClearLocalStorage().FireAndForgetSafeAsync();
            });

            ReRegisterPushCmd = new Command(() =>
            {
                DependencyService.Get<IPushNotificationService>().Register();
            });

            // Each event instance is created once and broadcast again every time the command runs.
            ShowDiagnosticsCmd = new BroadcastEventCommand(new NavigationEvent() { NavigateToPage = typeof(DiagnosticsPage) });
            ShowAttributionsCmd = new BroadcastEventCommand(new NavigationEvent() { NavigateToPage = typeof(AttributionPage) });
            ShowValviRenCmd = new OpenLinkCommand("https://www.company.example/");

            ShowIncidentReportingCmd = new OpenLinkCommand(Settings.Settings.IncidentReportingUrl);

            UnenrollCommand = new Command(async () => await OnUnenrollCommandExecute());

            ViewQRCodeCommand = new Command(navigationService.NavigateToViewQrCodePage);

            DeleteAccountCmd = new BroadcastEventCommand(new NavigationEvent() { NavigateToPage = typeof(DeleteAccountPage) });
        }

        public ICommand LoginUserCmd { get; }
        public ICommand LogoutUserCmd { get; }
        public ICommand ClearStorageCmd { get; }
        public ICommand ReRegisterPushCmd { get; }
        public ICommand ShowDiagnosticsCmd { get; }
        public ICommand ShowAttributionsCmd { get; }
        public ICommand ShowValviRenCmd { get; }

        public ICommand ViewQRCodeCommand { get; }

        public ICommand ShowIncidentReportingCmd { get; }

        public ICommand UnenrollCommand { get; }
        public ICommand DeleteAccountCmd { get; }

        public ObservableCollection<NamedCommand> Commands
        {
            get => _commands;
            set
            {
                _commands = value;
                OnPropChanged(nameof(Commands));
            }
        }

        public bool ShowIncidentReporting => Settings.Settings.ShowIncidentReporting;

        /// <summary>
        /// Derived rather than stored. Logged out with EnableLogin true gives true, and logging in
        /// turns it false.
        /// </summary>
        public bool ShowLogIn => !_isLoggedIn && Settings.Settings.EnableLogin;

        public bool IsLoggedIn
        {
            get => _isLoggedIn;
            set
            {
                _isLoggedIn = value;
                OnPropChanged(nameof(IsLoggedIn));
                // ShowLogIn has no setter of its own, so its change must be raised here or
                // bindings would keep the old value.
                OnPropChanged(nameof(ShowLogIn));
            }
        }

        public bool ShowUnenroll
        {
            get => _showUnenroll;
            private set => SetProperty(ref _showUnenroll, value);
        }

        /// <summary>
        /// Returns the refresh task so the caller can await it.
        /// </summary>
        public Task OnAppearing() => Refresh();

        private async Task Refresh()
        {
            // When the scheme is disabled, no network call is made and ShowUnenroll keeps its
            // current value, which starts out false.
            if (Settings.Settings.ShowDroneRegistrationScheme)
            {
                await PerformNetworkOperation(async () =>
                {
                    // Any exception from the status call is swallowed, leaving ShowUnenroll at its
                    // previous value.
                    try
                    {
                        var isEnrolled = await _droneRegistrationSchemeService.GetEnrollmentStatus();
                        ShowUnenroll = isEnrolled;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        private async Task OnUnenrollCommandExecute()
        {
            // Set before the operation starts so the message is in place while Unenroll runs.
            BusyMessage = TextResources.SettingsVm_Unenroll_Busy;

            await PerformNetworkOperation(async () =>
            {
                await _droneRegistrationSchemeService.Unenroll();

                new UserAlertEvent
                {
                    Title = TextResources.SettingsVm_UnenrollAlert_Title,
                    Message = TextResources.SettingsVm_Unenroll_Message
                }.Broadcast();

                // Reached only after Unenroll completes and the alert is broadcast. If Unenroll
                // throws, the option stays visible.
                ShowUnenroll = false;
            });
        }
    }
}
