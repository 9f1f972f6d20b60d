/*
 * Holds the app's user-facing message texts. Each message is a static two-element string array,
 * with English at index 0 and Spanish at index 1, selected by BaseConfiguration.LangNum. Instance
 * properties read the current-language entry on every access. Some static properties also accept
 * an assigned value that takes precedence over the array text. The class is abstract with a
 * protected constructor, so it is used through derived types.
 */
using System.Linq;
using Config;
using Plugin.Media.Abstractions;

namespace Config
{
    public abstract class BaseMessages
    {

        /// <summary>
        /// Read on every access, so a LangNum of 1 returns the Spanish sentence without recreating
        /// the object. Any LangNum other than 0 or 1 throws IndexOutOfRangeException.
        /// </summary>
        public string TextForInternetConnectionisnotavailable
        {
            get { return InternetConnectionisnotavailable[BaseConfiguration.LangNum]; }
        }

        public string TextForFailedToGetResponseFromTheServer
        {
            get { return FailedToGetResponseFromTheServer[BaseConfiguration.LangNum]; }
        }

        public string TextForLoginSessionExpired
        {
            get { return LoginSessionExpired[BaseConfiguration.LangNum]; }
        }

        public string TextForUnableToParseResponse
        {
            get { return UnableToParseResponse[BaseConfiguration.LangNum]; }
        }

        public string TextForInternetReachabilityVerificationUnAvailable
        {
            get { return InternetReachabilityVerificationUnAvailable[BaseConfiguration.LangNum]; }
        }

        public string TextForInvalidLoginCredentials
        {
            get { return InvalidLoginCredentials[BaseConfiguration.LangNum]; }
        }

        public string TextForUnAuthorizedAccess
        {
            get { return UnAuthorizedAccess[BaseConfiguration.LangNum]; }
        }

        public string TextForInvalidServiceResponse
        {
            get { return InvalidServiceResponse[BaseConfiguration.LangNum]; }
        }

        public string TextForRegistrationFailed
        {
            get { return RegistrationFailed[BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// Returns an image file name, not a message. Both entries are the same, so the result does
        /// not vary with LangNum.
        /// </summary>
        public string TextForInfoImage
        {
            get { return info[BaseConfiguration.LangNum]; }
        }

        #region MessageConents

        /// <summary>
        /// Index order matters: entry 0 must be English and entry 1 Spanish, matching the values
        /// LangNum takes for every property here.
        /// </summary>
        public static readonly string[] InternetConnectionisnotavailable = new string[]
        {
            "Please ensure your device is connected to the internet",
            "Por favor, asegúrese de que su dispositivo esté conectado a internet"
        };

        public static readonly string[] FailedToGetResponseFromTheServer = new string[]
        {
            "Failed to get response from the Server",
             "Error en obtener respuesta del servidor"
        };

        public static readonly string[] LoginSessionExpired = new string[] {
            "Your Session is expired",
            "Tu sesión ha terminado"
            };

        public static readonly string[] UnableToParseResponse = new string[] {
            "Unable to parse response from the Server",
            "No se puede analizar la respuesta del servidor" };

        /// <summary>
        /// The wording is identical to InternetConnectionisnotavailable, so both cases show the
        /// same message to the user.
        /// </summary>
        public static readonly string[] InternetReachabilityVerificationUnAvailable = new string[] {
            "Please ensure your device is connected to the internet",
            "Por favor, asegúrese de que su dispositivo esté conectado a internet" };

        public static readonly string[] InvalidLoginCredentials = new string[] {
            "Invalid login credentials",
            "Credenciales de acceso inválidas" };

        /// <summary>
        /// Both entries hold a cannot-connect message, and that is what TextForUnAuthorizedAccess
        /// returns.
        /// </summary>
        public static readonly string[] UnAuthorizedAccess = new string[] {
            "Cannot connect to server",
            "No es posible conectar con el servidor" };
        public static readonly string[] InvalidServiceResponse = new string[] {
            "Invalid service response",
            "Respuesta de servicio inválida" };

        public static readonly string[] RegistrationFailed = new string[] {
            "Registration Failed",
            "Hubo un error en la inscripción"};

        public static readonly string[] info = new string[] {
            "info.png",
            "info.png"};

        /// <summary>
        /// No property in this class wraps this array or the next one, so readers index them by
        /// LangNum themselves.
        /// </summary>
        public static readonly string[] NewPasswordAndConfirmPasswordDidntMatch = new string[] {
            "New password and confirm password didn't match",
            "Nueva contraseña y contraseña de confirmación no son iguales"};

        public static readonly string[] BirthDateCannotBeFutureDate = new string[] {
            "Birth date cannot be future date",
            "La fecha de nacimiento no puede ser una fecha futura"};

        public static readonly string[] TextPasswordAndConfirmPasswordsDidNotMatch = new string[] {
            "Password and Confirm Passwords did not match",
            "Contraseña y contraseña de confirmación no son iguales"
        };

        /// <summary>
        /// Holds an assigned override. While it is null, the property falls back to the
        /// current-language array entry.
        /// </summary>
        private static string _passwordAndConfirmPasswordsDidNotMatch;
        public static string PasswordAndConfirmPasswordsDidNotMatch
        {
            // The ?? runs on each read. Without an override, the text follows LangNum. Assigning
            // null restores the fallback, while assigning "" yields an empty message, because only
            // null triggers the fallback.
            get { return _passwordAndConfirmPasswordsDidNotMatch ?? TextPasswordAndConfirmPasswordsDidNotMatch[BaseConfiguration.LangNum]; }
            set { _passwordAndConfirmPasswordsDidNotMatch = value; }
        }

        public static readonly string[] Textloginagain = new string[] {
            "login again",
            "vuelva a iniciar sesión"};

        public static readonly string[] TextNoClinicsAvailable = new string[] {
            "No clinics available",
            "No hay clínicas disponibles"};

        /// <summary>
        /// Same override pattern as _passwordAndConfirmPasswordsDidNotMatch: any non-null assigned
        /// value wins over the localized text.
        /// </summary>
        private static string _noClinicsAvailable;
        public static string NoClinicsAvailable
        {
            get { return _noClinicsAvailable ?? TextNoClinicsAvailable[BaseConfiguration.LangNum]; }
            set { _noClinicsAvailable = value; }
        }

        public static readonly string[] TextNoStoresAvailable = new string[] {
            "No stores available",
            "No hay tiendas disponibles"};

        /// <summary>
        /// Evaluated once, during type initialization, so LangNum must already be a valid index by
        /// then or the type initializer throws. It also relies on TextNoStoresAvailable being
        /// declared above it, because static initializers run in textual order.
        /// </summary>
        private static string _noStoresAvailable = TextNoStoresAvailable[BaseConfiguration.LangNum];
        public static string NoStoresAvailable
        {
            // Indexes the array by LangNum on every read, so the result tracks the current
            // language.
            get { return TextNoStoresAvailable[BaseConfiguration.LangNum]; }
            set { _noStoresAvailable = value; }
        }

        public static readonly string[] TextInformationNotAvailable = new string[] {
            "Information not available",
            "Información no disponible"};

        /// <summary>
        /// Computed once at type initialization from the array declared just above, under the same
        /// ordering and LangNum conditions as _noStoresAvailable.
        /// </summary>
        private static string _informationNotAvailable = TextInformationNotAvailable[BaseConfiguration.LangNum];
        public static string InformationNotAvailable
        {
            // Indexed by LangNum at each read.
            get { return TextInformationNotAvailable[BaseConfiguration.LangNum]; }
            set { _informationNotAvailable = value; }
        }

        public static readonly string[] TextFailedToRegister= new string[] {
            "Failed to register",
            "Error en la inscripción"};

        public static readonly string[] TextValidInformation = new string[] {
            "valid information",
            "información válida"};

        public static readonly string[] TextClinicsarenotavailableinthatlocation = new string[] {
            "Clinics are not available in that location",
            "No hay clínicas disponibles en esa localización"};

        public static readonly string[] TextStoresarenotavailableinthatlocation = new string[] {
            "Stores are not available in that location",
            "No hay tiendas disponibles en esa localización"};
        
        public static readonly string[] TextAddEBTAccountFailed = new string[] {
            "Adding EBT card is Failed",
            "No se pudo agregar la tarjeta EBT"};

        public static readonly string[] TextVerifyEBTAccountFailed = new string[] {
            "Verifying Account / EBT card is Failed",
            "La cuenta de verificación / tarjeta EBT ha fallado"};

        #endregion
        #region Constructor

        /// <summary>
        /// No instance state exists; every property reads static arrays or fields, so all instances
        /// return the same texts.
        /// </summary>
        protected BaseMessages()
        {

        }

        #endregion
    }
}
