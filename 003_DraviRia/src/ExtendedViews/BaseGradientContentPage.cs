using System;
using System.Windows.Input;
using Enums;
using Interfaces;
using Xamarin.Forms;

namespace ExtendedViews
{
    /// <summary>
    /// The base of the app's pages. When the page appears it sends the MessagingCenter "Refresh" message its view
    /// model listens to (named after the view model: LoginPageViewModel listens to "LoginPage"), and "…Cleanup"
    /// when it disappears. StartColor/EndColor are the page's gradient (drawn as the background colour here).
    /// </summary>
    public class BaseGradientContentPage : ContentPage
    {
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(BaseGradientContentPage), Color.Default,
            propertyChanged: (page, oldValue, newValue) => ((Page)page).BackgroundColor = (Color)newValue);
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(BaseGradientContentPage), Color.Default);

        protected IAppContext _iAppContext;

        public BaseGradientContentPage()
        {
        }

        public BaseGradientContentPage(IAppContext appContext)
        {
            _iAppContext = appContext;
        }

        public Color StartColor { get => (Color)GetValue(StartColorProperty); set => SetValue(StartColorProperty, value); }
        public Color EndColor { get => (Color)GetValue(EndColorProperty); set => SetValue(EndColorProperty, value); }

        /// <summary>The name of the view model's "Refresh" message.</summary>
        string MessageName => BindingContext?.GetType().Name.Replace("ViewModel", "");

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (MessageName != null)
            {
                MessagingCenter.Send<string, string>("Refresh", MessageName, MessageName);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (MessageName != null)
            {
                MessagingCenter.Send<string, string>("Cleanup", MessageName + "Cleanup", MessageName);
            }
        }

        /// <summary>Shows the page of the default menu item.</summary>
        public void DefaultMenuNavigation()
        {
            _iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);
        }
    }

    public class BaseGradientContentPage2 : BaseGradientContentPage
    {
        public BaseGradientContentPage2()
        {
        }

        public BaseGradientContentPage2(IAppContext appContext) : base(appContext)
        {
        }
    }

    public class BaseLoginGradientContentPage : BaseGradientContentPage
    {
        public BaseLoginGradientContentPage(IAppContext appContext) : base(appContext)
        {
        }
    }

    /// <summary>The side menu's page; a MasterDetailPage's Master needs a title before it is shown.</summary>
    public class BaseMenuGradientConentPage : BaseGradientContentPage
    {
        public BaseMenuGradientConentPage(IAppContext appContext) : base(appContext)
        {
            Title = "Menu";
        }
    }

    /// <summary>
    /// A page showing the phone's camera preview (drawn by the platform's renderer). OnPhotoCapture takes the photo
    /// for the button that was pressed and runs PhoneTakenCommand; the OnToggle… hooks are the renderer's.
    /// </summary>
    public class CameraGradientContentPage : BaseGradientContentPage
    {
        public CameraGradientContentPage()
        {
            OnPhotoCapture = (sender, e) => OnCaptureImage?.Invoke(sender, e);
        }

        public ICommand PhoneTakenCommand { get; set; }
        public event EventHandler OnCaptureImage;
        public EventHandler OnPhotoCapture { get; set; }

        public virtual void OnToggleCameraVisibility(object page, bool isVisible) { }
        public virtual void OnToggleCameraVisibility2(object page, bool isVisible) { }
        public virtual void OnToggleFrontBackCamera(object page, PhoneCameraType cameraType) { }
        public virtual void OnToggleCameraSessionOnOff(object page, bool isOn) { }
    }
}
