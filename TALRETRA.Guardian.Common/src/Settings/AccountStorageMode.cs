/*
 * Where accounts are stored: Legacy (0), a migration step, or SecureStorage.
 */
namespace TALRETRA.Guardian.Common.Settings; 

public enum AccountStorageMode
{
    Legacy = 0,
    MigrateLegacyToSecureStorage,
    SecureStorage
}
