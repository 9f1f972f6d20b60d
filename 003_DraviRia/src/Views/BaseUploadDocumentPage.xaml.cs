using WCCExtensions.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraviRia.Views
{
    using System.Diagnostics.CodeAnalysis;
    using Config;
    using Extensions;
    using ExtendedViews;
    using Interfaces;
    using Rg.Plugins.Popup.Services;
    using ViewModels;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;

    /// <summary>
    /// The Base upload document page.
    /// </summary>
    public partial class BaseUploadDocumentPage : BaseGradientContentPage
    {
        /// <summary>
        /// The content view.
        /// </summary>
        private ContentView contentView;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUploadDocumentPage"/> class.
        /// </summary>
        /// <param name="appContext">
        /// The app context.
        /// </param>
        public BaseUploadDocumentPage(IAppContext appContext)
            : base(appContext)
        {

            this.InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            this.BindingContextChanged += (sender, e) =>
                {
                     if (BindingContext != null)
                     {
                        BaseUploadDocumentsPageViewModel.OnToggleValueChange -= this.OnToggleInfoScreen;
                        BaseUploadDocumentsPageViewModel.OnToggleValueChange += this.OnToggleInfoScreen;
                    }
                };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUploadDocumentPage"/> class.
        /// </summary>
        public BaseUploadDocumentPage()
        {
        }

        /// <summary>
        /// The on appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext != null)
            {
                BaseUploadDocumentsPageViewModel.OnToggleValueChange -= this.OnToggleInfoScreen;
                BaseUploadDocumentsPageViewModel.OnToggleValueChange += this.OnToggleInfoScreen;
            }
        }

        /// <summary>
        /// The on disappearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            BaseUploadDocumentsPageViewModel.OnToggleValueChange -= this.OnToggleInfoScreen;
            base.OnDisappearing();
        }

        /// <summary>
        /// The on toggle info screen.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private void OnToggleInfoScreen(int value)
        {
            if (value == 1)
            {
                this.contentView = new BaseUploadDocumentInfoPage();
                Content = this.contentView;
            }
            else if (value == 0)
            {
                Content = this.GridView;
            }
        }

        /// <summary>
        /// The on back button pressed.
        /// </summary>
        /// <returns>
        /// Returns a boolean for <see cref="bool"/>.
        /// </returns>
        protected override bool OnBackButtonPressed()
        {
            if (CurrentUserSingleton.Instance.CurrentUser == null)
            {
                this._iAppContext.RootNavigation.PopAsync();
            }
            else
            {
                if (BaseConfiguration.IsNextPage)
                {
                    base.DefaultMenuNavigation();
                    BaseConfiguration.IsNextPage = false;
                }
                else
                {
                    BaseConfiguration.IsNextPage = true;
                    this.OnToggleInfoScreen(1);
                }
            }
            return true;
        }
    }
}
