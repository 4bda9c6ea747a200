/*
 * Time units for Velocity, serialised as s, m or h; Second is the zero default.
 */
using System.Runtime.Serialization;

namespace TALRETRA.Lib.Geo.Types
{
    public enum TimeUnits
    {
        [EnumMember(Value = "s")]
        Second,

        [EnumMember(Value = "m")]
        Minute,

        [EnumMember(Value = "h")]
        Hour
    }
}
