/*
 * Customises the shared home page view model in two places. After the base refresh it replaces
 * three menu titles with localized text and re-announces all six menu image URLs. It also builds
 * the greeting from the user's names and the grouped card number.
 */
using System;
using System.Net.Http.Headers;
using Factories;
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using Xamarin.Forms;
using WCCMobileServiceAgent.Services;
using System.Net.Http;
using Newtonsoft.Json;
using DraviRia.Extensions;
using WCCMobileServiceAgent.Models;

namespace RALRIVEL.ViewModels
{
    public class HomePageViewModel : BaseHomePageViewModel, IHomePageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }
        /// <summary>
        /// C# runs instance field initializers before the base constructor, so config is already
        /// resolved if the base constructor calls the overridden refresh.
        /// </summary>
        private IConfiguration config = DependencyService.Get<IConfiguration>();
        public HomePageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {

        }

        public HomePageViewModel()
        {

        }

        /// <summary>
        /// base.refresh() runs first, so these assignments win over any titles it sets. Each text
        /// table is indexed by App.LangNum. Menu 5 shows the IBCLC text when config.EnableIBCLC is
        /// true and the grocers text otherwise.
        /// </summary>
        public override void refresh()
        {
            base.refresh();
            HomePageMenu2Title = Config.Configuration.TextFoodBalance[App.LangNum];
            HomePageMenu4Title = Config.Configuration.TextRALRIVELLocations[App.LangNum];
            HomePageMenu5Title = config.EnableIBCLC ? Config.Configuration.TextIBCLC[App.LangNum] : Config.Configuration.TextRALRIVELGrocers[App.LangNum];
            // Raises change notifications for all six image URL properties so bound images re-read
            // them, though only titles are assigned here.
            OnPropertyChanged("HomePageMenu1ImageURL");
            OnPropertyChanged("HomePageMenu2ImageURL");
            OnPropertyChanged("HomePageMenu3ImageURL");
            OnPropertyChanged("HomePageMenu4ImageURL");
            OnPropertyChanged("HomePageMenu5ImageURL");
            OnPropertyChanged("HomePageMenu6ImageURL");
        }

        /// <summary>
        /// Produces a newline, both names upper-cased with the current culture, another newline,
        /// then the card number in groups of four with the remainder last; 1234567890123456 becomes
        /// 1234 5678 9012 3456. The number needs at least 12 characters or Substring throws, and
        /// exactly 12 leaves an empty final group after a trailing space.
        /// </summary>
        protected override void CustomGreeting(string FirstName, string LastName)
        {
            Greeting =
            string.Format("\n{0} {1}\n{2}", FirstName.ToUpper(), LastName.ToUpper(),
                CurrentUser.EBTCardNumber.Substring(0, 4) + " " + CurrentUser.EBTCardNumber.Substring(4, 4) + " " +
                CurrentUser.EBTCardNumber.Substring(8, 4) + " " +
                CurrentUser.EBTCardNumber.Substring(12, CurrentUser.EBTCardNumber.Length - 12));

        }

    }
}
