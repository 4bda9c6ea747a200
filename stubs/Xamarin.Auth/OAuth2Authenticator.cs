// Stand-in for the Xamarin.Auth sign-in SDK (not served here): OAuth2Authenticator, which handles the redirect to its redirect URL and exchanges the code at the access-token URL with a form-encoded HTTP POST.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Auth
{
    public class OAuth2Authenticator : WebAuthenticator
    {
        readonly string _clientId;
        readonly string _clientSecret;
        readonly string _scope;
        readonly Uri _authorizeUrl;
        readonly Uri _redirectUrl;
        readonly Uri _accessTokenUrl;
        readonly GetUsernameAsyncFunc _getUsernameAsync;
        readonly string _requestState = Guid.NewGuid().ToString("N");

        /// <summary>The implicit flow: the access token comes back in the redirect.</summary>
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null)
            : this(clientId, null, scope, authorizeUrl, redirectUrl, null, getUsernameAsync)
        {
        }

        /// <summary>The authorization-code flow: the code in the redirect is exchanged at the access-token URL.</summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _scope = scope;
            _authorizeUrl = authorizeUrl;
            _redirectUrl = redirectUrl;
            _accessTokenUrl = accessTokenUrl;
            _getUsernameAsync = getUsernameAsync;
        }

        public override Task<Uri> GetInitialUrlAsync()
        {
            var query = new Dictionary<string, string>
            {
                ["client_id"] = _clientId,
                ["redirect_uri"] = _redirectUrl.AbsoluteUri,
                ["response_type"] = _accessTokenUrl == null ? "token" : "code",
                ["scope"] = _scope,
                ["state"] = _requestState,
            };
            var encoded = string.Join("&", query.Where(kv => !string.IsNullOrEmpty(kv.Value))
                .Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
            return Task.FromResult(new Uri(_authorizeUrl.AbsoluteUri + (string.IsNullOrEmpty(_authorizeUrl.Query) ? "?" : "&") + encoded));
        }

        public override void OnPageLoading(Uri url)
        {
            if (Handles(url))
                OnRedirectPageLoaded(url, FormDecode(url.Query), FormDecode(url.Fragment));
        }

        internal override bool Handles(Uri url) =>
            Uri.Compare(url, _redirectUrl, UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;

        protected virtual void OnRedirectPageLoaded(Uri url, IDictionary<string, string> query, IDictionary<string, string> fragment)
        {
            var all = query.Concat(fragment).GroupBy(kv => kv.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            if (all.TryGetValue("error", out var error))
                OnError(all.TryGetValue("error_description", out var description) ? description : error);
            else if (all.TryGetValue("state", out var state) && state != _requestState)
                OnError("The sign-in redirect carries another request's state.");
            else if (_accessTokenUrl == null && all.ContainsKey("access_token"))
                OnRetrievedAccountProperties(all);
            else if (_accessTokenUrl != null && all.TryGetValue("code", out var code))
                _ = ExchangeCodeAsync(code);
            else
                OnError("The sign-in redirect carries neither a code nor an access token.");
        }

        async Task ExchangeCodeAsync(string code)
        {
            IDictionary<string, string> accountProperties;
            try
            {
                accountProperties = await RequestAccessTokenAsync(code);
            }
            catch (Exception e)
            {
                // The exception itself goes to OnError, so its own message reaches the error
                // alert; Xamarin.Auth continues the task instead and reports the task's aggregate
                // exception.
                OnError(e);
                return;
            }
            OnRetrievedAccountProperties(accountProperties);
        }

        public virtual async Task<IDictionary<string, string>> RequestAccessTokenAsync(string code)
        {
            var form = new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = code,
                ["redirect_uri"] = _redirectUrl.AbsoluteUri,
                ["client_id"] = _clientId,
            };
            if (!string.IsNullOrEmpty(_clientSecret))
                form["client_secret"] = _clientSecret;

            using var http = new HttpClient();
            var response = await http.PostAsync(_accessTokenUrl, new FormUrlEncodedContent(form));
            var text = await response.Content.ReadAsStringAsync();
            // The token response must be a JSON object here, or JObject.Parse throws and the
            // sign-in ends in an error; Xamarin.Auth also reads a form-encoded body when the text
            // has no brace.
            var properties = JObject.Parse(text).Properties().ToDictionary(
                p => p.Name, p => p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None));
            if (properties.TryGetValue("error", out var error))
                throw new AuthException(properties.TryGetValue("error_description", out var description) ? description : error);
            if (!properties.ContainsKey("access_token"))
                throw new AuthException($"The access-token URL answered {(int)response.StatusCode} without an access_token.");
            return properties;
        }

        protected virtual async void OnRetrievedAccountProperties(IDictionary<string, string> accountProperties)
        {
            var username = string.Empty;
            if (_getUsernameAsync != null)
            {
                try
                {
                    username = await _getUsernameAsync(accountProperties);
                }
                catch (Exception e)
                {
                    // As with the code exchange, the username delegate's own exception is reported
                    // here, not an aggregate one as in Xamarin.Auth.
                    OnError(e);
                    return;
                }
            }
            OnSucceeded(username, accountProperties);
        }
    }
}
