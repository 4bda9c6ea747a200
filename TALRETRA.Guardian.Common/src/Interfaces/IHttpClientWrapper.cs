/*
 * ClientType records which of three authentication kinds an HttpClient carries. The wrapper's
 * request method takes the factory and a delegate that sends the request on a given client.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Interfaces
{
    public enum ClientType
    {
        Unauthenticated,
        UserAuthenticated,
        ClientAuthenticated
    }

    public interface IHttpClientWrapper
    {
        HttpClient HttpClient { get; }
        ClientType ClientType { get; }

        Task<HttpResponseMessage> MakeRequestRetryOnAuthFailureAsync(IHttpClientFactory factory, Func<HttpClient, Task<HttpResponseMessage>> requestFunc);
    }
}
