/*
 * Lists the reasons an emergency can be declared for a flight. Each member carries an EnumMember
 * value, the upper-snake-case text that a DataContract-style serializer writes and reads instead
 * of the member name.
 */
using System.Runtime.Serialization;

namespace TALRETRA.Guardian.Common.Models.Emergency; 

public enum EmergencyReason
{
    [EnumMember(Value = "LOST_C2_UPLINK")]
    LostC2Uplink,

    [EnumMember(Value = "LOST_C2_DOWNLINK")]
    LostC2Downlink,

    [EnumMember(Value = "LOST_NAV")]
    LostNav,

    [EnumMember(Value = "LOST_SAA")]
    LostSAA,

    [EnumMember(Value = "LOW_FUEL")]
    LowFuel,

    [EnumMember(Value = "NO_FUEL")]
    NoFuel,

    [EnumMember(Value = "MECHANICAL_PROBLEM")]
    MechanicalProblem,

    [EnumMember(Value = "SOFTWARE_PROBLEM")]
    SoftwareProblem,

    [EnumMember(Value = "ENVIRONMENTAL")]
    Environmental,

    [EnumMember(Value = "SECURITY")]
    Security,

    [EnumMember(Value = "TRAFFIC")]
    Traffic,

    [EnumMember(Value = "LOST_USS")]
    LostUSS,

    [EnumMember(Value = "OTHER")]
    Other,

    /// <summary>
    /// FlyAway comes after Other, so its integer value is 13. Its text value does not depend on its
    /// position.
    /// </summary>
    [EnumMember(Value = "FLY_AWAY")]
    FlyAway
}
