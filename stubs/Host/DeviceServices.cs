// Stands in for the phone's platform code behind the app's own device interfaces (the Android
// project's DependencyService implementations): helper, permissions, decryption, camera,
// location and photo gallery. A phone that grants what is asked and has a rear camera with flash.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Enums;
using Interfaces;
using WCCExtensions.Interfaces;
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;

namespace Host
{
    static class DeviceServices
    {
        /// <summary>
        /// Registers the phone's implementations, fresh for each phone (DependencyService is
        /// process-wide; registering again replaces, so an earlier app's event handlers go with the old ones).
        /// </summary>
        public static void Register()
        {
            DependencyService.RegisterSingleton<Xamarin.Forms.Internals.ISystemResourcesProvider>(new SystemResourcesProvider());
            DependencyService.RegisterSingleton<Xamarin.Forms.Internals.IDeserializer>(new PropertiesStore());
            DependencyService.RegisterSingleton<IHelper>(new PhoneHelper());
            DependencyService.RegisterSingleton<IAppHelper>(new PhoneAppHelper());
            DependencyService.RegisterSingleton<IEncrypt>(new PhoneEncrypt());
            DependencyService.RegisterSingleton<IDeviceCamera>(new PhoneCamera());
            DependencyService.RegisterSingleton<IMyLocation>(new PhoneLocation());
            var picker = new PhoneMediaPicker();
            DependencyService.RegisterSingleton<IMediaPicker>(picker);
            DependencyService.RegisterSingleton<IDevice>(new PhoneDevice(picker));
            // What the Android head sets before it loads the app: the screen in device-independent units, at
            // scale 1, and the theme's sizes for it.
            global::Config.BaseConfiguration.DeviceWidth = global::Config.BaseConfiguration.DevWidth = (int)Phone.ScreenWidth;
            global::Config.BaseConfiguration.DeviceHeight = global::Config.BaseConfiguration.DevHeight = (int)Phone.ScreenHeight;
            global::Config.BaseConfiguration.ScaleWidth = global::Config.BaseConfiguration.ScaleHeight = 1;
            global::Config.BaseConfiguration.ReverseScale = global::Config.BaseConfiguration.FontScale = 1;
            global::Config.BaseConfiguration.DMDensity = global::Config.BaseConfiguration.DMScaledDensity = 1;
            global::Config.BaseThemeManager.SFSAndroid();
        }
    }

    sealed class PhoneHelper : IHelper
    {
        public bool IsPaddingNeeded => false;

        public bool IsFooterNeeded => false;

        public bool DeviceNotchIsAvailable => false;

        public bool IsPushNotificationPermissionGranted => true;

        public void RequestPushNotificationPermission()
        {
        }

        public Task<bool> CheckNotificationsAuthorizationStatus()
        {
            return Task.FromResult(true);
        }

        public void RegisterWithAzureNotificationHub()
        {
        }

        /// <summary>Opens the dialler on tel:&lt;digits&gt;; null means it opened.</summary>
        public string DialS(string phone)
        {
            var digits = new System.Text.StringBuilder();
            foreach (char c in phone ?? "")
            {
                if (char.IsDigit(c) || (c == '+' && digits.Length == 0))
                {
                    digits.Append(c);
                }
            }
            if (digits.Length == 0)
            {
                return "No phone number to dial.";
            }
            Device.OpenUri(new Uri("tel:" + digits));
            return null;
        }

        /// <summary>The height the text takes when wrapped at <paramref name="width"/>: a plain estimate.</summary>
        public double MeasureTextSize(string text, double width, double fontSize, string fontName = null)
        {
            if (fontSize <= 0)
            {
                fontSize = 14;
            }
            double full = (text ?? "").Length * fontSize * 0.55;
            double lines = Math.Max(1, Math.Ceiling(full / Math.Max(1, width > 0 ? width : Phone.ScreenWidth)));
            return lines * fontSize * 1.3;
        }
    }

    sealed class PhoneAppHelper : IAppHelper
    {
        public bool ShouldShowRequestPermission(PermissionType permissionType)
        {
            return false;
        }

        public Task<bool> CheckPermission(PermissionType permissionType)
        {
            return Task.FromResult(true);
        }

        /// <summary>The app closes itself: the phone ends it.</summary>
        public void CloseApp()
        {
            Phone.Current?.CloseApp();
        }
    }

    /// <summary>Nothing this app keeps is encrypted: the text comes back as given.</summary>
    sealed class PhoneEncrypt : IEncrypt
    {
        public string DecryptText(string cipherText)
        {
            return cipherText;
        }
    }

    sealed class PhoneCamera : IDeviceCamera
    {
        sealed class Settings : IDeviceCameraEventArgs
        {
            public bool isCameraAvailable => true;

            public bool isFlashAvailable => true;

            public bool isRearCameraAvailable => true;

            public bool isFrontCameraAvailable => true;
        }

        public event EventHandler<IDeviceCameraEventArgs> cameraSettingsObtained;

        public void ObtainCameraSettings()
        {
            cameraSettingsObtained?.Invoke(this, new Settings());
        }
    }

    /// <summary>
    /// The phone's position: Phone.Location when a test set it, else RALRIVEL_PHONE_LOCATION="lat,lng",
    /// else Sacramento (38.5816, -121.4944).
    /// </summary>
    sealed class PhoneLocation : IMyLocation
    {
        sealed class Fix : ILocationEventArgs
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public event EventHandler<ILocationEventArgs> locationObtained;

        public void ObtainMyLocation()
        {
            (double lat, double lng) = Current;
            locationObtained?.Invoke(this, new Fix { lat = lat, lng = lng });
        }

        public static (double Latitude, double Longitude) Current
        {
            get
            {
                if (Phone.Location.HasValue)
                {
                    return Phone.Location.Value;
                }
                string text = Environment.GetEnvironmentVariable("RALRIVEL_PHONE_LOCATION");
                if (!string.IsNullOrWhiteSpace(text))
                {
                    string[] parts = text.Split(',');
                    if (parts.Length == 2
                        && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                        && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
                    {
                        return (lat, lng);
                    }
                }
                return (38.5816, -121.4944);
            }
        }
    }

    /// <summary>No photo gallery on this phone: choosing a photo comes back cancelled.</summary>
    sealed class PhoneMediaPicker : IMediaPicker
    {
        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options)
        {
            return Task.FromResult<MediaFile>(null);
        }
    }

    sealed class PhoneDevice : IDevice
    {
        public PhoneDevice(IMediaPicker mediaPicker)
        {
            MediaPicker = mediaPicker;
        }

        public IMediaPicker MediaPicker { get; }
    }
}
