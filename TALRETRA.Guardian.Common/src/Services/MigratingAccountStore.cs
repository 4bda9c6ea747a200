using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Reads and writes the secure store; accounts still held only by the legacy store are moved
    /// across the first time they are looked for, and then removed from the legacy store.
    /// </summary>
    public class MigratingAccountStore : IAccountStore
    {
        private readonly IAccountStore _legacyStore;
        private readonly IAccountStore _secureStore;
        private bool _migrated;

        public MigratingAccountStore(IAccountStore legacyStore, IAccountStore secureStore)
        {
            _legacyStore = legacyStore;
            _secureStore = secureStore;
        }

        public async Task Save(Account account)
        {
            await Migrate();
            await _secureStore.Save(account);
        }

        public async Task<List<Account>> FindAccounts()
        {
            await Migrate();
            return await _secureStore.FindAccounts();
        }

        public async Task Delete(Account account)
        {
            await Migrate();
            await _secureStore.Delete(account);
        }

        public async Task SetAccount(Account account)
        {
            await Migrate();
            await _secureStore.SetAccount(account);
        }

        private async Task Migrate()
        {
            if (_migrated)
            {
                return;
            }

            var legacyAccounts = await _legacyStore.FindAccounts();
            if (legacyAccounts.Count > 0)
            {
                // Accounts already in the secure store win over their legacy copies.
                var secureAccounts = await _secureStore.FindAccounts();
                foreach (var account in legacyAccounts)
                {
                    if (!secureAccounts.Exists(a => a.Matches(account)))
                    {
                        await _secureStore.Save(account);
                    }

                    await _legacyStore.Delete(account);
                }
            }

            _migrated = true;
        }
    }
}
