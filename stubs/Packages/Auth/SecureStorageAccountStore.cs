// Stand-in for the Xamarin.Auth package: the account store on the phone's secure storage. Accounts
// are kept per service in memory and written to accounts.json in the phone's storage folder on
// every save and delete; they are read from it on first use (and again when the folder changes).
// The work is done before each method returns, so every task comes back already completed: callers
// that wait on it synchronously cannot deadlock. The stored Account instances themselves are handed
// out, as the real store's callers expect to change them in place.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Packages;

namespace Xamarin.Auth
{
    public static class SecureStorageAccountStore
    {
        const string FileName = "accounts.json";

        static Dictionary<string, List<Account>> _accounts;
        static string _folder;

        public static Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
            lock (PhoneStorage.Lock)
            {
                return Task.FromResult(AccountsFor(serviceId).ToList());
            }
        }

        /// <summary>Stores the account, replacing the service's account of the same user name.</summary>
        public static Task SaveAsync(Account account, string serviceId)
        {
            lock (PhoneStorage.Lock)
            {
                List<Account> accounts = AccountsFor(serviceId);
                accounts.RemoveAll(a => a == account || a.Username == account.Username);
                accounts.Add(account);
                PhoneStorage.Write(_folder, FileName, _accounts);
            }
            return Task.CompletedTask;
        }

        public static Task DeleteAsync(Account account, string serviceId)
        {
            lock (PhoneStorage.Lock)
            {
                List<Account> accounts = AccountsFor(serviceId);
                accounts.RemoveAll(a => a == account || a.Username == account.Username);
                PhoneStorage.Write(_folder, FileName, _accounts);
            }
            return Task.CompletedTask;
        }

        /// <summary>Saves each account of the old account store into this one.</summary>
        public static Task MigrateAllAccountsAsync(string serviceId, IEnumerable<Account> accounts)
        {
            foreach (Account account in accounts)
            {
                SaveAsync(account, serviceId);
            }
            return Task.CompletedTask;
        }

        // Callers hold PhoneStorage.Lock.
        static List<Account> AccountsFor(string serviceId)
        {
            string folder = PhoneStorage.Folder;
            if (_accounts == null || _folder != folder)
            {
                _accounts = PhoneStorage.Read<Dictionary<string, List<Account>>>(folder, FileName);
                _folder = folder;
            }
            List<Account> accounts;
            if (!_accounts.TryGetValue(serviceId, out accounts) || accounts == null)
            {
                accounts = new List<Account>();
                _accounts[serviceId] = accounts;
            }
            return accounts;
        }
    }
}
