using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Interfaces;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Puts the signed-in user's bearer token on every request. A token that has expired (read
    /// from its JWT expiry) is refreshed first; a request answered 401 is refreshed and sent once
    /// more.
    /// </summary>
    public class UserAuthenticationHandler : DelegatingHandler
    {
        private static readonly SemaphoreSlim RefreshLock = new SemaphoreSlim(1, 1);
        private readonly IUserService _userService;

        public UserAuthenticationHandler(IUserService userService)
        {
            _userService = userService;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var token = GetAccessToken();
            if (IsExpired(token))
            {
                token = await RefreshAsync(token);
            }

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = await base.SendAsync(request, cancellationToken);

            // Only a request without a body, or with one that can be sent twice, is retried.
            if (response.StatusCode != HttpStatusCode.Unauthorized
                || (request.Content != null && !(request.Content is ByteArrayContent)))
            {
                return response;
            }

            var refreshed = await RefreshAsync(token);
            if (refreshed == null || refreshed == token)
            {
                return response;
            }

            response.Dispose();
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", refreshed);
            return await base.SendAsync(request, cancellationToken);
        }

        private string GetAccessToken()
        {
            if (!_userService.IsLoggedIn())
            {
                return null;
            }

            Account account = _userService.GetUserAccount();
            return account.Properties.TryGetValue("access_token", out var token) ? token : null;
        }

        /// <summary>
        /// Tokens that are not JWTs carry no expiry here and are sent as they are.
        /// </summary>
        private static bool IsExpired(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            try
            {
                var jwt = new JwtSecurityToken(token);
                return jwt.ValidTo != DateTime.MinValue && jwt.ValidTo <= DateTime.UtcNow.AddSeconds(30);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Concurrent requests share one refresh: whoever finds the token already changed uses it.
        /// </summary>
        private async Task<string> RefreshAsync(string staleToken)
        {
            await RefreshLock.WaitAsync();
            try
            {
                var current = GetAccessToken();
                if (current != staleToken)
                {
                    return current;
                }

                await _userService.RefreshUserAccount();
                return GetAccessToken();
            }
            finally
            {
                RefreshLock.Release();
            }
        }
    }
}
