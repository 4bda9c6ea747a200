/*
 * Gives one shared spelling for each registration or licence key. A Dictionary with the default
 * comparer treats "RocNumber" and "rocNumber" as different keys.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    /// <summary>
    /// Keys of a plan's RegistrationIds and data fields.
    /// </summary>
    public static class FlightConsts
    {
        public const string DroneSerialNumber = "droneSerialNumber";
        public const string DroneRegistration = "droneRegistration";
        public const string PilotLicenseNumber = "pilotLicenseNumber";
        public const string PfcoNumber = "pfcoNumber";
        public const string RocNumber = "rocNumber";
        public const string Iltnumber = "iltNumber";
    }
}
