// Stand-in for the Xamarin.Plugin.FilePicker package: picking a file from the phone. This
// stand-in phone has no file browser for the user to choose in, so a pick ends as if the user had
// cancelled: with no file.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        static readonly Lazy<IFilePicker> _current = new Lazy<IFilePicker>(() => new NoBrowserFilePicker());

        public static IFilePicker Current
        {
            get { return _current.Value; }
        }

        class NoBrowserFilePicker : IFilePicker
        {
            public Task<FileData> PickFile(string[] allowedTypes = null)
            {
                return Task.FromResult<FileData>(null);
            }
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    /// <summary>A picked file: its name and a way to open its bytes.</summary>
    public class FileData
    {
        readonly Func<Stream> _streamGetter;

        public FileData(string filePath, string fileName, Func<Stream> streamGetter)
        {
            FilePath = filePath;
            FileName = fileName;
            _streamGetter = streamGetter;
        }

        public string FilePath { get; }

        public string FileName { get; }

        public Stream GetStream()
        {
            return _streamGetter();
        }
    }
}
