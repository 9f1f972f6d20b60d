/*
 * Drives the upload-documents screen. It chooses between the instructions view and the
 * option-selection view, and handles the three upload options: camera, gallery and device file.
 * Each option records its source in the shared Config.BaseConfiguration flags IsCamera and
 * IsDevice and stores the chosen file as base64, with its type and sometimes its name and size, in
 * the same static configuration. It then calls DelayMenuHide, which pushes the submission page.
 * The visible view is switched by raising the static OnToggleValueChange event with 0 or 1, not by
 * navigation, and refresh, run on a MessagingCenter message, re-reads the localised texts and the
 * enable flag before choosing that view.
 */
namespace DraviRia.ViewModels
{
    using Enums;
    using Extensions;
    using Factories;
    using Interfaces;
    using Services;
    using Plugin.FilePicker;
    using Plugin.FilePicker.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Config;
    using WCCExtensions.Interfaces;
    using WCCMobileServiceAgent.Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// Its state lives partly in the IsChange, InstructionVisible and IsEnableUploadDocumentSubmit
    /// properties and partly in static Config.BaseConfiguration, which stays set after this view
    /// model moves on to the submission page.
    /// </summary>
    public class BaseUploadDocumentsPageViewModel : BaseViewModel
    {

        #region Property
        /// <summary>
        /// Each text getter indexes a per-language array by Config.BaseConfiguration.LangNum at
        /// read time, so bound labels only show a new language after refresh raises PropertyChanged
        /// for the property.
        /// </summary>
        public string Instruction
        {
            get
            {
                return Config.BaseConfiguration.TextUploadDocumentInstr[Config.BaseConfiguration.LangNum];
            }
        }

        public string InstructionStep1
        {
            get
            {
                return Config.BaseConfiguration.TextUploadDocumentStep1[Config.BaseConfiguration.LangNum];
            }
        }

        public string InstructionStep2
        {
            get
            {
                return Config.BaseConfiguration.TextUploadDocumentStep2[Config.BaseConfiguration.LangNum];
            }
        }

        public string InstructionStep3
        {
            get
            {
                return Config.BaseConfiguration.TextUploadDocumentStep3[Config.BaseConfiguration.LangNum];
            }
        }

        public string Check
        {
            get
            {
                return Config.BaseConfiguration.TextUploadDocumentCheck[Config.BaseConfiguration.LangNum];
            }
        }


        /// <summary>
        /// After refresh this holds the value of
        /// Config.BaseConfiguration.IsUploadDocumentInstruction.
        /// </summary>
        private bool _instructionVisible;

        /// <summary>
        /// Option captions use the same LangNum lookup and are re-announced in refresh alongside
        /// the instruction texts.
        /// </summary>
        public string TextUploadOption { get { return Config.BaseConfiguration.SelectUploadDocumentOption[Config.BaseConfiguration.LangNum]; } }
        public string TextUploadTakeApicture { get { return Config.BaseConfiguration.TextUploadTakeApicture[Config.BaseConfiguration.LangNum]; } }
        public string TextUploadGalleryPicture { get { return Config.BaseConfiguration.TextUploadGalleryPicture[Config.BaseConfiguration.LangNum]; } }
        public string TextUploadMyDevice { get { return Config.BaseConfiguration.TextUploadMyDevice[Config.BaseConfiguration.LangNum]; } }
        private bool _isEnableUploadDocumentSubmit;
        /// <summary>
        /// True from the moment an upload option starts until DelayMenuHide or refresh clears it.
        /// </summary>
        private bool _ischange;
        #endregion

        #region Public Property

        /// <summary>
        /// The setter raises PropertyChanged even when the value is unchanged; refresh also raises
        /// it again explicitly after choosing the view.
        /// </summary>
        public bool InstructionVisible
        {
            get
            {
                return this._instructionVisible;
            }
            set
            {
                this._instructionVisible = value;
                this.OnPropertyChanged("InstructionVisible");
            }
        }

        public bool IsEnableUploadDocumentSubmit
        {
            get
            {
                return this._isEnableUploadDocumentSubmit;
            }
            set
            {
                this._isEnableUploadDocumentSubmit = value;
                this.OnPropertyChanged("IsEnableUploadDocumentSubmit");
            }
        }

        /// <summary>
        /// Set by every upload option; refresh reads it to prefer the option view over the
        /// instructions view, then resets it to false.
        /// </summary>
        public bool IsChange
        {
            get
            {
                return this._ischange;
            }

            set
            {
                this._ischange = value;
                this.OnPropertyChanged("IsChange");
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Static, so raising it reaches every subscriber whichever instance raised it; the empty
        /// delegate lets it be invoked without a null check. In this class 0 is raised on the
        /// option-selection path and 1 on the instructions path.
        /// </summary>
        public static event ToggleValueChangeEventHandler OnToggleValueChange = delegate { };

        /// <summary>
        /// Resolved once through DependencyService when the type is first used, and shared by all
        /// instances and by the static GetFileExtension; it supplies EnableUploadDocumentSubmit and
        /// DisablePDFUpload.
        /// </summary>
        private static Interfaces.IConfiguration config = DependencyService.Get<Interfaces.IConfiguration>();
        #endregion

        #region Constructors

        /// <summary>
        /// Sets the title in the current language and subscribes to two MessagingCenter messages;
        /// the lambdas capture this instance, so the handlers act on the view model built here.
        /// </summary>
        public BaseUploadDocumentsPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext)
            : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];
            // Fires for Send calls with a string sender and the message UploadDocumentsPage; the
            // string argument is ignored.
            MessagingCenter.Subscribe<string, string>("Refresh", "UploadDocumentsPage", (sender, arg) =>
            {
                this.refresh();
            });
            // Fires for Send calls with a string sender and the message
            // UploadDocumentsPageCleanup, and runs cleanup.
            MessagingCenter.Subscribe<string, string>("Cleanup", "UploadDocumentsPageCleanup", (sender, arg) =>
            {
                this.cleanup();
            });
        }

        /// <summary>
        /// Makes no MessagingCenter subscriptions, so instances built this way are never refreshed
        /// by the UploadDocumentsPage message.
        /// </summary>
        public BaseUploadDocumentsPageViewModel()
            : base()
        {
            
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// The enable flag is read first; when it is false nothing else runs and the user is sent
        /// to the menu page. When it is true, base.refresh runs between FaTitle and Title, so Title
        /// is set again after it in the current language.
        /// </summary>
        public override void refresh()
        {
            IsEnableUploadDocumentSubmit = (config.EnableUploadDocumentSubmit);
            if (IsEnableUploadDocumentSubmit)
            {
                // FaTitle always takes index 0 of TextUploadDocument, whatever LangNum is.
                this.FaTitle = Config.BaseConfiguration.TextUploadDocument[0];
                base.refresh();
                Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];

                // Re-announces every text property so bound labels pick up a LangNum change made
                // since they were last read.
                this.OnPropertyChanged("Instruction");
                this.OnPropertyChanged("InstructionStep1");
                this.OnPropertyChanged("InstructionStep2");
                this.OnPropertyChanged("InstructionStep3");
                this.OnPropertyChanged("Check");

                this.OnPropertyChanged("TextUploadOption");
                this.OnPropertyChanged("TextUploadTakeApicture");
                this.OnPropertyChanged("TextUploadGalleryPicture");
                this.OnPropertyChanged("TextUploadMyDevice");

                // Example: IsUploadDocumentInstruction true gives the option view and writes true
                // back to the flag; false with IsChange true also gives the option view; false
                // with IsChange false gives the instructions view, raising 1.
                this.InstructionVisible = Config.BaseConfiguration.IsUploadDocumentInstruction;

                if (this.InstructionVisible)
                {
                    OnSelectOptionPage();
                }
                else if(IsChange)
                {
                    OnSelectOptionPage();
                }
                else
                {
                    OnUploadDocumentsInfo();
                }

                // IsChange is cleared only after the view is chosen, because the branch above
                // reads it.
                this.OnPropertyChanged("InstructionVisible");
                this.IsBusy = false;
                this.IsChange = false;
            }
            else
            {
                UnableUploadDocumentSubmit();
            }
        }

        private void cleanup()
        {
        }

        #endregion

        #region Overrride Methods
        /// <summary>
        /// Without a signed-in user the page is popped from the root navigation stack. With a user,
        /// IsNextPage alternates: true sends the user to the default menu and clears it, while
        /// false sets it and raises 1 to show the instructions view, so two presses from the option
        /// view leave the screen. Returns true on every path.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (CurrentUserSingleton.Instance.CurrentUser == null)
            {
                _iAppContext.RootNavigation.PopAsync();
            }
            else {
                if (Config.BaseConfiguration.IsNextPage)
                {
                    DefaultMenuNavigation();
                    Config.BaseConfiguration.IsNextPage = false;
                }
                else
                {
                    Config.BaseConfiguration.IsNextPage = true;
                    OnToggleValueChange(1);
                }
            }
            return true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Raises 1 for the instructions view and leaves IsUploadDocumentInstruction unchanged.
        /// </summary>
        private async void OnUploadDocumentsInfo()
        {
            Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];
            OnToggleValueChange(1);
        }

        /// <summary>
        /// Persists InstructionVisible into IsUploadDocumentInstruction before raising 0, so the
        /// next refresh shows the option view again when InstructionVisible was true.
        /// </summary>
        private async void OnSelectOptionPage()
        {
            Config.BaseConfiguration.IsUploadDocumentInstruction = this.InstructionVisible;
            Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];
            OnToggleValueChange(0);
        }


        /// <summary>
        /// Runs after a file has been stored. IsNextPage must take the old
        /// IsUploadDocumentInstruction before that flag is overwritten with InstructionVisible;
        /// then the submission page is pushed, 0 is raised and IsChange is cleared. The body
        /// contains no await, so it runs to the end before returning to the caller.
        /// </summary>
        protected async void DelayMenuHide()
        {
            Config.BaseConfiguration.IsNextPage = Config.BaseConfiguration.IsUploadDocumentInstruction;
            Config.BaseConfiguration.IsUploadDocumentInstruction = InstructionVisible;
            WCCPush(NavigationType.NAVIGATETOSUBMITDOCPAGE);
            OnToggleValueChange(0);
            this.IsChange = false;
        }

        /// <summary>
        /// Called from refresh when config.EnableUploadDocumentSubmit is false; navigates the root
        /// page to the default menu type.
        /// </summary>
        protected async void UnableUploadDocumentSubmit()
        {
            await this._iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);
        }

        #endregion

        #region Camera

        /// <summary>
        /// Marks the camera as the source, then checks camera permission per platform. On iOS a
        /// picture is taken through BaseCameraViewModel when permission was granted at the check or
        /// by a fresh request in the same call. On Android the
        /// picture comes from the CameraPage modal, and DelayMenuHide runs from its result handler.
        /// </summary>
        private async void ImageFromCameraOptions()
        {
            this.IsChange = true;
            Config.BaseConfiguration.IsDevice = false;
            Config.BaseConfiguration.IsCamera = true;
            if (Device.RuntimePlatform == "iOS")
            {
                // camera permission
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                {
                    // A Denied status shows the permission alert and ends the call, so neither the
                    // request nor DelayMenuHide runs.
                    if (status == PermissionStatus.Denied)
                    {
                        // Prompt the user to turn on in settings
                        // On iOS once a permission has been denied it may not be requested again from the application
                        await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextCameraPermission[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCameraPermissionDenied[Config.BaseConfiguration.LangNum]
                            , Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                        return;
                    }
                    // Reached for any other status that is not Granted; the returned status is
                    // checked below.
                    status = await Permissions.RequestAsync<Permissions.Camera>();
                }
                if (status == PermissionStatus.Granted)
                {
                    BaseCameraViewModel camera = new BaseCameraViewModel();
                    await camera.TakePicture();
                }
                else
                {
                    return;
                }
                // Runs only after a picture was attempted above, and
                // Config.BaseConfiguration.IsCancel decides whether the submission page is
                // pushed.
                if (!Config.BaseConfiguration.IsCancel)
                {
                    DelayMenuHide();
                }
            }
            if (Device.RuntimePlatform == "Android")
            {
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

                if (status != PermissionStatus.Granted)
                {
                    if (status == PermissionStatus.Denied)
                    {
                        // Prompt the user to turn on in settings
                        await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextCameraPermission[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCameraPermissionDenied[Config.BaseConfiguration.LangNum]
                            , Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                        return;
                    }
                    status = await Permissions.RequestAsync<Permissions.Camera>();
                }
                // Here the status returned by the request is checked, so a picture is taken right
                // after the user grants access.
                if (status == PermissionStatus.Granted)
                {
                    await TakePicture();
                }
            }
        }

        /// <summary>
        /// Handler for CameraPage.OnPhotoResult. It pops the camera modal first, so the page closes
        /// on both success and failure, then stores the image as base64 with a type from
        /// GetFileExtension and moves on. Any exception is swallowed and the user stays on the
        /// current view.
        /// </summary>
        private async void CameraPage_OnPhotoResult1(DraviRia.Extensions.PhotoResultEventArgs result)
        {
            try
            {
                string base64String = "";
                string fileExtension = "";
                await Application.Current.MainPage.Navigation.PopModalAsync();
                if (result.Success)
                {
                    base64String = System.Convert.ToBase64String(result.Image);
                    // The type is derived from the base64 text itself, so the stored type is an
                    // extension without a dot, such as png, unlike the dotted type stored by the
                    // device path.
                    fileExtension = GetFileExtension(base64String);
                    if (!string.IsNullOrEmpty(base64String))
                    {
                        Config.BaseConfiguration.UploadDocumentsBase64 = base64String;
                        Config.BaseConfiguration.UploadDocumentsFileType = fileExtension;
                        this.DelayMenuHide();
                    }
                }
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
        }
        /// <summary>
        /// Subscribes the result handler before pushing the modal, so the photo result reaches
        /// CameraPage_OnPhotoResult1; returns true even when pushing the modal throws.
        /// </summary>
        private async Task<bool> TakePicture()
        {
            try
            {
                CameraPage cameraPage = new CameraPage();
                cameraPage.OnPhotoResult += new CameraPage.PhotoResultEventHandler(CameraPage_OnPhotoResult1);
                await Application.Current.MainPage.Navigation.PushModalAsync(cameraPage);
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
            return true;
        }
        /// <summary>
        /// Maps the first five base64 characters, upper-cased, to an extension name through the
        /// table below, and every other prefix gives an empty string. Five base64 characters cover
        /// the first 30 bits, that is the first three bytes of the file and part of the fourth. The
        /// input needs at least five characters or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetFileExtension(string base64String)
        {
            // ToUpper makes the match case-insensitive, which is why every key is written in upper
            // case, such as /9J/4.
            switch (base64String.Substring(0, 5).ToUpper())
            {
                case "IVBOR":
                    return "png";
                case "/9J/4":
                    return "jpg";
                case "AAAAF":
                    return "mp4";
                case "0M8R4":
                    return "doc";
                case "UESDB":
                    return "docx";
                case "JVBER":
                    // When config.DisablePDFUpload is set, a PDF is treated like an unknown prefix
                    // and yields an empty string.
                    return config.DisablePDFUpload ? string.Empty : "pdf";
                case "AAABA":
                    return "ico";
                case "UMFYI":
                    return "rar";
                case "E1XYD":
                    return "rtf";
                case "U1PKC":
                    return "txt";
                // Two different prefixes both map to srt.
                case "MQOWM":
                    return "srt";
                case "77U/M":
                    return "srt";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Marks the device as the source and picks a file: Xamarin.Essentials FilePicker on
        /// Android, Plugin.FilePicker elsewhere. jpg, jpeg and png are stored with their dotted
        /// lower-case extension as the type. doc, docx and, unless config.DisablePDFUpload is set,
        /// pdf are stored with an upper-case type, the file name and a formatted size, and anything
        /// else shows the unsupported-format alert. Returns true only when DeviceOption should
        /// continue; every exception returns false.
        /// </summary>
        public async Task<bool> UploadFromDevice()
        {
            if (Device.RuntimePlatform == "Android")
            {
                try
                {
                    this.IsChange = true;
                    Config.BaseConfiguration.IsDevice = true;
                    Config.BaseConfiguration.IsCamera = false;
                    FileResult result;
                    FileInfo fileInfo;
                    var customFileType = new FilePickerFileType1(
                            new Dictionary<DevicePlatform, IEnumerable<string>>
                            {
                                { DevicePlatform.Android, config.DisablePDFUpload ? new string[] {  "application/docx", "application/doc" }
                                    : new string[] { "application/pdf", "application/docx", "application/doc" } },
                            });
                    // A cancelled pick returns null, so result.FileName throws below and the catch
                    // returns false without an alert.
                    result = await FilePicker.PickAsync(new PickOptions()
                    {
                        PickerTitle = Config.BaseConfiguration.TextUploadMyDevice[Config.BaseConfiguration.LangNum],
                        
                    });
                    // FileInfo only splits off the extension. Example: Report.DOCX gives .DOCX,
                    // lowered to .docx, and is later stored as type DOCX.
                    string filename = result.FileName;
                    fileInfo = new System.IO.FileInfo(filename);
                    string FileExtension = fileInfo.Extension.ToLower();
                    // Images skip the size checks and the file name; the stored type is the dotted
                    // extension, for example .png.
                    if (FileExtension == ".jpg" || FileExtension == ".png" || FileExtension == ".jpeg")
                    {
                        Stream stream = await result.OpenReadAsync();
                        // The buffer is sized from stream.Length, so the stream must report its
                        // length.
                        byte[] bytes = new byte[stream.Length];
                        ReadAll(stream, bytes);
                        stream.Dispose();
                        string base64 = System.Convert.ToBase64String(bytes);
                        if (!string.IsNullOrEmpty(base64))
                        {
                            Config.BaseConfiguration.UploadDocumentsBase64 = base64;
                            Config.BaseConfiguration.UploadDocumentsFileType = FileExtension;
                        }
                        return true;
                    }
                    else if (FileExtension == ".doc" || FileExtension == ".docx" || ( !config.DisablePDFUpload && FileExtension == ".pdf"))
                    {
                        if (result != null)
                        {
                            Stream stream = await result.OpenReadAsync();
                            byte[] bytes = new byte[stream.Length];
                            ReadAll(stream, bytes);
                            string base64 = System.Convert.ToBase64String(bytes);
                            if (!string.IsNullOrEmpty(base64))
                            {
                                Config.BaseConfiguration.UploadDocumentsBase64 = base64;
                                Config.BaseConfiguration.UploadDocumentsFileType = customFileType.ToString();
                            }

                            // Length is read after the bytes are copied. A zero-length file gives
                            // the must-contain alert and false. A length above
                            // Config.BaseConfiguration.MaxAllowedXMB, compared directly in bytes,
                            // gives the size alert and false.
                            long filesize = stream.Length;
                            string sizeofFile = FileSizeFormatter.FormatSize(stream.Length);
                            stream.Dispose();
                            if (filesize == 0 || String.IsNullOrEmpty(filesize.ToString()))
                            {
                                await Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum],
                                    Config.BaseConfiguration.TextFilemustcontains[Config.BaseConfiguration.LangNum] + " ",
                                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                                return false;
                            }
                            else if (filesize > Config.BaseConfiguration.MaxAllowedXMB)
                            {
                                await Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum],
                                    Config.BaseConfiguration.TextMaxDocumentFileSizeXMB[Config.BaseConfiguration.LangNum],
                                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                                return false;
                            }
                            else
                            {
                                Config.BaseConfiguration.UploadDocumentsFileName = filename;
                                // Nested conditional: .doc gives DOC, .docx gives DOCX, and the
                                // only other extension that reaches here, .pdf, gives PDF; this
                                // replaces the type written above.
                                Config.BaseConfiguration.UploadDocumentsFileType = FileExtension == ".doc" ? "DOC" : FileExtension == ".docx" ? "DOCX" : "PDF";
                                // The stored size is the FileSizeFormatter text followed by the
                                // localised limit text in parentheses.
                                Config.BaseConfiguration.UploadDocumentsFileSize = sizeofFile + "(" + Config.BaseConfiguration.TextMaxAllowedXMB[Config.BaseConfiguration.LangNum] + ")";
                            }
                            return true;
                        }
                        return true;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum],
                                                        Config.BaseConfiguration.TextDocumentformatisnotsupported[Config.BaseConfiguration.LangNum],
                                                        Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    return false;
                }
            }
            else
            {
                // Non-Android path; a null FileData from a cancelled pick returns false without an
                // alert.
                try
                {
                    this.IsChange = true;
                    Config.BaseConfiguration.IsDevice = true;
                    Config.BaseConfiguration.IsCamera = false;
                    FileData fileData = await CrossFilePicker.Current.PickFile();
                    if (fileData != null)
                    {
                        string filename = fileData.FileName;
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
                        string FileExtension = fileInfo.Extension.ToLower();
                        if (FileExtension == ".jpg" || FileExtension == ".png" || FileExtension == ".jpeg")
                        {
                            Stream stream = fileData.GetStream();
                            byte[] bytes = new byte[stream.Length];
                            ReadAll(stream, bytes);
                            stream.Dispose();
                            string base64 = System.Convert.ToBase64String(bytes);
                            if (!string.IsNullOrEmpty(base64))
                            {
                                Config.BaseConfiguration.UploadDocumentsBase64 = base64;
                                Config.BaseConfiguration.UploadDocumentsFileType = FileExtension;
                            }
                            return true;
                        }
                        else if (FileExtension == ".doc" || FileExtension == ".docx" || (!config.DisablePDFUpload && FileExtension == ".pdf"))
                        {
                            Stream stream = fileData.GetStream();
                            long filesize = stream.Length;
                            string sizeofFile = FileSizeFormatter.FormatSize(stream.Length);
                            // Only the upper limit applies here; a length exactly equal to
                            // MaxAllowedXMB is still accepted.
                            if (filesize > Config.BaseConfiguration.MaxAllowedXMB)
                            {
                                stream.Dispose();
                                await Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum],
                                    Config.BaseConfiguration.TextMaxDocumentFileSizeXMB[Config.BaseConfiguration.LangNum],
                                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                                return false;
                            }
                            else
                            {
                                Config.BaseConfiguration.UploadDocumentsBase64 = this.ConvertBase64(stream);
                                stream.Dispose();
                                Config.BaseConfiguration.UploadDocumentsFileName = filename;
                                Config.BaseConfiguration.UploadDocumentsFileType = FileExtension == ".doc" ? "DOC" : FileExtension == ".docx" ? "DOCX" : "PDF";
                                Config.BaseConfiguration.UploadDocumentsFileSize = sizeofFile + "(" + Config.BaseConfiguration.TextMaxAllowedXMB[Config.BaseConfiguration.LangNum] + ")";
                            }
                            return true;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum],
                                                            Config.BaseConfiguration.TextDocumentformatisnotsupported[Config.BaseConfiguration.LangNum],
                                                            Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                            return false;
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    return false;
                }
            }
        }
        /// <summary>
        /// Copies from the stream's current position to its end, so reading Length beforehand does
        /// not disturb it; a stream already at its end yields an empty string.
        /// </summary>
        public string ConvertBase64(Stream stream)
        {
            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }

            string base64 = System.Convert.ToBase64String(bytes);

            return base64;
        }

        internal static void ReadAll(Stream stream, byte[] bytes)
        {
            int offset = 0;
            while (offset < bytes.Length)
            {
                int count = stream.Read(bytes, offset, bytes.Length - offset);
                if (count == 0)
                {
                    break;
                }
                offset += count;
            }
        }


        /// <summary>
        /// Marks the gallery as the source, with both IsDevice and IsCamera false, and delegates to
        /// BaseCameraViewModel: SelectPicture on iOS, SelectImage on Android. On any other platform
        /// isSuccess stays false and the method returns false.
        /// </summary>
        public async Task<bool> SelectPhotoFromGallery()
        {
            this.IsChange = true;
            Config.BaseConfiguration.IsDevice = false;
            Config.BaseConfiguration.IsCamera = false;
            bool isSuccess = false;
            if (Device.RuntimePlatform == "iOS")
            {
                BaseCameraViewModel camera = new BaseCameraViewModel();
                isSuccess = await camera.SelectPicture();
            }
            if (Device.RuntimePlatform == "Android")
            {
                BaseCameraViewModel camera = new BaseCameraViewModel();
                isSuccess = await camera.SelectImage();
            }
            if (isSuccess)
            {
                return true;
            }
            return false;
        }


        #endregion

        #region Commands
        /// <summary>
        /// Each command getter builds a new Command every time it is read.
        /// </summary>
        public ICommand ContinueCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Leaves the instructions view: writes InstructionVisible into the stored flag
                    // and raises 0 for the option view.
                    OnSelectOptionPage();
                });
            }
        }

        public ICommand CameraOption
        {
            get
            {
                return new Command(async () =>
                {
                    // Not awaited; ImageFromCameraOptions moves to the submission page itself,
                    // directly on iOS or from the photo result handler on Android.
                    ImageFromCameraOptions();
                }
                );
            }
        }

        public ICommand GalleryOption
        {
            get
            {
                return new Command(async () =>
                {
                    // On success DelayMenuHide pushes the submission page; a false result leaves
                    // the user on the option view.
                    if (await SelectPhotoFromGallery())
                    {
                        this.IsChange = true;
                        DelayMenuHide();
                    }
                }
                );
            }
        }

        public ICommand DeviceOption
        {
            get
            {
                return new Command(async () =>
                {
                    // Format and size alerts are shown inside UploadFromDevice, so a false result
                    // here just stays on the option view.
                    if(await UploadFromDevice())
                    {
                        DelayMenuHide();
                    }
                }
                );
            }
        }

        public ICommand InstructionPage
        {
            get
            {
                return new Command(async () =>
                {
                    // Raises 1 to return to the instructions view without changing the stored
                    // instruction flag.
                    OnUploadDocumentsInfo();
                }
                );
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds file picker options: a title and a FilePickerFileType1 filter. Each static property
    /// builds a new instance on every read, so a change to one returned object never reaches later
    /// reads; Default leaves FileTypes null.
    /// </summary>
    public class PickOptions1
    {
        //
        // Summary:
        //     Gets the default instance of the options for picking a file. This API will
        //     pick any of the supported file types.
        public static PickOptions1 Default
        {
            get
            {
                return new PickOptions1
                {
                    FileTypes = null
                };
            }
        }

        //
        // Summary:
        //     Gets the user-defined options for picking a PDF file.
        public static PickOptions1 pdfFiles
        {
            get
            {
                return new PickOptions1
                {
                    FileTypes = FilePickerFileType1.pdfFiles
                };
            }
        }

        //
        // Summary:
        //     Gets the user-defined options for picking a DOC file.
        public static PickOptions1 docFiles
        {
            get
            {
                return new PickOptions1
                {
                    FileTypes = FilePickerFileType1.docFiles
                };
            }
        }

        //
        // Summary:
        //     Gets the user-defined options for picking a DOCX file.
        public static PickOptions1 docxFiles
        {
            get
            {
                return new PickOptions1
                {
                    FileTypes = FilePickerFileType1.docxFiles
                };
            }
        }

        //
        // Summary:
        //     The title of the picker sheet.
        public string PickerTitle
        {
            get;
            set;
        }

        //
        // Summary:
        //     The allowed file types for the picker.
        public FilePickerFileType1 FileTypes
        {
            get;
            set;
        }
    }
}
