namespace TALRETRA.Guardian.Common.Services.ExternalApis
{
    /// <summary>
    /// Public contact of the manager of a zone (IZoneClient's answer). Nothing in the app reads
    /// its members yet.
    /// </summary>
    public class ZoneManagerContact
    {
    }
}
