/*
 * Login outcomes: none, social login error, and three sign-in results.
 */
namespace RALRIVEL.ViewModels
{
    internal enum LoginResponseType
    {
        None,
        // social login failed
        SocialLoginError,

        RALRIVELLoginError,

        RALRIVELLoginUnAuthorized,

        RALRIVELLoginAuthorized,
    }
}
