// Stand-in for the Xam.Plugin.Media package (Plugin.Media): taking and picking photos. This
// stand-in phone has neither a camera nor a photo gallery, so it says so, and a request to take or
// pick a photo ends as if the user had cancelled: with no file.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> _current = new Lazy<IMedia>(() => new NoCameraMedia());

        public static IMedia Current
        {
            get { return _current.Value; }
        }

        class NoCameraMedia : IMedia
        {
            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public bool IsCameraAvailable
            {
                get { return false; }
            }

            public bool IsTakePhotoSupported
            {
                get { return false; }
            }

            public bool IsPickPhotoSupported
            {
                get { return false; }
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                return Task.FromResult<MediaFile>(null);
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                return Task.FromResult<MediaFile>(null);
            }
        }
    }
}
