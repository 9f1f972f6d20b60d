/*
 * Builds the localized side-menu entries. GenerateMenu empties the list, then appends the entries
 * in a fixed order: home, appointments, benefits, notifications, clinics and stores, then an
 * optional change-password entry, and logout last. Each title comes from a per-language
 * BaseConfiguration array indexed by LangNum, and each icon and type is set alongside it.
 */
using System;
using System.Collections.Generic;
using Interfaces;

namespace Config
{
    /// <summary>
    /// The instance is itself the list of entries, so callers read it directly once GenerateMenu
    /// has run.
    /// </summary>
    public class BaseMenu : List<IMenuModel>, IMenu
    {
        #region Constructor

        public BaseMenu()
        {

        }

        #endregion

        #region Public Methods

        public void GenerateMenu()
        {
            // Clearing first makes repeated calls yield one set of entries instead of appending a
            // second copy.
            base.Clear();

            // Titles are picked by LangNum at call time, so a later language change shows only
            // after GenerateMenu runs again.
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextHome[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuHomeImageURL, Type = Enums.MenuType.HOME });
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextAppointments[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuAppointmentsImageURL, Type = Enums.MenuType.MYAPPOINTMENTS });
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextBenefits[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuBenefitsImageURL, Type = Enums.MenuType.MYBENEFITS });
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextNotifications[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuPushNotificationImageURL, Type = Enums.MenuType.NOTIFICATIONS });
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextClinics[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuClinicsImageURL, Type = Enums.MenuType.CLINICS });
            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextStores[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuStoresImageURL, Type = Enums.MenuType.STORES });
            // With no current user, the null-conditional makes the comparison false and the entry
            // is skipped. Only WCCMOBILE logins get it, so the list has seven or eight entries.
            if (DraviRia.Extensions.CurrentUserSingleton.Instance.CurrentUser?.UserLoginType == Enums.UserLoginType.WCCMOBILE)
            {
                this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextChangePassword[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuChangePasswordImageURL, Type = Enums.MenuType.CHANGEPASSWORD });
            }

            this.Add(new Extensions.MenuModel { Title = BaseConfiguration.TextLogout[BaseConfiguration.LangNum], Icon = BaseConfiguration.SideMenuLogoutImageURL, Type = Enums.MenuType.LOGOUT });
        }

        #endregion

    }
}
