/*
 * Drives a document upload screen: the user takes a picture with the camera, picks one from the
 * gallery or chooses a file on the device, reviews it, adds a description of at most 100
 * characters and submits it to a web service. Each source writes its result into shared static
 * fields of BaseConfiguration (UploadDocumentsBase64, UploadDocumentsFileType, file name and size,
 * plus the IsCamera, IsDevice and IsCancel flags). ReviewPageView copies those fields into
 * bindable properties and sets the visibility flags that switch the page between its review,
 * submit and success states. ConfirmCommand moves from review to submit, and SubmitDocumentCommand
 * sends the stored Base64 text, type and description. Refresh and Cleanup messages reset the
 * screen, and FileSizeFormatter turns byte counts into readable sizes for documents.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Enums;
using Services;
using Factories;
using WCCMobileServiceAgent.Models;
using WCCMobileServiceAgent.Services;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using static Config.BaseConfiguration;
using System.IO;
using Image = Xamarin.Forms.Image;
using Interfaces;
using Plugin.Media;
using DraviRia.Extensions;
using CameraPage = DraviRia.Extensions.CameraPage;
using static DraviRia.Extensions.CameraPage;
using Config;
using WCCExtensions.Interfaces;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// Every bindable setter in this class raises OnPropertyChanged unconditionally, even when the
    /// value is unchanged, so reassigning a flag re-notifies bound views.
    /// </summary>
    public class BaseSubmitDocumentPageViewModel : BaseViewModel
    {
        #region Field

        /// <summary>
        /// Visibility and mode flags bound by the page. ReviewPageView, OnConfirmCommandPress,
        /// OnSubmitDocumentCommandPress, OnDoneCommandPress and cleanup each set a different
        /// combination of them to pick which part of the page shows.
        /// </summary>
        private bool _instructionVisible, _isinstruction, _ischange, _selectoptionsvisible, _reviewdocumentVisible, _isretakeimage,
            _isreselectfromgallery, _isreupload;

        private ImageSource _selectedImage;

        private bool _extIsVisible, _imageIsVisible;
        /// <summary>
        /// These three label texts are read once, using the LangNum in effect when the instance is
        /// built. Unlike the getter-based texts below, they change only when their setters are
        /// called.
        /// </summary>
        private string _labelDocumentName = Config.BaseConfiguration.LabelDocumentName[Config.BaseConfiguration.LangNum];
        private string _labelDocumentType = Config.BaseConfiguration.LabelDocumentType[Config.BaseConfiguration.LangNum];
        private string _labelDocumentSize = Config.BaseConfiguration.LabelDocumentSize[Config.BaseConfiguration.LangNum];
        private string _documentNameText, _documentTypeText, _documentSizeText;

        private bool _isSubmitDocument;

        /// <summary>
        /// Holds the counter text built by the TextDescription setter, in the form "label :
        /// number".
        /// </summary>
        private string _charactersRemaining;
        private string _textdescription;

        private bool _issucessfullysubmit;

        private bool _isuploaded;
        /// <summary>
        /// Base64 text and type of the chosen file as shown on this page. ReviewPageView and
        /// OnConfirmCommandPress refill them from BaseConfiguration, and AppendPayLoad sends them.
        /// </summary>
        private string _base64string, _fileextension;

        #endregion

        #region Property

        /// <summary>
        /// Like the other localized texts, this getter indexes a per-language array with the
        /// current LangNum on every read. A language change therefore reaches the view only after
        /// refresh raises PropertyChanged for it.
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

        public string TextUploadOption
        {
            get
            {
                return Config.BaseConfiguration.SelectUploadDocumentOption[Config.BaseConfiguration.LangNum];
            }
        }

        public string TextUploadTakeApicture
        {
            get
            {
                return Config.BaseConfiguration.TextUploadTakeApicture[Config.BaseConfiguration.LangNum];
            }
        }

        public string TextUploadGalleryPicture
        {
            get
            {
                return Config.BaseConfiguration.TextUploadGalleryPicture[Config.BaseConfiguration.LangNum];
            }
        }

        public string TextUploadMyDevice
        {
            get
            {
                return Config.BaseConfiguration.TextUploadMyDevice[Config.BaseConfiguration.LangNum];
            }
        }

        public string ReviewFileText
        {
            get
            {
                return Config.BaseConfiguration.ReviewFileText[Config.BaseConfiguration.LangNum];
            }
        }

        public string ReviewPictureText
        {
            get
            {
                return Config.BaseConfiguration.ReviewPictureText[Config.BaseConfiguration.LangNum];
            }
        }

        public string SubmitDoumentPageText
        {
            get
            {
                return Config.BaseConfiguration.SubmitDoumentPageText[Config.BaseConfiguration.LangNum];
            }
        }

        public string LabelDescription
        {
            get
            {
                return Config.BaseConfiguration.LabelDescription[Config.BaseConfiguration.LangNum];
            }
        }

        public string PlaceHolderText
        {
            get
            {
                return Config.BaseConfiguration.PlaceHolderText[Config.BaseConfiguration.LangNum];
            }
        }

        public string YouAreDoneText
        {
            get
            {
                return Config.BaseConfiguration.YouAreDoneText[Config.BaseConfiguration.LangNum];
            }
        }

        public string SuccessMessageText
        {
            get
            {
                return Config.BaseConfiguration.SuccessMessageText[Config.BaseConfiguration.LangNum];
            }
        }

        /// <summary>
        /// Reads BaseConfiguration.DocIcon through an explicit cast to ImageSource on every access.
        /// </summary>
        public ImageSource UploadDocIcon => (ImageSource)Config.BaseConfiguration.DocIcon;

        public bool InstructionVisible
        {
            get { return _instructionVisible; }
            set
            {
                _instructionVisible = value;
                OnPropertyChanged(nameof(InstructionVisible));
            }
        }

        public bool IsInstruction
        {
            get { return _isinstruction; }
            set
            {
                _isinstruction = value;
                OnPropertyChanged(nameof(IsInstruction));
            }
        }

        /// <summary>
        /// Cleared on confirm. A cancelled device pick sets it to the current value of
        /// ReviewDocumentVisible.
        /// </summary>
        public bool IsChange
        {
            get { return _ischange; }
            set
            {
                _ischange = value;
                OnPropertyChanged(nameof(IsChange));
            }
        }

        /// <summary>
        /// Cleared by the device branch of ReviewPageView, by a successful submit and by
        /// OnDoneCommandPress.
        /// </summary>
        public bool SelectOptionsVisible
        {
            get { return _selectoptionsvisible; }
            set
            {
                _selectoptionsvisible = value;
                OnPropertyChanged(nameof(SelectOptionsVisible));
            }
        }

        public bool ReviewDocumentVisible
        {
            get { return _reviewdocumentVisible; }
            set
            {
                _reviewdocumentVisible = value;
                OnPropertyChanged(nameof(ReviewDocumentVisible));
            }
        }

        /// <summary>
        /// Set by ReviewPageView, and true only in its camera branch.
        /// </summary>
        public bool IsRetakeImage
        {
            get { return _isretakeimage; }
            set
            {
                _isretakeimage = value;
                OnPropertyChanged(nameof(IsRetakeImage));
            }
        }

        /// <summary>
        /// Set by ReviewPageView, and true only in its gallery branch, where neither IsCamera nor
        /// IsDevice is set.
        /// </summary>
        public bool IsReSelectFromGallery
        {
            get { return _isreselectfromgallery; }
            set
            {
                _isreselectfromgallery = value;
                OnPropertyChanged(nameof(IsReSelectFromGallery));
            }
        }

        /// <summary>
        /// Set by ReviewPageView, and true only in its device branch.
        /// </summary>
        public bool IsReupload
        {
            get { return _isreupload; }
            set
            {
                _isreupload = value;
                OnPropertyChanged(nameof(IsReupload));
            }
        }

        /// <summary>
        /// Preview bound by the page. ReviewPageView, OnConfirmCommandPress and StoreGalleryImage
        /// assign it a stream factory over decoded Base64 bytes.
        /// </summary>
        public ImageSource SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;
                OnPropertyChanged(nameof(SelectedImage));
            }
        }

        /// <summary>
        /// Switches between the document details panel (true) and the image preview. The six
        /// document text setters below read this flag, so it must be set before them.
        /// </summary>
        public bool ExtIsVisible
        {
            get { return _extIsVisible; }
            set
            {
                _extIsVisible = value;
                OnPropertyChanged(nameof(ExtIsVisible));
            }
        }


        /// <summary>
        /// Counterpart of ExtIsVisible: ReviewPageView sets the two to opposite values, while
        /// OnConfirmCommandPress changes only ExtIsVisible.
        /// </summary>
        public bool ImageIsVisible
        {
            get { return _imageIsVisible; }
            set
            {
                _imageIsVisible = value;
                OnPropertyChanged(nameof(ImageIsVisible));
            }
        }

        /// <summary>
        /// Stores the value only while ExtIsVisible is true and stores null otherwise. For example,
        /// setting it while a picture is previewed leaves it null even if a non-null text was
        /// passed.
        /// </summary>
        public string LabelDocumentName
        {
            get { return _labelDocumentName; }
            set
            {
                if (ExtIsVisible)
                    _labelDocumentName = value;
                else
                    _labelDocumentName = null;

                OnPropertyChanged(nameof(LabelDocumentName));
            }
        }

        /// <summary>
        /// Same gate as LabelDocumentName: when ExtIsVisible is false the passed text is dropped
        /// and null is stored.
        /// </summary>
        public string DocumentNameText
        {
            get { return _documentNameText; }
            set
            {
                if (ExtIsVisible)
                    _documentNameText = value;
                else
                    _documentNameText = null;

                OnPropertyChanged(nameof(DocumentNameText));

            }
        }

        /// <summary>
        /// Follows the same ExtIsVisible rule as the other document texts.
        /// </summary>
        public string LabelDocumentType
        {
            get { return _labelDocumentType; }
            set
            {
                if (ExtIsVisible)
                    _labelDocumentType = value;
                else
                    _labelDocumentType = null;

                OnPropertyChanged(nameof(LabelDocumentType));
            }
        }

        public string DocumentTypeText
        {
            get { return _documentTypeText; }
            set
            {
                if (ExtIsVisible)
                    _documentTypeText = value;
                else
                    _documentTypeText = null;

                OnPropertyChanged(nameof(DocumentTypeText));
            }
        }

        public string LabelDocumentSize
        {
            get { return _labelDocumentSize; }
            set
            {
                if (ExtIsVisible)
                    _labelDocumentSize = value;
                else
                    _labelDocumentSize = null;

                OnPropertyChanged(nameof(LabelDocumentSize));
            }
        }

        public string DocumentSizeText
        {
            get { return _documentSizeText; }
            set
            {
                if (ExtIsVisible)
                    _documentSizeText = value;
                else
                    _documentSizeText = null;

                OnPropertyChanged(nameof(DocumentSizeText));
            }
        }

        /// <summary>
        /// True only from ConfirmCommand until a successful submit, refresh, cleanup or
        /// OnDoneCommandPress clears it.
        /// </summary>
        public bool IsSubmitDocument
        {
            get { return _isSubmitDocument; }
            set
            {
                _isSubmitDocument = value;
                OnPropertyChanged(nameof(IsSubmitDocument));
            }
        }

        public string CharactersRemaining
        {
            get { return _charactersRemaining; }
            set
            {
                _charactersRemaining = value;
                OnPropertyChanged(nameof(CharactersRemaining));
            }
        }

        /// <summary>
        /// Caps the description at 100 characters and keeps CharactersRemaining in step. A
        /// 30-character value is stored whole with 70 remaining. A 120-character value is cut to
        /// its first 100 with 0 remaining. Null is stored as an empty string with 100 remaining.
        /// </summary>
        public string TextDescription
        {
            get { return _textdescription; }
            set
            {
                if (value != null)
                {
                    if (value.Length > 100)
                    {
                        // The early return still raises PropertyChanged, so a bound editor is
                        // pushed back to the truncated text.
                        _textdescription = (value.Substring(0, 100));
                        CharactersRemaining = string.Format("{0} : {1}", Config.BaseConfiguration.TextCharactersRemaining[Config.BaseConfiguration.LangNum], 0);
                        OnPropertyChanged(nameof(TextDescription));
                        return;
                    }
                    _textdescription = value;
                    CharactersRemaining = string.Format("{0} : {1}", Config.BaseConfiguration.TextCharactersRemaining[Config.BaseConfiguration.LangNum], (100 - value.Length));
                }
                else
                {

                    _textdescription = "";
                    CharactersRemaining = string.Format("{0} : {1}", Config.BaseConfiguration.TextCharactersRemaining[Config.BaseConfiguration.LangNum], 100);
                }
                OnPropertyChanged(nameof(TextDescription));
            }
        }

        /// <summary>
        /// True only in the success state reached after a submit returns a result. Refresh, cleanup
        /// and OnDoneCommandPress clear it.
        /// </summary>
        public bool IsSucessfullySubmit
        {
            get { return _issucessfullysubmit; }
            set
            {
                _issucessfullysubmit = value;
                OnPropertyChanged(nameof(IsSucessfullySubmit));
            }
        }

        public string SuccessIcon => Config.BaseConfiguration.SuccessIcon;

        public bool IsUploaded
        {
            get { return _isuploaded; }
            set
            {
                _isuploaded = value;
                OnPropertyChanged(nameof(IsUploaded));
            }
        }

        public string Base64String
        {
            get { return _base64string; }
            set
            {
                _base64string = value;
                OnPropertyChanged(nameof(Base64String));
            }
        }

        public string FileExtension
        {
            get { return _fileextension; }
            set
            {
                _fileextension = value;
                OnPropertyChanged(nameof(FileExtension));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the localized title and subscribes to two MessagingCenter messages that carry a
        /// string sender and a string argument. SubmitDocumentPage runs refresh, and
        /// SubmitDocumentPageCleanup runs cleanup. The string literals passed first serve as the
        /// subscriber identity the messaging center keeps for these registrations.
        /// </summary>
        public BaseSubmitDocumentPageViewModel(INavigator navigator, IService service,
            IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager,
            IAnalyticsReport analyticsreport, IAppContext appContext) :
            base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
            Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];

            MessagingCenter.Subscribe<string, string>("Refresh", "SubmitDocumentPage", (sender, arg) =>
            {
                refresh();
            });

            MessagingCenter.Subscribe<string, string>("Cleanup", "SubmitDocumentPageCleanup", (sender, arg) =>
            {
                cleanup();
            });
        }

        /// <summary>
        /// Builds an instance without passing services to the base, without a title and without the
        /// message subscriptions.
        /// </summary>
        public BaseSubmitDocumentPageViewModel()
        {

        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Re-localizes the page and returns it to the review state for whatever is currently
        /// stored in the shared BaseConfiguration upload fields.
        /// </summary>
        public override void refresh()
        {
            // FaTitle always takes the first entry of TextUploadDocument, whatever LangNum is, and
            // it is set before base.refresh runs.
            FaTitle = Config.BaseConfiguration.TextUploadDocument[0];
            base.refresh();
            Title = Config.BaseConfiguration.TextUploadDocument[Config.BaseConfiguration.LangNum];

            // These getters read LangNum on each access, so raising PropertyChanged here is what
            // makes bindings pick up text for a new language.
            OnPropertyChanged(nameof(Instruction));
            OnPropertyChanged(nameof(InstructionStep1));
            OnPropertyChanged(nameof(InstructionStep2));
            OnPropertyChanged(nameof(InstructionStep3));
            OnPropertyChanged(nameof(Check));
            OnPropertyChanged(nameof(TextUploadOption));
            OnPropertyChanged(nameof(TextUploadTakeApicture));
            OnPropertyChanged(nameof(TextUploadGalleryPicture));
            OnPropertyChanged(nameof(TextUploadMyDevice));
            OnPropertyChanged(nameof(ReviewFileText));
            OnPropertyChanged(nameof(ReviewPictureText));
            OnPropertyChanged(nameof(SubmitDoumentPageText));
            OnPropertyChanged(nameof(LabelDescription));
            OnPropertyChanged(nameof(PlaceHolderText));
            OnPropertyChanged(nameof(YouAreDoneText));
            OnPropertyChanged(nameof(SuccessMessageText));

            // The submit and success flags are cleared before ReviewPageView, which turns
            // ReviewDocumentVisible on and rebuilds the preview from the shared upload fields.
            IsSubmitDocument = false;
            IsSucessfullySubmit = false;
            ReviewPageView();

            // Re-notifies the preview and document properties even when ReviewPageView did not
            // change them.
            OnPropertyChanged(nameof(SelectedImage));
            OnPropertyChanged(nameof(ExtIsVisible));
            OnPropertyChanged(nameof(ImageIsVisible));
            OnPropertyChanged(nameof(LabelDocumentName));
            OnPropertyChanged(nameof(DocumentNameText));
            OnPropertyChanged(nameof(LabelDocumentType));
            OnPropertyChanged(nameof(DocumentTypeText));
            OnPropertyChanged(nameof(LabelDocumentSize));
            OnPropertyChanged(nameof(DocumentSizeText));
            OnPropertyChanged(nameof(CharactersRemaining));
            OnPropertyChanged(nameof(TextDescription));
            OnPropertyChanged(nameof(Base64String));
            OnPropertyChanged(nameof(FileExtension));
            IsBusy = false;
        }

        /// <summary>
        /// Runs on the SubmitDocumentPageCleanup message. It clears the description, counter,
        /// preview and document texts and hides the instruction, review, submit and success parts.
        /// The shared BaseConfiguration upload fields and Base64String are left as they are.
        /// </summary>
        private void cleanup()
        {
            // Setting TextDescription to empty writes a counter of 100, which the next line
            // replaces with an empty string.
            TextDescription = "";
            CharactersRemaining = "";
            SelectedImage = null;
            DocumentNameText = null;
            DocumentSizeText = null;
            DocumentTypeText = null;
            IsInstruction = false;
            ReviewDocumentVisible = false;
            IsSubmitDocument = false;
            IsSucessfullySubmit = false;
        }

        /// <summary>
        /// Handles the camera choice and marks the source as camera (IsDevice false, IsCamera true)
        /// so ReviewPageView takes its camera branch. On iOS the picture is taken through
        /// BaseCameraViewModel and, unless BaseConfiguration.IsCancel is set afterwards, the shared
        /// Base64 text and type are copied in and the review is shown. On Android the camera
        /// permission is checked and requested if needed, and CameraPage opens only when it is
        /// granted. Because the method is async void, callers cannot await it or observe its
        /// exceptions.
        /// </summary>
        private async void ImageFromCameraOptions()
        {
            BaseConfiguration.IsDevice = false;
            BaseConfiguration.IsCamera = true;

            if (Device.RuntimePlatform == "iOS")
            {
                BaseCameraViewModel m = new BaseCameraViewModel();
                await m.TakePicture();
                if (BaseConfiguration.IsCancel == false)
                {
                    Base64String = Config.BaseConfiguration.UploadDocumentsBase64;
                    FileExtension = Config.BaseConfiguration.UploadDocumentsFileType;
                    ReviewPageView();
                }
            }

            if (Device.RuntimePlatform == "Android")
            {
                // If the permission is denied, nothing further happens and the previous review
                // state stays.
                var permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();
                if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                {
                    permissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
                }

                if (permissionStatus == Xamarin.Essentials.PermissionStatus.Granted)
                {
                    TakePicture();
                }
            }
        }

        /// <summary>
        /// Receives the CameraPage result on Android. The modal camera page is popped first, so it
        /// closes even when the capture failed. A successful capture is converted to Base64, its
        /// type is taken from the leading characters through GetFileExtension (names without a
        /// leading dot, such as png), and both are stored in BaseConfiguration before
        /// ReviewPageView runs. Any exception is caught and dropped, leaving the shared fields
        /// unchanged.
        /// </summary>
        private async void CameraPage_OnPhotoResult1(PhotoResultEventArgs result)
        {
            try
            {
                string str = "";
                string retrievedString1 = "";

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                if (!result.Success)
                {
                    return;
                }

                str = Convert.ToBase64String(result.Image);
                // An empty image gives an empty string, and GetFileExtension then throws in
                // Substring. The catch absorbs that exception, so nothing is stored.
                retrievedString1 = GetFileExtension(str);

                if (!string.IsNullOrEmpty(str))
                {
                    Config.BaseConfiguration.UploadDocumentsBase64 = str;
                    Config.BaseConfiguration.UploadDocumentsFileType = retrievedString1;
                    ReviewPageView();
                }
            }
            catch (Exception e)
            {
                var t = e.Message;

            }
        }

        /// <summary>
        /// Opens CameraPage modally with CameraPage_OnPhotoResult1 attached to its OnPhotoResult
        /// event. PushModalAsync is not awaited, so this method returns at once and the photo
        /// arrives later through the event handler.
        /// </summary>
        void TakePicture()
        {
            try
            {
                CameraPage c = new CameraPage();
                c.OnPhotoResult += CameraPage_OnPhotoResult1;
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(c);
            }
            catch (Exception e)
            {
                var t = e.Message;
            }
        }

        /// <summary>
        /// Infers a file type from the start of Base64 text. The first five characters are
        /// upper-cased and looked up in a fixed table of prefixes, and anything not listed gives an
        /// empty string. Upper-casing lets a mixed-case start such as /9j/4 match the /9J/4 entry,
        /// and two different prefixes both map to srt. The input must be at least five characters
        /// long, because Substring throws otherwise.
        /// </summary>
        public static string GetFileExtension(string base64String)
        {
            var data = base64String.Substring(0, 5);

            switch (data.ToUpper())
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
                    return "pdf";
                case "AAABA":
                    return "ico";
                case "UMFYI":
                    return "rar";
                case "E1XYD":
                    return "rtf";
                case "U1PKC":
                    return "txt";
                case "MQOWM":
                case "77U/M":
                    return "srt";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Handles the device file choice and marks the source as device so ReviewPageView takes
        /// its device branch. It returns false when the file is refused or an exception occurs, and
        /// true otherwise, including when the picker is cancelled. Pictures (.jpg, .png, .jpeg) are
        /// read whole and stored with their dotted extension. Word and PDF files are checked
        /// against MaxAllowedXMB and stored with an upper-case type, a name and a size text. Any
        /// other extension shows an unsupported-format alert.
        /// </summary>
        public async Task<bool> UploadFromDevice()
        {
            try
            {
                BaseConfiguration.IsDevice = true;
                BaseConfiguration.IsCamera = false;

                FileData fileData = await CrossFilePicker.Current.PickFile();
                if (fileData != null)
                {
                    var fileName = fileData.FileName;
                    FileInfo fileinfo = new FileInfo(fileName);
                    // The extension is lower-cased, so a file named Photo.PNG is treated as .png.
                    var extension = fileinfo.Extension.ToLower();

                    if (extension == ".jpg" || extension == ".png" || extension == ".jpeg")
                    {
                        Stream stream = fileData.GetStream();
                        byte[] b1;
                        try
                        {
                            // The buffer is sized from stream.Length, so the picked stream must
                            // report its length; the filled buffer then comes from ReadAll.
                            b1 = new byte[stream.Length];
                            BaseUploadDocumentsPageViewModel.ReadAll(stream, b1);
                        }
                        finally
                        {
                            // The finally block disposes the stream even if reading throws.
                            stream.Dispose();
                        }
                        string data = ((System.Convert.ToBase64String(b1)));

                        if (!string.IsNullOrEmpty(data))
                        {
                            Config.BaseConfiguration.UploadDocumentsBase64 = data;
                            // The dotted extension is kept here, which is the form
                            // ReviewPageView's device branch checks for pictures.
                            Config.BaseConfiguration.UploadDocumentsFileType = extension;
                            ReviewPageView();
                        }

                        return true;
                    }
                    else if (extension == ".doc" || extension == ".pdf" || extension == ".docx")
                    {
                        Stream stream = fileData.GetStream();
                        byte[] b1 = new byte[stream.Length];
                        var size = stream.Length;
                        // FormatSize turns the byte count into text such as "1.5 MB" for the size
                        // line.
                        var formatSize = FileSizeFormatter.FormatSize(stream.Length);

                        // Files larger than MaxAllowedXMB bytes are refused after an alert, and
                        // nothing is stored. A size equal to the limit is accepted.
                        if (size > BaseConfiguration.MaxAllowedXMB)
                        {
                            stream.Dispose();
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextMaxDocumentFileSizeXMB[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                            return false;
                        }
                        else
                        {
                            Config.BaseConfiguration.UploadDocumentsBase64 = ConvertBase64(stream);
                            stream.Dispose();
                            Config.BaseConfiguration.UploadDocumentsFileName = fileName;
                            // Maps .doc, .docx and anything else reaching this branch (.pdf) to
                            // DOC, DOCX and PDF, the upper-case forms ReviewPageView matches in
                            // its document branch.
                            Config.BaseConfiguration.UploadDocumentsFileType = extension == ".doc" ? "DOC" : extension == ".docx" ? "DOCX" : "PDF";
                            // The size text ends with the localized limit text in parentheses.
                            Config.BaseConfiguration.UploadDocumentsFileSize = formatSize + "(" + Config.BaseConfiguration.TextMaxAllowedXMB[Config.BaseConfiguration.LangNum] + ")";
                            ReviewPageView();
                        }
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextDocumentformatisnotsupported[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                        return false;
                    }
                }
                else
                {
                    // A cancelled picker sets IsChange to whether a review is currently shown.
                    IsChange = ReviewDocumentVisible;
                }

                return true;
            }
            catch (Exception e)
            {
                var t = e.Message;
                return false;
            }

        }

        /// <summary>
        /// Copies the stream from its current position into memory and returns the bytes as Base64.
        /// The caller keeps ownership of the stream and disposes it.
        /// </summary>
        public string ConvertBase64(System.IO.Stream stream)
        {
            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }

            string baseStr = Convert.ToBase64String(bytes);
            return baseStr;
        }

        /// <summary>
        /// Handles the gallery choice through BaseCameraViewModel, calling SelectPicture on iOS and
        /// SelectImage on Android; on other platforms isSelected stays false. On success the review
        /// is rebuilt; otherwise StoreGalleryImage restores the earlier preview. IsCamera and
        /// IsDevice are left as earlier choices set them, so ReviewPageView takes its gallery
        /// branch only when both are false.
        /// </summary>
        public async Task<bool> SelectPhotoFromGallery()
        {
            bool isSelected = false;
            if (Device.RuntimePlatform == "iOS")
            {
                BaseCameraViewModel m = new BaseCameraViewModel();
                isSelected = await m.SelectPicture();

            }

            if (Device.RuntimePlatform == "Android")
            {
                BaseCameraViewModel m = new BaseCameraViewModel();
                isSelected = await m.SelectImage();
            }

            if (isSelected == true)
            {
                ReviewPageView();
                return true;
            }
            else
            {
                await StoreGalleryImage();
                return false;
            }
        }

        /// <summary>
        /// After a cancelled gallery pick, redisplays the picture still held in Base64String. It
        /// returns false in every case.
        /// </summary>
        public async Task<bool> StoreGalleryImage()
        {
            if (BaseConfiguration.IsCancel == true && Base64String != null)
            {
                var img = Base64String;
                byte[] data = System.Convert.FromBase64String(img);

                SelectedImage = ImageSource.FromStream(() => new MemoryStream(data));
                return false;
            }
            return false;
        }

        /// <summary>
        /// Copies the shared upload fields into Base64String and FileExtension, shows the review
        /// part, and picks the preview from the source flags. The camera branch and the gallery
        /// branch (neither flag set) show the picture with retake or reselect options. The device
        /// branch shows a picture for dotted image extensions, a details panel for DOC, PDF or
        /// DOCX, and an alert for anything else.
        /// </summary>
        private async void ReviewPageView()
        {
            ReviewDocumentVisible = true;
            Base64String = Config.BaseConfiguration.UploadDocumentsBase64;
            FileExtension = Config.BaseConfiguration.UploadDocumentsFileType;


            if (BaseConfiguration.IsCamera == true)
            {
                // With no stored Base64 text, the camera branch changes nothing beyond the review
                // flag.
                if (Base64String != null)
                {
                    ExtIsVisible = false;
                    IsReupload = false;
                    ImageIsVisible = true;
                    IsRetakeImage = true;
                    IsReSelectFromGallery = false;
                    SelectedImage = null;
                    var img = Base64String;
                    byte[] data = System.Convert.FromBase64String(img);

                    // FromStream receives a factory that wraps the same byte array in a new
                    // MemoryStream on every call, so each image load reads from the start.
                    SelectedImage = ImageSource.FromStream(() => new MemoryStream(data));
                }
            }
            else if (BaseConfiguration.IsDevice == true)
            {
                IsRetakeImage = false;
                SelectOptionsVisible = false;
                IsReSelectFromGallery = false;
                IsReupload = true;
                // Only the dotted forms written by UploadFromDevice match here. The undotted types
                // produced by the camera path fall through to the alert.
                if (FileExtension == ".jpg" || FileExtension == ".png" || FileExtension == ".jpeg")
                {
                    if (!string.IsNullOrEmpty(Base64String))
                    {
                        ExtIsVisible = false;
                        ImageIsVisible = true;
                        SelectedImage = null;
                        var img = Base64String;
                        byte[] data = System.Convert.FromBase64String(img);

                        SelectedImage = ImageSource.FromStream(() => new MemoryStream(data));
                    }
                }
                else if (FileExtension == "DOC" || FileExtension == "PDF" || FileExtension == "DOCX")
                {
                    SelectedImage = null;
                    // ExtIsVisible is set before the document texts because their setters store
                    // null while it is false.
                    ExtIsVisible = true;
                    ImageIsVisible = false;
                    DocumentNameText = Config.BaseConfiguration.UploadDocumentsFileName;
                    DocumentTypeText = FileExtension;
                    DocumentSizeText = Config.BaseConfiguration.UploadDocumentsFileSize;
                }
                else
                {
                    // ReviewDocumentVisible has already been turned on at the top of the method by
                    // the time this alert shows.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextDocumentformatisnotsupported[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                    return;
                }
            }
            else
            {
                ExtIsVisible = false;
                IsReupload = false;
                ImageIsVisible = true;
                IsRetakeImage = false;
                IsReSelectFromGallery = true;
                SelectedImage = null;
                // Base64String must be set here, because a null value makes FromBase64String
                // throw.
                var img = Base64String;
                byte[] data = System.Convert.FromBase64String(img);

                SelectedImage = ImageSource.FromStream(() => new MemoryStream(data));
            }

        }

        /// <summary>
        /// Moves from review to the submit state and rebuilds the preview from BaseConfiguration.
        /// Picture types are accepted with or without a leading dot, which covers both the camera
        /// and device forms. Every other type is shown as a document with its stored name, type and
        /// size.
        /// </summary>
        private void OnConfirmCommandPress()
        {
            ReviewDocumentVisible = false;
            IsSubmitDocument = true;
            IsChange = false;
            FileExtension = Config.BaseConfiguration.UploadDocumentsFileType;
            if (FileExtension == "jpg" || FileExtension == "png" || FileExtension == "jpeg" || FileExtension == ".jpg" || FileExtension == ".png" || FileExtension == ".jpeg")
            {
                // The document texts are cleared while ExtIsVisible may still be true. Once
                // ExtIsVisible is false, their setters would store null anyway.
                DocumentNameText = null;
                DocumentTypeText = null;
                DocumentSizeText = null;

                ExtIsVisible = false;
                Base64String = Config.BaseConfiguration.UploadDocumentsBase64;
                var img = Base64String;
                byte[] data = System.Convert.FromBase64String(img);

                SelectedImage = ImageSource.FromStream(() => new MemoryStream(data));
            }
            else
            {
                // The texts are nulled first, and the real values are written only after
                // ExtIsVisible is true, since the setters drop values while it is false.
                SelectedImage = null;
                DocumentNameText = null;
                DocumentTypeText = null;
                DocumentSizeText = null;

                ExtIsVisible = true;
                DocumentNameText = Config.BaseConfiguration.UploadDocumentsFileName;
                DocumentTypeText = Config.BaseConfiguration.UploadDocumentsFileType;
                DocumentSizeText = Config.BaseConfiguration.UploadDocumentsFileSize;
            }

        }

        /// <summary>
        /// Requires a description of at least one character, then sends the upload request while
        /// IsBusy is set. A non-null result switches to the success state and clears the
        /// description. A null result shows a failure alert and keeps the current state.
        /// </summary>
        private async void OnSubmitDocumentCommandPress()
        {
            if (string.IsNullOrEmpty(TextDescription) || TextDescription.Length < 1)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", Config.BaseConfiguration.TextPleaseenteradescriptionofthedocumentyouaresubmitting[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                return;
            }

            IsBusy = true;
            var lstResult = await ProcessWebServiceRequest(WebServiceRequestType.UPLOADDOCUMENT);

            if (lstResult != null)
            {
                IsBusy = false;
                SelectOptionsVisible = false;
                ReviewDocumentVisible = false;
                IsSubmitDocument = false;
                IsSucessfullySubmit = true;
                // Clearing the description writes a counter of 100, which the next line replaces
                // with an empty string.
                TextDescription = "";
                CharactersRemaining = "";
            }

            else
            {
                IsBusy = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Config.BaseConfiguration.TextFailed[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextUploaddocumentfailed[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
            }
        }

        /// <summary>
        /// Builds request parameters; only UPLOADDOCUMENT gets entries, and any other type returns
        /// an empty set. FileDoc and FileType come from Base64String and FileExtension as last set,
        /// so FileType is in whatever form the source produced, for example png, .jpg or PDF. A
        /// missing current user gives a null Token.
        /// </summary>
        public override RequestParams AppendPayLoad(WebServiceRequestType requestType)
        {
            var parms = new RequestParams();

            if (requestType == WebServiceRequestType.UPLOADDOCUMENT)
            {
                parms.Add("Token", CurrentUserSingleton.Instance.CurrentUser?.UserToken);
                parms.Add("FileDoc", Base64String);
                parms.Add("FileType", FileExtension);
                parms.Add("Note", TextDescription);
            }

            return parms;
        }

        /// <summary>
        /// Pops this page without resetting any of its state.
        /// </summary>
        private async void OnStartAgainCommandPress()
        {
            
            await _navigation.PopAsync();
        }

        /// <summary>
        /// Resets the success, submit and review flags and the description, then pops the page and
        /// reports true once the pop completes.
        /// </summary>
        private async Task<bool> OnDoneCommandPress()
        {
            IsBusy = false;
            SelectOptionsVisible = false;
            ReviewDocumentVisible = false;
            IsSubmitDocument = false;
            IsSucessfullySubmit = false;
            SelectOptionsVisible = false;
            TextDescription = "";
            CharactersRemaining = "";
            await _navigation.PopAsync();
            return true;
        }
        #endregion
       
        #region Commands
        
        /// <summary>
        /// Each command getter builds a new Command on every read. This one starts
        /// ImageFromCameraOptions without awaiting it, since that method is async void.
        /// </summary>
        public ICommand CameraOption
        {
            get
            {
                return new Command(async () =>
                {
                    ImageFromCameraOptions();
                });
            }
        }
        /// <summary>
        /// Awaits the gallery flow and discards its boolean result.
        /// </summary>
        public ICommand GalleryOption
        {
            get { return new Command(async () => { await SelectPhotoFromGallery(); }); }
        }

        /// <summary>
        /// Awaits the device flow and discards its boolean result.
        /// </summary>
        public ICommand DeviceOption
        {
            get { return new Command(async () => { await UploadFromDevice(); }); }
        }

        public ICommand ConfirmCommand
        {
            get { return new Command(() => { OnConfirmCommandPress(); }); }
        }

        public ICommand SubmitDocumentCommand
        {
            get { return new Command(() => { OnSubmitDocumentCommandPress();}); }
        }

        public ICommand StartAgainCommand
        {
            get { return new Command(() => { OnStartAgainCommandPress(); }); }
        }

        /// <summary>
        /// After OnDoneCommandPress pops the page, navigates to the menu page for the app context's
        /// default menu type.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (await OnDoneCommandPress())
                        await _iAppContext.RootPage.NavigateToMenuPageAsync(_iAppContext.DefaultMenuType);

                });
            }
        }
        #endregion
    }
    /// <summary>
    /// Formats a byte count with one decimal place and a unit from Bytes up to PB.
    /// </summary>
    public static class FileSizeFormatter
    {
        static readonly string[] suffixes =
        { "Bytes", "KB", "MB", "GB", "TB", "PB" };
        /// <summary>
        /// Divides by 1024 while the rounded quotient is at least 1. For 1536 bytes, 1536/1024 is
        /// 1.5, which rounds to 2, so number becomes 1.5 and counter 1. Then 1.5/1024 rounds to 0,
        /// the loop stops, and the result is 1.5 KB. Math.Round on a decimal rounds halves to even,
        /// so 512 bytes (0.5) stays "512.0 Bytes" while 513 bytes becomes "0.5 KB".
        /// </summary>
        public static string FormatSize(Int64 bytes)
        {
            int counter = 0;
            decimal number = (decimal)bytes;


            while (Math.Round(number / 1024) >= 1)
            {
                number = number / 1024;
                counter++;
            }
            // The n1 format prints one decimal place using the current culture's number format.
            return string.Format("{0:n1} {1}", number, suffixes[counter]);
        }
    }

}
