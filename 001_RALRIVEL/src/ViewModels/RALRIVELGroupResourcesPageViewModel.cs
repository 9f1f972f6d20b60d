/*
 * Backs the group resource links page. It loads link groups from the web service into the bindable
 * Items collection, sorted by SortOrder, and expands or collapses one group at a time when a group
 * is tapped. It exposes localized help-desk, phone, email and vendor-mail strings, all read at the
 * current LangNum. The refresh path raises change notifications for those strings and reloads the
 * links. Both refresh and the page's Cleanup messages reach it through MessagingCenter. Commands
 * open the vendor mailto link, a resource link or the phone dialer, using different launch calls
 * on iOS and Android.
 */
using Config;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Enums;
using Xamarin.Forms;
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using WCCMobileServiceAgent.Models;
using Factories;
using DraviRia.Extensions;
using WCCExtensions.Interfaces;
using Extensions;
using Core;
using Xamarin.Essentials;

namespace RALRIVEL.ViewModels
{
    public class RALRIVELGroupResourcesPageViewModel : BaseViewModel, IUPCScanPageViewModel
    {
        public object GetViewModel()
        {
            return (object)this;
        }
        private IConfiguration config = DependencyService.Get<IConfiguration>();

        /// <summary>
        /// Fixed when the instance is built: 1 on iOS, 4 on Android and 0 on any other platform.
        /// </summary>
        private double _borderWidthBene = Device.RuntimePlatform == Device.iOS ? 1 :
                       Device.RuntimePlatform == Device.Android ? 4 :
                       0;

        public bool isExpanded;

        /// <summary>
        /// The setter uses SetProperty, so replacing the collection notifies bindings. Clear and
        /// Add calls on the collection notify through ObservableCollection itself.
        /// </summary>
        public Action<ResourceLinksModel> _resourceClickHandler { get; set; }
        public ObservableCollection<ResourceGroupViewModel> Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }
        public bool IsReserved { get; set; }

       
        public string TextClickheretoexpand
        {
            get { return BaseConfiguration.TextClickheretoexpand[BaseConfiguration.LangNum]; }
        }
        
       
        public string TexteRALRIVELCustomerService
        {
            get { return config.GetTexteRALRIVELCustomerService()[BaseConfiguration.LangNum]; }
        }
        public string TextPelralixeRALRIVELServicesHelpdesk
        {
            get { return config.GetTextZalvenexRALRIVELServicesHelpdesk()[BaseConfiguration.LangNum]; }
        }
        public string TextPhone
        {
            get { return BaseConfiguration.TextPhone[BaseConfiguration.LangNum] + ": " + config.GetHelpDeskPhone()[BaseConfiguration.LangNum]; }
        }
        public string TextEmail
        {
            get { return BaseConfiguration.TextEmail[BaseConfiguration.LangNum] + ": " + config.GetHelpDeskEmail()[BaseConfiguration.LangNum]; }
        }
        public string TextForeRALRIVELTransactionDisputes
        {
            get { return BaseConfiguration.TextForeRALRIVELTransactionDisputes[BaseConfiguration.LangNum]; }
        }
        public string Textcall
        {
            get { return BaseConfiguration.TextCall[BaseConfiguration.LangNum] + " " + config.GetHelpDeskPhone()[BaseConfiguration.LangNum]; }
        }
        public string TextThisinstitutionisanequalopportunityprovider
        {
            get { return config.GetThisinstitutionisanequalopportunityprovider()[BaseConfiguration.LangNum]; }
        }
        public TextType TextTypeTextOrHtml
        {
            get { return config.TextTypeTextOrHtml; }
        }
        public double BorderWidthBene
        {
            get { return _borderWidthBene; }
        }
        public bool ShowThisinstitutionisanequalopportunityprovider
        {
            get
            {
                // The notice is shown only when its localized text for the current language is not
                // empty, so a language can hide it by configuring no text.
                return !config.GetThisinstitutionisanequalopportunityprovider()[BaseConfiguration.LangNum].Equals("");
            }
        }

        public string StateVendorMail
        {
            get { return Config.Configuration.TextVendorMail[BaseConfiguration.LangNum]; }
        }

        /// <summary>
        /// Does the Item have data
        /// </summary>
        /// <value><c>true</c> set the IsNotEmpty property</value>
        public bool IsNotEmpty
        {
            get { return _isNotEmpty; }
            set
            {
                _isNotEmpty = value;
                OnPropertyChanged(nameof(IsNotEmpty));
            }
        }

        /// <summary>
        /// Group Resource link data comming from service
        /// </summary>
        /// <value><c>GroupResourceLinkItemList</c> set the Items2 enumerable property</value>
        public GroupResourceLinkItemList Items2
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items2));
            }
        }

        private string _userToken;
        public string UserToken
        {
            get { return _userToken; }
            set { _userToken = value; OnPropertyChanged(nameof(UserToken)); }
        }

        GridLength _listViewWidth;
        public GridLength ListViewWidth
        {
            get { return _listViewWidth; }
            set { _listViewWidth = value; OnPropertyChanged(nameof(ListViewWidth)); }
        }

        /// <summary>
        /// An ARGB value with zero alpha, so the list background starts fully transparent.
        /// </summary>
        Color listViewColor = Color.FromHex("#00FFFFFF");
        public Color ListViewColor
        {
            get { return listViewColor; }
            set { listViewColor = value; OnPropertyChanged(nameof(ListViewColor)); }
        }


        /// <summary>
        /// Initialize the new instance  for RALRIVELGroupResourcesPageViewModel
        /// </summary>
        /// <param name="navigator">INavigator</param>
        /// <param name="service">IService</param>
        /// <param name="dialogProvider">IDialogProvider</param>
        /// <param name="viewFactory">IViewFactory</param>
        public RALRIVELGroupResourcesPageViewModel(INavigator navigator,
                IService service, IDialogProvider dialogProvider,
                IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
                : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = BaseConfiguration.TextRALRIVELResourceLinks[BaseConfiguration.LangNum];
            // The first string is the subscriber key and the second is the message name. A sender
            // must call Send<string,string> with the message "RALRIVELGroupResourcesPage" to
            // trigger refresh here.
            MessagingCenter.Subscribe<string, string>("Refresh", "RALRIVELGroupResourcesPage", (sender, arg) =>
            {
                this.refresh();

            });

            // Same pattern: the message "RALRIVELGroupResourcesPageCleanup" empties Items through
            // cleanup.
            MessagingCenter.Subscribe<string, string>("Cleanup", "RALRIVELGroupResourcesPageCleanup", (sender, arg) =>
            {
                this.cleanup();

            });

            // Integer arithmetic, so an odd remainder is dropped. For example, DeviceWidth 400
            // gives (400-10)/2 = 195 and a list width of 345, and 401 also gives 195.
            int _resourceTaskwidth = (BaseConfiguration.DeviceWidth - 10) / 2;
            ListViewWidth = _resourceTaskwidth + 150;
            // The backing field is filled first and then replaced through the property, so
            // bindings get a change notification for the new collection.
            items = new ObservableCollection<ResourceGroupViewModel>();
            Items = new ObservableCollection<ResourceGroupViewModel>();

            RefreshItemsCommand = new Command<ResourceGroupViewModel>((item) => ExecuteRefreshItemsCommand(item));

            LoadResourcesCommand = new Command(async () => ExecuteLoadResourcesItemsCommand());

        }
        /// <summary>
        /// Command that manages whether to load 
        /// </summary>
        /// <value>The refresh items command.</value>
        public Command<ResourceGroupViewModel> RefreshItemsCommand { get; set; }


        /// <summary>
        /// Command that will Load all rescource Links
        /// </summary>
        /// <value>The load resources command.</value>
        public Command LoadResourcesCommand { get; set; }

        /// <summary>
        /// Executes the refresh Resources command.
        /// </summary>
        private void ExecuteRefreshItemsCommand(ResourceGroupViewModel item)
        {
            // Tapping the group tapped last toggles it open or closed.
            if (_oldResourceGroup == item)
            {
                item.Expanded = !item.Expanded;
                Console.WriteLine(" This is selected item :-  " + item);
            }
            else
            {
                // Tapping a different group opens it and closes the previously tracked group. For
                // example, with A open, tapping B gives B open and A closed.
                item.Expanded = true;
                if (_oldResourceGroup != null)
                {
                    _oldResourceGroup.Expanded = false;
                }
            }

            // The tapped group is remembered only while selectedResourceLink holds text. Otherwise
            // _oldResourceGroup keeps its old value, and every tap takes the else branch and opens
            // the tapped group.
            if (!string.IsNullOrEmpty(CurrentUserSingleton.selectedResourceLink))
            {
                _oldResourceGroup = item;
            }

        }

        public ICommand StateVendorMailCommand
        {
            // Each read of the property builds a new Command, as do ExternalLinkCommand and
            // CallCommand.
            get { return new Command(() => SendMailToVendor()); }
        }
        protected void SendMailToVendor()
        {
            string toSendmail = StateVendorMail;
            // Only iOS and Android open the mail client. On any other platform the switch does
            // nothing.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Launcher.OpenAsync(new Uri("mailto:" + toSendmail));
                    break;
                case Device.Android:
                    Device.OpenUri(new Uri("mailto:" + toSendmail));
                    break;
            }
        }
        protected void cleanup()
        {
            Items.Clear();

        }
        private ResourceGroupViewModel _oldResourceGroup;
        private bool _isNotEmpty;
        private GroupResourceLinkItemList _items;
        private ObservableCollection<ResourceGroupViewModel> items;

        // Designer-Time constructor
        public RALRIVELGroupResourcesPageViewModel()
        {
        }

        /// <summary>
        /// Update the textual translations in all ViewModel seeded classes
        /// </summary>
        /// <returns>void</returns>
        public override void refresh()
        {
            // FaTitle always uses index 0 of the title array, while Title below follows the
            // current language.
            FaTitle = BaseConfiguration.TextRALRIVELResourceLinks[0];
            base.refresh();
            this.Title = BaseConfiguration.TextRALRIVELResourceLinks[BaseConfiguration.LangNum];
            // These getters compute their text on every read, so raising change notifications
            // makes bound labels re-read them in the new language.
            OnPropertyChanged("TexteRALRIVELCustomerService");
            OnPropertyChanged("TextPelralixeRALRIVELServicesHelpdesk");
            OnPropertyChanged("TextPhone");
            OnPropertyChanged("TextEmail");
            OnPropertyChanged("TextForeRALRIVELTransactionDisputes");
            OnPropertyChanged("Textcall");
            OnPropertyChanged("TextThisinstitutionisanequalopportunityprovider");
            OnPropertyChanged("ShowThisinstitutionisanequalopportunityprovider");
            OnPropertyChanged("StateVendorMail");
            // Reloads the links, so a language change also fetches the links again with the new
            // language code.
            GetResourceLinks();

        }

        /// <summary>
        /// Executes Load Resource command.
        /// </summary>
        private void ExecuteLoadResourcesItemsCommand()
        {
            GetResourceLinks();
        }

        /// <summary>
        /// Loads the resource link groups from the service
        /// </summary>
        /// <returns></returns>
        public async override void GetResourceLinks()
        {

            // Guards against overlapping loads. A second call while a request is in flight returns
            // at once without reloading.
            if (this.IsBusy)
                return;

            IsBusy = true;
            // Cleared before the await, so the list shows empty while the request runs.
            Items.Clear();              
             var mobileLinkModels = (MobileGroupResourceLinkModel[]) await ProcessWebServiceRequest(WebServiceRequestType.RESOURCELINKS);
            if (mobileLinkModels!=null)
            {
             

                // OfType drops null entries, and OrderBy keeps equal SortOrder values in their
                // returned order.
                var resourceGroupLists = mobileLinkModels.OfType<MobileGroupResourceLinkModel>().ToList().OrderBy(x => x.SortOrder).ToList();

                CurrentUserSingleton.selectedResourceLink = resourceGroupLists.Select(s => s.Description).ToList().ToString();
                if (resourceGroupLists != null
                   && resourceGroupLists.Count > 0)
                {
                    foreach (var resourceGroupItem in resourceGroupLists)
                    {
                        // Every group is wrapped with false as the second argument.
                        Items.Add(new ResourceGroupViewModel(resourceGroupItem, false));
                    }
                }
                // Set whenever the service returned an array, even one with zero groups. It stays
                // unchanged when the result is null.
                IsNotEmpty = true;

            }
            IsBusy = false;


        }

        public ICommand ExternalLinkCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (!string.IsNullOrEmpty(CurrentUserSingleton.selectedResourceLink) && !String.Equals(CurrentUserSingleton.selectedResourceLink, "http:// "))
                    {
                        switch (Device.RuntimePlatform)
                        {
                            case Device.iOS:
                                Launcher.OpenAsync(new Uri(CurrentUserSingleton.selectedResourceLink.Trim()));
                                break;

                            case Device.Android:
                                Device.OpenUri(new Uri(CurrentUserSingleton.selectedResourceLink.Trim()));
                                break;
                        }
                    }
                });
            }

        }

        public ICommand CallCommand
        {
            // Always dials the fixed number given here, not the configured help-desk phone shown
            // in TextPhone.
            get { return new Command(() => OnCallCommandPress("18005550100")); }
        }

        protected void OnCallCommandPress(string phone)
        {
            // The event is logged under the first-language title, so it has the same name whatever
            // the user's language.
            _iAnalyticsReport.LogMethodEvent(BaseConfiguration.TextRALRIVELResourceLinks[0], "OnCallCommandPress");
            IHelper DialHelper = DependencyService.Get<IHelper>();
            // Nothing happens when no IHelper is registered with DependencyService.
            if (DialHelper != null)
            {
                string result = DialHelper.DialS(phone);
                // A non-empty return from DialS is shown as the error text in a localized alert. A
                // null or empty return means nothing is shown.
                if (!string.IsNullOrEmpty(result))
                    _dialogProvider.DisplayAlert(BaseConfiguration.TextError[BaseConfiguration.LangNum], result, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }
        /// <summary>
        /// Appends the paload.
        /// </summary>
        /// <returns>RequestParams</returns>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams requestParams = new RequestParams();

            // Only RESOURCELINKS gets parameters: Token and the language code at the current
            // LangNum. Any other request type gets an empty RequestParams.
            if (requestType == WebServiceRequestType.RESOURCELINKS)
            {
                requestParams.Add("Token", string.Empty);
                requestParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);
            }

            return requestParams;

        }

    }

}
