using System.Diagnostics;
using WCCExtensions.Interfaces;

namespace WCCExtensions
{
    /// <summary>
    /// Usage analytics: which report kinds are on comes from the web service (GETANALYTICSSTATUSES); this app
    /// reports nowhere, so an enabled method event is only written to the debug log.
    /// </summary>
    public class AnalyticsReport : IAnalyticsReport
    {
        public bool AnalyticsReportStatus { get; set; }
        public bool AnalyticsScreenReportStatus { get; set; }
        public bool AnalyticsMethodReportStatus { get; set; }
        public bool AnalyticsServicesReportStatus { get; set; }
        public bool AnalyticsCrashReportStatus { get; set; }

        public void LogMethodEvent(string screenName, string methodName)
        {
            if (AnalyticsReportStatus && AnalyticsMethodReportStatus)
            {
                Debug.WriteLine($"{screenName}: {methodName}");
            }
        }
    }
}
