/*
 * Drives the what's-new screen shown after an app update. GetVersionInformation first fetches a
 * table of group titles and icons. It then fetches the release notes between the previous and
 * current app version and copies a title and image onto each note group, falling back to a bundled
 * image chosen by group number when the table has none. The notes feed a carousel that
 * ContinueCommand advances. Going past the last page, pressing Skip, or getting no notes back all
 * push onboarding permissions. MessagingCenter messages run refresh and cleanup, and cleanup
 * records the current version as the previous one, which changes the range the next request sends.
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
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace DraviRia.ViewModels
{
    public class BaseAppVersionTrackingDetailsPageViewModel : BaseViewModel
    {
        protected bool _isOnBoardingReleaseNoteAvailable;
        /// <summary>
        /// Holds the detail lines of whichever group the loop in GetVersionInformation handled
        /// last; each group also gets its own copy in its Details property.
        /// </summary>
        public ObservableCollection<MobileReleaseNoteGroupDetails> Details { get; private set; }
        private ReleaseNoteItemList Items;
        /// <summary>
        /// Lookup table indexed by a note's DetailGroup: entry n's first detail is the title and
        /// its second, when present, is the image. It stays null when the titles request returns
        /// nothing, and a later refresh with no result keeps the earlier table.
        /// </summary>
        private ReleaseNoteItemList TitlesIcons;

        /// <summary>
        /// Localized strings are read from per-language arrays indexed by LangNum; refresh raises
        /// change notices for them so bound views pick up a language switch.
        /// </summary>
        public string TextWhatsNew
        {
            get { return Config.BaseConfiguration.TextWhatsNew[Config.BaseConfiguration.LangNum]; }
        }

        public string TextSkip
        {
            get { return Config.BaseConfiguration.TextSkip[Config.BaseConfiguration.LangNum]; }
        }

        public string TextContinue
        {
            get { return Config.BaseConfiguration.TextContinue[Config.BaseConfiguration.LangNum]; }
        }
        public bool IsOnBoardingReleaseNoteAvailable
        {
            get
            {
                return _isOnBoardingReleaseNoteAvailable;
            }
            set
            {
                _isOnBoardingReleaseNoteAvailable = value;
                OnPropertyChanged("IsOnBoardingReleaseNoteAvailable");
            }
        }

        GridLength _circularImageHeight;
        public GridLength CircularImageHeight
        {
            get
            {
                return _circularImageHeight;
            }
            set
            {
                _circularImageHeight = value;
                OnPropertyChanged("CircularImageHeight");
            }
        }

        GridLength _backgroundImageHeight;
        public GridLength WhiteBackgroundImageHeight
        {
            get
            {
                return _backgroundImageHeight;
            }
            set
            {
                _backgroundImageHeight = value;
                OnPropertyChanged("WhiteBackgroundImageHeight");
            }
        }

        string _versionImageURL;
        public string VersionImageURL
        {
            get
            {
                return _versionImageURL;
            }
            set
            {
                _versionImageURL = value;
                OnPropertyChanged("VersionImageURL");
            }
        }

        /// <summary>
        /// Bound to the carousel; ChangeCarouselViewPosition moves it forward, and it runs from 0
        /// to ReleaseNote.Count - 1.
        /// </summary>
        int _carouselViewPosition;
        public int CarouselViewPosition
        {
            get
            {
                return _carouselViewPosition;
            }
            set
            {
                _carouselViewPosition = value;
                OnPropertyChanged("CarouselViewPosition");
            }
        }

        ObservableCollection<MobileReleaseGroupNotes> _releaseNote;
        public ObservableCollection<MobileReleaseGroupNotes> ReleaseNote
        {
            get
            {
                return _releaseNote;
            }
            set
            {
                _releaseNote = value;
                OnPropertyChanged("ReleaseNote");
            }
        }
        string _versionInfo;
        public string VersionInfo
        {
            get
            {
                return _versionInfo;
            }
            set
            {
                _versionInfo = value;
                OnPropertyChanged("VersionInfo");
            }
        }


        /// <summary>
        /// ReleaseVersionTitle and VersionImage are reused as scratch values for each group inside
        /// the loop, so afterwards they hold the last group's title and image.
        /// </summary>
        string _releaseVersionTitle;
        public string ReleaseVersionTitle
        {
            get
            {
                return _releaseVersionTitle;
            }
            set
            {
                _releaseVersionTitle = value;
                OnPropertyChanged("ReleaseVersionTitle");
            }
        }

        string _versionImage;
        public string VersionImage
        {
            get
            {
                return _versionImage;
            }
            set
            {
                _versionImage = value;
                OnPropertyChanged("VersionImage");
            }
        }

         int height;

        public BaseAppVersionTrackingDetailsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider,
            IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = BaseConfiguration.TextVersion[BaseConfiguration.LangNum];
            IConfiguration configuration = DependencyService.Get<IConfiguration>();
            IsOnBoardingReleaseNoteAvailable = configuration.EnableOnBoardingReleaseNote;

            // The int converts implicitly to double and then to an absolute GridLength, so the
            // circle row is 40 units and the background row 40 * 3 = 120.
            var _circularImageHeight = 40;
            CircularImageHeight = _circularImageHeight;

            var _imageHeight = _circularImageHeight * 3;
            WhiteBackgroundImageHeight = _imageHeight;

            height = _imageHeight;


            // In Subscribe<string, string> the first argument is the subscriber key and the second
            // the message name, so a Send with string sender and argument and the message
            // "AppVersionTrackingDetailsPage" runs refresh.
            MessagingCenter.Subscribe<string, string>("Refresh", "AppVersionTrackingDetailsPage", (sender, arg) =>
            {
                refresh();
            });

            // Likewise, the "AppVersionTrackingDetailsPageCleanup" message runs cleanup.
            MessagingCenter.Subscribe<string, string>("Cleanup", "AppVersionTrackingDetailsPageCleanup", (sender, arg) =>
            {
                cleanup();
            });

        }

        /// <summary>
        /// Builds an instance without services, message subscriptions or an initial title; neither
        /// the image heights nor IsOnBoardingReleaseNoteAvailable are set here.
        /// </summary>
        public BaseAppVersionTrackingDetailsPageViewModel()
        {

        }

        /// <summary>
        /// Re-applies the localized title around base.refresh, clears the image URL and re-raises
        /// notices for heights and texts so bound views re-read them. It then starts the async
        /// fetch, which returns to this method at its first await.
        /// </summary>
        public override void refresh()
        {
            FaTitle = BaseConfiguration.TextVersion[BaseConfiguration.LangNum];
            base.refresh();
            Title = BaseConfiguration.TextVersion[BaseConfiguration.LangNum];
            VersionImageURL = "";

            OnPropertyChanged("CircularImageHeight");
            OnPropertyChanged("WhiteBackgroundImageHeight");
            OnPropertyChanged("TextWhatsNew");
            OnPropertyChanged("TextSkip");
            OnPropertyChanged("TextContinue");
            GetVersionInformation();
        }

        /// <summary>
        /// Copying CurrentAppVersion into PreviousAppVersion makes the next version request send
        /// the same value as both MinVersionNumber and MaxVersionNumber, unless the current version
        /// changes in between.
        /// </summary>
        void cleanup()
        {
            VersionImageURL = "";
            IConfiguration configuration = DependencyService.Get<IConfiguration>();
            configuration.PreviousAppVersion = configuration.CurrentAppVersion;
        }

        /// <summary>
        /// Builds parameters for the two version requests; any other request type gets an empty
        /// set.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            RequestParams requestParams = new RequestParams();
            IConfiguration configuration = DependencyService.Get<IConfiguration>();

            if (requestType == WebServiceRequestType.GETVERSIONINFORMATION)
            {
                {
                    // MinVersionNumber is PreviousAppVersion, or the literal "1.4" when that is
                    // null or empty; MaxVersionNumber is the installed version.
                    requestParams.Add("MinVersionNumber", string.IsNullOrEmpty(configuration.PreviousAppVersion)? "1.4": configuration.PreviousAppVersion.ToString());
                    requestParams.Add("MaxVersionNumber", configuration.CurrentAppVersion.ToString());
                    // DeviceType is "1" when Device.RuntimePlatform is "iOS" and "2" for every
                    // other platform.
                    requestParams.Add("DeviceType", Device.RuntimePlatform == "iOS" ? "1" : "2");
                    requestParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);

                }
            }

            // The titles and icons request sends fixed values for the version range and device
            // type, so only Language varies between calls.
            if (requestType == WebServiceRequestType.GETVERSIONTITLESICONS)
            {
                {
                    requestParams.Add("MinVersionNumber", " ");
                    requestParams.Add("MaxVersionNumber", "0");
                    requestParams.Add("DeviceType", "1");
                    requestParams.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);


                }
            }



            return requestParams;
        }


        /// <summary>
        /// Callers cannot await this async void method, and IsBusy stays true while it runs. The
        /// titles table is fetched before the notes because the loop below reads TitlesIcons.
        /// </summary>
        public async void GetVersionInformation()
        {
           
          
            IsBusy = true;
            IConfiguration configuration = DependencyService.Get<IConfiguration>();

          
          
            object[] responses = await ProcessWebServiceRequest(WebServiceRequestType.GETVERSIONTITLESICONS);
            if (responses != null)
            {
                // Only the first MobileReleaseNote in the response is used; other response objects
                // are ignored.
                var result = responses.OfType<MobileReleaseNote>().ToList();
                if (result != null && result.Count > 0)
                {
                    TitlesIcons =
                          new ReleaseNoteItemList(result[0].GroupList.ToList());
                }

            }




            // A null response here sends the user straight to onboarding permissions, while a
            // non-null response with no MobileReleaseNote leaves the page as it is.
            responses = await ProcessWebServiceRequest(WebServiceRequestType.GETVERSIONINFORMATION);

            if (responses != null)
            {

                var result = responses.OfType<MobileReleaseNote>().ToList();
                if (result != null && result.Count > 0)
                {
                    Items =
                          new ReleaseNoteItemList(result[0].GroupList.ToList());
                    // ReleaseNote is a fresh collection each time, so the carousel picks it up
                    // through the property-change notice rather than through item events.
                    ReleaseNote = new ObservableCollection<MobileReleaseGroupNotes>(result[0].GroupList.ToList());





                    foreach (var releaseNote in ReleaseNote)
                    {

                        if (TitlesIcons != null)
                        {
                            // Example: with 5 table entries, a note of DetailGroup 3 takes
                            // Items[3].GroupDetails[0] as its title. It takes GroupDetails[1] as
                            // its image when that entry has more than one detail, and otherwise an
                            // empty image. DetailGroup 7 is out of range, so both values come back
                            // empty.
                            ReleaseVersionTitle = releaseNote.DetailGroup < TitlesIcons.Items.Count ? TitlesIcons.Items[releaseNote.DetailGroup].GroupDetails[0].DetailsDescription : "";
                            VersionImage= releaseNote.DetailGroup < TitlesIcons.Items.Count ? (TitlesIcons.Items[releaseNote.DetailGroup].GroupDetails.Count() > 1 ? TitlesIcons.Items[releaseNote.DetailGroup].GroupDetails[1].DetailsDescription : "") : "";
                        }
                        else
                        {
                            ReleaseVersionTitle = "";
                            VersionImage = "";
                        }

                        // When either value is empty, only the image gets a fallback: a bundled
                        // file chosen by DetailGroup, with groups that have no case using the
                        // default. An empty title stays empty. For instance, DetailGroup 7 out of
                        // range above ends with NutritionEducation.png and an empty title.
                        if (ReleaseVersionTitle.Equals("") || VersionImage.Equals(""))
                        {
                            switch (releaseNote.DetailGroup)
                            {
                                case 0:
                                    VersionImage = VersionImage.Equals("")? "icon.png" : VersionImage;
                                    break;
                                case 1:
                                    VersionImage = VersionImage.Equals("") ? "icon.png" : VersionImage;
                                    break;
                                case 2:
                                    VersionImage = VersionImage.Equals("") ? "menu_benefits.png" : VersionImage;
                                    break;
                                case 3:
                                    VersionImage = VersionImage.Equals("") ? "Map.png" : VersionImage;
                                    break;
                                case 4:
                                    VersionImage = VersionImage.Equals("") ? "Camera.png" : VersionImage;
                                    break;
                                case 5:
                                    VersionImage = VersionImage.Equals("") ? "Document_icon_New.png" : VersionImage;
                                    break;
                                case 6:
                                    VersionImage = VersionImage.Equals("") ? "Appointments.png" : VersionImage;
                                    break;
                                case 7:
                                    VersionImage = VersionImage.Equals("") ? "NutritionEducation.png" : VersionImage;
                                    break;
                                case 8:
                                    VersionImage = VersionImage.Equals("") ? "menu_web.png" : VersionImage;
                                    break;
                                case 9:
                                    VersionImage = VersionImage.Equals("") ? "menu_pushnotification.png" : VersionImage;
                                    break;
                                case 10:
                                    VersionImage = VersionImage.Equals("") ? "menu_upc.png" : VersionImage;
                                    break;
                                default:
                                    VersionImage = VersionImage.Equals("") ? "icon.png" : VersionImage;
                                    break;
                            }
                        }
                        // Each group's details are copied into its own Details. VersionInfo always
                        // takes the first detail of the first group, whichever group the loop is
                        // on.
                        if (releaseNote.GroupDetails != null)
                        {
                            Details =
                                  new ObservableCollection<MobileReleaseNoteGroupDetails>(
                                      releaseNote.GroupDetails.ToList());
                            releaseNote.Details = new ObservableCollection<MobileReleaseNoteGroupDetails>(releaseNote.GroupDetails.ToList());
                            VersionInfo = result[0]?.GroupList[0]?.GroupDetails?.FirstOrDefault()?.DetailsDescription?.ToString();
                        }
                        // Writing the resolved values onto the note itself gives each carousel
                        // page its own title and image, since the view model properties are
                        // overwritten on the next group.
                        releaseNote.Title = ReleaseVersionTitle;
                        releaseNote.VersionImage = VersionImage;
                    }

                }
            }
            else
            {
                WCCPush(NavigationType.ONBOARDINGPERMISSIONNAVIGATION);
            }
            IsBusy = false;
        }

        /// <summary>
        /// With three notes, Continue moves the position 0 to 1 to 2, and the next press navigates
        /// to onboarding permissions. When no fetch has set ReleaseNote, the press also navigates
        /// to onboarding permissions.
        /// </summary>
        void ChangeCarouselViewPosition()
        {
            
            if (_releaseNote != null && CarouselViewPosition < _releaseNote.Count-1)
                CarouselViewPosition++;
            else
                WCCPush(NavigationType.ONBOARDINGPERMISSIONNAVIGATION);
        }

        /// <summary>
        /// A new Command is built on every read of this property; each press either advances the
        /// carousel or leaves it.
        /// </summary>
        public ICommand ContinueCommand
        {
            get
            {
                return new Command(() =>
                {
                    IConfiguration configuration = DependencyService.Get<IConfiguration>();
                   
                    ChangeCarouselViewPosition();
                        
                });
            }
        }

        /// <summary>
        /// Skip goes to onboarding permissions from any carousel position without touching
        /// PreviousAppVersion; only cleanup records that.
        /// </summary>
        public ICommand SkipCommand
        {
            get
            {
                return new Command(async () =>
                {  WCCPush(NavigationType.ONBOARDINGPERMISSIONNAVIGATION);
                });
            }
        }

       
    }

    /// <summary>
    /// Wraps a copied list of note groups in an ObservableCollection that raises a notice when the
    /// whole collection is replaced; GetVersionInformation indexes it by DetailGroup.
    /// </summary>
    public class ReleaseNoteItemList : INotifyPropertyChanged
    {
        /// <summary>
        /// Writing this field directly bypasses the Items notice.
        /// </summary>
        public ObservableCollection<MobileReleaseGroupNotes> _items;
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<MobileReleaseGroupNotes> Items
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
        /// Copies the given list item by item, so later changes to the source list do not reach
        /// Items; a null list throws at the foreach.
        /// </summary>
        public ReleaseNoteItemList(List<MobileReleaseGroupNotes> itemList)
        {
            Items = new ObservableCollection<MobileReleaseGroupNotes>();
            foreach (MobileReleaseGroupNotes item in itemList)
            {
                this.Items.Add(item);
            }

        }

    }
}
