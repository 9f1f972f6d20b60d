/*
 * Internal enum of login outcomes; None is the default, zero.
 */
namespace DraviRia.ViewModels
{
    internal enum LoginResponseType
    {
        None,
        SocialLoginError,
        RALRIVELLoginError,
        RALRIVELLoginUnAuthorized,
        RALRIVELLoginAuthorized
    }
}
