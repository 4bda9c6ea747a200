/*
 * Launches another app from a URI string and returns a bool asynchronously.
 */
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IExternalAppHandler
	{
		Task<bool> LaunchExternalApp(string uri);
    }
}
