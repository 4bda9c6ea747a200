using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// The platform account store of the sign-in SDK, seen through IAccountStore; every call
    /// works on the accounts of one service id.
    /// </summary>
    public class LegacyAccountStore : IAccountStore
    {
        private readonly AccountStore _store;
        private readonly string _serviceId;

        private LegacyAccountStore(AccountStore store, string serviceId)
        {
            _store = store;
            _serviceId = serviceId;
        }

        public static IAccountStore Create(string serviceId)
        {
            return new LegacyAccountStore(AccountStore.Create(), serviceId);
        }

        public Task Save(Account account)
        {
            _store.Save(account, _serviceId);
            return Task.CompletedTask;
        }

        public Task<List<Account>> FindAccounts()
        {
            return Task.FromResult(_store.FindAccountsForService(_serviceId).ToList());
        }

        public Task Delete(Account account)
        {
            _store.Delete(account, _serviceId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Leaves the given account as the only one stored for the service.
        /// </summary>
        public Task SetAccount(Account account)
        {
            foreach (var existing in _store.FindAccountsForService(_serviceId).ToList())
            {
                _store.Delete(existing, _serviceId);
            }

            _store.Save(account, _serviceId);
            return Task.CompletedTask;
        }
    }
}
