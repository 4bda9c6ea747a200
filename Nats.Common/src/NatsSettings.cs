using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Settings;

namespace Nats.Common
{
    /// <summary>
    /// Settings for the Drone Assist (Nats) app variant; everything else stays at the base defaults.
    /// The bundle id is the store id of the Drone Assist store links in BaseSettings.
    /// </summary>
    public class NatsSettings : BaseSettings
    {
        public const string NatsBundleId = "com.example.flightapp";

        public NatsSettings()
        {
            // Applies an environment picked on the Diagnostics page before the restart.
            CheckSecureStorageForSelectedEnvironment();
        }

        public override string BundleId => NatsBundleId;
        public override AppVariant AppVariant => AppVariant.Nats;
        public override string AppName => "Drone Assist";
    }
}
