/*
 * Builds the side menu's header text and item list for whoever is stored in CurrentUserSingleton.
 * The constructor reads that user and clears FamilyID. refresh re-reads the user and groups the
 * family ID digits into blocks of three. It then chooses the user-name and family-ID labels by
 * login type, regenerates the menu through the IMenu dependency service, and raises change
 * notifications so bound views update.
 */
using Autofac;
using WCCMobileServiceAgent.Services;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using Extensions;
using RALRIVEL;
using RALRIVEL.ViewModels;
using Interfaces;
using Services;
using Xamarin.Forms;
using contants = RALRIVEL;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Forms.Maps;
using DraviRia.Extensions;
using Factories;

namespace RALRIVEL.ViewModels
{
    public class MenuPageViewModel : BaseMenuPageViewModel, WCCExtensions.Interfaces.IMenuPageViewModel
    {
        /// <summary>
        /// Hands back this same instance, so code holding only the interface can reach the concrete
        /// view model.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }

        #region public properties

        #region FamilyID

        private string _familyID;

        public string FamilyID
        {
            get { return _familyID; }
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _familyID = value;
                OnPropertyChanged(nameof(FamilyID));
            }
        }

        #endregion

        #endregion

        public MenuPageViewModel(
            Services.INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager,
            IAnalyticsReport analyticsreport,
            IAppContext appContext
          ) : base(navigator,
                service,
                dialogProvider,
                viewFactory,
                themeManager,
                analyticsreport,
                appContext)
        {
            var _pagereference = DependencyService.Get<IMenu>();
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;
            // Starts empty, so the family ID label shows nothing until refresh formats it.
            FamilyID = "";
        }

        /// <summary>
        /// Skips the base services and the user lookup, so FamilyID stays null until refresh runs.
        /// </summary>
        public MenuPageViewModel() { }

        public override void refresh()
        {
            // The title always comes from entry 0 of TextMenu.
            FaTitle = global::Config.BaseConfiguration.TextMenu[0];

            OnPropertyChanged(nameof(TextMenu));
            var menu = DependencyService.Get<IMenu>();
            CurrentUser = CurrentUserSingleton.Instance.CurrentUser;

            // With no user, the header fields keep their old values, but the menu is still rebuilt
            // and notifications still fire.
            if (CurrentUser != null)
            {
                string familyID = string.Empty;

                if (!string.IsNullOrEmpty(CurrentUser.RALRIVELFamilyID))
                {
                    // Exactly nine characters split into three groups, for example "123456789"
                    // becomes "123 456 789".
                    if (CurrentUser.RALRIVELFamilyID.Length == 9)
                    {
                        familyID = CurrentUser.RALRIVELFamilyID.Substring(0, 3) + " "
                            + CurrentUser.RALRIVELFamilyID.Substring(3, 3) + " "
                            + CurrentUser.RALRIVELFamilyID.Substring(6, 3);
                    }
                    else if (CurrentUser.RALRIVELFamilyID.Length > 6)
                    {
                        // Seven or eight characters, or ten or more, put the whole tail in the
                        // last group, for example "1234567890" becomes "123 456 7890".
                        familyID = CurrentUser.RALRIVELFamilyID.Substring(0, 3) + " "
                            + CurrentUser.RALRIVELFamilyID.Substring(3, 3) + " " + CurrentUser.RALRIVELFamilyID.Substring(6);
                    }
                    else
                    {
                        // Six characters or fewer are shown unchanged.
                        familyID = CurrentUser.RALRIVELFamilyID;

                    }
                }

                // Types 1 to 5 all show the family ID. Only types 1 and 5 rewrite UserName, and
                // any other type blanks FamilyID.
                switch (CurrentUser.availablelogintype.Value)
                {
                    case 1:

                        UserName = CurrentUser.UserName ?? "";
                        FamilyID = $"Family ID: {familyID}";
                        break;
                    case 2:
                        FamilyID = $"Family ID: {familyID}";
                        break;
                    case 3:
                        FamilyID = $"Family ID: {familyID}";
                        break;
                    case 4:
                        FamilyID = $"Family ID: {familyID}";
                        break;
                    case 5:
                        // Shows the localized "logged in with" text followed by the upper-cased
                        // login type name.
                        UserName = $"{(global::Config.BaseConfiguration.TextLoggedInWith[global::Config.BaseConfiguration.LangNum])} {UCase(CurrentUser.availablelogintype.Name)}";
                        FamilyID = $"Family ID: {familyID}";
                        break;
                    default:

                        FamilyID = "";
                        break;

                }

                // The language index LangNum picks the localized greeting before the upper-cased
                // first and last names.
                WelcomeName = $"{(global::Config.BaseConfiguration.TextWelcome[global::Config.BaseConfiguration.LangNum])} {UCase(CurrentUser.FirstName)} {UCase(CurrentUser.LastName)}";
                OnPropertyChanged(nameof(WelcomeName));
            }

            // Set menu content
            menu.GenerateMenu();
            // Built after GenerateMenu so the list wraps the freshly generated entries.
            Items2 = new MenuItemList(menu);

            OnPropertyChanged(nameof(TextMenu));
            OnPropertyChanged(nameof(TextWelcome));
            OnPropertyChanged(nameof(WelcomeName));
            OnPropertyChanged(nameof(FamilyID));

        }

    }
}
