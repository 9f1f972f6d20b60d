/*
 * Lets the user take a photo or pick one from the gallery, turns the image bytes into a base64
 * string, and stores that string and a file extension guessed from it in Config.BaseConfiguration
 * for a later upload. TakePicture and SelectImage use the CrossMedia plugin, while SelectPicture
 * uses an XLabs IMediaPicker that Setup resolves on first use. All three clear or set the bindable
 * ImageSource preview, set Config.BaseConfiguration.IsCancel when the user backs out or the device
 * lacks support, and end with the same encoding step through GetFileExtension.
 */
#region Using Directives

using System;
using System.IO;
using Xamarin.Forms;
using System.Threading.Tasks;
using XLabs.Forms.Mvvm;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using XLabs.Ioc;
using Plugin.Media;
using DraviRia.Views;

#endregion

namespace DraviRia.ViewModels
{
    [ViewType(typeof(BaseSubmitDocumentPage))]
    public class BaseCameraViewModel : ViewModel
    {
        #region Fields

        /// <summary>
        /// Null until Setup runs, and only SelectPicture reads it.
        /// </summary>
        private IMediaPicker _mediaPicker;
        private ImageSource _imageSource;
        private MediaFile _clickedImage;
        private string _status;

        #endregion

        #region Constructor

        public BaseCameraViewModel()
        {
        }

        #endregion

        #region Properties

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set { SetProperty(ref _imageSource, value); }
        }

        public string Status
        {
            get { return _status; }
            private set { SetProperty(ref _status, value); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Runs its body at most once, because later calls find the picker already set; a
        /// DependencyService registration wins over the device's own MediaPicker.
        /// </summary>
        private void Setup()
        {
            if (_mediaPicker != null)
            {
                return;
            }

            var device = Resolver.Resolve<IDevice>();
            _mediaPicker = DependencyService.Get<IMediaPicker>() ?? device.MediaPicker;
        }

        public async Task<MediaFile> TakePicture()
        {
            try
            {
                Setup();

                // Clears the old preview first, so a cancelled or failed capture leaves no stale
                // image bound.
                ImageSource = null;

                // The plugin has to be initialized before IsCameraAvailable and
                // IsTakePhotoSupported are read.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(
                        Config.BaseConfiguration.TextAlert[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextNocameraavailable[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                    // A cancellation is recorded in shared configuration state rather than thrown,
                    // and the method returns null.
                    Config.BaseConfiguration.IsCancel = true;
                    return null;
                }

                Plugin.Media.Abstractions.MediaFile file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    RotateImage = false,
                    SaveMetaData = false
                });

                var _file = file;
                if (_file == null)
                {
                    Config.BaseConfiguration.IsCancel = true;
                    return null;
                }


                // The image control calls this factory when it loads the preview, so the stream is
                // opened lazily.
                ImageSource = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();

                    return stream;
                });

                Stream fx = _file.GetStream();

                // The buffer is sized from the stream's Length, and the count passed to Read is
                // that length converted to int.
                byte[] bytes = new byte[fx.Length];
                fx.Read(bytes, 0, Convert.ToInt32(fx.Length));
                fx.Dispose();
                String base64String = Convert.ToBase64String(bytes);

                // The type comes from the content, not from a file name: a string starting "/9j/4"
                // uppercases to "/9J/4" and yields "jpg".
                Config.BaseConfiguration.UploadDocumentsFileType = GetFileExtension(base64String);
                Config.BaseConfiguration.UploadDocumentsBase64 = base64String;
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<bool> SelectImage()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert(
                        Config.BaseConfiguration.TextAlert[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextYourdevicedoesnotcurrentlysupportthisfunctionality[Config.BaseConfiguration.LangNum],
                        Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
                    Config.BaseConfiguration.IsCancel = true;
                    return false;
                }

                // Medium asks the plugin for a reduced-size copy of the picked photo rather than
                // the full-resolution file.
                Plugin.Media.Abstractions.MediaFile file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium //Set for compresed size image.
                });

                if (file == null)
                {
                    Config.BaseConfiguration.IsCancel = true;
                    return false;
                }


                Stream fx = file.GetStream();

                byte[] bytes = new byte[fx.Length];
                fx.Read(bytes, 0, Convert.ToInt32(fx.Length));
                fx.Dispose();
                // Unlike TakePicture, the media file is disposed here, once its bytes are copied.
                file.Dispose();
                String base64String = Convert.ToBase64String(bytes);

                Config.BaseConfiguration.UploadDocumentsFileType = GetFileExtension(base64String);
                Config.BaseConfiguration.UploadDocumentsBase64 = base64String;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Uppercases the first five base64 characters, so matching ignores case, and maps known
        /// prefixes to an extension; any unmatched prefix gives an empty string. Substring(0, 5)
        /// throws for input shorter than five characters.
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
                    //docx, pptx, xlsx 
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
                // Two different prefixes both map to "srt".
                case "MQOWM":
                case "77U/M":
                    return "srt";
                default:
                    return string.Empty;
            }
        }


        public async Task<Boolean> SelectPicture()
        {
            Setup();

            ImageSource = null;
            try
            {
                IMediaPicker MediaPicker = _mediaPicker;
                // Opens on the front camera, and MaxPixelDimension of 400 caps the largest side of
                // the returned image.
                CameraMediaStorageOptions CameraOptions = new CameraMediaStorageOptions
                {

                    DefaultCamera = CameraDevice.Front,
                };

                CameraOptions.MaxPixelDimension = 400;
                MediaFile selectImage = await MediaPicker.SelectPhotoAsync(CameraOptions);
                if (selectImage == null)
                {
                    Config.BaseConfiguration.IsCancel = true;
                    return false;
                }
                // Here the preview uses the picker's Source stream, while the upload bytes are
                // read from the file at selectImage.Path.
                this.ImageSource = ImageSource.FromStream(() => selectImage.Source);

                String base64String = System.Convert.ToBase64String(File.ReadAllBytes(selectImage.Path));
                Config.BaseConfiguration.UploadDocumentsFileType = GetFileExtension(base64String);
                Config.BaseConfiguration.UploadDocumentsBase64 = base64String;
                return true;
            }
            catch(Exception ex)
            {
                // Only this picker path reports the exception text, through the Status property;
                // the other two return without a message.
                this.Status = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Divides by 1024 twice, so 2,097,152 bytes gives 2.0.
        /// </summary>
        private static double ConvertBytesToMegabytes(long bytes)
        {
            return (bytes / 1024f) / 1024f;
        }

        #endregion
    }
}
