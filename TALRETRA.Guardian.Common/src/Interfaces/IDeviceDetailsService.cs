/*
 * Reports device facts: install id, country code, version, time zone, device type and app variant.
 */
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface IDeviceDetailsService
    {
        string InstallId();

        string GetCurrentCountryCode();

        string VersionNumber();
		string GetTimeZone();
        DeviceType GetDeviceType();
        AppVariant GetAppVariant();
    }
}
