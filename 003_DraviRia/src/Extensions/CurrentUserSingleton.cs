/*
 * Gathers app-wide session state, platform permission requests, permission screen text and a
 * browser-based Apple sign-in. CurrentUserSingleton mostly keeps static fields that any code can
 * read or change, plus a few members reached through its lazily created Instance.
 * PermissionsManager checks each Xamarin.Essentials permission and asks for it only when it is not
 * already granted. WebAppleSignInHandler splits sign-in across two calls. SignInAsync must run
 * first to create the pending task, the state and the nonce, and Callback later completes that
 * task from the redirect URL.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Config;
using Core;
using Enums;
using Interfaces;


namespace DraviRia.Extensions
{
    public class CurrentUserSingleton
    {
        static CurrentUserSingleton instance = null;
        MobileUser _currentUser = null;
        /// <summary>
        /// These fields are static, so one value is shared by the whole app rather than held per
        /// instance.
        /// </summary>
        public static string userToken, email, loginType, password, firstName, lastName, ebtCard, nickName, sessionActiveEBTCard, sessionActiveEBTCardNickName;
        public static bool isVerifyShow = false;
        public static string userLoginType;
        public static MenuType DefaultNavigationAfterLogin = MenuType.HOME;
        public static string selectedResourceLink;
        public static string selectedResourceTitle;

        public static string GeoAddress2;
        public static string GeoAddress;

       

        public static List<MobileBroadcastMessage> selectedBroadcastMessages;
        public static List<MobileAllAccounts> ebtCards;
        public static bool isAccountRestricted;
        public static List<MobileAllAccounts> isVerify = null;
        public static List<string> verifyFailed = null;

        public static bool isRefreshMessages = false;

        public static UserLoginType CurrentLoginType;
        public static string CurrentLoginUserID;
        public static string CurrentLoginUserEmail;

        public static string SelectedSlideID;

        public static string PreviousSlideID;

        public static string SelectedExternalURL;

        public static bool isSlideRefresh = false;
        public static int VideoFixCount = 0;

        public static List<int> previousQuestionIDs;
        public static Position CurrentLocation;

        public static bool IsLessonCompelted = false;

        public static bool IsEBTCardVerify = false;
        public static List<MobileAllAccounts> selectedEBTCard;
        public static string TribeFamilyID;

        /// <summary>
        /// Unlike most fields here this is an instance field, so it is only reached through
        /// Instance.
        /// </summary>
        public string BenefitPeriodDate;

        public static bool IsZeroRemainingBenefitAvailable = false;
        public static string SelectedLessonID;

        public static bool IsRegisterOTPVerified = false;

        /// <summary>
        /// Maps push action keys to the menu to open. Lookups use the default comparer, so keys
        /// must match exactly, including lowercase.
        /// </summary>
        public static Dictionary<string, MenuType> pushActions = new Dictionary<string, MenuType>()
        {
            {"appointment",MenuType.MYAPPOINTMENTS },
            {"benefit", MenuType.MYBENEFITS },
            {"notification", MenuType.NOTIFICATIONS },
            {"clinics", MenuType.CLINICS},
            {"stores", MenuType.STORES },
            {"home", MenuType.HOME },
            {"resources", MenuType.WICRESOURCES }
        };

        CurrentUserSingleton()
        {

        }

        public MobileUser CurrentUser
        {
            get
            {
                return _currentUser;
            }
            set
            {
                // Clearing the user also resets secure storage before the field is set to null; a
                // non-null value is simply stored.
                if (value == null)
                {
                    Xamarin.Forms.DependencyService.Get<Interfaces.ISecureStorage>().Reset();
                }
                _currentUser = value;
            }
        }
        public ImageSource BackgroundImageSource2 { get; set; }
        

        public static string GetUserInfo(string[] keys, string[] values)
        {
            return JsonConvert.SerializeObject("");
        }

        public static CurrentUserSingleton Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CurrentUserSingleton();
                    // The default position is set only when the instance is first created. Later
                    // assignments to the static CurrentLocation persist.
                    CurrentLocation = new Position(38.5816, -121.4944);
                }
                return instance;
            }
        }
    }

    public static class PermissionsManager
    {

        /// <summary>
        /// On iOS the request is started without being awaited, and the status is then polled every
        /// 50 ms until it leaves Unknown. Other platforms check the status first and only ask when
        /// it is not Granted.
        /// </summary>
        public static async System.Threading.Tasks.Task<Xamarin.Essentials.PermissionStatus> RequestLocationPermissions()
        {
            PermissionStatus permissionStatus;

            if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

                //Wait until status is other than unknown
                while ((permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>()) == PermissionStatus.Unknown)
                {
                    await System.Threading.Tasks.Task.Delay(50);
                }

                return permissionStatus;
            }

            permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            if (permissionStatus == PermissionStatus.Granted)
            {
                return (permissionStatus);
            }

            permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

            return permissionStatus;
        }

        /// <summary>
        /// iOS asks for photo library access, while other platforms ask for storage read access;
        /// both first return early if access is already granted.
        /// </summary>
        public static async System.Threading.Tasks.Task<Xamarin.Essentials.PermissionStatus> RequestPhotoLibraryPermissions()
        {
            var permissionStatus = PermissionStatus.Unknown;

            if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Photos>();
                if (permissionStatus == PermissionStatus.Granted)
                {
                    return (permissionStatus);
                }

                permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();

                return permissionStatus;
            }

            var readExternalStorage = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
            if (readExternalStorage == PermissionStatus.Granted)
            {
                return readExternalStorage;
            }

            readExternalStorage = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();

            return readExternalStorage;
        }

        public static async System.Threading.Tasks.Task<Xamarin.Essentials.PermissionStatus> RequestCameraPermission()
        {
            PermissionStatus permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
            if (permissionStatus == PermissionStatus.Granted)
            {
                return permissionStatus;
            }

            permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();

            return permissionStatus;
        }


        /// <summary>
        /// Uses the platform helper instead of Xamarin.Essentials. If permission is missing, it
        /// asks, polls once a second until the authorization status check reports true, then reads
        /// the permission flag again.
        /// </summary>
        public static async System.Threading.Tasks.Task<Xamarin.Essentials.PermissionStatus> RequestNotificationPermissions()
        {
            var helper = DependencyService.Get<IHelper>();

            if (helper.IsPushNotificationPermissionGranted == false)
            {
                // we need to request the permission
                helper.RequestPushNotificationPermission();


                while (await helper.CheckNotificationsAuthorizationStatus() == false)
                {
                    await System.Threading.Tasks.Task.Delay(1000); //wait 1s
                }


                // Check for the permission again, see if it was granted by the user
                if (helper.IsPushNotificationPermissionGranted == false)
                {
                    // A refusal is reported as Unknown, not Denied, so callers can only tell
                    // Granted from everything else.
                    return (PermissionStatus.Unknown);
                }
            }

            return (PermissionStatus.Granted);
        }

        /// <summary>
        /// Covers calendar read access only.
        /// </summary>
        public static async System.Threading.Tasks.Task<Xamarin.Essentials.PermissionStatus> RequestCalendarPermissions()
        {
            PermissionStatus permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.CalendarRead>();
            if (permissionStatus == PermissionStatus.Granted)
            {
                return permissionStatus;
            }

            permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.CalendarRead>();

            return permissionStatus;
        }
    }

    public class PermissionModel
    {
        public ApplicationPermissionType PermissionType { get; set; }

        public string PermissonTitle { get; set; }
        public string PermissionDescription { get; set; }

        public ImageSource PermissionImage { get; set; }

        /// <summary>
        /// Title and description come from BaseConfiguration text arrays indexed by LangNum, so
        /// LangNum must be a valid index into each array. The image file name becomes an
        /// ImageSource through implicit conversion. A value outside the five cases leaves all three
        /// null.
        /// </summary>
        public PermissionModel(ApplicationPermissionType applicationPermission)
        {
            PermissionType = applicationPermission;
            switch (applicationPermission)
            {

                case ApplicationPermissionType.Camera:
                    PermissonTitle = BaseConfiguration.TextCamera[BaseConfiguration.LangNum];
                    PermissionDescription = BaseConfiguration.TextCameraAccessPermission[BaseConfiguration.LangNum];

                    PermissionImage = "onboarding_camera.png";
                    break;

                case ApplicationPermissionType.Photos:

                    PermissonTitle = BaseConfiguration.TextPhotoLibrary[BaseConfiguration.LangNum];
                    PermissionDescription = BaseConfiguration.TextPhotoGalleryAccessPermission[BaseConfiguration.LangNum];
                    PermissionImage = "onboarding_photo_library.png";
                    break;

                case ApplicationPermissionType.Location:
                    PermissonTitle = BaseConfiguration.TextLocation[BaseConfiguration.LangNum];
                    PermissionDescription = BaseConfiguration.TextLocationAccessPermission[BaseConfiguration.LangNum];
                    PermissionImage = "onboarding_location.png";
                    break;

                case ApplicationPermissionType.Calendar:
                    PermissonTitle = BaseConfiguration.TextCalendar[BaseConfiguration.LangNum];
                    PermissionDescription = BaseConfiguration.TextCalendarAccessPermission[BaseConfiguration.LangNum];
                    PermissionImage = "onboarding_calendar.png";
                    break;

                case ApplicationPermissionType.Notifications:
                    PermissonTitle = BaseConfiguration.TextNotifications[BaseConfiguration.LangNum];
                    PermissionDescription = BaseConfiguration.TextNotificationsAccessPermission[BaseConfiguration.LangNum];
                    PermissionImage = "onboarding_notifications.png";
                    break;
            }
        }
    }


    /// <summary>
    /// Members take the values 0 to 4 in the order they are declared.
    /// </summary>
    public enum ApplicationPermissionType
    {
        Location,
        Notifications,
        Calendar,
        Photos,
        Camera
    }

    public class WebAppleSignInHandler : WCCExtensions.Interfaces.IAppleSignIn
    {
        string currentState;
        string currentNonce;

        /// <summary>
        /// Pending result of the current sign-in. It is replaced on each call to SignInAsync and
        /// completed by Callback.
        /// </summary>
        TaskCompletionSource<global::Extensions.AppleAccountModel> tcsAccount;

        public bool Callback(string url)
        {
            var config = DependencyService.Get<IConfiguration>();

            
            // URLs for other schemes are left for other handlers and the pending task is not
            // touched.
            if (url.StartsWith(config.AppleCallBackURLScheme + "://") == false)
                return false;

            if (tcsAccount != null && tcsAccount.Task.IsCompleted == false)
            {
                try
                {
                    var account = global::Extensions.AppleAccountModel.FromUrl(url);

                    // On a nonce mismatch the exception is set first, so the following
                    // TrySetResult cannot overwrite it, yet the method still returns true.
                    if (account.IdToken.Nonce.Equals(currentNonce) == false)
                        tcsAccount.TrySetException(new InvalidOperationException("Invalid or non-matching nonce returned"));

                    tcsAccount.TrySetResult(account);

                    return true;
                }
                catch (Exception ex)
                {
                   // After a parse failure the task is already faulted, so execution continues and
                   // the method returns false.
                   tcsAccount.TrySetException(ex);
                }
            }

            tcsAccount?.TrySetResult(null);

            return false;
        }

        public async Task<global::Extensions.AppleAccountModel> SignInAsync()
        {
            var config = DependencyService.Get<IConfiguration>();
            tcsAccount = new TaskCompletionSource<global::Extensions.AppleAccountModel>();

            // State and nonce are regenerated on every call, so only the redirect for the latest
            // request passes the nonce check in Callback.
            currentState = global::Extensions.Util.GenerateState();
            currentNonce = global::Extensions.Util.GenerateNonce();
            var URL = string.Empty;
            //Check if string have value
            if (Application.Current.Properties.ContainsKey("config.AppleAuthURL") && !string.IsNullOrEmpty(Application.Current.Properties["config.AppleAuthURL"] as string))
            {
                URL = Application.Current.Properties["config.AppleAuthURL"] as string;
            }


            if (String.IsNullOrEmpty(URL))
            {
                // Without a URL the browser is never opened and null is returned at once.
                return null;
            }

            // For base B, state S, nonce N and key K this gives "B?&state=S&nonce=N&apiKey=K".
            var authURL = URL + "?&state=" + currentState + "&nonce=" + currentNonce + "&apiKey=" + config.WebServiceAPIKey;

            await Browser.OpenAsync(authURL);

          
            // This await finishes only when Callback completes the task, which may be with null or
            // with an exception.
            var accountTask = await tcsAccount.Task;

            return accountTask;
           
        }
    }
}
