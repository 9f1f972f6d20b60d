/*
 * Most of these interfaces are empty and give each page view model a type of its own. Two carry
 * members: a map place with name, address and coordinates, and a social-login view model with an
 * access token and a profile-request command.
 */
using System.Windows.Input;

namespace Interfaces
{
    // The view models' own interfaces: the app names them in the view models' base lists.
    /// <summary>A place shown as a pin on a map.</summary>
    public interface IMapModel
    {
        /// <summary>
        /// The clinics view model casts such a place to MobileClinic, so places it receives must be
        /// clinics.
        /// </summary>
        string Name { get; }
        string Address { get; }
        double Latitude { get; }
        double Longitude { get; }
    }
    /// <summary>
    /// Empty: its meaning lies only with the types that list it.
    /// </summary>
    public interface INavigationAware { }
    public interface IFacebookNonAuthPageViewModel
    {
        string AccessToken { get; set; }
        ICommand FacebookProfileRequestCommand { get; }
    }
    public interface IUPCScanPageViewModel { }
    public interface IAppVersionTrackingDetailsPageViewModel { }
    public interface IWICResourcesPageViewModel { }
    public interface IUploadDocumentsPageViewModel { }
    public interface ISubmitUPCPageViewModel { }
    public interface ISubmitDocumentPageViewModel { }
    public interface ISettingsPageViewModel { }
    public interface IRootPageViewModel { }
    public interface IRegisterPageViewModel { }
    public interface IMyBenefitsFuturePageViewModel { }
    public interface ILoginPageViewModel { }
    public interface IHomePageViewModel { }
    public interface IForgotPasswordPageViewModel { }
    public interface ICustomUPCOverlayPageViewModel { }
    public interface IChangePasswordPageViewModel { }
    public interface IBroadcastMessagesPageViewModel { }
}
