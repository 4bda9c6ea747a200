/*
 * Builds HttpClient instances for backend calls, each carrying the app's User-Agent and an
 * Accept-Language header. Clients come in three kinds: signed with the logged-in user's OAuth2
 * account, signed with a client-credentials bearer token, or unauthenticated. The shared singleton
 * must have Initialize called first, because the user service and native client factory fields
 * stay null until then. The client token is held in a static field and reused across calls. It is
 * cleared when the environment changes or when a refresh is requested.
 */
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Client;
using TALRETRA.Guardian.Common.Settings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services
{
    public class HttpClientFactory : IHttpClientFactory
    {
        public static HttpClientFactory Instance = new HttpClientFactory();
        /// <summary>
        /// Holds the full header value, for example "Bearer abc", and is shared by every instance.
        /// A null value means the next client-authenticated call fetches a new token.
        /// </summary>
        static string clientAuthToken;

        IUserService _userService;
        INativeHttpClientFactory _nativeClientFactory;

        public void Initialize()
        {
            _userService = UserService.Instance;
            _nativeClientFactory = DependencyService.Get<INativeHttpClientFactory>(DependencyFetchTarget.GlobalInstance);

            // After an environment switch the cached token would belong to the old environment, so
            // dropping it forces a new fetch.
            PubSubEventBase<EnvironmentChangedEvent>.Subscribe((x) =>
            {
                clientAuthToken = null;
            });
        }

        // Http Client for user calls
        public async Task<IHttpClientWrapper> GetUserAuthenticatedAsync(bool useRefreshToken = false)
        {
            // Make sure user loaded
            if (!_userService.IsLoggedIn())
            {
                // A caller with no logged-in user gets an exception rather than an unsigned
                // client.
                throw new UnauthorizedAccessException("No current user specified");
            }

            if (useRefreshToken)
            {
                // The account is refreshed before it is read, so the header uses the refreshed
                // account.
                await _userService.RefreshUserAccount();
            }
            HttpClient httpClient = CreateModernHttpClientWithAppVersionHeader();
            Account authAccount = _userService.GetUserAccount();

            string authHeader = OAuth2Request.GetAuthorizationHeader(authAccount);
            httpClient.DefaultRequestHeaders.Authorization = AuthenticationHeaderValue.Parse(authHeader);

            return new HttpClientWrapper(httpClient, ClientType.UserAuthenticated);
        }

        /// <summary>
        /// Unlike GetUserAuthenticatedAsync, this sets no Authorization header itself. It passes a
        /// UserAuthenticationHandler into the client's pipeline instead.
        /// </summary>
        public HttpClient GetUserAuthenticatedHttpClient(bool useRefreshToken = true)
        {
            if (!_userService.IsLoggedIn())
            {
                throw new UnauthorizedAccessException("No current user specified");
            }

            var userAuthHandler = new UserAuthenticationHandler(_userService);
            return CreateModernHttpClientWithAppVersionHeader(userAuthHandler);
        }

        // Http Client for non specific user calls
        public async Task<IHttpClientWrapper> GetClientAuthenticatedAsync(bool refreshClientToken = false)
        {
            if (refreshClientToken)
            {
                // Clearing the cache makes the block below post for a fresh token.
                clientAuthToken = null;
            }

            HttpClient httpClient = CreateModernHttpClientWithAppVersionHeader();

            // Only a cache miss costs a network round trip. Later calls reuse the stored token
            // until it is cleared.
            if (clientAuthToken == null)
            {
                // Generate client auth token 
                FormUrlEncodedContent formPost = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "client_credentials" },
                    { "client_id", Settings.Settings.Env.ClientId },
                    { "client_secret", Settings.Settings.Env.ClientSecret },
                    { "scope", Settings.Settings.ClientScopes }
                });

                HttpResponseMessage response = await httpClient.PostAsync(Settings.Settings.Env.AccessTokenUrl, formPost);
                // A non-success status or a response without access_token throws, and the cache
                // stays null, so the next call tries again.
                if (!response.IsSuccessStatusCode)
                {
                    throw new UnauthorizedAccessException("An error occurred authenticating with our services");
                }

                var responseString = await response.Content.ReadAsStringAsync();

                var properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseString);
                if (!properties.ContainsKey("access_token"))
                {
                    throw new UnauthorizedAccessException("An error occurred authenticating with our services, token not returned");
                }

                // The prefix lets AuthenticationHeaderValue.Parse split the value into the Bearer
                // scheme and the token.
                clientAuthToken = "Bearer " + properties["access_token"];
            }

            httpClient.DefaultRequestHeaders.Authorization = AuthenticationHeaderValue.Parse(clientAuthToken);

            return new HttpClientWrapper(httpClient, ClientType.ClientAuthenticated);
        }

        public Task<IHttpClientWrapper> GetUnauthenticatedClient()
        {
            // This client skips the User-Agent and Accept-Language setup that the other client
            // kinds get.
            var httpClientWrapper = new HttpClientWrapper(_nativeClientFactory.CreateClient(), ClientType.Unauthenticated);

            return Task.FromResult<IHttpClientWrapper>(httpClientWrapper);
        }

        // Http Client for user calls but defaults to client call if no user logged in
        public async Task<IHttpClientWrapper> GetUserAuthWithClientFallback()
        {
            if (_userService.IsLoggedIn())
            {
                return await GetUserAuthenticatedAsync();
            }
            else
            {
                return await GetClientAuthenticatedAsync();
            }
        }

        private HttpClient CreateModernHttpClientWithAppVersionHeader(DelegatingHandler handler = null)
        {
            var modernHttpClient = _nativeClientFactory.CreateClient(handler);

            // Manually add our user agent
            modernHttpClient.DefaultRequestHeaders.Add("User-Agent", Settings.Settings.AppVersionUserAgent);

            // The invariant culture maps to "*", meaning any language. Any other culture sends its
            // name, for example "en-GB".
            string acceptLanguageHeader = CultureInfo.CurrentUICulture.LCID == CultureInfo.InvariantCulture.LCID ? "*" : CultureInfo.CurrentUICulture.Name;
            modernHttpClient.DefaultRequestHeaders.Add("Accept-Language", acceptLanguageHeader);

            return modernHttpClient;
        }
    }
}
