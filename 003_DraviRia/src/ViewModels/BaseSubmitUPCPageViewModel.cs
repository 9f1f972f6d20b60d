/*
 * Drives a three-step screen that photographs a scanned UPC's product front and nutrition label,
 * collects a description of up to 100 characters, and submits them to a web service. TitleLabel
 * marks the step: the screen 1 title means the product photo, the screen 22 title means the
 * nutrition photo, and the screen 3 title means description and submit. The photo bytes are read
 * from the IConfiguration service resolved through DependencyService, not from this class. The
 * camera view is driven through static events for flash, camera mode, visibility and session. The
 * same reset of step, flags, image bytes and description is repeated in cleanup, refresh, start
 * over and after a server response.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Windows.Input;
using Config;
using Enums;
using DraviRia.Extensions;
using Services;
using Xamarin.Forms;
using WCCExtensions.Interfaces;
using Factories;
using Interfaces;
using WCCMobileServiceAgent.Services;
using Plugin.Media;

using Xamarin.Essentials;



namespace DraviRia.ViewModels
{
    /// <summary>
    /// Screen state for UPC submission; the shared BaseViewModel supplies navigation, dialogs,
    /// IsBusy, Title and ProcessWebServiceRequest.
    /// </summary>
    public class BaseSubmitUPCPageViewModel : BaseViewModel
    {
        /// <summary>
        /// True once both photos are confirmed and the flow has reached the description step; the
        /// constructor and every reset put it back to false.
        /// </summary>
        bool _isPhotoTaken;
        public bool IsPhotoTaken
        {
            get { return _isPhotoTaken; }
            set
            {
                _isPhotoTaken = value;
                OnPropertyChanged("IsPhotoTaken");
            }
        }

        /// <summary>
        /// True while a freshly taken photo awaits Confirm or Retake.
        /// </summary>
        bool _isPhotoConfirm;
        public bool IsPhotoConfirm
        {
            get { return _isPhotoConfirm; }
            set
            {
                _isPhotoConfirm = value;
                OnPropertyChanged("IsPhotoConfirm");
            }
        }

        /// <summary>
        /// Holds either the flash-on or flash-off image path, and OnToggleFlashCommandPress reads
        /// it back to decide the current flash state, so it must never be left null.
        /// </summary>
        string _cameraFlashImage;
        public string CameraFlashImage
        {
            get { return _cameraFlashImage; }
            set
            {
                _cameraFlashImage = value;
                OnPropertyChanged("CameraFlashImage");
            }
        }

        string _cameraFlipImage;
        public string CameraFlipImage
        {
            get { return _cameraFlipImage; }
            set
            {
                _cameraFlipImage = value;
                OnPropertyChanged("CameraFlipImage");
            }
        }

        /// <summary>
        /// Step marker as well as display text; the continue and photo-taken handlers compare it
        /// with the localized titles for the current LangNum.
        /// </summary>
        string _titleLabel;
        public string TitleLabel
        {
            get { return _titleLabel; }
            set
            {
                _titleLabel = value;
                OnPropertyChanged("TitleLabel");
            }
        }

        string _textContinue;
        public string TextContinue
        {
            get { return _textContinue; }
            set
            {
                _textContinue = value;
                OnPropertyChanged("TextContinue");
            }
        }

        string _textCancel;
        public string TextCancel
        {
            get { return _textCancel; }
            set
            {
                _textCancel = value;
                OnPropertyChanged("TextCancel");
            }
        }

        string _textSubmit;
        public string TextSubmit
        {
            get { return _textSubmit; }
            set
            {
                _textSubmit = value;
                OnPropertyChanged("TextSubmit");
            }
        }

        string _textStartOver;
        public string TextStartOver
        {
            get { return _textStartOver; }
            set
            {
                _textStartOver = value;
                OnPropertyChanged("TextStartOver");
            }
        }

        string _textSubmitDescription;
        public string TextSubmitDescription
        {
            get { return _textSubmitDescription; }
            set
            {
                _textSubmitDescription = value;
                OnPropertyChanged("TextSubmitDescription");
            }
        }

        /// <summary>
        /// Backing field; the setter below keeps it non-null and at most 100 characters.
        /// </summary>
        string _textdescription;
        public string TextDescription
        {
            get { return _textdescription; }
            set
            {
                // A null value is stored as "" with a count of 100. Longer input is cut: 130
                // characters keep the first 100 and show 0 remaining, while 40 characters show 60
                // remaining.
                if (value != null)
                {
                    if (value.Length > 100)
                    {
                        _textdescription = value.Substring(0, 100);
                        CharactersRemaining = string.Format("{0} : {1}", BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum], 100 - _textdescription.Length);
                        OnPropertyChanged("TextDescription");
                        // Returns early so the truncated value is not replaced by the full input
                        // below.
                        return;
                    }
                    _textdescription = value;
                    CharactersRemaining = string.Format("{0} : {1}", BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum], 100 - value.Length);
                }
                else
                {
                    _textdescription = "";
                    CharactersRemaining = string.Format("{0} : {1}", BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum], 100);
                }
                OnPropertyChanged("TextDescription");
            }
        }

        bool _isFlashAvailable;
        public bool IsFlashAvailable
        {
            get { return _isFlashAvailable; }
            set
            {
                _isFlashAvailable = value;
                OnPropertyChanged("IsFlashAvailable");
            }
        }

        bool _isFrontCameraAvailable;
        public bool IsFrontCameraAvailable
        {
            get { return _isFrontCameraAvailable; }
            set
            {
                _isFrontCameraAvailable = value;
                OnPropertyChanged("IsFrontCameraAvailable");
            }
        }

        bool _isRearCameraAvailable;
        public bool IsRearCameraAvailable
        {
            get { return _isRearCameraAvailable; }
            set
            {
                _isRearCameraAvailable = value;
                OnPropertyChanged("IsRearCameraAvailable");
            }
        }

        /// <summary>
        /// Camera the view should show; set from the hardware report and flipped by the mode
        /// toggle.
        /// </summary>
        PhoneCameraType _currentCameraModeType;
        public PhoneCameraType CurrentCameraModeType
        {
            get { return _currentCameraModeType; }
            set
            {
                _currentCameraModeType = value;
                OnPropertyChanged("CurrentCameraModeType");
            }
        }

        /// <summary>
        /// Preview of the product photo, built when a photo is taken on step 1.
        /// </summary>
        ImageSource _productImage;
        public ImageSource ProductImage
        {
            get { return _productImage; }
            set
            {
                _productImage = value;
                OnPropertyChanged("ProductImage");
            }
        }

        /// <summary>
        /// Preview of the nutrition label photo, built when a photo is taken on step 2.
        /// </summary>
        ImageSource _nutrionInformationImage;
        public ImageSource NutrionInformationImage
        {
            get { return _nutrionInformationImage; }
            set
            {
                _nutrionInformationImage = value;
                OnPropertyChanged("NutrionInformationImage");
            }
        }

        Xamarin.Forms.Image _currentImage;
        public Xamarin.Forms.Image CurrentImage
        {
            get { return _currentImage; }
            set
            {
                _currentImage = value;
                OnPropertyChanged("CurrentImage");
            }
        }

        string _textUPCProduct;
        public string TextUPCProduct
        {
            get { return _textUPCProduct; }
            set
            {
                _textUPCProduct = value;
                OnPropertyChanged("TextUPCProduct");
            }
        }

        string _textUPCNutrionInformation;
        public string TextUPCNutrionInformation
        {
            get { return _textUPCNutrionInformation; }
            set
            {
                _textUPCNutrionInformation = value;
                OnPropertyChanged("TextUPCNutrionInformation");
            }
        }

        /// <summary>
        /// Localized "characters remaining : n" text, rebuilt by each TextDescription set.
        /// </summary>
        string _charactersRemaining;
        public string CharactersRemaining
        {
            get { return _charactersRemaining; }
            set
            {
                _charactersRemaining = value;
                OnPropertyChanged("CharactersRemaining");
            }
        }

        int CharactersRemainingCount;
        /// <summary>
        /// Platform camera service resolved in the constructor; it can be null, and the constructor
        /// skips the camera settings request in that case.
        /// </summary>
        public IDeviceCamera myDevice;
        /// <summary>
        /// These static events are shared by every instance. Each starts with an empty delegate so
        /// raising it with no subscriber does not throw a null reference.
        /// </summary>
        public static event ToggleFlashChangeEventHandler OnToggleFlashChange = delegate { };
        public static event ToggleCameraChangeEventHandler OnToggleCameraModeChange = delegate { };
        public static event ToggleCameraVisibilityChangeEventHandler OnToggleCameraVisibilityChange = delegate { };

        public static event ToggleCameraVisibilityChangeEventHandler2 OnToggleCameraVisibilityChange2 = delegate { };
        public static event ToggleCameraSession OnToggleCameraSession = delegate { };

        /// <summary>
        /// Loads localized texts indexed by LangNum, asks the device for its camera capabilities,
        /// and subscribes to the Refresh and Cleanup messages.
        /// </summary>
        public BaseSubmitUPCPageViewModel(
            INavigator navigator,
            IService service,
            IDialogProvider dialogProvider,
            IViewFactory viewFactory,
            IThemeManager themeManager, 
            IAnalyticsReport analyticsreport,
            IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = BaseConfiguration.TextSubmitUPC[BaseConfiguration.LangNum];
            TextCancel = BaseConfiguration.TextRetake[BaseConfiguration.LangNum];
            TextContinue = BaseConfiguration.TextConfirm[BaseConfiguration.LangNum];
            TextStartOver = BaseConfiguration.TextStartOver[BaseConfiguration.LangNum];
            TextSubmit = BaseConfiguration.TextSubmit[BaseConfiguration.LangNum];
            TextSubmitDescription = BaseConfiguration.TextSubmitDescriptionLabel[BaseConfiguration.LangNum];
            TextUPCProduct = BaseConfiguration.TextUPCProduct[BaseConfiguration.LangNum];
            TextUPCNutrionInformation = BaseConfiguration.TextUPCNutrionInfo[BaseConfiguration.LangNum];
            IsPhotoTaken = true;
            // Starts the counter at the full 100 because the description is empty.
            CharactersRemaining = string.Format("{0} : {1}", BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum], 100);
            // Flash starts in the off state; the flash toggle depends on this value being set.
            CameraFlashImage = BaseConfiguration.phoneFlashOFFImage;
            TitleLabel = BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum];
            myDevice = DependencyService.Get<IDeviceCamera>();
            if (myDevice != null)
            {
                // Subscribe before requesting, so a report that arrives during the call is not
                // missed; the handler unsubscribes itself.
                myDevice.cameraSettingsObtained += CameraSettings;
                myDevice.ObtainCameraSettings();
            }
            IsPhotoTaken = false;
            // Refresh messages use a string sender and the "SubmitUPCPage" argument; each one
            // resets the screen and restarts the camera session.
            MessagingCenter.Subscribe<string, string>("Refresh", "SubmitUPCPage", (sender, arg) =>
            {
                refresh();
            });
            MessagingCenter.Subscribe<string, string>("Cleanup", "SubmitUPCPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        /// <summary>
        /// Handles the one-time camera capability report and picks the starting camera: rear when
        /// it exists, otherwise front.
        /// </summary>
        void CameraSettings(object sender, IDeviceCameraEventArgs e)
        {
            // Unsubscribes first so the report is handled only once per instance.
            myDevice.cameraSettingsObtained -= CameraSettings;

            IsFlashAvailable = e.isFlashAvailable;

            IsRearCameraAvailable = e.isRearCameraAvailable;

            IsFrontCameraAvailable = e.isFrontCameraAvailable;

            // With both cameras, rear is chosen and the view is told, so the flip control can
            // switch later.
            if (IsFrontCameraAvailable && IsRearCameraAvailable)
            {
                CameraFlipImage = BaseConfiguration.phoneCameraFLIPImage;
                CurrentCameraModeType = PhoneCameraType.REAR;
                OnToggleCameraModeChange(PhoneCameraType.REAR);
            }
            else
            {
                // With rear only, the mode is set without raising OnToggleCameraModeChange. With
                // neither camera, front is chosen and announced.
                if (IsRearCameraAvailable)
                    CurrentCameraModeType = PhoneCameraType.REAR;
                else
                {
                    CurrentCameraModeType = PhoneCameraType.FRONT;
                    OnToggleCameraModeChange(PhoneCameraType.FRONT);
                }
                CameraFlipImage = BaseConfiguration.phoneCameraFLIPImage;
            }
            OnPropertyChanged("CameraFlipImage");
        }

        /// <summary>
        /// Resets to step 1, drops both stored photos and clears the description; unlike refresh it
        /// leaves the camera session alone.
        /// </summary>
        protected void cleanup()
        {
            var _fileservice = DependencyService.Get<IConfiguration>();

            TitleLabel = BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum];
            IsBusy = false;
            IsPhotoTaken = false;
            IsPhotoConfirm = false;
            _fileservice.UPCProductImageByteArray = null;
            _fileservice.UPCNutrionInfoImageByteArray = null;
            // Setting the description through the property also resets the counter to 100.
            TextDescription = "";
        }

        /// <summary>
        /// Parameterless constructor; it skips texts, camera detection and message subscriptions.
        /// </summary>
        public BaseSubmitUPCPageViewModel() { }
        /// <summary>
        /// Builds the request fields for the two UPC request types; any other type gets an empty
        /// RequestParams.
        /// </summary>
        public override WCCMobileServiceAgent.Models.RequestParams AppendPayLoad(Enums.WebServiceRequestType requestType)
        {
            var UPC_DATA = new WCCMobileServiceAgent.Models.RequestParams();

            if (requestType == WebServiceRequestType.UPCSUBMIT)
            {
                // Both image byte arrays must be set before a UPCSUBMIT request; a null array
                // makes the encoding calls below throw.
                var _fileservice = DependencyService.Get<IConfiguration>();
                var product = Encoding.UTF8.GetString(_fileservice.UPCProductImageByteArray, 0, _fileservice.UPCProductImageByteArray.Length);
                var Nutrion = Encoding.UTF8.GetString(_fileservice.UPCNutrionInfoImageByteArray, 0, _fileservice.UPCNutrionInfoImageByteArray.Length);
                // The photos go out as Base64 text in the UPCFrontImage and UPCNutritionLabel
                // fields.
                var upcproductImageBase64 = Convert.ToBase64String(_fileservice.UPCProductImageByteArray);
                var upcNutritionImageBase64 = Convert.ToBase64String(_fileservice.UPCNutrionInfoImageByteArray);
                UPC_DATA.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                // The code comes from the current user singleton, so a UPC must have been scanned
                // before submit.
                UPC_DATA.Add("UPCCode", CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode);
                UPC_DATA.Add("UPCDescription", TextDescription);
                UPC_DATA.Add("UPCFrontImage", upcproductImageBase64);
                UPC_DATA.Add("UPCNutritionLabel", upcNutritionImageBase64);


            }
            // The status query sends the same token and code under the key "UPC", plus EffDateCode
            // and the language code for LangNum.
            if (requestType == WebServiceRequestType.UPCSTATUS)
            {
                UPC_DATA.Add("Token", CurrentUserSingleton.Instance.CurrentUser.UserToken);
                UPC_DATA.Add("UPC", CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode);
                UPC_DATA.Add("EffDateCode", BaseConfiguration.EffDateCode);
                UPC_DATA.Add("Language", BaseConfiguration.LangCodeList[BaseConfiguration.LangNum]);

            }
            return UPC_DATA;
        }


        /// <summary>
        /// Sets FaTitle before the base refresh runs, then performs the same reset as cleanup and
        /// restarts the camera session.
        /// </summary>
        public override void refresh()
        {
            FaTitle = BaseConfiguration.TextSubmitUPC[BaseConfiguration.LangNum];
            base.refresh();

            var _fileservice = DependencyService.Get<IConfiguration>();

            TitleLabel = BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum];
            IsBusy = false;
            IsPhotoTaken = false;
            IsPhotoConfirm = false;
            _fileservice.UPCProductImageByteArray = null;
            _fileservice.UPCNutrionInfoImageByteArray = null;
            TextDescription = "";

            // Raised last, so the camera starts only after the flags and step are back at step 1.
            OnToggleCameraSession(true);
        }

        /// <summary>
        /// Flash state is read from CameraFlashImage. Off with flash hardware switches to on; off
        /// without it shows a not-supported alert and stays off. Any other value switches to off.
        /// </summary>
        void OnToggleFlashCommandPress()
        {
            if ((CameraFlashImage.Equals(BaseConfiguration.phoneFlashOFFImage)))
            {
                if (IsFlashAvailable)
                {
                    CameraFlashImage = BaseConfiguration.phoneFlashONImage;
                    OnToggleFlashChange(PhoneFlashType.ON);
                }
                else
                {
                    _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextDeviceNotSupportedForFlash[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                }

            }
            else
            {
                CameraFlashImage = BaseConfiguration.phoneFlashOFFImage;
                OnToggleFlashChange(PhoneFlashType.OFF);

            }
        }

        /// <summary>
        /// Flips between front and rear only when both exist. Otherwise an alert names the missing
        /// camera. If neither exists, the front camera alert is shown because that check comes
        /// first.
        /// </summary>
        void OnToggleCameraModeCommandPress()
        {
            if (IsFrontCameraAvailable && IsRearCameraAvailable)
            {
                CameraFlipImage = BaseConfiguration.phoneCameraFLIPImage;
                // Example: with mode FRONT the toggle sets REAR, and the view receives REAR.
                CurrentCameraModeType = (CurrentCameraModeType == PhoneCameraType.FRONT) ? PhoneCameraType.REAR : PhoneCameraType.FRONT;
                OnToggleCameraModeChange(CurrentCameraModeType);
            }
            else
            {
                if (!IsFrontCameraAvailable)
                {
                    _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextDeviceNotSupportedForFrontCamera[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                }
                else
                {
                    _dialogProvider.DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], BaseConfiguration.TextDeviceNotSupportedForRearCamera[BaseConfiguration.LangNum] + ".", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                }
            }

        }

        /// <summary>
        /// Starts the submit without awaiting it, so the command returns at once.
        /// </summary>
        async void OnSubmitUPCCommandPress()
        {
            UPCSubmit();
        }

        /// <summary>
        /// Tells the view to show or hide the camera according to IsPhotoTaken. When the flow is
        /// still on a photo step, it resets the camera choice with the same rules as
        /// CameraSettings.
        /// </summary>
        void OnToggleCameraViewCommandPress()
        {
            OnToggleCameraVisibilityChange(IsPhotoTaken);
            if (IsPhotoTaken == false)
            {
                if (IsFrontCameraAvailable && IsRearCameraAvailable)
                {
                    CameraFlipImage = BaseConfiguration.phoneCameraFLIPImage;
                    CurrentCameraModeType = PhoneCameraType.REAR;
                    OnToggleCameraModeChange(PhoneCameraType.REAR);
                }
                else
                {
                    if (IsRearCameraAvailable)
                        CurrentCameraModeType = PhoneCameraType.REAR;
                    else
                    {
                        CurrentCameraModeType = PhoneCameraType.FRONT;
                        OnToggleCameraModeChange(PhoneCameraType.FRONT);
                    }
                    CameraFlipImage = BaseConfiguration.phoneCameraFLIPImage;
                }

                OnPropertyChanged("CameraFlipImage");
            }

        }

        /// <summary>
        /// Confirms the current photo and moves on. From step 1 it goes to step 2, and the camera
        /// is shown again because IsPhotoTaken is still false. From step 2 it sets IsPhotoTaken,
        /// goes to step 3, and the second visibility event receives false.
        /// </summary>
        void OnContinueSubmitUPCCommandPress()
        {
            IsPhotoConfirm = false;
            // TitleLabel must be non-null here; the localized titles are compared for the current
            // LangNum, so a language change mid-flow would match neither step.
            if (TitleLabel.Equals(BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum]))
            {
                TitleLabel = BaseConfiguration.UPCScreen22Title[BaseConfiguration.LangNum];

            }
            else if (TitleLabel.Equals(BaseConfiguration.UPCScreen22Title[BaseConfiguration.LangNum]))
            {
                IsPhotoTaken = true;
                TitleLabel = BaseConfiguration.UPCScreen3Title[BaseConfiguration.LangNum];
            }
            // IsPhotoConfirm was just cleared, so on a photo step the view receives false.
            if (IsPhotoTaken == false)
            {
                OnToggleCameraVisibilityChange(IsPhotoConfirm);

            }
            else
            {
                OnToggleCameraVisibilityChange(IsPhotoTaken);
                OnToggleCameraVisibilityChange2(false);
            }
        }

        /// <summary>
        /// Retake: it drops the confirm state and raises the visibility event with false while on a
        /// photo step, or with true once both photos are done. The stored bytes are not cleared
        /// here.
        /// </summary>
        void OnCancelSubmitUPCCommandPress()
        {
            IsPhotoConfirm = false;
            if (IsPhotoTaken == false)
            {
                OnToggleCameraVisibilityChange(IsPhotoConfirm);

            }
            else
            {
                OnToggleCameraVisibilityChange(IsPhotoTaken);
            }
        }

        /// <summary>
        /// Returns to step 1 and drops both photos and the description; it raises the visibility
        /// event with false but, unlike refresh, does not restart the camera session.
        /// </summary>
        void OnStartOverSubmitUPCCommandPress()
        {
            var _fileservice = DependencyService.Get<IConfiguration>();

            TitleLabel = BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum];
            IsPhotoTaken = false;
            IsPhotoConfirm = false;
            _fileservice.UPCProductImageByteArray = null;
            _fileservice.UPCNutrionInfoImageByteArray = null;
            TextDescription = "";

            OnToggleCameraVisibilityChange(IsPhotoTaken);
        }

        /// <summary>
        /// Enters confirm state and builds a preview for the current step from the bytes held by
        /// IConfiguration. On step 3 neither branch matches and only the visibility event is
        /// raised.
        /// </summary>
        void OnPhotoTakenCommandPress()
        {
            IsPhotoConfirm = true;

            var config = DependencyService.Get<IConfiguration>();

            if (TitleLabel.Equals(BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum]))
            {

                // The stream factory reads config when the image source asks for a stream, not
                // when this command runs, so it uses whatever bytes are stored at that moment.
                ProductImage = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(config.UPCProductImageByteArray);
                });
            }
            else if (TitleLabel.Equals(BaseConfiguration.UPCScreen22Title[BaseConfiguration.LangNum]))
            {

                NutrionInformationImage = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(config.UPCNutrionInfoImageByteArray);
                });
            }
            // IsPhotoConfirm is true here, so the view is told to show the confirm state.
            OnToggleCameraVisibilityChange(IsPhotoConfirm);
        }

        /// <summary>
        /// Requires a non-empty description. It sends UPCSUBMIT and sorts the reply by the text of
        /// its first element. Any non-null reply resets the screen and goes to the menu; a null
        /// reply only shows an alert and keeps the photos for a retry.
        /// </summary>
        public override async void UPCSubmit()
        {
            var config = DependencyService.Get<IConfiguration>();
            // An empty description raises a validation error and no request is sent.
            if (TextDescription == null || TextDescription == "")
            {
                ShowValidationError(BaseConfiguration.TextPleaseenterDescription[BaseConfiguration.LangNum]);
            }
            else
            {

                // The result is cast to string[], so ProcessWebServiceRequest must return that
                // type or null for this cast to succeed.
                var responseUser = (string[])await ProcessWebServiceRequest(WebServiceRequestType.UPCSUBMIT);

                if (responseUser != null)
                {

                    // The match ignores case: a reply such as "ORA: Unique Constraint violated" is
                    // reported as an existing UPC code.
                    if (responseUser[0].ToLower().Contains("unique constraint"))
                    {
                        await _dialogProvider.DisplayAlert(BaseConfiguration.TextFailure[BaseConfiguration.LangNum], "UPC Code already Exist", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    }
                    else if (responseUser[0].ToLower().Contains("cannot insert null"))
                    {
                        await _dialogProvider.DisplayAlert(BaseConfiguration.TextFailure[BaseConfiguration.LangNum], "Please enter UPC Code and UPC Descrpition.", BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    }

                    else
                    {
                        await _dialogProvider.DisplayAlert(BaseConfiguration.TextSuccess[BaseConfiguration.LangNum], BaseConfiguration.TextUPCSubmittedSuccessfully[BaseConfiguration.LangNum], BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    }
                    // This reset runs after the success alert and after both failure alerts, so
                    // the user is always sent back to the menu.
                    TitleLabel = BaseConfiguration.UPCScreen1Title[BaseConfiguration.LangNum];
                    IsBusy = false;
                    IsPhotoTaken = false;
                    IsPhotoConfirm = false;
                    config.UPCProductImageByteArray = null;
                    config.UPCNutrionInfoImageByteArray = null;
                    TextDescription = "";

                    await _iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);

                }

                else
                {

                    // The failure message joins three localized pieces with spaces; IsBusy is
                    // cleared but the step and the photos are kept.
                    await _dialogProvider.DisplayAlert(BaseConfiguration.TextFailure[BaseConfiguration.LangNum], BaseConfiguration.TextFailedToSubmitUPC[BaseConfiguration.LangNum] + " " + BaseConfiguration.TextPlease[BaseConfiguration.LangNum] + " " + BaseConfiguration.Texttryagain[BaseConfiguration.LangNum], BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    IsBusy = false;
                }

            }
        }



        /// <summary>
        /// Each getter returns a new Command on every read. This one has an empty action.
        /// </summary>
        public ICommand ScanCommand
        {
            get
            {
                return new Command(() =>
                {

                });
            }
        }

        /// <summary>
        /// Runs the submit; the Command does not block repeat taps while a request is in flight.
        /// </summary>
        public ICommand SubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnSubmitUPCCommandPress();
                });
            }
        }

        /// <summary>
        /// Shows or hides the camera view according to IsPhotoTaken.
        /// </summary>
        public ICommand ToggleCameraViewCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnToggleCameraViewCommandPress();
                });
            }
        }

        /// <summary>
        /// Flips between front and rear cameras when both exist.
        /// </summary>
        public ICommand ToggleCameraModeCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnToggleCameraModeCommandPress();
                });
            }
        }

        /// <summary>
        /// Toggles the flash state held in CameraFlashImage.
        /// </summary>
        public ICommand ToggleFlashCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnToggleFlashCommandPress();
                });
            }
        }

        /// <summary>
        /// Confirms the current photo and moves to the next step.
        /// </summary>
        public ICommand ContinueSubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnContinueSubmitUPCCommandPress();
                });
            }
        }

        /// <summary>
        /// Discards the pending confirm so the photo can be retaken.
        /// </summary>
        public ICommand CancelSubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnCancelSubmitUPCCommandPress();
                });
            }
        }

        /// <summary>
        /// Goes back to step 1 and clears the photos and description.
        /// </summary>
        public ICommand StartOverSubmitUPCCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnStartOverSubmitUPCCommandPress();
                });
            }
        }

        /// <summary>
        /// Bound to the view's photo-taken action; it expects the bytes for the current step to be
        /// stored in IConfiguration already.
        /// </summary>
        public ICommand PhotoTakenCommand
        {
            get
            {
                return new Command(() =>
                {
                    OnPhotoTakenCommandPress();
                });
            }
        }
    }
}
