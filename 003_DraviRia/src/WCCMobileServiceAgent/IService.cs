/*
 * Each call takes the request's named values and the operation name; MobileServiceAgent posts them
 * as JSON to the base URL plus requestType and maps the answer's ErrorCode to a result, to null
 * (no data, or an empty Result) or to a WCC exception. The trailing flags are accepted, but
 * MobileServiceAgent reads none of them.
 */
using System.Threading.Tasks;
using Core;
using WCCMobileServiceAgent.Models;

namespace WCCMobileServiceAgent.Services
{
    /// <summary>
    /// The app's web service. requestType names the operation; each call throws a WCC exception when it fails.
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Login and Signup return one user: MobileServiceAgent throws WCCInvalidResponseException
        /// when the answer holds none, so they do not give null there.
        /// </summary>
        Task<MobileUser> Login(RequestParams paramsK, string requestType, bool AllowMultipleSameUserSessions = false, bool isSocialLogin = false, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileUser> Signup(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        /// <summary>
        /// MobileServiceAgent does not call the service here; it throws WCCNotAvailableException on
        /// every call.
        /// </summary>
        Task<MobileUser> GetFacebookProfileInformation(string accessToken, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        /// <summary>
        /// When the service has nothing, the array results come back null, not empty: both
        /// ErrorCode 1 and ErrorCode 0 with an empty or missing Result give null, so callers only
        /// need to test for null.
        /// </summary>
        Task<MobileBenefit[]> GetBenefitsForMonth(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileBenefit[]> GetCurrentBenefits(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileBenefitList[]> GetBenefitMonths(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileBenefit[]> UPCScan(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileUPCStatus[]> UPCStatus(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        /// <summary>
        /// The string-array operations return the Result strings as the service sent them, or null
        /// under the same rules.
        /// </summary>
        Task<string[]> SubmitUPC(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<string[]> UploadDocument(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<string[]> ValidateUser(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<string[]> ChangePassword(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileGroupResourceLinkModel[]> GetResourceLinks(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileBroadcastMessage[]> GetBroadcastMessages(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileReleaseNote[]> GetReleaseNotes(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileClinic[]> GetClinics(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileStore[]> GetStores(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileGeoAddress[]> GeoAddress(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileAppointment[]> GetAppointments(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
        Task<MobileSParams[]> GetSParams(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false);
    }
}
