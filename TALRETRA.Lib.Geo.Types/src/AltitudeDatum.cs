namespace TALRETRA.Lib.Geo.Types
{
    /// <summary>
    /// Values start at 1, so a default datum of 0 matches no member and is rejected by validation
    /// and conversion. Sfc shares the value 2 with Agl, so at runtime the two are
    /// indistinguishable.
    /// </summary>
    public enum AltitudeDatum
    {
        /// <summary>
        /// This is the altitude defined by the WGS84 ellipse (height above ellipsoid).
        /// </summary>
        Wgs84 = 1,

        /// <summary>
        /// This is the altitude above ground level.
        /// </summary>
        Agl = 2,

        /// <summary>
        /// This is the same as <see cref="Agl"/>. Only for backwards compatibility.
        /// </summary>
        [System.Obsolete("Only for backwards compatibility, use Agl instead.")]
        Sfc = Agl,

        /// <summary>
        /// This is the altitude based on the standard pressure setting.
        /// </summary>
        Sps = 3,

        /// <summary>
        /// This is the flight level measurement.
        /// </summary>
        FlightLevel = 4,

        /// <summary>
        /// This is the altitude above mean sea level.
        /// </summary>
        Msl = 5
    }
}
