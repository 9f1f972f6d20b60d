// Stand-in for the device part of the Xamarin.Essentials package: the app's preferences, kept in
// preferences.json in the phone's storage folder.
using System;
using System.Collections.Generic;
using Packages;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string FileName = "preferences.json";

        public static bool ContainsKey(string key)
        {
            lock (PhoneStorage.Lock)
            {
                return PhoneStorage.Read<Dictionary<string, object>>(FileName).ContainsKey(key);
            }
        }

        public static void Set(string key, bool value)
        {
            lock (PhoneStorage.Lock)
            {
                Dictionary<string, object> values = PhoneStorage.Read<Dictionary<string, object>>(FileName);
                values[key] = value;
                PhoneStorage.Write(FileName, values);
            }
        }

        /// <summary>The stored value, or defaultValue when there is none.</summary>
        public static bool Get(string key, bool defaultValue)
        {
            lock (PhoneStorage.Lock)
            {
                object value;
                if (!PhoneStorage.Read<Dictionary<string, object>>(FileName).TryGetValue(key, out value) || value == null)
                {
                    return defaultValue;
                }
                return Convert.ToBoolean(value);
            }
        }
    }
}
