/*
 * Loads the user's appointments from the web service and exposes them as Items for the page to
 * list. refresh runs when the page refreshes and whenever a "MyAppointmentsPage" message arrives,
 * and AppendPayLoad supplies the token and language sent with that request. A missing or empty
 * reply shows the default message in place of the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Core;
using Interfaces;
using DraviRia.Extensions;
using DraviRia.ViewModels;
using Enums;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using Services;
using Factories;
using Xamarin.Forms;
using BaseConfiguration = global::Config.BaseConfiguration;

namespace RALRIVEL.ViewModels
{
    /// <summary>The household's coming appointments: who, when, how, and what to bring.</summary>
    public class MyAppointmentsPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Read once when the view model is built; TextPleaseremembertohave casts it to
        /// Config.Configuration, which matches the type Bootstrapper registers for IConfiguration.
        /// </summary>
        readonly IConfiguration config = DependencyService.Get<IConfiguration>();
        ObservableCollection<MobileAppointment> _items = new ObservableCollection<MobileAppointment>();
        bool _showDefaultMessage;

        public object GetViewModel()
        {
            return this;
        }

        public MyAppointmentsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // The message name is "MyAppointmentsPage" and the subscriber key is the string
            // "Refresh"; senders must use string for both the sender and the argument, and the
            // argument is ignored. The parameterless constructor subscribes to nothing.
            MessagingCenter.Subscribe<string, string>("Refresh", "MyAppointmentsPage", (sender, arg) => refresh());
        }

        public MyAppointmentsPageViewModel()
        {
        }

        public ObservableCollection<MobileAppointment> Items { get => _items; set => SetProperty(ref _items, value); }
        public bool ShowDefaultMessage { get => _showDefaultMessage; set => SetProperty(ref _showDefaultMessage, value); }
        public string TextNoAppointments => BaseConfiguration.TextAppointmentinfonotavailable[BaseConfiguration.LangNum];
        public string TextPleaseremembertohave => ((Config.Configuration)config).TextPleaseremembertohave[BaseConfiguration.LangNum];

        public override async void refresh()
        {
            // FaTitle always takes the first language's text and is set before base.refresh; Title
            // is set afterwards in the current language.
            FaTitle = BaseConfiguration.TextAppointments[0];
            base.refresh();
            Title = BaseConfiguration.TextAppointments[BaseConfiguration.LangNum];
            IsBusy = true;
            var appointments = (MobileAppointment[])await ProcessWebServiceRequest(WebServiceRequestType.GETAPPOINTMENTS);
            // A null reply is treated as an empty array, so Items becomes empty and
            // ShowDefaultMessage turns true.
            foreach (var appointment in appointments ?? new MobileAppointment[0])
            {
                appointment.EnableWhatToBrindDocsInfo = !config.DisableAppointmentsWhatToBringInfo;
            }
            Items = new ObservableCollection<MobileAppointment>(appointments ?? new MobileAppointment[0]);
            ShowDefaultMessage = !Items.Any();
            IsBusy = false;
        }

        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            // Every request type gets the same two values; Token is null when there is no current
            // user.
            return new RequestParams
            {
                { "Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken },
                { "Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum] }
            };
        }
    }
}
