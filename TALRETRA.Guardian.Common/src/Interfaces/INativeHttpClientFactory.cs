/*
 * Creates a platform HttpClient, optionally with a delegating handler in its pipeline.
 */
using System.Net.Http;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface INativeHttpClientFactory
	{
		HttpClient CreateClient(DelegatingHandler delegatingHandler = null);
	}
}
