/*
 * Hands out wrapped HttpClients for unauthenticated, client-authenticated and user-authenticated
 * calls, and one that uses user authentication with client fallback. Only
 * GetUserAuthenticatedHttpClient returns a bare HttpClient, synchronously.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface IHttpClientFactory
    {
        Task<IHttpClientWrapper> GetUnauthenticatedClient();
        Task<IHttpClientWrapper> GetClientAuthenticatedAsync(bool refreshClient = false);
        Task<IHttpClientWrapper> GetUserAuthenticatedAsync(bool useRefreshToken = false);

        Task<IHttpClientWrapper> GetUserAuthWithClientFallback();

        HttpClient GetUserAuthenticatedHttpClient(bool useRefreshToken = true);
    }


}
