// Stand-in for the device part of the Xamarin.Essentials package: runtime permissions. This
// stand-in phone grants every permission asked for, as a user tapping "Allow" would, and
// remembers it (permissions.json in the phone's storage folder); a permission never asked for is
// Unknown.
using System.Collections.Generic;
using System.Threading.Tasks;
using Packages;

namespace Xamarin.Essentials
{
    /// <summary>
    /// This stub's enum has only Unknown, Denied and Granted (with Granted still 3). The
    /// Xamarin.Essentials enum also has Disabled and Restricted, which nothing here ever returns.
    /// </summary>
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Granted = 3
    }

    public static class Permissions
    {
        const string FileName = "permissions.json";

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                lock (PhoneStorage.Lock)
                {
                    List<string> granted = PhoneStorage.Read<List<string>>(FileName);
                    return Task.FromResult(granted.Contains(Name) ? PermissionStatus.Granted : PermissionStatus.Unknown);
                }
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                lock (PhoneStorage.Lock)
                {
                    List<string> granted = PhoneStorage.Read<List<string>>(FileName);
                    if (!granted.Contains(Name))
                    {
                        granted.Add(Name);
                        PhoneStorage.Write(FileName, granted);
                    }
                }
                return Task.FromResult(PermissionStatus.Granted);
            }

            string Name
            {
                get { return GetType().Name; }
            }
        }

        public class CalendarRead : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }
    }
}
