/*
 * Builds HttpClients whose innermost handler is an HttpClientHandler with automatic decompression.
 * When the caller supplies a DelegatingHandler chain, that handler is placed at the bottom of the
 * chain, so each request passes through the chain before reaching the network handler.
 */
using System.Net.Http;
using System.Net;
using TALRETRA.Guardian.Common.Interfaces;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class NativeHttpClientFactory : INativeHttpClientFactory
    {
        public HttpClient CreateClient(DelegatingHandler delegatingHandler = null)
        {
            var innerHandler = CreateHandler();
            if (delegatingHandler != null)
            {
                // Attaches the network handler below the last handler in the chain, and the
                // outermost handler then becomes the client's handler.
                SetInnermostHandler(delegatingHandler, innerHandler);
                innerHandler = delegatingHandler;
            }

            return new HttpClient(innerHandler);
        }

        public static HttpMessageHandler CreateHandler()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };

            // When decompression is supported, it is narrowed to GZip alone, replacing the GZip
            // and Deflate setting above.
            if (handler.SupportsAutomaticDecompression)
                handler.AutomaticDecompression = DecompressionMethods.GZip;

            return handler;
        }

        void SetInnermostHandler(DelegatingHandler delegatingHandler, HttpMessageHandler handler)
        {
            var currentHandler = delegatingHandler;
            while (true)
            {
                // The walk stops at the first handler whose InnerHandler is null or not a
                // DelegatingHandler, and that handler's InnerHandler is then overwritten.
                var innerDelegateHandler = currentHandler.InnerHandler as DelegatingHandler;
                if (innerDelegateHandler == null)
                    break;
                currentHandler = innerDelegateHandler;
            }

            currentHandler.InnerHandler = handler;
        }

    }
}
