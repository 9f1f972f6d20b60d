/*
 * Supplies the app's settings and two-language display text on top of BaseConfiguration. The
 * constructor fills inherited fields with feature switches, keys, store links and menu image
 * names, while string arrays hold English/Spanish text pairs handed out by getter methods. The
 * service base URL, the basic-auth credentials and the Azure registration connection string are
 * worked out from static tables and the current environment on every read, and are written back
 * through the ISecureStorage that DependencyService resolves. The HTML helpers wrap plain text in
 * span and html markup when _enableHtmlLabels is on, and strip markup back to text when it is off.
 */
namespace RALRIVEL.Config
{
    using System;
	using global::Config;
	using Enums;
	using Interfaces;
	using Xamarin.Forms;
	using Xamarin.Forms.Maps;

	/// <summary>
	/// Implements Interfaces.IConfiguration partly through public members and partly through the
	/// explicit forwards further down, which expose BaseConfiguration members to code holding only
	/// the interface.
	/// </summary>
	public class Configuration : BaseConfiguration, Interfaces.IConfiguration
	{
        /// <summary>
        /// Each text array in this class holds two entries: English first, Spanish second, as their
        /// contents show. Keep both entries when editing any of them, so the two languages stay
        /// aligned.
        /// </summary>
        public string[] TextChangePasswordIsFailed = new string[] { "Your changed password has failed", "Tu contraseña cambiada ha fallado" };
        /// <summary>
        /// readonly only stops the field from being pointed at another array; the two strings
        /// inside can still be replaced.
        /// </summary>
        public readonly string[] TextPleaseremembertohave = new string[] { "* Please have each person's listed items ready for RALRIVEL staff. ", "Por favor tenga los documentos listados de cada persona listos para el personal de RALRIVEL.\u00A0" };
		/// <summary>
		/// Handed out by GetTextZalvenexRALRIVELServicesHelpdesk, whose name differs from this
		/// field's.
		/// </summary>
		public string[] TextSolutraneRALRIVELServicesHelpdesk = new string[] { "", "" };
		public string[] TextThisinstitutionisanequalopportunityprovider = new string[] { "This institution is an equal opportunity provider.", "Esta institución es un proveedor de igualdad de oportunidades." };
		public readonly string[] TextUPCDisclaimer = new string[] { "There is no need to scan bar codes for pre-packaged fresh fruits and vegetables. All of them are allowed with your Vegetable and Fruit benefit. The app does not contain UPC codes for these items.", "No es necesario escanear códigos de barras para frutas y verduras frescas preempaquetadas. Todos ellos están permitidos con su beneficio de vegetales y frutas. La aplicación no contiene códigos UPC para estos artículos." };
		public string[] TextUPCNotRALRIVELApproved1 = new string[] { "If you think the food should be RALRIVEL approved, you can take a picture of the food item label (back and front) and send it to ", "Si cree que un alimento debe ser aprobado por RALRIVEL, puede tomar una foto de la etiqueta del alimento (por delante y por el reverso) y enviarla a:" };
		/// <summary>
		/// Same content as Textvalidnewpassword, but a separate array. Each has its own getter, so
		/// editing one leaves the other unchanged.
		/// </summary>
		public string[] TextValidNewPassword = new string[] { "a valid new password", "una nueva contraseña válida" };
		public string[] Textvalidnewpassword = new string[] { "a valid new password", "una nueva contraseña válida" };
		/// <summary>
		/// Display text only: nothing in this class checks a password against these length and
		/// character rules.
		/// </summary>
		public string[] TextYourpasswordmusthave = new string[] { "Your password must:\n- Be between 8 to 20 characters\n- Contain at least 1 lowercase and 1 uppercase letter\n- Contain at least one number (0-9)", "Su contraseña debe:\n- Tener entre 8 y 20 caracteres\n- Contener al menos 1 letra minúscula y 1 letra mayúscula\n- Contener al menos un número (0-9)" };

		/// <summary>
		/// Sets the inherited configuration fields for this app. It touches no secure storage, so
		/// building an instance does not depend on ISecureStorage being available.
		/// </summary>
		public Configuration()
		{
			_applicationName = "Sunland RALRIVEL App";
            _ebtDigits17 = "636104";
			_analyticsiOSAPIKey = "YOUR_IOS_ANALYTICS_API_KEY";
			_analyticsAndroidAPIKey = "YOUR_ANDROID_ANALYTICS_API_KEY";
			_facebookClientID = "YOUR_FACEBOOK_APP_ID";
			_facebookAccessTokenURL = "https://graph.facebook.com/v2.7/me/?fields=name,email,first_name,last_name&access_token=";
			_googleiOSClientID = "YOUR_GOOGLE_IOS_CLIENT_ID.apps.googleusercontent.com ";
			_googleAndroidClientID = "YOUR_GOOGLE_ANDROID_CLIENT_ID.apps.googleusercontent.com";
			_googleAndroidRedirectUri = "com.googleusercontent.apps.YOUR_GOOGLE_ANDROID_CLIENT_ID";
			_googleDiscoveryEndPoint = "https://accounts.google.com/.well-known/openid-configuration";
			_twitterConsumerKey = "";
			_twitterConsumerSecret = "";

			// Xamarin.Forms.Maps Position takes latitude first and longitude second.
			_defaultMapLocation = new Position(38.5816, -121.4944);

			_numberOfMinutesBetweenVersionCheck = 7200; //5 Days = 7200 minutes, 1 Day = 1440 minutes
			_iTunesAppStoreURL = "https://apps.apple.com/us/app/YOUR_APP_NAME/idYOUR_APP_ID?mt=8";
			_googlePlayStoreURL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";

			// Feature switches read back through the explicit IConfiguration properties. The two
			// upload switches must be set before UploadDocumentsURL and UploadSignDocumentsURL
			// below, because those lines read them.
			_enableUPCSubmit = false;
			_enableUploadDocumentSubmit = false;
			_enableUploadSignDocumentSubmit = false;
			_enableCountForStoreTypes = false;
			// Push notification type is set to AZURE even though _enablePushNotification on the
			// next line is false.
			_pushNotification = PushNotificationType.AZURE;
			_enablePushNotification = false;
			_enableHelpForStoreTypes = false;
			_enableNutritionEducation = false;
			_disableSSLVerify = false;
			_enableAppVersionUpdate = true;
			_enableGroupResources = true;
			_enableSocialLogins = false;
			_enableLoginUPCScan = false;
			_enableZeroRemainingBenefitBalance = true;
			_enableSortZeroBenefitBalance = false;
			_enableBenefitsSplitScreen = false;
			_enableGreyedOutBenefitTiles = false;
			_enableExternalBrowserForHTTPContent = false;
			// Evaluated once, at construction: true on Android and false on every other runtime
			// platform.
			_enableExternalBrowserForPDFContent = Device.RuntimePlatform == Device.Android;
			_enableAutoNavigateForExternalContent = false;
            // Drives TextTypeTextOrHtml and picks the wrapping or stripping branch in every
            // AddHtml method below.
            _enableHtmlLabels = true;
            _disablePDFUpload = true;
            _enableTemporaryLanguageFix = true;

            TimeoutMinutes = 60;

            // Plain file names with no folder, set per instance in the constructor.
            LinksImageURL = "web_ca.png";
			HomePageMenu1ImageURL = "Appointments_ca.png";
			HomePageMenu2ImageURL = "menu_benefits_ca.png";
			HomePageMenu3ImageURL = "UPCScan_ca.png";
			HomePageMenu4ImageURL = "Clinics_ca.png";
			HomePageMenu5ImageURL = "Stores_ca.png";
			HomePageMenu6ImageURL = "Logout_ca.png";
			PushnotificationFilename = "menu_pushnotification_ca";
			PushnotificationImageURL = "menu_pushnotification_ca.png";
			SideMenuStoresImageURL = "menu_stores_ca.png";
			SideMenuFarmersMarketsImageURL = "menu_farmers_markets_ca.png";
			SideMenuClinicsImageURL = "menu_clinics_ca.png";
			SideMenuAppointmentsImageURL = "menu_calender_ca.png";
			SideMenuHomeImageURL = "menu_home_ca.png";
			SideMenuBenefitsImageURL = "menu_benefits_ca.png";
			SideMenuPushNotificationImageURL = "menu_pushnotification2_ca.png";
			SideMenuChangePasswordImageURL = "menu_changepassword_ca.png";
			SideMenuLinksImageURL = "menu_web_ca.png";
			SideMenuLogoutImageURL = "menu_logout_ca.png";
			// Worked once, here. With the upload switch false as set above, this is an empty
			// string, and changing the switch later does not update the name.
			// UploadSignDocumentsURL works the same way.
			UploadDocumentsURL = _enableUploadDocumentSubmit ? "submit_document_ca.png" : "";
			UploadSignDocumentsURL = _enableUploadSignDocumentSubmit ? "sign_document_ca.png" : "";
			LogoutImageURL = "Logout_ca.png";

            // These inherited texts are set per instance here rather than by field initializers,
            // each as an English/Spanish pair.
            TextUPCScan = new string[] { "RALRIVEL Food Scan", "Escaneo de Alimentos de RALRIVEL" };
            TextFallbackMessage1 = new string[] { "Your food balance is not available right now on the RALRIVEL App. You may still shop with your RALRIVEL Card.", "Su saldo de alimentos no está disponible en este momento en la aplicación de RALRIVEL. Usted todavía puede comprar con su tarjeta de RALRIVEL." };
            TextFallbackMessage2 = new string[] { "Please call 800-555-0100 to get your food balance.", "Llame al 800-555-0100 para obtener su saldo de alimentos." };
        }


        #region Interface values

        /// <summary>
        /// Static, so every instance shares one base URL. It is resolved on each read: pick the
        /// environment's row in ListEnvironmentURLs, then decide whether the stored value or that
        /// default wins.
        /// </summary>
        static string _applicationBaseURL
        {
            get {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                IEncrypt _encrypter = DependencyService.Get<IEncrypt>();
                string _defaultApplicationBaseURL = "";
                // Any CurrentServiceEnvironment other than PROD, UAT or TEST falls through to the
                // Dev row and is set to DEV. In the first three branches, the assignment writes
                // back the value already held.
                if (CurrentServiceEnvironment.Equals(ServiceEnvironment.PROD))
                {
                    _defaultApplicationBaseURL = ListEnvironmentURLs[(int)ApplicationBaseURLRow.Prod, (int)ApplicationBaseURLColumn.URL];
                    CurrentServiceEnvironment = ServiceEnvironment.PROD;
                }
                else if (CurrentServiceEnvironment.Equals(ServiceEnvironment.UAT))
                {
                    _defaultApplicationBaseURL = ListEnvironmentURLs[(int)ApplicationBaseURLRow.UAT, (int)ApplicationBaseURLColumn.URL];
                    CurrentServiceEnvironment = ServiceEnvironment.UAT;
                }
                else if (CurrentServiceEnvironment.Equals(ServiceEnvironment.TEST))
                {
                    _defaultApplicationBaseURL = ListEnvironmentURLs[(int)ApplicationBaseURLRow.Test, (int)ApplicationBaseURLColumn.URL];
                    CurrentServiceEnvironment = ServiceEnvironment.TEST;
                }
                else
                {
                    _defaultApplicationBaseURL = ListEnvironmentURLs[(int)ApplicationBaseURLRow.Dev, (int)ApplicationBaseURLColumn.URL];
                    CurrentServiceEnvironment = ServiceEnvironment.DEV;
                }

                // A stored value wins only outside PROD. In PROD the table default is written over
                // whatever is stored. Example: in UAT with a URL saved by the setter, that saved
                // URL is returned; switch to PROD and the Prod row URL is returned and stored
                // instead.
                if (String.IsNullOrEmpty(_secureStorage.GetValue("ApplicationBaseURL")) || CurrentServiceEnvironment.Equals(ServiceEnvironment.PROD))
                {
                    _secureStorage.SetValue("ApplicationBaseURL", _defaultApplicationBaseURL);
                    return _defaultApplicationBaseURL;
                }
                else
                    return _secureStorage.GetValue("ApplicationBaseURL");
            }
            // Writes storage only. Whether the value is used depends on the getter's rule above,
            // so in PROD it is replaced on the next read.
            set {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                _secureStorage.SetValue("ApplicationBaseURL", value);
            }
        }

        /// <summary>
        /// Four rows, picked by casting ApplicationBaseURLRow values to int, so row order here must
        /// match those enum values. The column comes from ApplicationBaseURLColumn, and the base
        /// URL getter reads only the URL column.
        /// </summary>
        static string[,] ListEnvironmentURLs = new string[,] {
            { "https://wicapp.devhost.example/CAMobilePublicService/WCCMobilePublicService.svc/json/" , "dulLkK3RuSmmiANAErfQ0Q==" }
            , { "https://wicmobile-test.example/WCCMobilePublicService.svc/json/" , "dulLkK3RuSmmiANAErfQ0Q==" }
            , { "https://wicmobile-uat.example/WCCMobilePublicService.svc/json/" , "dulLkK3RuSmmiANAErfQ0Q==" }
            , { "https://wicmobile.example/WCCMobilePublicService.svc/json/" , "dulLkK3RuSmmiANAErfQ0Q==" }
        };

        /// <summary>
        /// Returns the static array itself, not a copy, so a caller that writes into it changes
        /// what the base URL getter reads for every instance.
        /// </summary>
        public string[,] GetListEnvironmentURLs()
        {
            return ListEnvironmentURLs;
        }

        /// <summary>
        /// Returns the shared static array itself, as GetListEnvironmentURLs does.
        /// </summary>
        public string[,] GetListAzureRegConnectionStrings()
        {
            return ListAzureRegConnectionStrings;
        }

        /// <summary>
        /// Instance wrapper over the static property, so all instances read and write the same
        /// stored value.
        /// </summary>
        public string ApplicationBaseURL { get => _applicationBaseURL; set => _applicationBaseURL = value; }

        /// <summary>
        /// Fills storage lazily. The first read that finds nothing stored under BasicAuthUserName
        /// stores the value from _encrypter.DecryptText and returns it. Later reads return whatever
        /// is stored, including a value given to the setter.
        /// </summary>
        static string _basicAuthUserName
        {
            get {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                IEncrypt _encrypter = DependencyService.Get<IEncrypt>();
                if (String.IsNullOrEmpty(_secureStorage.GetValue("BasicAuthUserName")))
                {
                    string _defaultBasicAuthUserName = _encrypter.DecryptText("");
                    _secureStorage.SetValue("BasicAuthUserName", _defaultBasicAuthUserName);
                    return _defaultBasicAuthUserName;
                }
                else
                    return _secureStorage.GetValue("BasicAuthUserName");
            }
            set {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                _secureStorage.SetValue("BasicAuthUserName", value);
            }
        }
        /// <summary>
        /// Unlike the user name, this getter never reads storage. Each read stores the DecryptText
        /// result under BasicAuthPassword and returns it, so a value passed to the setter stays in
        /// storage only until the next read.
        /// </summary>
        static string _basicAuthPassword
        {
            get {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                IEncrypt _encrypter = DependencyService.Get<IEncrypt>();
                string _defaultBasicAuthPassword = _encrypter.DecryptText("");
                _secureStorage.SetValue("BasicAuthPassword", _defaultBasicAuthPassword); //making sure it gets populated
                return _defaultBasicAuthPassword;
            }
            set {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                _secureStorage.SetValue("BasicAuthPassword", value);
            }
        }
        /// <summary>
        /// Three rows: connection string in the first column, a name in the second. Rows are picked
        /// by casting AzureRegConnectionStringRow values, so their order must match that enum.
        /// </summary>
        static string[,] ListAzureRegConnectionStrings = new string[,] {
            { "Endpoint=sb://YOUR_INTERNAL_NAMESPACE.servicebus.windows.net/;SharedAccessKeyName=YOUR_KEY_NAME;SharedAccessKey=YOUR_SHARED_ACCESS_KEY" , "internal" }
            , { "Endpoint=sb://YOUR_STAGE_NAMESPACE.servicebus.windows.net/;SharedAccessKeyName=YOUR_KEY_NAME;SharedAccessKey=YOUR_SHARED_ACCESS_KEY" , "nh-wicapp-stage" }
            , { "Endpoint=sb://YOUR_PROD_NAMESPACE.servicebus.windows.net/;SharedAccessKeyName=YOUR_KEY_NAME;SharedAccessKey=YOUR_SHARED_ACCESS_KEY" , "nh-wicapp-prod" }
        };

        /// <summary>
        /// Instance wrapper over the shared static property, so a set through any instance is seen
        /// by all.
        /// </summary>
        public string BasicAuthUserName { get => _basicAuthUserName; set => _basicAuthUserName = value; }

        public string BasicAuthPassword { get => _basicAuthPassword; set => _basicAuthPassword = value; }
        /// <summary>
        /// Get-only and recomputed on every read from CurrentAzureEnvironment. PROD, STAGE and GCOM
        /// each select their row's connection string; any other environment leaves the string
        /// empty.
        /// </summary>
        public string AzureRegConnectionString
        {
            get {
                ISecureStorage _secureStorage = DependencyService.Get<ISecureStorage>();
                IEncrypt _encrypter = DependencyService.Get<IEncrypt>();
                string _currentAzureRegConnectionString = "";
                if (CurrentAzureEnvironment.Equals(AzureEnvironment.PROD))
                {
                    _currentAzureRegConnectionString = ListAzureRegConnectionStrings[(int)AzureRegConnectionStringRow.PROD, (int)AzureRegConnectionStringColumn.ConnectionString];
                }
                else if (CurrentAzureEnvironment.Equals(AzureEnvironment.STAGE))
                {
                    _currentAzureRegConnectionString = ListAzureRegConnectionStrings[(int)AzureRegConnectionStringRow.STAGE, (int)AzureRegConnectionStringColumn.ConnectionString];
                }
                else if (CurrentAzureEnvironment.Equals(AzureEnvironment.GCOM))
                {
                    _currentAzureRegConnectionString = ListAzureRegConnectionStrings[(int)AzureRegConnectionStringRow.GCOM, (int)AzureRegConnectionStringColumn.ConnectionString];
                }
                // Stored on every read, so storage follows the current environment. This includes
                // writing the empty string when no environment matched.
                _secureStorage.SetValue("AzureRegConnectionString", _currentAzureRegConnectionString);
                return _currentAzureRegConnectionString;
            }
        }


        #endregion

        /// <summary>
        /// Static and not readonly, so any code can reassign this image name for all instances.
        /// </summary>
        public static string SideMenuRALRIVELHealthImageURL = "menu_wichealthorg.png";


        /// <summary>
        /// Static readonly texts shared by all instances. As with the other readonly arrays, only
        /// the reference is fixed, not the entries.
        /// </summary>
        public static readonly string[] TextFoodBalance = new string[] { "Food Balance", "Saldo de alimentos" };
        public static readonly string[] TextFutureFoodBalance = new string[] { "Future Food Balance", "Balance Alimentario Futuro" };
        public static readonly string[] HelpdeskPhone = new string[] { "1-800-555-FOOD\nor 1-800-555-0100", "1-800-555-FOOD\no 1-800-555-0100" };
        public static readonly string[] HelpdeskEmail = new string[] { "helpdesk@ebtservice.example", "helpdesk@ebtservice.example" };
        public static readonly string[] TextStateRALRIVEL = new string[] { "Sunland RALRIVEL App", "Sunland RALRIVEL App" };
        public static readonly string[] TextStateRALRIVELLogo = new string[] { "Sunland RALRIVEL App logo", "Sunland RALRIVEL App logo" };
        public static readonly string[] TextSubmitInfoTitle = new string[] { "To submit a UPC for review by the Sunland State RALRIVEL Office, please follow these simple steps:", "Para enviar un UPC para su revisión por parte de la Oficina de RALRIVEL del Estado de Sunland, siga estos simples pasos:" };
        /// <summary>
        /// These three pairs are returned by GetTextSubmitInfoTitle1, GetTextSubmitInfoTitle2 and
        /// GetTextSubmitInfoTitle3 respectively.
        /// </summary>
        public static readonly string[] TextSubmitInfoTitle1 = new string[] { "", "" };
        public static readonly string[] TextSubmitInfoTitle2 = new string[] { "", "" };
        public static readonly string[] TextSubmitInfoTitle3 = new string[] { "", "" };
        public static readonly string[] TextScanaNewItem = new string[] { "Scan a New Item", "Escanear un artículo nuevo" };
        public static readonly string[] TextUPCNotRALRIVELApprovedLinkSubject1 = new string[] { "", "" };
        public static readonly string[] TextUPCNotRALRIVELApprovedLinkSubject2 = new string[] { "", "" };
        public static readonly string[] TextUPCNotRALRIVELApprovedLinkBody = new string[] { "", "" };
        public static readonly string[] TextUPCNotRALRIVELApprovedLink = new string[] { "", "" };
        public static readonly string[] TextUPCNotRALRIVELApproved2 = new string[] { "", "" };
        /// <summary>
        /// Unlike its neighbours, not readonly: the whole array can be reassigned, and
        /// GetTextUPCNotRALRIVELApproved3 returns whatever array is current.
        /// </summary>
        public static string[] TextUPCNotRALRIVELApproved3 = new string[] { "", "" };
        public static readonly string[] TextUPCSubmitUnderReview = new string[] { "This UPC has been submitted and is currently under review by the Sunland State RALRIVEL Office.", "Este UPC ha sido enviado y actualmente está siendo revisado por la Oficina de RALRIVEL del Estado de Sunland." };
        public static readonly string[] TextUPCSubmitApproved = new string[] { "Scanned UPC has been approved by Sunland RALRIVEL.", "UPC escaneado ha sido aprobado por Sunland RALRIVEL." };
        public static readonly string[] TextUPCApprovedButNoBenefitsFamily1 = new string[] { "RALRIVEL Approved", "Aprobado por RALRIVEL" };
        public static readonly string[] TextUPCApprovedButNoBenefitsFamily2 = new string[] { "Your family was not issued benefits for this product", "Su familia no recibió beneficios para este producto" };
        public static readonly string[] TextVendorMail = new string[] { "ralrivel@stateagency.example", "ralrivel@stateagency.example" };
        public static readonly string[] TextRALRIVELCardCustomerService = new string[] { "RALRIVEL Card Customer Service", "Servicio al cliente de la tarjeta de RALRIVEL" };
        public static readonly string[] TextRALRIVELFoodScan = new string[] { "RALRIVEL Food Scan", "Escaneo de alimentos de RALRIVEL" };
        public static readonly string[] TextRALRIVELGrocers = new string[] { "RALRIVEL Grocers", "Tiendas de comida de RALRIVEL\u00A0" };
        public static readonly string[] TextRALRIVELGrocersInMyArea = new string[] { "RALRIVEL Grocers In My Area", "Tiendas de comida de RALRIVEL en mi área" };
        public static readonly string[] TextRALRIVELLocations = new string[] { "RALRIVEL Locations", "Ubicaciones de RALRIVEL" };
        public static readonly string[] TextRALRIVELLocationsInMyArea = new string[] { "RALRIVEL Locations In My Area", "Ubicaciones de RALRIVEL en mi área" };

        #region Interface values

        /// <summary>
        /// Explicit implementations, visible only through an IConfiguration reference. Each get and
        /// set forwards to the same-named base member, so the state lives in BaseConfiguration.
        /// </summary>
        string Interfaces.IConfiguration.FacebookAccessTokenURL { get => base.FacebookAccessTokenURL; set => base.FacebookAccessTokenURL = value; }
        string Interfaces.IConfiguration.WebServiceAPIKey { get => base.WebServiceAPIKey; set => base.WebServiceAPIKey = value; }
        string Interfaces.IConfiguration.FacebookClientID { get => base.FacebookClientID; set => base.FacebookClientID = value; }
        string Interfaces.IConfiguration.GoogleiOSClientID { get => base.GoogleiOSClientID; set => base.GoogleiOSClientID = value; }
        string Interfaces.IConfiguration.GoogleAndroidClientID { get => base.GoogleAndroidClientID; set => base.GoogleAndroidClientID = value; }
        string Interfaces.IConfiguration.GoogleAndroidRedirectUri { get => base.GoogleAndroidRedirectUri; set => base.GoogleAndroidRedirectUri = value; }
        string Interfaces.IConfiguration.GoogleDiscoveryEndPoint { get => base.GoogleDiscoveryEndPoint; set => base.GoogleDiscoveryEndPoint = value; }
        string Interfaces.IConfiguration.TwitterConsumerKey { get => base.TwitterConsumerKey; set => base.TwitterConsumerKey = value; }
        string Interfaces.IConfiguration.TwitterConsumerSecret { get => base.TwitterConsumerSecret; set => base.TwitterConsumerSecret = value; }
        string Interfaces.IConfiguration.TwitterCallBackURL { get => base.TwitterCallBackURL; set => base.TwitterCallBackURL = value; }
        string Interfaces.IConfiguration.AppleCallBackURLScheme { get => base.AppleCallBackURLScheme; set => base.AppleCallBackURLScheme = value; }
        /// <summary>
        /// Get-only through the interface. Here its value comes from the _defaultMapLocation set in
        /// the constructor.
        /// </summary>
        Position Interfaces.IConfiguration.DefaultMapLocation { get => base.DefaultMapLocation; }
        string Interfaces.IConfiguration.AnalyticsiOSAPIKey { get => base.AnalyticsiOSAPIKey; set => base.AnalyticsiOSAPIKey = value; }
        string Interfaces.IConfiguration.AnalyticsAndroidAPIKey { get => base.AnalyticsAndroidAPIKey; set => base.AnalyticsAndroidAPIKey = value; }
        string Interfaces.IConfiguration.ApplicationName { get => base.ApplicationName; set => base.ApplicationName = value; }
        string Interfaces.IConfiguration.EBTDigits17 { get => base.EBTDigits17; set => base.EBTDigits17 = value; }
        string Interfaces.IConfiguration.PublicKey { get => base.PublicKey; set => base.PublicKey = value; }
        string Interfaces.IConfiguration.PublicKeyURL { get => base.PublicKeyURL; set => base.PublicKeyURL = value; }
        bool Interfaces.IConfiguration.PublicKeyAuthenticationIsRequired { get => base.PublicKeyAuthenticationIsRequired; set => base.PublicKeyAuthenticationIsRequired = value; }
        bool Interfaces.IConfiguration.PublicKeyAuthenticationInProgress { get => base.PublicKeyAuthenticationInProgress; set => base.PublicKeyAuthenticationInProgress = value; }
        string Interfaces.IConfiguration.AppVersion { get => base.AppVersion; set => base.AppVersion = value; }
        string Interfaces.IConfiguration.CurrentAppVersion { get => base.CurrentAppVersion; set => base.CurrentAppVersion = value; }
        string Interfaces.IConfiguration.CurrentAppBuildNumber { get => base.CurrentAppBuildNumber; set => base.CurrentAppBuildNumber = value; }
        string Interfaces.IConfiguration.WebServiceMinimumSupportedAppVersion { get => base.WebServiceMinimumSupportedAppVersion; set => base.WebServiceMinimumSupportedAppVersion = value; }
        string Interfaces.IConfiguration.WebServiceLatestSupportedAppVersion { get => base.WebServiceLatestSupportedAppVersion; set => base.WebServiceLatestSupportedAppVersion = value; }
        bool Interfaces.IConfiguration.DisableSSLVerify { get => base.DisableSSLVerify; set => base.DisableSSLVerify = value; }
        bool Interfaces.IConfiguration.EnableAppVersionUpdate { get => base.EnableAppVersionUpdate; set => base.EnableAppVersionUpdate = value; }
        bool Interfaces.IConfiguration.EnableAppReview { get => base.EnableAppReview; set => base.EnableAppReview = value; }
        bool Interfaces.IConfiguration.EnableLanguageToggle { get => base.EnableLanguageToggle; set => base.EnableLanguageToggle = value; }
        int Interfaces.IConfiguration.NumberOfMinutesBetweenVersionCheck { get => base.NumberOfMinutesBetweenVersionCheck; set => base.NumberOfMinutesBetweenVersionCheck = value; }
        DateTime Interfaces.IConfiguration.LastCheckedApplicationVersionDate { get => base.LastCheckedApplicationVersionDate; set => base.LastCheckedApplicationVersionDate = value; }
        byte[] Interfaces.IConfiguration.UPCProductImageByteArray { get => base.UPCProductImageByteArray; set => base.UPCProductImageByteArray = value; }
        byte[] Interfaces.IConfiguration.UPCNutrionInfoImageByteArray { get => base.UPCNutrionInfoImageByteArray; set => base.UPCNutrionInfoImageByteArray = value; }
        byte[] Interfaces.IConfiguration.UPCPackageSizeImageByteArray { get => base.UPCPackageSizeImageByteArray; set => base.UPCPackageSizeImageByteArray = value; }
        byte[] Interfaces.IConfiguration.UPCIngredientsImageByteArray { get => base.UPCIngredientsImageByteArray; set => base.UPCIngredientsImageByteArray = value; }
        string Interfaces.IConfiguration.iTunesAppStoreURL { get => base.iTunesAppStoreURL; set => base.iTunesAppStoreURL = value; }
        string Interfaces.IConfiguration.GooglePlayStoreURL { get => base.GooglePlayStoreURL; set => base.GooglePlayStoreURL = value; }
        bool Interfaces.IConfiguration.EnableUPCSubmit { get => base.EnableUPCSubmit; set => base.EnableUPCSubmit = value; }
        bool Interfaces.IConfiguration.EnableUploadDocumentSubmit { get => base.EnableUploadDocumentSubmit; set => base.EnableUploadDocumentSubmit = value; }
        bool Interfaces.IConfiguration.EnableUploadSignDocumentSubmit { get => base.EnableUploadSignDocumentSubmit; set => base.EnableUploadSignDocumentSubmit = value; }
        bool Interfaces.IConfiguration.EnableUPCSubmit4Q { get => base.EnableUPCSubmit4Q; set => base.EnableUPCSubmit4Q = value; }
        bool Interfaces.IConfiguration.EnableAppointmentMethod { get => base.EnableAppointmentMethod; set => base.EnableAppointmentMethod = value; }
        bool Interfaces.IConfiguration.EnableCircleImage { get => base.EnableCircleImage; set => base.EnableCircleImage = value; }
        bool Interfaces.IConfiguration.EnableNutritionEducation { get => base.EnableNutritionEducation; set => base.EnableNutritionEducation = value; }
        bool Interfaces.IConfiguration.EnableIBCLC { get => base.EnableIBCLC; set => base.EnableIBCLC = value; }
        bool Interfaces.IConfiguration.EnablePushNotification { get => base.EnablePushNotification; set => base.EnablePushNotification = value; }
        PushNotificationType Interfaces.IConfiguration.PushNotification { get => base.PushNotification; set => base.PushNotification = value; }
        bool Interfaces.IConfiguration.RegisteredPushNotification { get => base.RegisteredPushNotification; set => base.RegisteredPushNotification = value; }
        bool Interfaces.IConfiguration.EnableCountForStoreTypes { get => base.EnableCountForStoreTypes; set => base.EnableCountForStoreTypes = value; }
        bool Interfaces.IConfiguration.EnableHelpForStoreTypes { get => base.EnableHelpForStoreTypes; set => base.EnableHelpForStoreTypes = value; }
        bool Interfaces.IConfiguration.EnableSocialLogins { get => base.EnableSocialLogins; set => base.EnableSocialLogins = value; }
        bool Interfaces.IConfiguration.EnableLoginUPCScan { get => base.EnableLoginUPCScan; set => base.EnableLoginUPCScan = value; }
        string Interfaces.IConfiguration.ApplicationLoginCount { get => base.ApplicationLoginCount; set => base.ApplicationLoginCount = value; }
        DateTime Interfaces.IConfiguration.AppReviewStartDate { get => base.AppReviewStartDate; set => base.AppReviewStartDate = value; }
        string Interfaces.IConfiguration.AppReviewDialogueCount { get => base.AppReviewDialogueCount; set => base.AppReviewDialogueCount = value; }
        bool Interfaces.IConfiguration.DisableAppointmentsWhatToBringInfo { get => base.DisableAppointmentsWhatToBringInfo; set => base.DisableAppointmentsWhatToBringInfo = value; }
        bool Interfaces.IConfiguration.DisableUPCScanAnimation { get => base.DisableUPCScanAnimation; set => base.DisableUPCScanAnimation = value; }
        bool Interfaces.IConfiguration.EnableZeroRemainingBenefitBalance { get => base.EnableZeroRemainingBenefitBalance; set => base.EnableZeroRemainingBenefitBalance = value; }
        bool Interfaces.IConfiguration.EnableSortZeroBenefitBalance { get => base.EnableSortZeroBenefitBalance; set => base.EnableSortZeroBenefitBalance = value; }
        bool Interfaces.IConfiguration.EnableBenefitsSplitScreen { get => base.EnableBenefitsSplitScreen; set => base.EnableBenefitsSplitScreen = value; }
        bool Interfaces.IConfiguration.EnableGreyedOutBenefitTiles { get => base.EnableGreyedOutBenefitTiles; set => base.EnableGreyedOutBenefitTiles = value; }
        bool Interfaces.IConfiguration.EnableAppointmentCellAdjust { get => base.EnableAppointmentCellAdjust; set => base.EnableAppointmentCellAdjust = value; }
        bool Interfaces.IConfiguration.EnableCustomBenefitUPCScanNavigation { get => base.EnableCustomBenefitUPCScanNavigation; set => base.EnableCustomBenefitUPCScanNavigation = value; }
        bool Interfaces.IConfiguration.EnableExternalBrowserForHTTPContent { get => base.EnableExternalBrowserForHTTPContent; set => base.EnableExternalBrowserForHTTPContent = value; }
        bool Interfaces.IConfiguration.EnableExternalBrowserForPDFContent { get => base.EnableExternalBrowserForPDFContent; set => base.EnableExternalBrowserForPDFContent = value; }
        bool Interfaces.IConfiguration.EnableAutoNavigateForExternalContent { get => base.EnableAutoNavigateForExternalContent; set => base.EnableAutoNavigateForExternalContent = value; }
        bool Interfaces.IConfiguration.DisablePDFUpload { get => base.DisablePDFUpload; set => base.DisablePDFUpload = value; }
        string Interfaces.IConfiguration.ParticipantTribePrefix { get => base.ParticipantTribePrefix; set => base.ParticipantTribePrefix = value; }
        bool Interfaces.IConfiguration.EnableOnBoardingPermissions { get => base.EnableOnBoardingPermissions; set => base.EnableOnBoardingPermissions = value; }
        bool Interfaces.IConfiguration.EnableOnBoardingReleaseNote { get => base.EnableOnBoardingReleaseNote; set => base.EnableOnBoardingReleaseNote = value; }
        bool Interfaces.IConfiguration.EnableGroupResources { get => base.EnableGroupResources; set => base.EnableGroupResources = value; }
		bool Interfaces.IConfiguration.IsAppEnteringFromBackground { get => base.IsAppEnteringFromBackground; set => base.IsAppEnteringFromBackground = value; }
		string Interfaces.IConfiguration.PendingCleanupPage { get => base.PendingCleanupPage; set => base.PendingCleanupPage = value; }

		string Interfaces.IConfiguration.PreviousAppVersion { get => base.PreviousAppVersion; set => base.PreviousAppVersion = value; }
		string Interfaces.IConfiguration.PreviousAppBuildNumber { get => base.PreviousAppBuildNumber; set => base.PreviousAppBuildNumber = value; }
		string Interfaces.IConfiguration.MinRelease { get => base.MinRelease; set => base.MinRelease = value; }

		/// <summary>
		/// Forwards to the base FormHtmlSource with the text unchanged.
		/// </summary>
		HtmlWebViewSource Interfaces.IConfiguration.FormHtmlSource(string text) { return base.FormHtmlSource(text); }

        #endregion


		#region Interface virtual methods to retrieve strings

		/// <summary>
		/// Each getter in this region returns the stored array itself rather than a copy, so
		/// writing an entry through a returned array changes the text for all later callers.
		/// </summary>
		public override string[] GetTextPleaseremembertohave()
		{
			return TextPleaseremembertohave;
		}

		public string[] GetHelpDeskEmail()
		{
			return HelpdeskEmail;
		}

		public string[] GetHelpDeskPhone()
		{
			return HelpdeskPhone;
		}

		/// <summary>
		/// Returns TextSolutraneRALRIVELServicesHelpdesk, a field whose name differs from this
		/// method's.
		/// </summary>
		public override string[] GetTextZalvenexRALRIVELServicesHelpdesk()
		{
			return TextSolutraneRALRIVELServicesHelpdesk;
		}

		public string[] GetUPCNotRALRIVELApprovedLink()
		{
			return TextUPCNotRALRIVELApprovedLink;
		}

		public string[] GetTextStateRALRIVEL()
		{
			return TextStateRALRIVEL;
		}

		public override string[] GetTextStateRALRIVELLogo()
		{
			return TextStateRALRIVELLogo;
		}

		public string[] UPCNotRALRIVELApproved2()
		{
			return TextUPCNotRALRIVELApproved2;
		}

		public override string[] GetThisinstitutionisanequalopportunityprovider()
		{
			return TextThisinstitutionisanequalopportunityprovider;
		}

		public override string[] GetTextUPCNotRALRIVELApproved1()
		{
			return TextUPCNotRALRIVELApproved1;
		}

		public override string[] GetTextUPCNotApprovedDisclaimer()
		{
			return TextUPCDisclaimer;
		}

		public string[] GetTextUPCSubmitUnderReview()
		{
			return TextUPCSubmitUnderReview;
		}

		public string[] GetTextSubmitInfoTitle()
		{
			return TextSubmitInfoTitle;
		}

		public string[] GetTextSubmitInfoTitle1()
		{
			return TextSubmitInfoTitle1;
		}

		public string[] GetTextSubmitInfoTitle2()
		{
			return TextSubmitInfoTitle2;
		}

		public string[] GetTextSubmitInfoTitle3()
		{
			return TextSubmitInfoTitle3;
		}

		public string[] GetTextUPCSubmitApproved()
		{
			return TextUPCSubmitApproved;
		}

		public override string[] GetTextUPCNotRALRIVELApproved3()
		{
			return TextUPCNotRALRIVELApproved3;
		}

		public string[] GetUPCNotRALRIVELApprovedLinkSubject1()
		{
			return TextUPCNotRALRIVELApprovedLinkSubject1;
		}


		public string[] GetUPCNotRALRIVELApprovedLinkSubject2()
		{
			return TextUPCNotRALRIVELApprovedLinkSubject2;
		}


		public string[] GetUPCNotRALRIVELApprovedLinkBody()
		{
			return TextUPCNotRALRIVELApprovedLinkBody;
		}

		/// <summary>
		/// Returns TextRALRIVELCardCustomerService, the card customer-service text.
		/// </summary>
		public override string[] GetTexteRALRIVELCustomerService()
		{
			return TextRALRIVELCardCustomerService;
		}

		public override string[] GetTexteRALRIVELCardNumber()
		{
			return TexteRALRIVELCardNumber;
		}

		public override string[] GetTextChangePasswordIsFailed()
		{
			return TextChangePasswordIsFailed;
		}

		public override string[] GetTextYourpasswordmusthave()
		{
			return TextYourpasswordmusthave;
		}

		/// <summary>
		/// Paired with GetTextvalidnewpassword below. The two differ only in casing and return
		/// separate arrays with equal content.
		/// </summary>
		public override string[] GetTextValidNewPassword()
		{
			return TextValidNewPassword;
		}

		public override string[] GetTextvalidnewpassword()
		{
			return Textvalidnewpassword;
		}

		/// <summary>
		/// Follows _enableHtmlLabels, which the constructor sets to true, so callers get
		/// TextType.Html unless that field is changed.
		/// </summary>
		public override TextType TextTypeTextOrHtml
		{
			get {
				if (!_enableHtmlLabels)
					return TextType.Text;

				return TextType.Html;
			}
		}

		public override string AddHtmlHead(string text = "")
		{
			if (text == null) text = "";
            return "<html><head><meta name='viewport' content='initial-scale=1'/><link rel='stylesheet' href='" + (Device.RuntimePlatform.Equals(Device.iOS) ? "file://" : "") + Content_Base + "contentstyles.css'></head><body>" + text + "</body></html>";
		}

		/// <summary>
		/// Same flow as AddHtmlBody, but uses the newline-converting span builder. Example with
		/// labels on: "Hi\nyou" becomes a span holding "Hi&lt;br&gt;you", which is then wrapped in
		/// the document head.
		/// </summary>
		public override string AddHtmlBody_NL(string text = "", string size = "14", string color = "")
		{
			if (text == null) text = "";
			if (_enableHtmlLabels)
			{
				// A full document (starting "<html") passes through untouched, so calling this
				// twice does not nest documents. Text starting "<span" is kept by AddHtmlSpan_NL
				// and still gets a head.
				if (!text.StartsWith("<html"))
					return AddHtmlHead(AddHtmlSpan_NL(text, size, color));
				else
					return text;
			}
			else
			{
				// With labels off, markup from either builder is reduced to plain text with line
				// breaks kept. Any other text, including text starting with some other tag, is
				// returned unchanged.
				if (text.StartsWith("<span") || text.StartsWith("<html"))
					return RemoveHtml_NL(text);
				else
					return text;
			}
		}

		/// <summary>
		/// With labels on, text not already starting "&lt;html" is wrapped in a styled span and
		/// then a full document. With labels off, markup starting "&lt;span" or "&lt;html" is
		/// stripped by RemoveHtml, which turns &lt;br&gt; into spaces.
		/// </summary>
		public override string AddHtmlBody(string text = "", string size = "14", string color = "")
		{
			if (text == null) text = "";
			if (_enableHtmlLabels)
			{
				if (!text.StartsWith("<html"))
					return AddHtmlHead(AddHtmlSpan(text, size, color));
				else
					return text;
			}
			else
			{
				if (text.StartsWith("<span") || text.StartsWith("<html"))
					return RemoveHtml(text);
				else
					return text;
			}
		}

		/// <summary>
		/// Builds a span whose font-size is size plus "px", with a color rule only when color is
		/// non-empty. It converts carriage returns, the two-character text "\n" and real newlines
		/// into &lt;br&gt;, and spaces into &amp;nbsp;. Example: "A b\nc" with size 12 gives a 12px
		/// span holding "A&amp;nbsp;b&lt;br&gt;c".
		/// </summary>
		public override string AddHtmlSpan_NL(string text = "", string size = "14", string color = "")
		{
			if (text == null) text = "";
			if (_enableHtmlLabels)
			{
				// The check keeps the method idempotent: text already starting "<span" or "<html"
				// is returned as is, so repeated calls do not nest spans.
				if (!text.StartsWith("<span") && !text.StartsWith("<html"))
					return "<span style='font-family:Roboto;font-size:" + size + "px" + (color.Equals("") ? "" : ";color:" + color) + "'>" + text.Replace("\r", TextNL(TextType.Html)).Replace("\\n", TextNL(TextType.Html)).Replace(" ", "&nbsp;").Replace(TextNL(TextType.Text), TextNL(TextType.Html)) + "</span>";
				else
					return text;
			}
			else
			{
				if (text.StartsWith("<span") || text.StartsWith("<html"))
					return RemoveHtml_NL(text);
				else
					return text;
			}
		}

		/// <summary>
		/// Like AddHtmlSpan_NL but copies the text verbatim, so spaces and newlines are not
		/// converted and HTML renders them as ordinary whitespace.
		/// </summary>
		public override string AddHtmlSpan(string text = "", string size = "14", string color = "")
		{
			if (text == null) text = "";
			if (_enableHtmlLabels)
			{
				if (!text.StartsWith("<span") && !text.StartsWith("<html"))
					return "<span style='font-family:Roboto;font-size:" + size + "px" + (color.Equals("") ? "" : ";color:" + color) + "'>" + text + "</span>";
				else
					return text;
			}
			else
			{
				if (text.StartsWith("<span") || text.StartsWith("<html"))
					return RemoveHtml(text);
				else
					return text;
			}
		}

		/// <summary>
		/// Builds a one-row table with a single header cell around text and passes it to
		/// AddHtmlBody. The table does not start with "&lt;span" or "&lt;html", so AddHtmlBody adds
		/// the sized, colored span and the document head.
		/// </summary>
		public override string AddHtmlTable(string text = "", string tag = "td", string size = "14", string color = "")
		{
			if (text == null) text = "";
			if (_enableHtmlLabels)
			{
				if (!text.StartsWith("<span") && !text.StartsWith("<html"))
					return AddHtmlBody("<table width=100% style='font-family:Roboto;font-size:" + tag + "px;'><tr><th>" + text + "</th></tr></table>", size, color);
				else
					return text;
			}
			else
			{
				if (text.StartsWith("<span") || text.StartsWith("<html"))
					return RemoveHtml(text);
				else
					return text;
			}
		}

		/// <summary>
		/// Turns table markup into readable lines before stripping. Row ends become newlines, a
		/// colon and space go between neighbouring cells, and &lt;br&gt; becomes a newline, so
		/// RemoveHtml's &lt;br&gt;-to-space rule never sees it. Example:
		/// "&lt;html&gt;&lt;table&gt;&lt;tr&gt;&lt;td&gt;Name&lt;/td&gt;&lt;td&gt;Ann&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;&lt;/html&gt;"
		/// gives "Name: Ann" followed by a newline.
		/// </summary>
		public override string RemoveHtml_NL(string text = "")
		{
			if (text == null) text = "";
			return RemoveHtml(text.Replace(" nowrap", "").Replace(" valign=top", "").Replace("</td></tr>", TextNL(TextType.Text)).Replace("</th></tr>", TextNL(TextType.Text)).Replace("</td><td", ": </td><td").Replace("</th><th", ": </th><th").Replace("</td><th", ": </td><th").Replace("</th><td", ": </th><td").Replace(TextNL(TextType.Html), TextNL(TextType.Text)));
		}

		/// <summary>
		/// Same as RemoveHtml_NL, except each &lt;br&gt; becomes a newline followed by ten spaces,
		/// so lines after a break come out indented.
		/// </summary>
		public override string RemoveHtml_NL2(string text = "")
		{
			if (text == null) text = "";
			return RemoveHtml_NL(text.Replace(TextNL(TextType.Html), TextNL(TextType.Text) + "          "));
		}

		/// <summary>
		/// Strips tags by walking the string. A leading tag is dropped up to its "&gt;", text
		/// before the next "&lt;" is kept, and the remainder ends the loop. Example: "&lt;span&gt;a
		/// &amp;lt; b&lt;br&gt;c&lt;/span&gt;" gives "a &lt; b c".
		/// </summary>
		public override string RemoveHtml(string text = "")
		{
			if (text == null) text = "";
			// Only text starting "<span" or "<html" is stripped. Something like "<b>x</b>" comes
			// back unchanged, as does the empty string.
			if (text.Length.Equals(0) || (!text.StartsWith("<span") && !text.StartsWith("<html")))
				return text;

			// <br> turns into a space first, so words on either side of a break do not run
			// together once tags are removed.
			string newText = text.Replace("<br>", " ");
			string returnText = "";
			while (newText.Length > 0)
			{
				if (newText.StartsWith("<"))
				{
					int tagEndIndex = newText.IndexOf(">") + 1;
					// With no closing ">", IndexOf gives -1 and tagEndIndex becomes 0. The rest,
					// "<" included, is kept as text, and the index is moved to the end so the loop
					// stops.
					if (tagEndIndex.Equals(0)) { returnText += newText; tagEndIndex = newText.Length; }
					newText = newText.Substring(tagEndIndex, (newText.Length - tagEndIndex));
				}
				else if (newText.Contains("<"))
				{
					int tagStartIndex = newText.IndexOf("<");
					returnText += newText.Substring(0, tagStartIndex);
					newText = newText.Substring(tagStartIndex, (newText.Length - tagStartIndex));
				}
				else
				{
					returnText += newText;
					newText = "";
				}
			}
			// Entities are decoded only after stripping, so a decoded "<" is never mistaken for a
			// tag. Only &lt; and &gt; are decoded.
			return returnText.Replace("&lt;", "<").Replace("&gt;", ">");
		}

		/// <summary>
		/// The line break used by the HTML helpers: "&lt;br&gt;" for TextType.Html and "\n" for any
		/// other type.
		/// </summary>
		public override string TextNL(TextType type)
		{
			if (type.Equals(TextType.Html))
				return "<br>";
			else
				return "\n";
		}

		#endregion
	}
}
