/*
 * Loads the signed-in user's broadcast notifications and exposes them to a list view along with
 * empty-state flags. refresh resets the flags and starts GetBroadcastMessages. That method stamps
 * today's date in app properties, clears the shown list and fetches page 1. It stores the result
 * in CurrentUserSingleton.selectedBroadcastMessages and rebuilds Items2 from it. After a load,
 * IsNotEmpty and ShowDefaultMessage are always set opposite to each other. MessagingCenter
 * messages named for this page trigger refresh and cleanup.
 */
using Core;
using Config;
using Enums;
using DraviRia.Extensions;
using Factories;
using Interfaces;
using Services;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace DraviRia.ViewModels
{
	public class BaseBroadcastMessagesPageViewModel : BaseViewModel
	{     
        public string TextNonotificationsareavailable
        {
            get { return Config.BaseConfiguration.TextNonotificationsareavailable[Config.BaseConfiguration.LangNum]; }
        }

		public string TextLoadMore
		{
			get { return Config.BaseConfiguration.TextLoadMore[Config.BaseConfiguration.LangNum]; }
		}

        public string WarningIcon
        {
            get { return Config.BaseConfiguration.WarningIcon; }
        }

        bool _showDefaultMessage;
        public bool ShowDefaultMessage
        {
            get
            {
                return _showDefaultMessage;
            }
            set
            {
                _showDefaultMessage = value;
                OnPropertyChanged("ShowDefaultMessage");
            }
        }
        /// <summary>
        /// Each completed load may replace Items2 with a new list, while cleanup and the start of a
        /// load empty its collection in place.
        /// </summary>
        BroadcastMessageItemList _items;
        public BroadcastMessageItemList Items2
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items2");
            }
        }
        bool _isNotEmpty;   
        public bool IsNotEmpty
        {
            get { return _isNotEmpty; }
            set
            {
                _isNotEmpty = value;
                OnPropertyChanged("IsNotEmpty");
            }
        }

        bool _isRefreshing;

        /// <summary>
        /// Every write also sets IsBusy to the same value.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
                IsBusy = value;

            }
        }

        public BaseBroadcastMessagesPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider,
            IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            // Starts in the refreshing state, with no empty-state message until the first load
            // decides it.
            ShowDefaultMessage = false;
            IsRefreshing = true;
            Title = BaseConfiguration.TextNotifications[BaseConfiguration.LangNum];
            
            // The second argument is the message name: "BroadcastMessagesPage" runs refresh and
            // "BroadcastMessagesPageCleanup" runs cleanup, both keyed by the first argument as
            // subscriber.
            MessagingCenter.Subscribe<string, string>("Refresh", "BroadcastMessagesPage", (sender, arg) =>
            {
                refresh();
            });

            MessagingCenter.Subscribe<string, string>("Cleanup", "BroadcastMessagesPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

		public BaseBroadcastMessagesPageViewModel()
		{

		}

        /// <summary>
        /// Empties the shown list in place and returns the flags to their starting state, so the
        /// page shows no items until the next load; it also clears ActiveEBTCard.
        /// </summary>
        void cleanup()
        {
            if (Items2 != null && Items2.Items != null && Items2.Items.Count() > 0)
            {
                Items2.Items.Clear();
            }
            ShowDefaultMessage = false;
            IsRefreshing = true;
            ActiveEBTCard = "";
        }

        public override void refresh()
        {
            // FaTitle always takes the first-language entry, while Title follows LangNum.
            FaTitle = BaseConfiguration.TextNotifications[0];
            base.refresh();
            Title = BaseConfiguration.TextNotifications[BaseConfiguration.LangNum];
            OnPropertyChanged("TextNonotificationsareavailable");
            OnPropertyChanged("TextLoadMore");
            // GetBroadcastMessages is async void and returns at its first await, so IsRefreshing
            // becomes false right after this call. The method sets it false again once the fetch
            // finishes.
            IsRefreshing = true;
            IsNotEmpty = false;
            ShowDefaultMessage = false;
            GetBroadcastMessages();
            IsRefreshing = false;
        }

        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams requestParams = new RequestParams();

            if (requestType == WebServiceRequestType.GETBROADCASTMESSAGES)
            {
                {
                    // The token comes from the current user and is null when no user is set. Page
                    // is always 1, so only the first page is requested.
                    requestParams.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                    requestParams.Add("Page", string.Format("{0}", 1));
                    requestParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);

                }
            }

            return requestParams;
        }
        public override async void GetBroadcastMessages()
        {

            // Today's date, with the time part dropped, is stored under "notifications.lastdate"
            // and persisted before the fetch starts.
            Application.Current.Properties["notifications.lastdate"] = System.DateTime.Now.Date;
            await Application.Current.SavePropertiesAsync();


            // Clearing in place empties the bound list while the request runs.
            if (Items2 != null && Items2.Items != null && Items2.Items.Count() > 0)
            {
                Items2.Items.Clear();
            }
            CurrentUserSingleton.isRefreshMessages = false;
            if (!CurrentUserSingleton.isRefreshMessages)
            {
                object[] responses = await ProcessWebServiceRequest(WebServiceRequestType.GETBROADCASTMESSAGES);
                CurrentUserSingleton.isRefreshMessages = true;
                // The shared list is cleared before it is replaced. Items2 holds its own copy of
                // the items, so this clear does not empty what is shown.
                if (CurrentUserSingleton.selectedBroadcastMessages != null)
                {
                    CurrentUserSingleton.selectedBroadcastMessages.Clear();
                }
                // On a null response the cleared shared list is kept, so Items2 is rebuilt empty
                // and the default message shows.
                if (responses != null)
                {
                    CurrentUserSingleton.selectedBroadcastMessages = responses.OfType<MobileBroadcastMessage>().ToList();
                }

                if (CurrentUserSingleton.selectedBroadcastMessages != null)
                {
                    Items2 =
                        new BroadcastMessageItemList(CurrentUserSingleton.selectedBroadcastMessages);
                }

                // Example: 3 messages give IsNotEmpty true and ShowDefaultMessage false, while 0
                // messages or no list give the reverse.
                if (Items2 != null)
                {
                    if (Items2.Items.Count() > 0)
                    {
                        IsNotEmpty = true;
                        ShowDefaultMessage = false;
                    }
                    else
                    {
                        IsNotEmpty = false;
                        ShowDefaultMessage = true;
                    }
                }
                else
                {
                    IsNotEmpty = false;
                    ShowDefaultMessage = true;
                }
            }
            else
            {
                if (CurrentUserSingleton.selectedBroadcastMessages != null)
                {
                    Items2 =
                        new BroadcastMessageItemList(CurrentUserSingleton.selectedBroadcastMessages);
                }
                if (Items2 != null)
                {
                    if (Items2.Items.Count() > 0)
                    {
                        IsNotEmpty = true;
                        ShowDefaultMessage = false;
                    }
                    else
                    {
                        IsNotEmpty = false;
                        ShowDefaultMessage = true;
                    }
                }
                else
                {
                    IsNotEmpty = false;
                    ShowDefaultMessage = true;
                }


            }
            IsRefreshing = false;
        }


	}
    /// <summary>
    /// Holds a copy of broadcast messages in an ObservableCollection. Replacing Items raises a
    /// property notice, while AddItems raises collection events on the same instance.
    /// </summary>
    public class BroadcastMessageItemList : INotifyPropertyChanged
    {
        public ObservableCollection<MobileBroadcastMessage> _items;
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<MobileBroadcastMessage> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }
       

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Copies item by item, so clearing the source list later leaves Items intact; a null list
        /// throws at the foreach.
        /// </summary>
        public BroadcastMessageItemList(List<MobileBroadcastMessage> itemList)
        {
            Items = new ObservableCollection<MobileBroadcastMessage>();
            foreach (MobileBroadcastMessage item in itemList)
            {
                this.Items.Add(item);
            }

      
        }

        /// <summary>
        /// Appends to the existing collection, so bound views keep the same instance and see each
        /// addition; itemList must not be null.
        /// </summary>
        public void AddItems(List<MobileBroadcastMessage> itemList)
        {         
            foreach (MobileBroadcastMessage item in itemList)
            {
                this.Items.Add(item);
            }


        }
       
    }
}
