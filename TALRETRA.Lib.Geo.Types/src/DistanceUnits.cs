/*
 * Distance units, serialised as ft, m or other by Json.NET's StringEnumConverter.
 */
using System.Runtime.Serialization;

namespace TALRETRA.Lib.Geo.Types
{
    public enum DistanceUnits
    {
        [EnumMember(Value = "ft")] Feet = 1,
        [EnumMember(Value = "m")] Meters = 2,
        [EnumMember(Value = "other")] Other = 3
    }
}
