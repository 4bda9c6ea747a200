/*
 * Altitude units, each carrying a Description attribute with its display name.
 */
using System.ComponentModel;

namespace TALRETRA.Guardian.Common.Models
{
    public enum AltitudeUnits
    {
        [Description("Meters")]
        Meters,
        [Description("Feet")]
        Feet,
    }
}
