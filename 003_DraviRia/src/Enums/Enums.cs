/*
 * Plain enums whose members take the default values 0, 1, 2… in declaration order unless a value
 * is given. Inserting a member in the middle therefore renumbers every later one, wherever that
 * number is stored or used as an index.
 */
namespace Enums
{
    /// <summary>
    /// HOME is 0, so default(MenuType) is HOME.
    /// </summary>
    public enum MenuType
    {
        HOME,
        MYAPPOINTMENTS,
        MYBENEFITS,
        NOTIFICATIONS,
        CLINICS,
        STORES,
        FARMERSMARKETS,
        CHANGEPASSWORD,
        LOGOUT,
        UPC,
        UPCCamera,
        UploadDocuments,
        WICHEALTH,
        WICRESOURCES
    }

    public enum WebServiceRequestType
    {
        VALIDATEUSER,
        CHANGEPASSWORD,
        CURRENTMONTHBENEFITS,
        MYBENEFITSMONTHS,
        MYBENEFITSBYMONTH,
        UPCSCAN,
        UPCSTATUS,
        UPCSUBMIT,
        UPLOADDOCUMENT,
        RESOURCELINKS,
        GETBENEFITURL,
        GETBROADCASTMESSAGES,
        GETAPPVERSION,
        GETVERSIONINFORMATION,
        GETVERSIONTITLESICONS,
        GETANALYTICSSTATUSES,
        GETCLINICS,
        GETSTORES,
        GEOADDRESS,
        GETAPPOINTMENTS
    }

    public enum PermissionType { LOCATION, CAMERA, NOTIFICATIONS }

    public enum AlertType { INFO, FORCEUPDATE }

    public enum PushNotificationType { FIREBASE, AZURE }

    public enum AzureEnvironment { GCOM, STAGE, PROD }

    public enum NetworkEnvironmentType { ONLINE, OFFLINE }

    public enum PhoneCameraType { REAR, FRONT }

    public enum PhoneFlashType { ON, OFF }

    public enum AccessibilityTraitType { VIEW }

    // Row and column indexes of Configuration.ListEnvironmentURLs.
    public enum ApplicationBaseURLRow { Dev = 0, Test = 1, UAT = 2, Prod = 3 }

    /// <summary>
    /// The table has a single column, so a row lookup always reads column 0.
    /// </summary>
    public enum ApplicationBaseURLColumn { URL = 0 }

    // Row and column indexes of Configuration's Azure connection-string table ("internal", "stage", "prod").
    public enum AzureRegConnectionStringRow { GCOM = 0, STAGE = 1, PROD = 2 }

    /// <summary>
    /// This table also has one column. AzureRegConnectionStringRow has the same names and order as
    /// AzureEnvironment, both numbered 0 to 2.
    /// </summary>
    public enum AzureRegConnectionStringColumn { ConnectionString = 0 }
}
