// Stand-in for Xamarin.Forms.Platform.Android's Forms class (no Android here): Init installs a headless
// Device.PlatformServices on the stand-in device's main thread, with timers, a ticker and
// Application.Properties kept in a file of the device's app-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Android.Content.Context Context { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute) });
            IsInitialized = true;
        }
    }

    internal class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !StandInMainThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, whereas the platform follows the device's dark-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => StandInMainThread.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, unlike the platform, which looks up Android's named
        /// platform colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// A failing HTTP status throws from GetByteArrayAsync here, where the platform logs a
        /// warning and gives null.
        /// </summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppDataStorage();

        /// <summary>
        /// Nothing is opened here: the link is only added to StandInDevice.Opened, where the
        /// platform starts an Android view intent for the URI.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            lock (StandInDevice.Opened)
                StandInDevice.Opened.Add("link " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => StandInMainThread.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => Application.Current?.SendSleep();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Text is measured as if each character were 8 units wide on a 20 unit high line.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? string.Empty;
            var width = Math.Max(8 * text.Length, 40);
            if (!double.IsInfinity(widthConstraint))
                width = (int)Math.Min(width, widthConstraint);
            return new SizeRequest(new Size(width, 20 * Math.Max(1, Math.Ceiling(8.0 * text.Length / Math.Max(width, 1)))));
        }
    }

    internal class HeadlessTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer() =>
            _timer = new Timer(_ => StandInMainThread.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    internal class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(StandInDevice.WidthPixels, StandInDevice.HeightPixels);

        public override Size ScaledScreenSize => new Size(StandInDevice.WidthPixels / ScalingFactor, StandInDevice.HeightPixels / ScalingFactor);

        public override double ScalingFactor => StandInDevice.Density;
    }

    internal class HeadlessSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Always an empty dictionary in this stub, unlike the platform, which fills it with the
        /// Device.Styles text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties in a file of the device's app-data folder, as the platform keeps them.</summary>
    internal class PropertiesFile : IDeserializer
    {
        private static string FilePath => Path.Combine(StandInDevice.DataDir, "PropertyStore.forms");

        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
            using (var stream = File.OpenRead(FilePath))
                return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            // As the platform does, a value it cannot write (such as a stored Context) leaves the file as it was.
            var buffer = new MemoryStream();
            try
            {
                Serializer.WriteObject(buffer, new Dictionary<string, object>(properties));
            }
            catch (SerializationException)
            {
                return Task.CompletedTask;
            }
            Directory.CreateDirectory(StandInDevice.DataDir);
            File.WriteAllBytes(FilePath, buffer.ToArray());
            return Task.CompletedTask;
        }
    }

    internal class AppDataStorage : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(StandInDevice.DataDir, "isolated", path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}

namespace Xamarin
{
    /// <summary>Stand-in for Xamarin.Forms.Maps.Android's FormsMaps: the maps need no set-up here.</summary>
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only sets the flag; the activity and bundle are ignored, whereas the platform's
        /// FormsMaps.Init initialises the Google Maps SDK.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => IsInitialized = true;
    }
}
