// Stand-in for the device part of the Xamarin.Essentials package: what the phone is. The platform
// follows the one Xamarin.Forms runs on (the Host program says Android); the version is that of
// the operating system this stand-in phone runs on, and the maker and model name the stand-in.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform
        {
            get { return Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android ? DevicePlatform.Android : DevicePlatform.iOS; }
        }

        public static string VersionString
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }

        public static string Manufacturer
        {
            get { return "RALRIVEL"; }
        }

        public static string Model
        {
            get { return "Stand-in phone"; }
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other)
        {
            return string.Equals(_name, other._name);
        }

        public override bool Equals(object obj)
        {
            return obj is DevicePlatform other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _name == null ? 0 : _name.GetHashCode();
        }

        public static bool operator ==(DevicePlatform left, DevicePlatform right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DevicePlatform left, DevicePlatform right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return _name ?? string.Empty;
        }
    }
}
