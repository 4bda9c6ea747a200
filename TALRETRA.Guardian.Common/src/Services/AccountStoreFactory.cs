/*
 * Chooses the account store for a service from the configured storage mode. Migration mode
 * combines a legacy store and a secure-storage store for the same service ID in one migrating
 * store. Secure mode uses secure storage alone.
 */
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Services
{
    public static class AccountStoreFactory
    {
        public static IAccountStore Create(string serviceId)
        {
            switch (Settings.Settings.AccountStorageMode)
            {
                case AccountStorageMode.MigrateLegacyToSecureStorage:
                    return new MigratingAccountStore(
                        LegacyAccountStore.Create(serviceId),
                        new SecureStorageAccountStore(serviceId));
                case AccountStorageMode.SecureStorage:
                    return new SecureStorageAccountStore(serviceId);
                case AccountStorageMode.Legacy:
                    return LegacyAccountStore.Create(serviceId);
                // Any mode not listed above gets the legacy store, the same as explicit legacy
                // mode.
                default:
                    return LegacyAccountStore.Create(serviceId);
            }
        }
    }
}
