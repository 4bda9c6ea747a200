using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Interfaces;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// A client together with the kind of credential it carries, so a request refused for
    /// authentication can be sent again on a client with a refreshed credential of the same kind.
    /// </summary>
    public class HttpClientWrapper : IHttpClientWrapper
    {
        public HttpClientWrapper(HttpClient httpClient, ClientType clientType)
        {
            HttpClient = httpClient;
            ClientType = clientType;
        }

        public HttpClient HttpClient { get; }

        public ClientType ClientType { get; }

        public async Task<HttpResponseMessage> MakeRequestRetryOnAuthFailureAsync(IHttpClientFactory factory, Func<HttpClient, Task<HttpResponseMessage>> requestFunc)
        {
            var response = await requestFunc(HttpClient);
            if (response.StatusCode != HttpStatusCode.Unauthorized)
            {
                return response;
            }

            // One retry only: user clients refresh the user's token, client clients fetch a new
            // client token; an unauthenticated client has nothing to refresh.
            IHttpClientWrapper retryClient;
            switch (ClientType)
            {
                case ClientType.UserAuthenticated:
                    retryClient = await factory.GetUserAuthenticatedAsync(useRefreshToken: true);
                    break;
                case ClientType.ClientAuthenticated:
                    retryClient = await factory.GetClientAuthenticatedAsync(refreshClient: true);
                    break;
                default:
                    return response;
            }

            response.Dispose();
            return await requestFunc(retryClient.HttpClient);
        }
    }
}
