/*
 * Specialises the stores map view model for clinics. Overrides supply the clinics' request type,
 * radius limits, maximum count, title and empty-result texts. The clinic list is the base's
 * MapStores collection under a clinic name. Phone, email and description cast each place to
 * MobileClinic, so every place handed to them must be a clinic.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Config;
using Core;
using Enums;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
    /// <summary>The clinics map: the stores map's search with the clinics' request, radius and texts, and a clinic can be written to.</summary>
    public class BaseClinicsPageViewModel : BaseStoresPageViewModel
    {
        public BaseClinicsPageViewModel()
        {
        }

        public BaseClinicsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }

        /// <summary>
        /// Returns the same collection object, not a copy, so anything added to MapStores appears
        /// here.
        /// </summary>
        public ObservableCollection<IMapModel> MapClinics => MapStores;

        /// <summary>Writes to the clinic.</summary>
        public override ICommand ShowEmailDetailCommand => new Command<IMapModel>(async place =>
            await Launcher.OpenAsync(new Uri("mailto:" + ((MobileClinic)place).Email)));

        protected override WebServiceRequestType PlacesRequest => WebServiceRequestType.GETCLINICS;
        protected override int DefaultRadius => BaseConfiguration.DefaultClinicRadius;
        protected override int MaxRadius => BaseConfiguration.MaxClinicRadius;
        protected override int MaxCount => BaseConfiguration.MaxClinics;
        protected override string TextNoneAvailable => BaseMessages.NoClinicsAvailable;
        /// <summary>
        /// Most texts are arrays indexed by BaseConfiguration.LangNum, so the current language
        /// picks the entry. NoClinicsAvailable is used as it is.
        /// </summary>
        protected override string TextNotAvailableInThatLocation => BaseMessages.TextClinicsarenotavailableinthatlocation[BaseConfiguration.LangNum];
        protected override string PageTitle => BaseConfiguration.TextClinics[BaseConfiguration.LangNum];

        protected override string[] DetailActions(IMapModel place)
        {
            // The three actions come in this order: directions, call, email.
            return new[] { BaseConfiguration.TextDirections[BaseConfiguration.LangNum], BaseConfiguration.TextCall[BaseConfiguration.LangNum], BaseConfiguration.TextEmail[BaseConfiguration.LangNum] };
        }

        protected override string Phone(IMapModel place) => ((MobileClinic)place).Phone;

        protected override string Describe(IMapModel place)
        {
            var clinic = (MobileClinic)place;
            // Gives three lines: "Address, City", then the phone, then the email. A null field
            // shows as an empty part of its line.
            return $"{clinic.Address}, {clinic.City}\n{clinic.Phone}\n{clinic.Email}";
        }
    }
}
