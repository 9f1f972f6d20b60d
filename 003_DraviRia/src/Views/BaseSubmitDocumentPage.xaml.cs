/*
 * Hosts a document-submission screen on a gradient base page. The constructor loads the XAML and
 * removes six of its controls from the accessibility tree. Back-button presses are handed to the
 * bound view model. When header offset is enabled, the navigation bar is hidden each time the page
 * appears.
 */
using ExtendedViews;
using Rg.Plugins.Popup.Extensions;
using Config;
using Interfaces;
using Xamarin.Forms;

namespace DraviRia.Views
{
    public partial class BaseSubmitDocumentPage : BaseGradientContentPage
    {
        public BaseSubmitDocumentPage(IAppContext appContext) : base(appContext)
        {
            InitializeComponent();
            AccessibilityEffect.SetInAccessibleTree(Confirm, false);
            AccessibilityEffect.SetInAccessibleTree(ReUpload, false);
            AccessibilityEffect.SetInAccessibleTree(Retake, false);
            AccessibilityEffect.SetInAccessibleTree(Submit, false);
            AccessibilityEffect.SetInAccessibleTree(finalsubmit, false);
            AccessibilityEffect.SetInAccessibleTree(UploadingDone, false);

        }
        public BaseSubmitDocumentPage()
        {
        }
        protected override bool OnBackButtonPressed()
        {
            // Whatever the view model returns decides the platform back action: returning true
            // keeps the user on this page, while false lets the default back navigation run.
            return ViewModel.OnBackButtonPressed();
        }
        #region Properties

        /// <summary>
        /// Uses an as-cast, so this is null whenever the binding context is not a
        /// BaseSubmitDocumentPageViewModel.
        /// </summary>
        public ViewModels.BaseSubmitDocumentPageViewModel ViewModel => 
            BindingContext as ViewModels.BaseSubmitDocumentPageViewModel;

        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
        #endregion

    }
}
