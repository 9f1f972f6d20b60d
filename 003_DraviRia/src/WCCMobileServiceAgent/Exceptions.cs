using System;
using Enums;

namespace WCCMobileServiceAgent.Exceptions
{
    /// <summary>A failed web-service call; the message is shown to the user.</summary>
    public abstract class WCCException : Exception
    {
        protected WCCException(string message) : base(message) { }
        public abstract ExceptionType Type { get; }
    }

    /// <summary>The web service refused the sign-in (unknown user or wrong password).</summary>
    public class WCCLoginException : WCCException
    {
        public WCCLoginException(string message) : base(message) { }
        public override ExceptionType Type => ExceptionType.WCCLoginException;
    }

    /// <summary>The phone could not reach the web service.</summary>
    public class WCCInternetException : WCCException
    {
        public WCCInternetException(string message) : base(message) { }
        public override ExceptionType Type => ExceptionType.WCCInternetException;
    }

    /// <summary>The session token was refused: the user has to log in again.</summary>
    public class WCCSessionExpiredException : WCCException
    {
        public WCCSessionExpiredException(string message) : base(message) { }
        public override ExceptionType Type => ExceptionType.WCCSessionExpiredException;
    }

    /// <summary>The web service refused the request or answered something the app cannot read.</summary>
    public class WCCInvalidResponseException : WCCException
    {
        public WCCInvalidResponseException(string message) : base(message) { }
        public override ExceptionType Type => ExceptionType.WCCInvalidResponseException;
    }

    /// <summary>The web service failed to answer the request.</summary>
    public class WCCNotAvailableException : WCCException
    {
        public WCCNotAvailableException(string message) : base(message) { }
        public override ExceptionType Type => ExceptionType.WCCNotAvailableException;
    }
}
