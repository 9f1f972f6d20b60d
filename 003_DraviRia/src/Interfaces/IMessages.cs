/*
 * Read-only texts for connection, server, parsing, login, access and registration failures. Each
 * text has its own property, so callers can show a message without holding its wording.
 */
namespace Interfaces
{
    public interface IMessages
    {
        string TextForInternetConnectionisnotavailable { get; }
        string TextForFailedToGetResponseFromTheServer { get; }
        string TextForLoginSessionExpired { get; }
        string TextForUnableToParseResponse { get; }
        string TextForInternetReachabilityVerificationUnAvailable { get; }
        string TextForInvalidLoginCredentials { get; }
        string TextForUnAuthorizedAccess { get; }
        string TextForInvalidServiceResponse { get; }
        string TextForRegistrationFailed { get; }
        string TextForInfoImage { get; }    }
}
