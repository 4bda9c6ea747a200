namespace TALRETRA.Guardian.Common.Services.ExternalApis
{
    /// <summary>
    /// Public contact of the manager of a zone (IZoneClient's answer): who administers the zone and
    /// the e-mail a pilot writes to, as a facility card shows them.
    /// </summary>
    public class ZoneManagerContact
    {
        public string Name { get; set; }

        public string Email { get; set; }
    }
}
