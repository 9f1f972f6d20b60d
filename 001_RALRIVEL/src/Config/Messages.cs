/*
 * Exposes the shared message texts from BaseMessages through the IMessages interface. Each member
 * is an explicit interface implementation that returns the inherited property of the same name, so
 * the wording itself lives in BaseMessages. Code holding an IMessages reference reaches the texts
 * through these members, while code holding a Messages reference sees only the base properties.
 */
using Config;
using Interfaces;
using Xamarin.Forms;

namespace RALRIVEL.Config
{
    public class Messages: BaseMessages, IMessages
    {
        #region IMessages implementation

        /// <summary>
        /// Inside an explicit implementation the plain name resolves to the inherited BaseMessages
        /// member, not back to this property, so the getter does not recurse.
        /// </summary>
        string IMessages.TextForInternetConnectionisnotavailable
        {
            get
            {
                return TextForInternetConnectionisnotavailable;
            }
        }

        string IMessages.TextForFailedToGetResponseFromTheServer
        {
            get
            {
                return TextForFailedToGetResponseFromTheServer;
            }
        }

        string IMessages.TextForLoginSessionExpired
        {
            get
            {
                return TextForLoginSessionExpired;
            }
        }

        string IMessages.TextForUnableToParseResponse
        {
            get
            {
                return TextForUnableToParseResponse;
            }
        }

        string IMessages.TextForInternetReachabilityVerificationUnAvailable
        {
            get
            {
                return TextForInternetReachabilityVerificationUnAvailable;
            }
        }

        string IMessages.TextForInvalidLoginCredentials
        {
            get
            {
                return TextForInvalidLoginCredentials;
            }
        }

        string IMessages.TextForUnAuthorizedAccess
        {
            get
            {
                return TextForUnAuthorizedAccess;
            }
        }

        string IMessages.TextForInvalidServiceResponse
        {
            get
            {
                return TextForInvalidServiceResponse;
            }
        }

        string IMessages.TextForRegistrationFailed
        {
            get
            {
                return TextForRegistrationFailed;
            }
        }

        /// <summary>
        /// Like every member here, it returns the base value unchanged with no language selection
        /// or formatting of its own.
        /// </summary>
        string IMessages.TextForInfoImage
        {
            get
            {
                return TextForInfoImage;
            }
        }

        #endregion
    }
}
