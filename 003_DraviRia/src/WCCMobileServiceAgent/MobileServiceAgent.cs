/*
 * Every public operation forwards to Post<T>, directly or through PostUser for the single-user
 * calls, so one path sends the request, turns HTTP failures, unparseable bodies and error codes
 * into WCC exceptions, and reads the result. The base URL and the IMessages texts are looked up
 * through DependencyService on each call rather than kept. All instances share one static
 * HttpClient.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Core;
using Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WCCMobileServiceAgent.Exceptions;
using WCCMobileServiceAgent.Models;
using Xamarin.Forms;

namespace WCCMobileServiceAgent.Services
{
    /// <summary>
    /// The web-service client: POSTs the request values as JSON to the base URL + the operation's name and reads
    /// the answer {"ErrorCode", "ErrorMessage", "Result": [...]}. ErrorCode 1 (no data) gives null; the others
    /// become the WCC exceptions. The base URL is the configuration's ApplicationBaseURL, or the environment
    /// variable RALRIVEL_SERVICE_URL where it is set.
    /// </summary>
    public class MobileServiceAgent : IService
    {
        /// <summary>
        /// Shared by every instance and call; the 30 s limit ends a hung request with a
        /// TaskCanceledException, which Post reports as no internet. HttpClient refuses a Timeout
        /// change after its first request, so this value is fixed here.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        string BaseURL
        {
            get
            {
                // Read on every request, so setting or clearing the variable redirects the next
                // call; an empty value counts as unset.
                var url = Environment.GetEnvironmentVariable("RALRIVEL_SERVICE_URL");
                return string.IsNullOrEmpty(url) ? DependencyService.Get<IConfiguration>().ApplicationBaseURL : url;
            }
        }

        async Task<T[]> Post<T>(RequestParams paramsK, string requestType)
        {
            // Fetched before the try so that every catch and the ErrorCode switch can build their
            // messages from it.
            var messages = DependencyService.Get<IMessages>();
            string body;
            try
            {
                // RequestParams is a string dictionary, so the body is one flat JSON object such
                // as {"key":"value"}.
                var content = new StringContent(JsonConvert.SerializeObject(paramsK), Encoding.UTF8, "application/json");
                // TrimEnd leaves exactly one slash between base and operation: a base ending in
                // "/" or "//" with requestType "Login" gives base/Login either way.
                var response = await Http.PostAsync(BaseURL.TrimEnd('/') + "/" + requestType, content);
                if (!response.IsSuccessStatusCode)
                {
                    // The catches below do not take this exception, so a non-success status leaves
                    // Post as WCCNotAvailableException, not as an internet failure.
                    throw new WCCNotAvailableException(messages.TextForFailedToGetResponseFromTheServer);
                }
                body = await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException)
            {
                // Connection-level failures, where no HTTP answer arrived.
                throw new WCCInternetException(messages.TextForInternetConnectionisnotavailable);
            }
            catch (TaskCanceledException)
            {
                throw new WCCInternetException(messages.TextForInternetConnectionisnotavailable);
            }

            JObject answer;
            try
            {
                // A body that is not a JSON object, including an empty body or a top-level array,
                // lands in the catch below.
                answer = JObject.Parse(body);
            }
            catch (JsonException)
            {
                throw new WCCInvalidResponseException(messages.TextForUnableToParseResponse);
            }
            var errorMessage = (string)answer["ErrorMessage"];
            // A missing or null ErrorCode becomes 5 and falls to default. Example: {"ErrorCode":3}
            // with no ErrorMessage throws WCCSessionExpiredException carrying
            // TextForLoginSessionExpired.
            switch ((int?)answer["ErrorCode"] ?? 5)
            {
                case 0:
                    var result = answer["Result"]?.ToObject<T[]>();
                    // Example: {"ErrorCode":0,"Result":[]} and an answer with no Result both
                    // return null, the same as ErrorCode 1.
                    return result == null || result.Length == 0 ? null : result;
                case 1:
                    return null;
                case 2:
                    // The service's own ErrorMessage wins; the local default text is used only
                    // when it is null or empty, here and in the three cases below.
                    throw new WCCLoginException(string.IsNullOrEmpty(errorMessage) ? messages.TextForInvalidLoginCredentials : errorMessage);
                case 3:
                    throw new WCCSessionExpiredException(string.IsNullOrEmpty(errorMessage) ? messages.TextForLoginSessionExpired : errorMessage);
                case 4:
                    throw new WCCInvalidResponseException(string.IsNullOrEmpty(errorMessage) ? messages.TextForInvalidServiceResponse : errorMessage);
                default:
                    throw new WCCNotAvailableException(string.IsNullOrEmpty(errorMessage) ? messages.TextForFailedToGetResponseFromTheServer : errorMessage);
            }
        }

        async Task<MobileUser> PostUser(RequestParams paramsK, string requestType)
        {
            var users = await Post<MobileUser>(paramsK, requestType);
            // A null array (ErrorCode 1, or ErrorCode 0 with nothing) or a null first element
            // throws instead of returning null; any users after the first are dropped.
            return users?.FirstOrDefault() ?? throw new WCCInvalidResponseException(DependencyService.Get<IMessages>().TextForInvalidServiceResponse);
        }

        /// <summary>
        /// The flag parameters here and below are not read; only paramsK and requestType reach the
        /// request.
        /// </summary>
        public Task<MobileUser> Login(RequestParams paramsK, string requestType, bool AllowMultipleSameUserSessions = false, bool isSocialLogin = false, bool isShowSuccessAlert = false, bool isHandler = false) => PostUser(paramsK, requestType);
        public Task<MobileUser> Signup(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => PostUser(paramsK, requestType);
        public Task<MobileBenefit[]> GetBenefitsForMonth(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileBenefit>(paramsK, requestType);
        public Task<MobileBenefit[]> GetCurrentBenefits(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileBenefit>(paramsK, requestType);
        public Task<MobileBenefitList[]> GetBenefitMonths(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileBenefitList>(paramsK, requestType);
        public Task<MobileBenefit[]> UPCScan(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileBenefit>(paramsK, requestType);
        public Task<MobileUPCStatus[]> UPCStatus(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileUPCStatus>(paramsK, requestType);
        public Task<string[]> SubmitUPC(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<string>(paramsK, requestType);
        public Task<string[]> UploadDocument(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<string>(paramsK, requestType);
        public Task<string[]> ValidateUser(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<string>(paramsK, requestType);
        public Task<string[]> ChangePassword(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<string>(paramsK, requestType);
        public Task<MobileGroupResourceLinkModel[]> GetResourceLinks(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileGroupResourceLinkModel>(paramsK, requestType);
        public Task<MobileBroadcastMessage[]> GetBroadcastMessages(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileBroadcastMessage>(paramsK, requestType);
        public Task<MobileReleaseNote[]> GetReleaseNotes(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileReleaseNote>(paramsK, requestType);
        public Task<MobileClinic[]> GetClinics(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileClinic>(paramsK, requestType);
        public Task<MobileStore[]> GetStores(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileStore>(paramsK, requestType);
        public Task<MobileGeoAddress[]> GeoAddress(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileGeoAddress>(paramsK, requestType);
        public Task<MobileAppointment[]> GetAppointments(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileAppointment>(paramsK, requestType);
        public Task<MobileSParams[]> GetSParams(RequestParams paramsK, string requestType, bool isShowSuccessAlert = false, bool isHandler = false) => Post<MobileSParams>(paramsK, requestType);

        /// <summary>Facebook sign-in is switched off in this app (Configuration.EnableSocialLogins), so no profile is asked for.</summary>
        public Task<MobileUser> GetFacebookProfileInformation(string accessToken, string requestType, bool isShowSuccessAlert = false, bool isHandler = false)
        {
            // The method is not async, so this is thrown at the call itself rather than stored in
            // a returned task.
            throw new WCCNotAvailableException(DependencyService.Get<IMessages>().TextForFailedToGetResponseFromTheServer);
        }
    }
}
