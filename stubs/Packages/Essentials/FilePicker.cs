// Stand-in for the device part of the Xamarin.Essentials package: picking a file. This stand-in
// phone has no file browser for the user to choose in, so a pick ends as if the user had
// cancelled: with no file.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            return Task.FromResult<FileResult>(null);
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
    }

    /// <summary>A file on the phone: its path, its name and a way to read it.</summary>
    public abstract class FileBase
    {
        protected FileBase(string fullPath)
        {
            if (fullPath == null)
            {
                throw new ArgumentNullException(nameof(fullPath));
            }
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }
}
