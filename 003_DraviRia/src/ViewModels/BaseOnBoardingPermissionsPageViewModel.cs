/*
 * Drives an onboarding carousel that walks the user through five permission requests, one page
 * each, and then moves on to login. The constructor decides from a stored "permission_count" or
 * from the configuration whether the flow is active. refresh, or ContinueCommand, builds the
 * permission list when the "PERMISSIONS_REQUESTED" preference is unset or the list is still null.
 * AllowCommand requests the current item's permission and SkipCommand does not. Both then advance
 * CarouselViewPosition, and stepping past the last item saves the count and navigates away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Config;
using Factories;
using DraviRia.Extensions;
using Interfaces;
using WCCExtensions;
using WCCExtensions.Interfaces;
using Enums;
using WCCMobileServiceAgent.Services;
using Xamarin.Forms;
using Services;
using System.Windows.Input;
using Xamarin.Essentials;

namespace DraviRia.ViewModels
{
    public class BaseOnBoardingPermissionsPageViewModel : BaseViewModel
    {
        #region Fields

        protected bool _isPermissionsInProcess;
        private ObservableCollection<PermissionModel> _permissionList;
        /// <summary>
        /// Index of the carousel item currently shown; ChangeCarouselViewPosition moves it forward
        /// one item at a time and nothing in this class resets it.
        /// </summary>
        private int _carouselViewPosition;
        #endregion

        #region Text

        public string TextSkip { get => BaseConfiguration.TextSkip[BaseConfiguration.LangNum]; }
        public string TextContinue { get => BaseConfiguration.TextContinue[BaseConfiguration.LangNum]; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is permissions in process.
        /// </summary>
        /// <value><c>true</c> if this instance is permissions in process; otherwise, <c>false</c>.</value>
        public bool IsPermissionsInProcess
        {
            get
            {
                return _isPermissionsInProcess;
            }
            set
            {
                _isPermissionsInProcess = value;
                OnPropertyChanged("IsPermissionsInProcess");
            }
        }

        public ObservableCollection<PermissionModel> PermissionList
        {
            get
            {
                return _permissionList;
            }
            set
            {
                _permissionList = value;
                OnPropertyChanged("PermissionList");
            }
        }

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

        #endregion

        public BaseOnBoardingPermissionsPageViewModel(INavigator navigator,
                                                      IService service,
                                                      IDialogProvider dialogProvider,
                                                      IViewFactory viewFactory,
                                                      IThemeManager themeManager,
                                                      IAnalyticsReport analyticsreport,
                                                      IAppContext appContext)
        : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {

            Title = BaseConfiguration.TextVersion[BaseConfiguration.LangNum];

            var configuration = DependencyService.Get<IConfiguration>();

            // A stored value of "4" turns the flow off, and any other stored value leaves the flag
            // untouched; only a missing key lets EnableOnBoardingPermissions decide.
            if (Application.Current.Properties.ContainsKey("permission_count"))
            {
                if (Application.Current.Properties["permission_count"].ToString() == "4")
                {
                    IsPermissionsInProcess = false;
                }
            }
            else
            {
                IsPermissionsInProcess = configuration.EnableOnBoardingPermissions;
            }

            MessagingCenter.Subscribe<string, string>("Refresh", "OnBoardingPermissionsPage", (sender, arg) =>
            {
                refresh();
            });

            // Unlike the refresh handler, this one listens to a "Cleanup" message.
            MessagingCenter.Subscribe<string, string>("Cleanup", "OnBoardingPermissionsPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        public BaseOnBoardingPermissionsPageViewModel()
        {

        }

        public override void refresh()
        {
            FaTitle = BaseConfiguration.TextPermission[BaseConfiguration.LangNum];
            base.refresh();
            Title = BaseConfiguration.TextPermission[BaseConfiguration.LangNum];

            // Both texts are looked up on each get using the current LangNum, so raising their
            // change events here makes bound labels pick up a language switch.
            OnPropertyChanged(nameof(TextSkip));
            OnPropertyChanged(nameof(TextContinue));

            // While the flow is active, each refresh asks for the list, but
            // RequestApplicationPermissions rebuilds it only under its own guard.
            if (IsPermissionsInProcess)
            {
                RequestApplicationPermissions();
            }
        }

        private void ChangeCarouselViewPosition()
        {
            // Example with five items: positions 0 to 3 just increment, and at position 4 the else
            // branch runs instead.
            if (CarouselViewPosition < _permissionList.Count - 1)
            {
                CarouselViewPosition++;
            }
            else if (this._permissionList.Count != 0 || this._permissionList.Count == 5)
            {
                Application.Current.Properties["permission_count"] = this._permissionList.Count;
                Application.Current.SavePropertiesAsync();

                IsPermissionsInProcess = false;
                WCCPush(NavigationType.LOGINNAVIGATION);
            }
        }

        private void cleanup()
        {

        }

        private void RequestApplicationPermissions()
        {
            // Runs when the preference has never been set or this instance has no list yet; once
            // both exist, further calls change nothing.
            if (!Preferences.ContainsKey("PERMISSIONS_REQUESTED") || _permissionList == null)
            {
                Preferences.Set("PERMISSIONS_REQUESTED", true);

                IsPermissionsInProcess = true;

                // This order is the carousel order, so position 0 is Location and position 4 is
                // Calendar.
                List<ApplicationPermissionType> _permissionTypes = new List<ApplicationPermissionType>() {
                                                                               ApplicationPermissionType.Location,
                                                                               ApplicationPermissionType.Photos,
                                                                               ApplicationPermissionType.Camera,
                                                                               ApplicationPermissionType.Notifications,
                                                                               ApplicationPermissionType.Calendar
                                                                         };

                _permissionList = new ObservableCollection<PermissionModel>();

                for (int i = 0; i < _permissionTypes.Count; i++)
                {
                    _permissionList.Add(new PermissionModel(_permissionTypes[i]));
                }

                // The field is assigned directly, bypassing the PermissionList setter, so the
                // change event for the bound carousel is raised here.
                OnPropertyChanged(nameof(PermissionList));
            }
        }

        #region Commands
        public ICommand AllowCommand
        {
            get
            {
                // Each get returns a new Command. The permission for the shown item is requested
                // and awaited before the carousel advances, so the next page appears only after
                // the request returns.
                return new Command(async () =>
                {
                    ApplicationPermissionType _permission = PermissionList[CarouselViewPosition].PermissionType;

                    await RequestPermission(_permission, false);
                    ChangeCarouselViewPosition();

                });
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Setting the flag first keeps later refresh calls requesting permissions,
                    // even when the guard stops the list from being rebuilt here.
                    IsPermissionsInProcess = true;
                    RequestApplicationPermissions();
                });
            }
        }

        public ICommand SkipCommand
        {
            get
            {
                // Advances without requesting the current permission; skipping the last item ends
                // the flow the same way Allow does.
                return new Command(async () =>
                {
                    ChangeCarouselViewPosition();
                });
            }
        }
        #endregion
    }
}
