/*
 * Scan page that switches its `Content` between the XAML scroll view `srollview` and a new
 * `BaseSubmitUPCInfoContentView`. The switch is driven by the view model's static
 * `OnToggleValueChange` event carrying 1 or 0. Because the event is static, the page subscribes
 * when its binding context is set and again on appearing, each time removing first to avoid
 * duplicates, and unsubscribes on disappearing. It also sets accessibility labels from
 * language-indexed config text and opens the benefit image in a popup when tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Lottie.Forms;
using DraviRia.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Interfaces;
using Autofac;
using DraviRia.Extensions;
using Services;
using WCCExtensions.Interfaces;
using WCCExtensions;
using ExtendedViews;

namespace DraviRia.Views
{
    public partial class BaseUPCScanPage : BaseGradientContentPage
    {
        /// <summary>
        /// Holds the most recently created info view and is replaced each time the value 1 arrives.
        /// </summary>
        ContentView contentView;
        /// <summary>
        /// This constructor only loads the XAML. It does no accessibility setup, and the event is
        /// subscribed only later in `OnAppearing` if a binding context exists.
        /// </summary>
        public BaseUPCScanPage()
        {
            this.InitializeComponent();
        }

        public BaseUPCScanPage(IAppContext iAppContext) : base(iAppContext) 
        {
            this.InitializeComponent();

            // `LangNum` must be a valid index into both text arrays, or the lookup throws.
            AccessibilityEffect.SetInAccessibleTree(EligibleButton, false);
            AccessibilityEffect.SetAccessibilityLabel(EligibleImage, Config.BaseConfiguration.TextEligibleImage[Config.BaseConfiguration.LangNum]);
            AccessibilityEffect.SetAccessibilityLabel(BenefitItemImage, Config.BaseConfiguration.TextBenefitImage[Config.BaseConfiguration.LangNum]);
            this.BindingContextChanged += (sender, e) =>
            {
                if (this.BindingContext != null)
                {
                    // Removing before adding keeps a single subscription however often the binding
                    // context changes.
                    BaseUPCScanPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
                    BaseUPCScanPageViewModel.OnToggleValueChange += OnToggleInfoScreen;
                }
            };
        }

        /// <summary>
        /// Values other than 1 and 0 are ignored.
        /// </summary>
        void OnToggleInfoScreen(int value)
        {
            if (value == 1)
            {
                contentView = new BaseSubmitUPCInfoContentView();
                // The "Refresh" message is sent after the new view is built and before it becomes
                // the page content.
                MessagingCenter.Send("SubmitUPCPage", "SubmitUPCPage", "Refresh");
                Content = contentView;
            }
            else if (value == 0)
                Content = srollview;
        }
       
        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        public BaseUPCScanPageViewModel ViewModel
        {
            get { return BindingContext as BaseUPCScanPageViewModel; }
        }

        /// <summary>
        /// The popup reuses the tapped image's source.
        /// </summary>
        async void BenefitItemImage_Tapped(object sender, EventArgs e)
        {
            var popup = new PopupImagePage(BenefitItemImage.Source);
            await PopupNavigation.Instance.PushAsync(popup);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                // The bar state is set both ways, so a value left from an earlier appearance does
                // not carry over.
                NavigationPage.SetHasNavigationBar(this, true);
            }          
            // An empty title is used on the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            if (this.BindingContext != null)
            {
                BaseUPCScanPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
                BaseUPCScanPageViewModel.OnToggleValueChange += OnToggleInfoScreen;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing stops the static event from switching this page's content while it is
            // hidden.
            BaseUPCScanPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
        }
    }
}
