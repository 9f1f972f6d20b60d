// Stand-in for the XLabs.Platform package: the device's services (XLabs.Platform.Device) and its
// media picker (XLabs.Platform.Services.Media). The phone (the Host program) implements them and
// registers them with DependencyService.
using System;
using System.IO;
using System.Threading.Tasks;
using XLabs.Platform.Services.Media;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        IMediaPicker MediaPicker { get; }
    }
}

namespace XLabs.Platform.Services.Media
{
    public interface IMediaPicker
    {
        /// <summary>Lets the user choose a photo; null when the user cancels.</summary>
        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
    }

    public enum CameraDevice
    {
        Rear,
        Front
    }

    public class CameraMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        /// <summary>The longest side, in pixels, the photo is scaled down to; null keeps its size.</summary>
        public int? MaxPixelDimension { get; set; }
    }

    /// <summary>A chosen photo: its file path and its bytes.</summary>
    public sealed class MediaFile
    {
        readonly Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        /// <summary>A new stream over the photo's bytes on each read.</summary>
        public Stream Source
        {
            get { return _streamGetter(); }
        }
    }
}
