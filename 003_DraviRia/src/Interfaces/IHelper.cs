using System.Threading.Tasks;

namespace Interfaces
{
    /// <summary>
    /// Device services the phone's platform code provides.
    /// </summary>
    public interface IHelper
    {
        bool IsPaddingNeeded { get; }
        bool IsFooterNeeded { get; }
        bool DeviceNotchIsAvailable { get; }
        bool IsPushNotificationPermissionGranted { get; }
        void RequestPushNotificationPermission();
        Task<bool> CheckNotificationsAuthorizationStatus();
        void RegisterWithAzureNotificationHub();
        /// <summary>Dials the number; returns an error text, or null when the dialler opened.</summary>
        string DialS(string phone);
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
    }

    public interface IEncrypt
    {
        string DecryptText(string cipherText);
    }
}
