/*
 * Maps each device platform to the file types a document pick accepts, with ready-made sets for
 * PDF, .doc and .docx that Of builds as a MIME type on Android and an extension on iOS. Value
 * gives the running platform's list.
 */
using System.Collections.Generic;
using Xamarin.Essentials;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// The file types a document pick allows, per platform (MIME types on Android, extensions elsewhere).
    /// </summary>
    public class FilePickerFileType1
    {
        readonly IDictionary<DevicePlatform, IEnumerable<string>> _fileTypes;

        public FilePickerFileType1(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            _fileTypes = fileTypes;
        }

        /// <summary>
        /// A platform with no entry gets an empty list, e.g. any platform other than Android or iOS
        /// for the ready-made sets.
        /// </summary>
        public IEnumerable<string> Value => _fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : new string[0];

        /// <summary>
        /// Each get builds a new instance.
        /// </summary>
        public static FilePickerFileType1 pdfFiles => Of("application/pdf", ".pdf");
        public static FilePickerFileType1 docFiles => Of("application/msword", ".doc");
        public static FilePickerFileType1 docxFiles => Of("application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx");

        static FilePickerFileType1 Of(string mimeType, string extension) => new FilePickerFileType1(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.Android, new[] { mimeType } },
            { DevicePlatform.iOS, new[] { extension } }
        });
    }
}
