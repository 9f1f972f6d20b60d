// Stand-in for the device part of the Xamarin.Essentials package: opening a URI in another app
// (Launcher: mail, phone, web) or in the browser (Browser). Both hand the URI to the phone
// platform through Xamarin.Forms' Device.OpenUri; the stand-in phone (the Host program) shows
// what it opens. The app is not waited for, so the returned task is already completed.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException(nameof(uri));
            }
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }
            Xamarin.Forms.Device.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => Launcher.OpenAsync(uri);

        public static Task OpenAsync(Uri uri) => Launcher.OpenAsync(uri);
    }
}
