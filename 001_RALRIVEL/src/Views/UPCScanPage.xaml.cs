/*
 * Code-behind for a UPC scan page. The constructor that takes an app context sets screen-reader
 * labels from text arrays indexed by the current language. Each time a non-null binding context is
 * set, it subscribes to a static toggle event on BaseUPCScanPageViewModel, which swaps the page
 * content between an info view and the scroll view. Back presses are handed to the bound view
 * model, and each appearance sets navigation bar visibility from a configuration flag.
 */
using Autofac;
using RALRIVEL.ViewModels;
using ExtendedViews;
using System.Runtime.CompilerServices;
using Lottie.Forms;
using Config;
using Xamarin.Forms.Internals;
using System.Linq;

using Xamarin.Forms;
using Interfaces;
using DraviRia.Views;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;

namespace RALRIVEL.Views
{
    public partial class UPCScanPage : ExtendedViews.BaseGradientContentPage
    {
        ContentView contentView;
        /// <summary>
        /// Resolved when the page is constructed; it supplies the not-approved label texts.
        /// </summary>
        readonly IConfiguration config = DependencyService.Get<IConfiguration>();

        public UPCScanPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the binding context is not a UPCScanPageViewModel.
        /// </summary>
        UPCScanPageViewModel ViewModel => BindingContext as UPCScanPageViewModel;

        //Accessibility for scanned food items
        public UPCScanPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            //Accessibility for food scan icon from Upc Pages
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(imgBarCode, false);
            // Every label is read at index LangNum, so each text array needs an entry for the
            // active language index.
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(EligibleImage, global::Config.BaseConfiguration.TextEligibleImage[global::Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(BenefitItemImage, global::Config.BaseConfiguration.TextBenefitImage[global::Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(btnSubmit, global::Config.BaseConfiguration.TextSubmitUPC[global::Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(btnFullScan, global::Config.BaseConfiguration.TextUPCScan[global::Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(btnScan, global::Config.BaseConfiguration.TextUPCScan[global::Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(lblUPCNotAprvd1, config.GetTextUPCNotRALRIVELApproved1()[global::Config.BaseConfiguration.LangNum]);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(lblUPCDisclaimer, config.GetTextUPCNotApprovedDisclaimer()[global::Config.BaseConfiguration.LangNum]);

            // Removing the handler before adding it keeps one subscription even when the binding
            // context changes several times.
            this.BindingContextChanged += (sender, e) =>
            {
                if (this.BindingContext != null)
                {
                    BaseUPCScanPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
                    BaseUPCScanPageViewModel.OnToggleValueChange += OnToggleInfoScreen;
                }
            };
        }

        /// <summary>
        /// The view model's return value decides whether the back press counts as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Override Back button on UPC Status Page to meet requirement for shoppers to get back to the category where desired product was scanned
            return ViewModel.OnBackButtonPressed();
        }

        /// <summary>
        /// A value of 1 builds a new info view on every call, and 0 restores the scroll view; any
        /// other value leaves the content unchanged.
        /// </summary>
        private void OnToggleInfoScreen(int value)
        {
            if (value == 1)
            {
                contentView = new BaseSubmitUPCInfoContentView();
                this.Content = contentView;
            } else if(value == 0)
            {
                Content = this.srollview;
            }
        } 
        /// <summary>
        /// Fires before this page comes to display, as the action is triggered
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When the header offset is enabled, the navigation bar is hidden; otherwise it is
            // shown.
            if (global::Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            // Sets the back button title that pages pushed on top of this one display.
            NavigationPage.SetBackButtonTitle(this, "s");
        }
    }
}
