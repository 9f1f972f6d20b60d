using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Core;
using Interfaces;
using DraviRia.ViewModels;
using Enums;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using Services;
using Factories;
using Xamarin.Essentials;
using Xamarin.Forms;
using BaseConfiguration = global::Config.BaseConfiguration;

namespace RALRIVEL.ViewModels
{
    /// <summary>The WIC clinics map ("RALRIVEL Locations"); before login it opens from the login page.</summary>
    public class ClinicsPageViewModel : BaseStoresPageViewModel
    {
        public object GetViewModel()
        {
            return this;
        }

        public ClinicsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }

        public ClinicsPageViewModel()
        {
        }

        public ObservableCollection<IMapModel> MapClinics => MapStores;

        /// <summary>Writes to the clinic.</summary>
        public override ICommand ShowEmailDetailCommand => new Command<IMapModel>(async place =>
            await Launcher.OpenAsync(new Uri("mailto:" + ((MobileClinic)place).Email)));

        protected override WebServiceRequestType PlacesRequest => WebServiceRequestType.GETCLINICS;
        protected override int DefaultRadius => BaseConfiguration.DefaultClinicRadius;
        protected override int MaxRadius => BaseConfiguration.MaxClinicRadius;
        protected override string TextNotAvailableInThatLocation => BaseConfiguration.TextClinicsarenotavailableinthatlocation[BaseConfiguration.LangNum];
        protected override string PageTitle => Config.Configuration.TextRALRIVELLocations[BaseConfiguration.LangNum];

        protected override string[] DetailActions(IMapModel place)
        {
            return new[] { BaseConfiguration.TextDirections[BaseConfiguration.LangNum], BaseConfiguration.TextCall[BaseConfiguration.LangNum], BaseConfiguration.TextEmail[BaseConfiguration.LangNum] };
        }

        protected override string Phone(IMapModel place) => ((MobileClinic)place).Phone;

        protected override string Describe(IMapModel place)
        {
            var clinic = (MobileClinic)place;
            return $"{clinic.Address}, {clinic.City}\n{clinic.Phone}\n{clinic.Email}";
        }
    }
}
