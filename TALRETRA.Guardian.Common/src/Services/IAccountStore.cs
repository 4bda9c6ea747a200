/*
 * Asynchronous store of Xamarin.Auth accounts that can save, list and delete accounts, and set one
 * account.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.Services;

public interface IAccountStore
{
    Task Save(Account account);
    Task<List<Account>> FindAccounts();
    Task Delete(Account account);

    Task SetAccount(Account account);
}
