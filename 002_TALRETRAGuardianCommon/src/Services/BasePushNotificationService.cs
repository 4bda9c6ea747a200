using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.RequestModels;
using TALRETRA.Guardian.Common.PubSub;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Registers this installation's push token with the backend for the signed-in user, so
    /// alerts and instructions reach the device, and hands incoming pushes to the app as
    /// PushNotificationEvents. Platforms supply the registration URL. A null dependency is taken
    /// from the app's shared instances.
    /// </summary>
    public abstract class BasePushNotificationService : IPushNotificationService
    {
        private const string RegistrationIdKey = "PushRegistrationId";

        private readonly IHttpClientFactory _clientFactory;
        private readonly IUserService _userService;
        private readonly ILocalStorageService _localStorage;
        private string _registrationId;

        protected BasePushNotificationService(IHttpClientFactory clientFactory, IUserService userService, ILocalStorageService localStorage)
        {
            _clientFactory = clientFactory ?? HttpClientFactory.Instance;
            _userService = userService ?? UserService.Instance;
            _localStorage = localStorage ?? LocalStorageService.Instance;

            PubSubEventBase<PushNotificationEvent>.Subscribe(e =>
            {
                if (e.Status == PushEvent.Reregister)
                {
                    Register().FireAndForgetSafeAsync();
                }
                else if (e.Status == PushEvent.Unregister)
                {
                    UnRegister().FireAndForgetSafeAsync();
                }
            });

            // The registration is removed before sign-out deletes the account it is made with.
            PubSubEventBase<AuthenticationEvent>.Subscribe(e =>
            {
                if (e.EventType == AuthenticationEventType.LoggedIn)
                {
                    Register().FireAndForgetSafeAsync();
                }
                else if (e.EventType == AuthenticationEventType.BeforeLogOut)
                {
                    UnRegister().FireAndForgetSafeAsync();
                }
            });
        }

        protected abstract string GetRegistrationUrl();

        public string DeviceRegistrationId => _registrationId ??= _localStorage.Get<string>(RegistrationIdKey);

        public void SetRegistrationId(string registrationId)
        {
            _registrationId = registrationId;
            _localStorage.InsertOrReplace(RegistrationIdKey, registrationId).FireAndForgetSafeAsync();
        }

        public void ReceivedNotification(PushNotificationModel notification)
        {
            new PushNotificationEvent { Status = PushEvent.Received, Notification = notification }.Broadcast();
        }

        public void ClickedNotification(PushNotificationModel notification)
        {
            new PushNotificationEvent { Status = PushEvent.Clicked, Notification = notification }.Broadcast();
        }

        /// <summary>
        /// Does nothing until there is both a token and a signed-in user.
        /// </summary>
        public async Task Register()
        {
            var registrationId = DeviceRegistrationId;
            if (string.IsNullOrEmpty(registrationId) || !_userService.IsLoggedIn())
            {
                return;
            }

            try
            {
                var deviceDetails = DependencyService.Get<IDeviceDetailsService>();
                var body = JsonConvert.SerializeObject(new PushRegistrationRequest
                {
                    RegistrationId = registrationId,
                    InstallId = deviceDetails?.InstallId(),
                    AppVariant = Settings.Settings.AppVariant
                });

                var client = await _clientFactory.GetUserAuthenticatedAsync();
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory,
                    async c => await c.PostAsync(GetRegistrationUrl(), new StringContent(body, Encoding.UTF8, "application/json")));
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("RegisterPush", ex, nameof(BasePushNotificationService)).Broadcast();
            }
        }

        public async Task UnRegister()
        {
            var registrationId = DeviceRegistrationId;
            if (string.IsNullOrEmpty(registrationId) || !_userService.IsLoggedIn())
            {
                return;
            }

            try
            {
                var client = await _clientFactory.GetUserAuthenticatedAsync();
                var url = GetRegistrationUrl() + "/" + Uri.EscapeDataString(registrationId);
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async c => await c.DeleteAsync(url));
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("UnregisterPush", ex, nameof(BasePushNotificationService)).Broadcast();
            }
        }
    }
}
