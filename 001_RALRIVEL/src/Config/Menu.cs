/*
 * Builds the side-menu entry list in display order, starting from an empty list on each
 * GenerateMenu call. Each entry pairs a title, picked from a per-language text array by
 * BaseConfiguration.LangNum, with an icon from configuration and a MenuType that tells the menu
 * handler which action the entry stands for. Three entries are conditional: the two
 * document-upload entries depend on configured URLs, and change-password depends on the signed-in
 * user's login type. Titles are read when the method runs, so calling GenerateMenu again after
 * LangNum changes produces the text for the new language.
 */
using System;
using Xamarin.Forms;
using RALRIVEL.Views;
using RALRIVEL.ViewModels;
using Config;
using Extensions;
using DraviRia.Extensions;
using Interfaces;
using Enums;
using static Extensions.MenuModel;
using Core;
using Microsoft.AppCenter.Analytics;

namespace RALRIVEL.Config
{
    /// <summary>
    /// The entry collection and Add/Clear belong to BaseMenu; this class only decides which entries
    /// go in and in what order.
    /// </summary>
    public class Menu : BaseMenu, IMenu
    {
        public Menu()
        {

        }

        /// <summary>
        /// The order of the Add calls is the order entries appear in the menu, with logout always
        /// last.
        /// </summary>
        public void GenerateMenu()
        {
            // Clearing first keeps a second call, such as after a language switch or login, from
            // appending a duplicate set of entries.
            this.Clear();
            Add(new MenuModel { Title = BaseConfiguration.TextHome[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuHomeImageURL, Type = MenuType.HOME });
            Add(new MenuModel { Title = BaseConfiguration.TextAppointments[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuAppointmentsImageURL, Type = MenuType.MYAPPOINTMENTS });
            // This title comes from the app-specific Configuration class rather than
            // BaseConfiguration, while its icon and type still come from the shared settings.
            Add(new MenuModel { Title = Configuration.TextFoodBalance[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuBenefitsImageURL, Type = MenuType.MYBENEFITS });
            Add(new MenuModel { Title = BaseConfiguration.TextNotifications[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuPushNotificationImageURL, Type = MenuType.NOTIFICATIONS });

            // An empty or null URL leaves the entry out entirely; when present, the same URL also
            // serves as the entry's icon.
            if (!string.IsNullOrEmpty(BaseConfiguration.UploadDocumentsURL))
            {
                Add(new MenuModel { Title = BaseConfiguration.TextUploadDocument[BaseConfiguration.LangNum], Icon = BaseConfiguration.UploadDocumentsURL, Type = MenuType.UploadDocuments });
            }

            // Shares MenuType.UploadDocuments with the entry above, so the two entries are told
            // apart by title and by the URL used as icon, not by type.
            if (!string.IsNullOrEmpty(BaseConfiguration.UploadSignDocumentsURL))
            {
                Add(new MenuModel { Title = BaseConfiguration.TextSignandUploadDocument[BaseConfiguration.LangNum], Icon = BaseConfiguration.UploadSignDocumentsURL, Type = MenuType.UploadDocuments });
            }

            Add(new MenuModel { Title = Configuration.TextRALRIVELLocations[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuClinicsImageURL, Type = MenuType.CLINICS });
            Add(new MenuModel { Title = Configuration.TextRALRIVELGrocers[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuStoresImageURL, Type = MenuType.STORES });
            Add(new MenuModel { Title = BaseConfiguration.TextFarmersMarkets[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuFarmersMarketsImageURL, Type = MenuType.FARMERSMARKETS });
            // The null check covers the state where no user is signed in, so the entry is skipped
            // without a null dereference; other login types also skip it.
            if (CurrentUserSingleton.Instance.CurrentUser != null && CurrentUserSingleton.Instance.CurrentUser.UserLoginType == UserLoginType.WCCMOBILE)
                Add(new MenuModel { Title = BaseConfiguration.TextChangePassword[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuChangePasswordImageURL, Type = MenuType.CHANGEPASSWORD });
            // A fixed literal rather than a LangNum lookup, so this title reads the same in every
            // language.
            Add(new MenuModel { Title = "wichealth.org", Icon = Configuration.SideMenuRALRIVELHealthImageURL, Type = MenuType.WICHEALTH });
            Add(new MenuModel { Title = BaseConfiguration.TextResourceLinks[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuLinksImageURL, Type = MenuType.WICRESOURCES });
            Add(new MenuModel { Title = BaseConfiguration.TextLogout[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuLogoutImageURL, Type = MenuType.LOGOUT });
        }
    }
}
