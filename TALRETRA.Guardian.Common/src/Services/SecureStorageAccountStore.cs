/*
 * Keeps Xamarin.Auth accounts as one JSON list in Xamarin.Essentials SecureStorage under the
 * service id key. Each change reads the whole list, edits it in memory and writes it all back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace TALRETRA.Guardian.Common.Services
{
	public class SecureStorageAccountStore : IAccountStore
	{
		private readonly string _serviceId;

		public SecureStorageAccountStore(string serviceId)
		{
			_serviceId = serviceId;
		}

		public async Task Delete(Account account)
		{
			var accounts = await GetAccounts();
			accounts.RemoveAll(a => a.Matches(account));
			await SaveAccounts(accounts);
		}

		public Task<List<Account>> FindAccounts()
		{
			return GetAccounts();
		}

		public async Task Save(Account account)
		{
			var accounts = await GetAccounts();
			// Removing matches first means saving an account that matches a stored one replaces it
			// rather than adding a duplicate.
			accounts.RemoveAll(a => a.Matches(account));
			accounts.Add(account);
			await SaveAccounts(accounts);
		}

		/// <summary>
		/// Overwrites the list, leaving this as the only stored account.
		/// </summary>
		public async Task SetAccount(Account account)
		{
			await SaveAccounts(new List<Account>
			{
				account
			});
		}

		private async Task<List<Account>> GetAccounts()
		{
			var accounts = await SecureStorage.GetAsync(_serviceId);

			// A missing key or JSON that fails to parse both give an empty list, so the next save
			// writes over the stored value.
			try
			{
				if (accounts != null)
				{
					return Newtonsoft.Json.JsonConvert.DeserializeObject<List<Account>>(accounts);
				}
			}
			catch
			{
				// ignored
			}

			return new List<Account>();
		}

		private async Task SaveAccounts(List<Account> accounts)
		{
			var json = Newtonsoft.Json.JsonConvert.SerializeObject(accounts);
			await SecureStorage.SetAsync(_serviceId, json);
		}
	}
}
