/*
 * Drives a UPC photo-capture screen on a camera base page by relaying static view model events
 * (flash, front/back camera, two visibility flags, camera session) to the base page's camera
 * toggles. Handlers are attached when a view model is bound and again on every appearance, always
 * removing before adding. They are all detached on disappearing. The shutter button is tagged with
 * the capture step before the base capture event fires.
 */
using System;
using ExtendedViews;
using XLabs.Ioc;
using Xamarin.Forms;
using XLabs.Platform.Services.Media;
using XLabs.Forms.Controls;
using DraviRia.ViewModels;
using Config;
using Xamarin.Auth;
using Rg.Plugins.Popup.Extensions;
using Interfaces;
using WCCExtensions.Interfaces;
using Enums;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace DraviRia.Views
{
    public partial class BaseSubmitUPCPage : CameraGradientContentPage
    {
        public BaseSubmitUPCPage()
        {
            InitializeComponent();
            BackgroundColor = Color.Transparent;

            // Runs on each binding change and ignores a null context. Removing every handler
            // before adding it leaves one subscription per static event, so rebinding does not
            // relay a toggle twice.
            BindingContextChanged += (sender, e) =>
            {
                if (BindingContext == null)
                    return;

                ViewModels.BaseSubmitUPCPageViewModel.OnToggleFlashChange -= OnTogglePhoneFlash;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleFlashChange += OnTogglePhoneFlash;

                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraModeChange -= OnToggleCameraFlip;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraModeChange += OnToggleCameraFlip;


                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange -= OnToggleCameraVisibilityChange;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange += OnToggleCameraVisibilityChange;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange2 -= OnToggleCameraVisibilityChange2;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange2 += OnToggleCameraVisibilityChange2;

                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraSession -= OnToggleCameraSession;
                ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraSession += OnToggleCameraSession;

                // Passes the bound view model's PhotoTakenCommand to the base page's
                // PhoneTakenCommand.
                PhoneTakenCommand = ViewModel.PhotoTakenCommand;

                BackgroundColor = Color.Transparent;
            };

            OnCaptureImage += (sender2, e2) =>
            {

            };

            // intercepting shutter event
            PhotoShutter.Clicked += (sender, e) =>
            {
                // Tags the shot with its UPC step by comparing the title with the localized titles
                // picked by LangNum. The first screen's title sets the button text to "1" and the
                // second's sets "2". Any other title leaves the text unchanged.
                if (TitleLabel.Text.Equals(BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum]))
                {
                    (sender as Button).Text = "1";
                }
                else if (TitleLabel.Text.Equals(BaseConfiguration.UPCScreen22Title[BaseConfiguration.LangNum]))
                {
                    (sender as Button).Text = "2";
                }

                // The capture event is raised only after the tag is set, so subscribers can read
                // the step from the sender's text.
                OnPhotoCapture.Invoke(sender, e);
            };
        }

        public ViewModels.BaseSubmitUPCPageViewModel ViewModel => 
            BindingContext as ViewModels.BaseSubmitUPCPageViewModel;

        /// <summary>
        /// OnDisappearing removed the handlers, so they are added back here. Clearing them first
        /// avoids doubling up with the ones added when the binding context was set.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            UnsubscribeCameraEvents();
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleFlashChange += OnTogglePhoneFlash;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraModeChange += OnToggleCameraFlip;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange += OnToggleCameraVisibilityChange;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange2 += OnToggleCameraVisibilityChange2;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraSession += OnToggleCameraSession;
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            NavigationPage.SetBackButtonTitle(this, "");
            // This Android-only setting applies to the whole application: the window resizes when
            // the soft keyboard opens. Nothing in this page resets it when the page disappears.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UnsubscribeCameraEvents();
        }

        /// <summary>
        /// The events are static, so without this a page that has left view would stay referenced
        /// by them and keep reacting to toggles. Removing a handler that was never added has no
        /// effect.
        /// </summary>
        private void UnsubscribeCameraEvents()
        {
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleFlashChange -= OnTogglePhoneFlash;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraModeChange -= OnToggleCameraFlip;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange -= OnToggleCameraVisibilityChange;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraVisibilityChange2 -= OnToggleCameraVisibilityChange2;
            ViewModels.BaseSubmitUPCPageViewModel.OnToggleCameraSession -= OnToggleCameraSession;
        }

        private void OnTogglePhoneFlash(PhoneFlashType value)
        {
        }

        private void capturedImaged()
        {
            ViewModel.IsPhotoConfirm = true;
            OnToggleCameraVisibilityChange(ViewModel.IsPhotoConfirm);
        }

        /// <summary>
        /// This and the handlers below forward the view model's event value to the matching
        /// base-page camera toggle, passing this page as the target.
        /// </summary>
        private void OnToggleCameraVisibilityChange(bool value)
        {
            OnToggleCameraVisibility(this, value);
        }
        private void OnToggleCameraFlip(PhoneCameraType value)
        {
            OnToggleFrontBackCamera(this, value);
        }
        private void OnToggleCameraVisibilityChange2(bool value)
        {
            OnToggleCameraVisibility2(this, value);
        }
        private void OnToggleCameraSession(bool value)
        {
            OnToggleCameraSessionOnOff(this, value);
        }
    }
}
