// Stands in for the phone's Xamarin.Forms platform layer (what Forms.Init sets up on Android):
// Device.PlatformServices, Device.Info, the animation ticker, the system styles, isolated storage
// and the store behind Application.Properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>The phone's storage folder: RALRIVEL_PHONE_DIR, else LocalApplicationData/RALRIVEL-phone (read on every use).</summary>
    static class PhoneFolder
    {
        public static string Path
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("RALRIVEL_PHONE_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RALRIVEL-phone");
                }
                return folder;
            }
        }
    }

    /// <summary>Device.PlatformServices: an Android phone whose main thread is the current Phone's UI thread.</summary>
    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired
        {
            get
            {
                UiThread ui = Phone.CurrentUi;
                return ui == null || !ui.IsCurrent;
            }
        }

        /// <summary>
        /// The theme here is always Light, unlike Android, which reports the system's light or dark
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            Phone.CurrentUi?.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? ""));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Body: return 14;
                case NamedSize.Header: return 24;
                case NamedSize.Title: return 20;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default in this stub, unlike Android, which resolves its
            // named platform colors.
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Android downloads the stream for the URI; this stub always throws instead.
            throw new NotSupportedException("The stand-in phone loads no images or streams from " + uri + ".");
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new PhoneIsolatedStorage(System.IO.Path.Combine(PhoneFolder.Path, "isolated-storage"));
        }

        public void OpenUriAction(Uri uri)
        {
            // No activity is started here as it would be on Android; the URI only goes to
            // Phone.Current, and nothing happens when that is null.
            Phone.Current?.RecordOpened(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Phone.CurrentUi?.StartTimer(interval, callback);
        }

        public void QuitApplication()
        {
            Phone.Current?.CloseApp();
        }

        /// <summary>No native views to measure: a plain estimate from the text and font size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            double extraWidth = 0;
            double extraHeight = 0;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    extraWidth = 32;
                    extraHeight = 24;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    extraHeight = 24;
                    break;
                case Editor editor:
                    text = editor.Text;
                    fontSize = editor.FontSize;
                    extraHeight = 24;
                    break;
            }
            double width;
            double height;
            if (text != null)
            {
                // Sizes are estimated here, where Android measures the native view: a Label
                // "Hello" at 14 with no width limit gives 5 × 14 × 0.55 = 38.5 wide and one line
                // of 14 × 1.3 = 18.2 high.
                double full = text.Length * fontSize * 0.55 + extraWidth;
                width = double.IsInfinity(widthConstraint) ? full : Math.Min(full, widthConstraint);
                double lines = Math.Max(1, Math.Ceiling(full / Math.Max(1, width)));
                height = lines * fontSize * 1.3 + extraHeight;
            }
            else if (view is ItemsView || view is ListView || view is WebView || view is ScrollView)
            {
                width = double.IsInfinity(widthConstraint) ? Phone.ScreenWidth : widthConstraint;
                height = double.IsInfinity(heightConstraint) ? Phone.ScreenHeight / 2 : heightConstraint;
            }
            else
            {
                width = double.IsInfinity(widthConstraint) ? 40 : Math.Min(40, widthConstraint);
                height = 40;
            }
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>Device.Info: a 360 x 640 phone screen at scale 3, held upright.</summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public PhoneDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(Phone.ScreenWidth * 3, Phone.ScreenHeight * 3);

        public override Size ScaledScreenSize => new Size(Phone.ScreenWidth, Phone.ScreenHeight);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// Drives Forms animations from a UI-thread timer, a second of animation time per tick, so an
    /// animation finishes within a tick or two. The ticker's timer does not keep the phone busy.
    /// </summary>
    sealed class PhoneTicker : Ticker
    {
        int _generation;

        protected override void EnableTimer()
        {
            int generation = ++_generation;
            UiThread ui = Phone.CurrentUi;
            ui?.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (generation != _generation)
                {
                    return false;
                }
                // Each tick passes a fixed 1000 ms, unlike a real ticker, which sends the time
                // that has actually passed.
                SendSignals(1000);
                return generation == _generation;
            }, isTicker: true);
        }

        protected override void DisableTimer()
        {
            _generation++;
        }
    }

    /// <summary>The platform's own styles (Device.Styles), plain.</summary>
    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (string key in new[]
            {
                Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey, Device.Styles.CaptionStyleKey
            })
            {
                // These are empty Label styles, unlike Android, which fills the system styles from
                // its theme's text appearances.
                resources[key] = new Style(typeof(Label));
            }
            return resources;
        }
    }

    /// <summary>Application.Properties, kept as properties.json in the phone's storage folder (each value with its type).</summary>
    sealed class PropertiesStore : IDeserializer
    {
        const string FileName = "properties.json";

        sealed class Entry
        {
            public string Type { get; set; }
            public JsonElement Value { get; set; }
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            string path = Path.Combine(PhoneFolder.Path, FileName);
            if (File.Exists(path))
            {
                var entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path));
                foreach (KeyValuePair<string, Entry> pair in entries ?? new Dictionary<string, Entry>())
                {
                    Type type = pair.Value?.Type == null ? null : Type.GetType(pair.Value.Type);
                    if (type != null)
                    {
                        properties[pair.Key] = pair.Value.Value.Deserialize(type);
                    }
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var entries = new Dictionary<string, Entry>();
            foreach (KeyValuePair<string, object> pair in properties)
            {
                if (pair.Value == null)
                {
                    continue;
                }
                Type type = pair.Value.GetType();
                entries[pair.Key] = new Entry
                {
                    Type = type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName,
                    Value = JsonSerializer.SerializeToElement(pair.Value, type)
                };
            }
            Directory.CreateDirectory(PhoneFolder.Path);
            File.WriteAllText(Path.Combine(PhoneFolder.Path, FileName), JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's isolated storage: a folder inside the phone's storage folder.</summary>
    sealed class PhoneIsolatedStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public PhoneIsolatedStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path)
        {
            return Path.Combine(_root, path.TrimStart('/', '\\'));
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Full(path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Full(path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
