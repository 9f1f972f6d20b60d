// Stand-in for the Xamarin.Auth package: the old platform account store (the phone's keychain or
// keystore) that accounts are migrated from. On this stand-in phone it is the file
// legacy-accounts.json in the phone's storage folder, read as it is; nothing writes it.
using System;
using System.Collections.Generic;
using Packages;

namespace Xamarin.Auth
{
    public abstract class AccountStore
    {
        public static AccountStore Create()
        {
            return new LegacyFileAccountStore();
        }

        [Obsolete("Use SecureStorageAccountStore.FindAccountsForServiceAsync")]
        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);

        class LegacyFileAccountStore : AccountStore
        {
            [Obsolete("Use SecureStorageAccountStore.FindAccountsForServiceAsync")]
            public override IEnumerable<Account> FindAccountsForService(string serviceId)
            {
                Dictionary<string, List<Account>> accounts;
                lock (PhoneStorage.Lock)
                {
                    accounts = PhoneStorage.Read<Dictionary<string, List<Account>>>("legacy-accounts.json");
                }
                List<Account> found;
                return accounts.TryGetValue(serviceId, out found) && found != null ? found : new List<Account>();
            }
        }
    }
}
