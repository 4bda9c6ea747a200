/*
 * Looks up a zone manager's contact details by zone id asynchronously.
 */
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Services.ExternalApis;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IZoneService
	{
		Task<ZoneManagerContact> GetZoneContact(string zoneId);
	}

}
