/*
 * Upload page that switches its `Content` between the XAML `GridView` and a new
 * `BaseUploadDocumentsInfoPage`. The switch follows values 1 and 0 from the view model's static
 * `OnToggleValueChange` event. It subscribes on binding-context change and on appearing, removing
 * first each time, and unsubscribes on disappearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Interfaces;
using Autofac;
using DraviRia.Extensions;

using Services;
using WCCExtensions.Interfaces;
using DraviRia.ViewModels;
using ExtendedViews;

namespace DraviRia.Views
{
    public partial class BaseUploadDocumentsPage : BaseGradientContentPage
    {
        /// <summary>
        /// Holds the latest info page, which is rebuilt on every value of 1.
        /// </summary>
        ContentView contentView;
        public BaseUploadDocumentsPage(IAppContext appContext) : base(appContext)
        {
            InitializeComponent();
            // Removing before adding keeps only one handler on the static event.
            this.BindingContextChanged += (sender, e) =>
            {
                if (this.BindingContext != null)
                {
                    BaseUploadDocumentsPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
                    BaseUploadDocumentsPageViewModel.OnToggleValueChange += OnToggleInfoScreen;
                }
            };
        }

        /// <summary>
        /// This constructor neither loads XAML nor subscribes to the event.
        /// </summary>
        public BaseUploadDocumentsPage()
        {
        }

        /// <summary>
        /// Values other than 1 and 0 leave the content unchanged.
        /// </summary>
        public void OnToggleInfoScreen(int value)
        {
            if (value == 1)
            {
               
                    contentView = new BaseUploadDocumentsInfoPage();
                Content = contentView;



            }
            else if (value == 0)
            {

                // This restores the grid defined in XAML, so the grid stays alive while the info
                // page is shown.
                Content = GridView;
            }

        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }
        public BaseUploadDocumentsPageViewModel ViewModel
        {
            get { return BindingContext as BaseUploadDocumentsPageViewModel; }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.BindingContext != null)
            {
                BaseUploadDocumentsPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
                BaseUploadDocumentsPageViewModel.OnToggleValueChange += OnToggleInfoScreen;
            }
            // The navigation bar is only hidden and never explicitly shown here.
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            // An empty title is used on the back button of pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing keeps the static event from changing this page's content while it is
            // off screen.
            BaseUploadDocumentsPageViewModel.OnToggleValueChange -= OnToggleInfoScreen;
        }
    }
}
