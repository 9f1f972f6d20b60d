/*
 * Implements enumerations as value objects. Each subclass has a private constructor and a fixed
 * set of static readonly members, so those members are the only instances, and == compares them by
 * runtime type and Value. UserLoginType also round-trips through JSON as its integer Value by way
 * of its converter. ServiceEnvironment and ExceptionType number their members from 0, so a Value
 * can serve as an index.
 */
using System;
using Newtonsoft.Json;

namespace Enums
{
    /// <summary>
    /// An enumeration whose members carry the number and the name the web service uses.
    /// </summary>
    public abstract class Enumeration
    {
        public int Value { get; }
        public string Name { get; }

        protected Enumeration(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public override string ToString() => Name;
        /// <summary>
        /// Equality needs the same runtime type and the same Value, and Name is ignored. So
        /// NavigationType 1 and UserLoginType 1 are not equal even though both have Value 1.
        /// </summary>
        public override bool Equals(object obj) => obj is Enumeration other && other.GetType() == GetType() && other.Value == Value;
        /// <summary>
        /// The hash is Value alone. Members of different subclasses that share a Value collide in a
        /// hash set, but Equals still keeps them apart.
        /// </summary>
        public override int GetHashCode() => Value;
        /// <summary>
        /// ReferenceEquals makes two nulls equal. The a is object check keeps a null left side from
        /// calling Equals, and a null right side fails the type pattern inside Equals, so a null
        /// compared with a member is false either way round.
        /// </summary>
        public static bool operator ==(Enumeration a, Enumeration b) => ReferenceEquals(a, b) || (a is object && a.Equals(b));
        public static bool operator !=(Enumeration a, Enumeration b) => !(a == b);
    }

    public sealed class NavigationType : Enumeration
    {
        NavigationType(int value, string name) : base(value, name) { }
        /// <summary>
        /// Values run from 1 to 15 with no gaps. nameof makes each Name equal to its field name, so
        /// ToString gives "LOGINNAVIGATION".
        /// </summary>
        public static readonly NavigationType LOGINNAVIGATION = new NavigationType(1, nameof(LOGINNAVIGATION));
        public static readonly NavigationType SIGNUPNAVIGATION = new NavigationType(2, nameof(SIGNUPNAVIGATION));
        public static readonly NavigationType FORGOTPASSWORDNAVIGATION = new NavigationType(3, nameof(FORGOTPASSWORDNAVIGATION));
        public static readonly NavigationType FACEBOOKNONAUTHNAVIGATION = new NavigationType(4, nameof(FACEBOOKNONAUTHNAVIGATION));
        public static readonly NavigationType ONBOARDINGPERMISSIONNAVIGATION = new NavigationType(5, nameof(ONBOARDINGPERMISSIONNAVIGATION));
        public static readonly NavigationType SETTINGSNAVIGATION = new NavigationType(6, nameof(SETTINGSNAVIGATION));
        public static readonly NavigationType CLINICSNAVIGATION = new NavigationType(7, nameof(CLINICSNAVIGATION));
        public static readonly NavigationType STORESNAVIGATION = new NavigationType(8, nameof(STORESNAVIGATION));
        public static readonly NavigationType UPCSCANNAVIGATION = new NavigationType(9, nameof(UPCSCANNAVIGATION));
        public static readonly NavigationType SUBMITUPCNAVIGATION = new NavigationType(10, nameof(SUBMITUPCNAVIGATION));
        public static readonly NavigationType MYBENEFITDETAILNAVIGATION = new NavigationType(11, nameof(MYBENEFITDETAILNAVIGATION));
        public static readonly NavigationType MYBENEFITSMONTHSNAVIGATION = new NavigationType(12, nameof(MYBENEFITSMONTHSNAVIGATION));
        public static readonly NavigationType MYNEXTAPPOINTMENTNAVIGATION = new NavigationType(13, nameof(MYNEXTAPPOINTMENTNAVIGATION));
        public static readonly NavigationType NAVIGATETOSUBMITDOCPAGE = new NavigationType(14, nameof(NAVIGATETOSUBMITDOCPAGE));
        public static readonly NavigationType WICRESOURCESNAVIGATION = new NavigationType(15, nameof(WICRESOURCESNAVIGATION));
    }

    /// <summary>How the user signed in; Value is the LoginType the web service takes.</summary>
    [JsonConverter(typeof(UserLoginTypeConverter))]
    public sealed class UserLoginType : Enumeration
    {
        UserLoginType(int value, string name) : base(value, name) { }
        /// <summary>
        /// Here Name is a display word, not the field name: WCCMOBILE prints as "Email", while JSON
        /// carries its Value 1.
        /// </summary>
        public static readonly UserLoginType WCCMOBILE = new UserLoginType(1, "Email");
        public static readonly UserLoginType FACEBOOK = new UserLoginType(2, "Facebook");
        public static readonly UserLoginType GOOGLE = new UserLoginType(3, "Google");
        public static readonly UserLoginType TWITTER = new UserLoginType(4, "Twitter");
        public static readonly UserLoginType APPLE = new UserLoginType(5, "Apple");
        /// <summary>
        /// FromValue finds a member only if it is listed in All; a member left out here would
        /// deserialize to null.
        /// </summary>
        static readonly UserLoginType[] All = { WCCMOBILE, FACEBOOK, GOOGLE, TWITTER, APPLE };

        /// <summary>
        /// Array.Find returns null when no member has the value, so FromValue(9) is null.
        /// </summary>
        public static UserLoginType FromValue(int value) => Array.Find(All, t => t.Value == value);
    }

    class UserLoginTypeConverter : JsonConverter<UserLoginType>
    {
        public override UserLoginType ReadJson(JsonReader reader, Type objectType, UserLoginType existingValue, bool hasExistingValue, JsonSerializer serializer)
            => reader.Value == null ? null : UserLoginType.FromValue(Convert.ToInt32(reader.Value));

        public override void WriteJson(JsonWriter writer, UserLoginType value, JsonSerializer serializer)
            => writer.WriteValue(value?.Value);
    }

    /// <summary>The phone's platform; Value is the DeviceType the web service takes.</summary>
    public sealed class DeviceType : Enumeration
    {
        DeviceType(int value, string name) : base(value, name) { }
        public static readonly DeviceType IOS = new DeviceType(1, "iOS");
        public static readonly DeviceType ANDROID = new DeviceType(2, "Android");
    }

    /// <summary>Kinds of failure a web-service call can end in; Value indexes IsShowingErrorForType.</summary>
    public sealed class ExceptionType : Enumeration
    {
        ExceptionType(int value, string name) : base(value, name) { }
        public static readonly ExceptionType WCCInternetException = new ExceptionType(0, nameof(WCCInternetException));
        public static readonly ExceptionType WCCLoginException = new ExceptionType(1, nameof(WCCLoginException));
        public static readonly ExceptionType WCCSessionExpiredException = new ExceptionType(2, nameof(WCCSessionExpiredException));
        public static readonly ExceptionType WCCInvalidResponseException = new ExceptionType(3, nameof(WCCInvalidResponseException));
        public static readonly ExceptionType WCCNotAvailableException = new ExceptionType(4, nameof(WCCNotAvailableException));
        /// <summary>
        /// All is in Value order, so All[i].Value equals i for i from 0 to 4, and All.Length is the
        /// number of failure kinds.
        /// </summary>
        public static readonly ExceptionType[] All = { WCCInternetException, WCCLoginException, WCCSessionExpiredException, WCCInvalidResponseException, WCCNotAvailableException };
    }

    /// <summary>The web-service environments of Configuration.ListEnvironmentURLs, in row order.</summary>
    public sealed class ServiceEnvironment : Enumeration
    {
        ServiceEnvironment(int value, string name) : base(value, name) { }
        /// <summary>
        /// Values 0 to 3 match ApplicationBaseURLRow Dev, Test, UAT and Prod, so a member's Value
        /// works as that row index.
        /// </summary>
        public static readonly ServiceEnvironment DEV = new ServiceEnvironment(0, "DEV");
        public static readonly ServiceEnvironment TEST = new ServiceEnvironment(1, "TEST");
        public static readonly ServiceEnvironment UAT = new ServiceEnvironment(2, "UAT");
        public static readonly ServiceEnvironment PROD = new ServiceEnvironment(3, "PROD");
    }
}
