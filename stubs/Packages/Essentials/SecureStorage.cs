// Stand-in for the device part of the Xamarin.Essentials package: secure storage of small
// secrets. This stand-in phone has no keystore: the values are kept in securestorage.json in the
// phone's storage folder. The work is done before each method returns, so tasks come back
// already completed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Packages;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        const string FileName = "securestorage.json";

        /// <summary>The stored value, or null when there is none.</summary>
        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (PhoneStorage.Lock)
            {
                string value;
                PhoneStorage.Read<Dictionary<string, string>>(FileName).TryGetValue(key, out value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            lock (PhoneStorage.Lock)
            {
                Dictionary<string, string> values = PhoneStorage.Read<Dictionary<string, string>>(FileName);
                values[key] = value;
                PhoneStorage.Write(FileName, values);
            }
            return Task.CompletedTask;
        }

        /// <summary>Removes the value; false when there was none.</summary>
        public static bool Remove(string key)
        {
            lock (PhoneStorage.Lock)
            {
                Dictionary<string, string> values = PhoneStorage.Read<Dictionary<string, string>>(FileName);
                if (!values.Remove(key))
                {
                    return false;
                }
                PhoneStorage.Write(FileName, values);
                return true;
            }
        }
    }
}
