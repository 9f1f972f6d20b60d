// Part of the package stand-ins: the stand-in phone's storage folder, where the Xamarin.Auth
// account store and the Xamarin.Essentials SecureStorage, Preferences and Permissions stand-ins
// keep their state as small JSON files.
using System;
using System.IO;
using Newtonsoft.Json;

namespace Packages
{
    internal static class PhoneStorage
    {
        internal static readonly object Lock = new object();

        /// <summary>
        /// RALRIVEL_PHONE_DIR when set, else LocalApplicationData/RALRIVEL-phone. Read on every
        /// call, so a change of the variable moves the phone to another folder.
        /// </summary>
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("RALRIVEL_PHONE_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RALRIVEL-phone");
                }
                return folder;
            }
        }

        /// <summary>The file's content, or a new T when the phone has no such file yet.</summary>
        internal static T Read<T>(string folder, string fileName) where T : new()
        {
            string path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
            {
                return new T();
            }
            T value = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            return value == null ? new T() : value;
        }

        internal static T Read<T>(string fileName) where T : new()
        {
            return Read<T>(Folder, fileName);
        }

        internal static void Write(string folder, string fileName, object value)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, fileName), JsonConvert.SerializeObject(value, Formatting.Indented));
        }

        internal static void Write(string fileName, object value)
        {
            Write(Folder, fileName, value);
        }
    }
}
