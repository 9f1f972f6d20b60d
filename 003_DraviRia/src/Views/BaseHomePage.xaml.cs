/*
 * Builds the home screen of tiles, hides the navigation bar and the iOS safe-area inset, and gives
 * each tile one spoken label in the current language while hiding its decorative parts from screen
 * readers. A static view-model event reports the notification count, and on Android the page turns
 * it into a toolbar icon. The handler is attached in the constructor and in OnAppearing and
 * detached in OnDisappearing, so a hidden page stops reacting. Layout passes consume a one-shot
 * refresh flag on the current user, and the bound view model decides what the back button does.
 */
using ExtendedViews;
using Xamarin.Auth;
using Interfaces;
using DraviRia.Extensions;
using Enums;
using DraviRia.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace DraviRia.Views
{
    public partial class BaseHomePage : BaseGradientContentPage
    {
        /// <summary>
        /// The notification toolbar item built by OnNotificationChange; it is replaced on each
        /// count change.
        /// </summary>
        ToolbarItem item;
        public BaseHomePage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(false);

            // Attached here so a count raised before the page first appears is handled;
            // OnAppearing removes it before re-adding, which keeps a single subscription.
            BaseHomePageViewModel.OnNotificationChange += OnNotificationChange;
          
            // Each tile's title, image and background are hidden from the accessibility tree so
            // the tile container is read once, with the label set on it; the texts are arrays
            // indexed by LangNum.
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(AppointmentsTitle, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(AppointmentsImage, false);           
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(AppointmentsBG, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Appointments, Config.BaseConfiguration.TextAppointments[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(BenefitsTitle, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(BenefitsImage, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(BenefitsBG, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Benefits, Config.BaseConfiguration.TextBenefits[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(FamilyInfoBG, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(FamilyInfoImage, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(FamilyInfoTitle, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(FamilyInfo, Config.BaseConfiguration.TextLogout[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsBG, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsImage, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsTitle, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Clinics, Config.BaseConfiguration.TextClinics[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresBG, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresTitle, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresImage, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Stores, Config.BaseConfiguration.TextStores[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(UPCScanBG, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(UPCScanTitle, false);
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(UPCScanImage, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(UPCScan, Config.BaseConfiguration.TextUPCScan[Config.BaseConfiguration.LangNum]);

            // The logo text comes from the IConfiguration registered with DependencyService rather
            // than from BaseConfiguration.
            IConfiguration _config = DependencyService.Get<IConfiguration>();
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(LogoImage, _config.GetTextStateRALRIVELLogo()[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(SideMenu, Config.BaseConfiguration.TextMenu[Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(BroadcastMessages, Config.BaseConfiguration.TextNotifications[Config.BaseConfiguration.LangNum]);

            // The arrow glyph is hidden, and its button carries the educational-messages label.
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(Arrow, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(ArrowButton, Config.BaseConfiguration.TextEducationalMessagesView[Config.BaseConfiguration.LangNum]);
                     

        }
        void OnNotificationChange(string NotificationCount)
        {            
            // Other platforms ignore the count and leave their toolbar items untouched.
            if(Device.RuntimePlatform ==  "Android")
            {
                // Cleared first so each change leaves one notification item rather than stacking
                // them.
                ToolbarItems.Clear();
                string icon = string.Empty;
                // Only the exact strings "0" to "9" get a numbered icon, so "3" gives
                // PushnotificationFilename + "_3.png"; anything else, such as "12", an empty
                // string or null, falls to the shared "_X.png" icon.
                switch (NotificationCount)
                {
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
						icon = Config.BaseConfiguration.PushnotificationFilename + "_" + NotificationCount + ".png"; 
						break;
                    default:
                        icon = Config.BaseConfiguration.PushnotificationFilename + "_X.png";
                        break;
                }			
				// Tapping the icon runs the same SelectedItemCommand as OnNotificationsCommand.
				this.item = new ToolbarItem() { Name = "Notifications", Icon = icon, Order = ToolbarItemOrder.Primary, Command = new Command(() => SelectedItemCommand.Command.Execute(null)) };
                ToolbarItems.Add(item);
                ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(item, Config.BaseConfiguration.TextNotifications[Config.BaseConfiguration.LangNum]);
            }            
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps one subscription, since the constructor already
            // attached the handler and a page can appear many times; removing a handler that is
            // not attached does nothing.
            BaseHomePageViewModel.OnNotificationChange -= OnNotificationChange;
            BaseHomePageViewModel.OnNotificationChange += OnNotificationChange;
        }

        protected override void OnDisappearing()
        {
            // Detached while hidden so the static event stops rebuilding this page's toolbar.
            BaseHomePageViewModel.OnNotificationChange -= OnNotificationChange;
            base.OnDisappearing();
        }

		public BaseHomePageViewModel ViewModel => BindingContext as BaseHomePageViewModel;

        protected override void OnSizeAllocated(double width, double height)
        {
                      
            // OnSizeAllocated runs on every layout pass; the flag is cleared before the command
            // runs, so the refresh happens once each time the flag is set, even if the command
            // causes another layout.
            if (CurrentUserSingleton.Instance.CurrentUser != null)
            {
                if (CurrentUserSingleton.Instance.CurrentUser.isRefresh)
                {
                    CurrentUserSingleton.Instance.CurrentUser.isRefresh = false;
                    RefreshSelectedItemCommand.Command.Execute(null);
                }
            }

            base.OnSizeAllocated(width, height);
        }
        public void OnNotificationsCommand()
        {
            SelectedItemCommand.Command.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            // Needs BindingContext to be a BaseHomePageViewModel; the result goes back to
            // Xamarin.Forms, where true stops the default back navigation.
            return ViewModel.OnBackButtonPressed();
        }
    }
}
