/*
 * Stores string key-value pairs in the Properties dictionary of the first Xamarin.Auth account
 * kept under a service name. The service name is IConfiguration.ApplicationName, resolved through
 * DependencyService on first use and cached. Synchronous wrappers run the async work on the thread
 * pool and block on it. Reset nulls keys beginning with "User", and the migrate methods copy
 * accounts from the older AccountStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Interfaces;
using Xamarin.Auth;
using Xamarin.Forms;

namespace Config
{
    public class BaseSecureStorage : ISecureStorage
    {
        
        /// <summary>
        /// Stays null until the first storage call fills it. Every method repeats the same lazy
        /// lookup before touching the store.
        /// </summary>
        string applicationName;
        public async Task<string> GetValueAsync(string key)
        {
			if (applicationName == null)
			{
				var conf = DependencyService.Get<IConfiguration>();
				applicationName = conf.ApplicationName;
			}
			// Only the first account for the service is used; every key lives in its Properties.
			var item = (await SecureStorageAccountStore.FindAccountsForServiceAsync(applicationName)).FirstOrDefault();
            if (item != null)
            {

				if (item.Properties.ContainsKey(key))
				{
					// Three results are possible: null when no account exists, an empty string
					// when the key is absent or its value is empty, and otherwise the stored
					// value. This lets callers tell "nothing saved yet" from "key missing".
					return string.IsNullOrEmpty(item.Properties[key]) ? string.Empty : item.Properties[key];
				}
				else
				{
					return string.Empty;
				}
            }
            return null;
        }

        public void SetValue(string key, string value)
        {
            // Running the core on the thread pool before Wait keeps its continuations off the
            // caller's synchronization context, so blocking does not deadlock a UI thread.
            Task.Run(() => SetValueCoreAsync(key, value)).Wait();
        }

        private async Task SetValueCoreAsync(string key, string value)
        {
			if (applicationName == null)
			{
				var conf = DependencyService.Get<IConfiguration>();
				applicationName = conf.ApplicationName;
			}
			var item = (await SecureStorageAccountStore.FindAccountsForServiceAsync(applicationName)).FirstOrDefault();
			if (item == null)
			{
				// When nothing is stored yet, a new account is created, and the SaveAsync below
				// persists it, so the first SetValue creates the entry.
				item = new Account();
			}
			if (item.Properties.ContainsKey(key))
			{
				// A null value is stored as "", which GetValueAsync returns as an empty string.
				item.Properties[key] = value == null ? "" : value;
			}
			else
			{
				item.Properties.Add(key, value == null ? "" : value);
			}
			await SecureStorageAccountStore.SaveAsync(item, applicationName);
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and the deletion may still be
        /// running when the method returns.
        /// </summary>
        public async void DeleteAll()
        {
			if (applicationName == null)
			{
				var conf = DependencyService.Get<IConfiguration>();
				applicationName = conf.ApplicationName;
			}
			var item = (await SecureStorageAccountStore.FindAccountsForServiceAsync(applicationName)).FirstOrDefault();
			if (item != null)
			{
				await SecureStorageAccountStore.DeleteAsync(item, applicationName);
			}
		}

        public async void Reset()
		{
			if (applicationName == null)
			{
				var conf = DependencyService.Get<IConfiguration>();
				applicationName = conf.ApplicationName;
			}
			List<Account> accountList = await SecureStorageAccountStore.FindAccountsForServiceAsync(applicationName);
		
			var item = accountList.FirstOrDefault();
			if (item != null)
			{
				var accountinfo = (await SecureStorageAccountStore.FindAccountsForServiceAsync(applicationName)).FirstOrDefault();
				foreach (var kvp in item.Properties)
				{
					var Key = kvp.Key.ToString();

					// Matching is case-insensitive, so "UserToken" and "username" are set to null
					// while keys such as "Language" keep their values.
					if (Key.StartsWith("User", StringComparison.OrdinalIgnoreCase))
					{
						accountinfo.Properties[Key] = null;
					}
				}
				item = accountinfo;
				// The whole account is saved back, so the cleared keys persist alongside the
				// untouched ones.
				await SecureStorageAccountStore.SaveAsync(accountinfo, applicationName);
			}
		}


		public string GetValue(string key)
        {
            // Uses the same thread-pool-then-wait pattern as SetValue and returns the async
            // result: null, an empty string or the stored value.
            var task = Task.Run(() => GetValueAsync(key));
            task.Wait();
            return task.Result;
        }
        public async Task<bool> MigrateAccountStoreAsync()
        {
            var conf = DependencyService.Get<IConfiguration>();
#pragma warning disable CS0618 // Type or member is obsolete
            var accounts = AccountStore.Create().FindAccountsForService(conf.ApplicationName);
            if (accounts.Count() > 0)
            {
                await SecureStorageAccountStore.MigrateAllAccountsAsync(conf.ApplicationName, accounts);
            }
#pragma warning restore CS0618 // Type or member is obsolete
            return true;
        }

        public void MigrateAccountStore()
		{
			// Blocking wrapper that follows the same thread-pool pattern as SetValue.
			Task.Run(() => MigrateAccountStoreAsync()).Wait();
		}
	}
}
