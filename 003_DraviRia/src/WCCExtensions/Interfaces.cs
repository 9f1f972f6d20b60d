/*
 * Contracts the shared code calls for permission prompts and closing the app, analytics switches
 * and Apple sign-in; AnalyticsReport and PhoneAppHelper implement two of them.
 */
using System.Threading.Tasks;
using Enums;

namespace WCCExtensions.Interfaces
{
    /// <summary>The phone's permission prompts and app control (platform code).</summary>
    public interface IAppHelper
    {
        bool ShouldShowRequestPermission(PermissionType permissionType);
        Task<bool> CheckPermission(PermissionType permissionType);
        void CloseApp();
    }

    public interface IAnalyticsReport
    {
        /// <summary>
        /// Master switch: AnalyticsReport.LogMethodEvent writes a method event only when this and
        /// AnalyticsMethodReportStatus are both true.
        /// </summary>
        bool AnalyticsReportStatus { get; set; }
        bool AnalyticsScreenReportStatus { get; set; }
        bool AnalyticsMethodReportStatus { get; set; }
        bool AnalyticsServicesReportStatus { get; set; }
        bool AnalyticsCrashReportStatus { get; set; }
        void LogMethodEvent(string screenName, string methodName);
    }

    public interface IAppleSignIn
    {
        bool Callback(string url);
        Task<global::Extensions.AppleAccountModel> SignInAsync();
    }

    public interface IMyBenefitsAPLBrandPageViewModel { }
    public interface IMenuPageViewModel { }
}
