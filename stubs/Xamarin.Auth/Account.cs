// Stand-in for the Xamarin.Auth sign-in SDK (not served here): Account, and AccountStore keeping accounts in a JSON file in the stand-in device's data folder.
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.StandIn;
using Newtonsoft.Json;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account() : this(string.Empty, null)
        {
        }

        public Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; }
    }

    public class AccountStore
    {
        static readonly object Gate = new object();

        static string FilePath => Path.Combine(StandInDevice.DataDir, "accounts.json");

        public static AccountStore Create() => new AccountStore();

        /// <summary>
        /// The context is ignored here, so every store reads and writes the same plain JSON file;
        /// Xamarin.Auth's Android store instead keeps accounts in an encrypted key store file
        /// opened through the context.
        /// </summary>
        public static AccountStore Create(Context context) => new AccountStore();

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (Gate)
            {
                return Read().TryGetValue(serviceId, out var accounts) ? accounts : new List<Account>();
            }
        }

        public void Save(Account account, string serviceId)
        {
            lock (Gate)
            {
                var all = Read();
                if (!all.TryGetValue(serviceId, out var accounts))
                    all[serviceId] = accounts = new List<Account>();
                accounts.RemoveAll(a => a.Username == account.Username);
                accounts.Add(account);
                Write(all);
            }
        }

        public void Delete(Account account, string serviceId)
        {
            lock (Gate)
            {
                var all = Read();
                if (all.TryGetValue(serviceId, out var accounts) && accounts.RemoveAll(a => a.Username == account.Username) > 0)
                    Write(all);
            }
        }

        static Dictionary<string, List<Account>> Read() =>
            File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, List<Account>>>(File.ReadAllText(FilePath))
                : new Dictionary<string, List<Account>>();

        static void Write(Dictionary<string, List<Account>> all)
        {
            Directory.CreateDirectory(StandInDevice.DataDir);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(all));
        }
    }
}
