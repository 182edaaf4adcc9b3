// Stand-in for the platform services that Xamarin.Forms.Platform.Android gives Forms on a device
// (Device.PlatformServices, Device.Info, the ticker, the system resources): headless, on one UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessAndroid
{
    public sealed class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        /// <summary>Raised for Device.OpenUri (the host would open a browser).</summary>
        public static event Action<Uri> UriOpened;

        public bool IsInvokeRequired => !UiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here. The Forms Android platform reads the night-mode bits of the current
        /// configuration and reports Dark when night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => Hash(input);

        public string GetMD5Hash(string input) => Hash(input);

        static string Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input ?? ""));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        // sizes in dp as an Android phone shows them
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        // what a native view would ask for: text by its length and font size, other views a square
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Sizes are estimated rather than measured; on a device, Forms measures the element's
            // native view through its renderer. Here a text element asks for 0.55 x font size per
            // character, plus 24 of padding (none for a Label). For example, a Button "OK" at size
            // 14 asks for 2*14*0.55+24 = 39.4 wide and 14*1.25+16 = 33.5 high, and it wraps to
            // more lines when wider than the constraint.
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label l: text = l.Text ?? l.FormattedText?.ToString(); fontSize = l.FontSize; break;
                case Button b: text = b.Text; fontSize = b.FontSize; break;
                case Entry e: text = string.IsNullOrEmpty(e.Text) ? e.Placeholder ?? "" : e.Text; fontSize = e.FontSize; break;
                case Editor ed: text = ed.Text ?? ""; fontSize = ed.FontSize; break;
            }
            if (text == null)
                return new SizeRequest(new Size(40, 40));
            if (fontSize <= 0)
                fontSize = 14;
            double width = Math.Max(1, text.Length) * fontSize * 0.55 + (view is Label ? 0 : 24);
            double lines = 1;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            double height = lines * fontSize * 1.25 + (view is Label ? 0 : 16);
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, fontSize), height));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (uri.IsFile)
                return File.OpenRead(uri.LocalPath);
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var memory = new MemoryStream();
            await response.Content.CopyToAsync(memory, cancellationToken).ConfigureAwait(false);
            memory.Position = 0;
            return memory;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessIsolatedStorage();

        public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);

        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => UiThread.Post(() =>
            {
                bool again = false;
                try { again = callback(); }
                finally
                {
                    if (again)
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }
            }));
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>The animation ticker: sends a frame signal on the UI thread every 16 ms while enabled.</summary>
    sealed class HeadlessTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer?.Dispose();
            timer = new Timer(_ => UiThread.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A phone screen of 1080x1920 pixels at density 3 (360x640 dp).</summary>
    public sealed class HeadlessDeviceInfo : DeviceInfo
    {
        public const int WidthPixels = 1080, HeightPixels = 1920;
        public const float Density = 3f;

        public override Size PixelScreenSize => new Size(WidthPixels, HeightPixels);

        public override Size ScaledScreenSize => new Size(WidthPixels / Density, HeightPixels / Density);

        public override double ScalingFactor => Density;
    }

    /// <summary>The device styles that Application asks for (Device.Styles keys).</summary>
    public sealed class HeadlessSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            void Add(string key, double size, FontAttributes attributes = FontAttributes.None)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = attributes });
                resources[key] = style;
            }
            Add(Device.Styles.TitleStyleKey, 24, FontAttributes.Bold);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return resources;
        }
    }

    /// <summary>Application storage (the image cache) in a folder under the temp directory.</summary>
    sealed class HeadlessIsolatedStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "renvovio-isolated-" + Environment.ProcessId);

        static string Full(string path) => Path.Combine(root, path ?? "");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
