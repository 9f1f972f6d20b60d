/*
 * Declares the app-wide settings object. It covers service keys, social sign-in settings, version
 * tracking, feature switches, stored image bytes, screen metrics, accessors for arrays of display
 * texts, and HTML helpers. Almost all properties have setters, so callers can change them at run
 * time. Only DefaultMapLocation and TextTypeTextOrHtml are get-only.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Enums;

namespace Interfaces
{
    public interface IConfiguration
    {
        /// <summary>
        /// Settings for the social sign-in flows: client ids, redirect and callback addresses, a
        /// discovery endpoint, and one provider's key pair.
        /// </summary>
        string FacebookAccessTokenURL { get; set; }
        string WebServiceAPIKey { get; set; }
        string FacebookClientID { get; set; }
        string GoogleiOSClientID { get; set; }
        string GoogleAndroidClientID { get; set; }
        string GoogleAndroidRedirectUri { get; set; }
        string GoogleDiscoveryEndPoint { get; set; }
        string TwitterConsumerKey { get; set; }
        string TwitterConsumerSecret { get; set; }
        string TwitterCallBackURL { get; set; }
        string AppleCallBackURLScheme { get; set; }
        /// <summary>
        /// Get-only, so the map's starting position comes from the implementation and callers
        /// cannot set it.
        /// </summary>
        Position DefaultMapLocation { get; }
        string AnalyticsiOSAPIKey { get; set; }
        string AnalyticsAndroidAPIKey { get; set; }
        string ApplicationName { get; set; }
        string EBTDigits17 { get; set; }
        /// <summary>
        /// The public key, the address named for it, and two flags: whether public-key
        /// authentication is required and whether it is in progress.
        /// </summary>
        string PublicKey { get; set; }
        string PublicKeyURL { get; set; }
        bool PublicKeyAuthenticationIsRequired { get; set; }
        bool PublicKeyAuthenticationInProgress { get; set; }
        /// <summary>
        /// Version numbers are held as strings, including the service's minimum and latest
        /// supported versions, so any comparison of them happens in the caller.
        /// </summary>
        string AppVersion { get; set; }
        string CurrentAppVersion { get; set; }
        string CurrentAppBuildNumber { get; set; }
        string WebServiceMinimumSupportedAppVersion { get; set; }
        string WebServiceLatestSupportedAppVersion { get; set; }
        bool DisableSSLVerify { get; set; }
        bool EnableAppVersionUpdate { get; set; }
        bool EnableAppReview { get; set; }
        bool EnableLanguageToggle { get; set; }
        /// <summary>
        /// A whole number of minutes, kept next to the DateTime of the last version check.
        /// </summary>
        int NumberOfMinutesBetweenVersionCheck { get; set; }
        DateTime LastCheckedApplicationVersionDate { get; set; }
        /// <summary>
        /// Raw image bytes, one array per picture.
        /// </summary>
        byte[] UPCProductImageByteArray { get; set; }
        byte[] UPCNutrionInfoImageByteArray { get; set; }
        byte[] UPCPackageSizeImageByteArray { get; set; }
        byte[] UPCIngredientsImageByteArray { get; set; }
        string iTunesAppStoreURL { get; set; }
        string GooglePlayStoreURL { get; set; }
        /// <summary>
        /// Feature switches: a true Enable... value turns a feature on, and a true Disable... value
        /// turns one off.
        /// </summary>
        bool EnableUPCSubmit { get; set; }
        bool EnableUploadDocumentSubmit { get; set; }
        bool EnableUploadSignDocumentSubmit { get; set; }
        bool EnableUPCSubmit4Q { get; set; }
        bool EnableAppointmentMethod { get; set; }
        bool EnableCircleImage { get; set; }
        bool EnableNutritionEducation { get; set; }
        bool EnableIBCLC { get; set; }
        bool EnablePushNotification { get; set; }
        PushNotificationType PushNotification { get; set; }
        bool RegisteredPushNotification { get; set; }
        bool EnableCountForStoreTypes { get; set; }
        bool EnableHelpForStoreTypes { get; set; }
        bool EnableSocialLogins { get; set; }
        bool EnableLoginUPCScan { get; set; }
        /// <summary>
        /// These counts are strings, not ints, so callers parse them before doing any arithmetic.
        /// </summary>
        string ApplicationLoginCount { get; set; }
        DateTime AppReviewStartDate { get; set; }
        string AppReviewDialogueCount { get; set; }
        bool DisableAppointmentsWhatToBringInfo { get; set; }
        bool DisableUPCScanAnimation { get; set; }
        bool EnableZeroRemainingBenefitBalance { get; set; }
        bool EnableSortZeroBenefitBalance { get; set; }
        bool EnableBenefitsSplitScreen { get; set; }
        bool EnableGreyedOutBenefitTiles { get; set; }
        bool EnableAppointmentCellAdjust { get; set; }
        bool EnableCustomBenefitUPCScanNavigation { get; set; }
        bool EnableExternalBrowserForHTTPContent { get; set; }
        bool EnableExternalBrowserForPDFContent { get; set; }
        bool EnableAutoNavigateForExternalContent { get; set; }
        bool DisablePDFUpload { get; set; }
        string ParticipantTribePrefix { get; set; }
        bool EnableOnBoardingPermissions { get; set; }
        bool EnableOnBoardingReleaseNote { get; set; }
        bool EnableGroupResources { get; set; }
        /// <summary>
        /// Run-time state rather than settings: whether the app is returning from background, a
        /// page left to clean up, and the version and build of the previous run.
        /// </summary>
        bool IsAppEnteringFromBackground { get; set; }
        string PendingCleanupPage { get; set; }
        string PreviousAppVersion { get; set; }
        string PreviousAppBuildNumber { get; set; }
        string MinRelease { get; set; }
        /// <summary>
        /// Wraps the given text in an HtmlWebViewSource for a WebView.
        /// </summary>
        HtmlWebViewSource FormHtmlSource(string text);        string ApplicationBaseURL { get; set; }
        /// <summary>
        /// Screen densities and a width scale, all returned as floats.
        /// </summary>
        float GetDMDensity();
        float GetDMScaledDensity();
        /// <summary>
        /// A two-dimensional string array; the implementation decides its rows and columns.
        /// </summary>
        string[,] GetListEnvironmentURLs();
        float GetScaleWidth();
        /// <summary>
        /// Each of these returns an array of strings rather than one text, so the caller picks the
        /// entry it shows.
        /// </summary>
        string[] GetStateVendorEmailID();
        string[] GetTextChangePasswordIsFailed();
        string[] GetTextMailingAddressZipCode();
        string[] GetTextNotRALRIVELApproved();
        string[] GetTextRALRIVELApproved();
        string[] GetTextStateRALRIVEL();
        string[] GetTextStateRALRIVELLogo();
        string[] GetTextSubmitInfoTitle1();
        string[] GetTextSubmitInfoTitle2();
        string[] GetTextSubmitInfoTitle3();
        string[] GetTextUPCApprovedButNoBenefits();
        string[] GetTextUPCNotApprovedDisclaimer();
        string[] GetTextUPCNotRALRIVELApproved1();
        string[] GetTextUPCNotRALRIVELApproved3();
        string[] GetTextUPCSubmitApproved();
        string[] GetTextUPCSubmitUnderReview();
        string[] GetTexteRALRIVELCardNumber();
        string[] GetTextvalidnewpassword();
        string[] GetUPCNotRALRIVELApprovedLink();
        string[] GetUPCNotRALRIVELApprovedLinkBody();
        string[] GetUPCNotRALRIVELApprovedLinkSubject1();
        string[] GetUPCNotRALRIVELApprovedLinkSubject2();
        /// <summary>
        /// Get-only choice between the TextType values Text and Html.
        /// </summary>
        TextType TextTypeTextOrHtml { get; }
        string[] UPCNotRALRIVELApproved2();
        /// <summary>
        /// Called with no arguments, this uses an empty text, size "14" and an empty colour. The
        /// size and colour are passed as strings.
        /// </summary>
        string AddHtmlBody(string text = "", string size = "14", string color = "");
        string[] GetHelpDeskEmail();
        string[] GetHelpDeskPhone();
        string[] GetTextZalvenexRALRIVELServicesHelpdesk();
        string[] GetTexteRALRIVELCustomerService();
        string[] GetThisinstitutionisanequalopportunityprovider();
        /// <summary>
        /// The default argument is an empty string.
        /// </summary>
        string RemoveHtml(string text = "");

    }
}
