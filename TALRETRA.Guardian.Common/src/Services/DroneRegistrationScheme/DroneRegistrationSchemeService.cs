using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;

namespace TALRETRA.Guardian.Common.Services.DroneRegistrationScheme
{
    /// <summary>
    /// The signed-in user's enrolment in the drone registration scheme: the enrolment resource
    /// exists while the user is enrolled, and its QR code is an image the pilot can show.
    /// </summary>
    public class DroneRegistrationSchemeService : IDroneRegistrationSchemeService
    {
        private const string ShownEnrollKey = "DrsShownEnroll";

        public static DroneRegistrationSchemeService Instance = new DroneRegistrationSchemeService(HttpClientFactory.Instance, LocalStorageService.Instance);

        private readonly IHttpClientFactory _clientFactory;
        private readonly ILocalStorageService _localStorage;

        public DroneRegistrationSchemeService(IHttpClientFactory clientFactory, ILocalStorageService localStorage)
        {
            _clientFactory = clientFactory;
            _localStorage = localStorage;
        }

        /// <summary>
        /// Whether the enrolment prompt has been shown, kept across launches.
        /// </summary>
        public bool ShownEnroll
        {
            get => _localStorage.Get<bool>(ShownEnrollKey);
            set => _localStorage.InsertOrReplace(ShownEnrollKey, value).FireAndForgetSafeAsync();
        }

        public async Task Enroll()
        {
            await EnsureSuccess(await Send(c => c.PostAsync(Settings.Settings.Env.DrsEnrollmentUrl, null)));
        }

        public async Task Unenroll()
        {
            await EnsureSuccess(await Send(c => c.DeleteAsync(Settings.Settings.Env.DrsEnrollmentUrl)));
        }

        /// <summary>
        /// True while the enrolment exists; a 404 means the user is not enrolled.
        /// </summary>
        public async Task<bool> GetEnrollmentStatus()
        {
            var response = await Send(c => c.GetAsync(Settings.Settings.Env.DrsEnrollmentUrl));
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }

            await EnsureSuccess(response);
            return true;
        }

        public async Task<byte[]> ViewQRCode()
        {
            var response = await Send(c => c.GetAsync(Settings.Settings.Env.DrsQRCodeUrl));
            await EnsureSuccess(response);
            return await response.Content.ReadAsByteArrayAsync();
        }

        private async Task<HttpResponseMessage> Send(System.Func<HttpClient, Task<HttpResponseMessage>> request)
        {
            var client = await _clientFactory.GetUserAuthenticatedAsync();
            return await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, request);
        }

        private static async Task EnsureSuccess(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
            }
        }
    }
}
