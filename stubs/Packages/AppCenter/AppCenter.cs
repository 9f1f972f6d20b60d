// Stand-in for the Microsoft.AppCenter.Crashes and Microsoft.AppCenter.Analytics packages. Crash
// reporting and analytics are switched off in this app's configuration, so nothing is sent:
// TrackError does nothing, and nothing of Analytics is called.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}
