/*
 * Handles a password change by sending a CHANGEPASSWORD request through the base class and
 * reporting the outcome in a localized dialog. On success it deletes the saved login password from
 * both the Application properties and SecureStorage, then clears the three password fields. On
 * failure the fields are kept and a failure message is shown instead.
 */
using System;
using System.Collections.Generic;
using Config;
using Services;
using WCCExtensions;
using DraviRia.Extensions;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bootstrapping;
using WCCExtensions.Interfaces;

using Factories;
using Interfaces;


namespace RALRIVEL.ViewModels
{
    public class ChangePasswordPageViewModel : BaseChangePasswordPageViewModel, IChangePasswordPageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }
        #region Constructors
        /// <summary>
        /// Resolved during field initialization, so it is set whichever constructor runs; it
        /// supplies the failure text.
        /// </summary>
        IConfiguration config = DependencyService.Get<IConfiguration>();

        public ChangePasswordPageViewModel(
            INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager,
            IAnalyticsReport analyticsreport,
            IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) { }

        public ChangePasswordPageViewModel() { }
        #endregion

        #region Methods
        /// <summary>
        /// Async void override: errors thrown after the first await cannot reach the caller.
        /// </summary>
        public async override void ChangePassword()
        {
            var result = await ProcessUserWebServiceRequest(Enums.WebServiceRequestType.CHANGEPASSWORD);

            // A null result counts as failure; any non-null result counts as success.
            if (result != null)
            {
                await _dialogProvider.DisplayAlert(BaseConfiguration.TextSuccess[BaseConfiguration.LangNum],
                                                   BaseConfiguration.TextPasswordchangedsuccessfully[BaseConfiguration.LangNum],
                                                   BaseConfiguration.TextOK[BaseConfiguration.LangNum]);

                // The old password is removed from both stores, so neither can later supply a
                // stale saved login.
                if (Application.Current.Properties.ContainsKey("login.Password"))
                    Application.Current.Properties.Remove("login.Password");
                Xamarin.Essentials.SecureStorage.Remove("login.Password");

                // Clearing all three bound fields stops the old and new passwords from staying
                // visible after success.
                CurrentPassword = "";
                ConfirmPassword = "";
                Password = "";

            }
            else
            {
                // The message is built from per-language text arrays indexed by LangNum, in the
                // form "<failure text>. <please> <try again>".
                await _dialogProvider.DisplayAlert(BaseConfiguration.TextFailure[BaseConfiguration.LangNum],
                                                 config.GetTextChangePasswordIsFailed()[BaseConfiguration.LangNum] + ". " +
                                                 BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " +
                                                 BaseConfiguration.Texttryagain[BaseConfiguration.LangNum],
                                                 BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }
        /// <summary>
        /// Adds nothing; it only defers to the base refresh.
        /// </summary>
        public override void refresh()
        {
            base.refresh();
        }
        #endregion
    }
}
