// Stand-in for the Xam.Plugin.Media package (Plugin.Media.Abstractions): the media interface, the
// photo file it hands back and the options of a take or pick request.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();

        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public enum PhotoSize
    {
        Medium = 1,
        Full = 3
    }

    public class StoreCameraMediaOptions
    {
        public bool RotateImage { get; set; } = true;

        public bool SaveMetaData { get; set; } = true;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    /// <summary>A photo file: its path and a way to open its bytes.</summary>
    public sealed class MediaFile : IDisposable
    {
        readonly Func<Stream> _streamGetter;
        bool _disposed;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(MediaFile));
            }
            return _streamGetter();
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
