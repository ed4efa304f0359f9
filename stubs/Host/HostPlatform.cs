// Stands in for the phone platform project (Android): the platform services Xamarin.Forms needs, headless.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MibeBex.DependencyServices;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MibeBex.Host
{
    /// <summary>
    /// Installs the headless phone once per process: the main thread, Xamarin.Forms' platform services,
    /// the platform's dependency services and the stand-ins' hooks into the log.
    /// </summary>
    public static class HostPlatform
    {
        public static MainThread Main { get; private set; }

        public static void Install()
        {
            if (Main != null)
                return;
            // DependencyService scans the loaded assemblies once: load the app's and Xamarin.Forms.Xaml first.
            typeof(Xamarin.Forms.Xaml.Extensions).Assembly.GetTypes();
            foreach (var name in typeof(App).Assembly.GetReferencedAssemblies())
                Assembly.Load(name);
            Main = new MainThread();
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new HostPlatformServices(Main);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new HostSystemResources());
            DependencyService.RegisterSingleton<ILocalize>(new HostLocalize());
            UserDialogs.Shown += (kind, text) => HostLog.Add(kind, text);
            CrossShare.Shared += m => HostLog.Add("share", string.Join(" | ", m.Title, m.Text, m.Url));
            Main.Idle += AppHost.OnIdle;
        }
    }

    public class HostPlatformServices : IPlatformServices
    {
        readonly MainThread main;
        // Running timers, kept reachable until they stop.
        readonly HashSet<Timer> timers = new HashSet<Timer>();

        public HostPlatformServices(MainThread main)
        {
            this.main = main;
        }

        public bool IsInvokeRequired => !main.IsCurrent;

        /// <summary>
        /// The theme is always Light here, whatever the device's system setting would say.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => main.Post(action);

        public Ticker CreateTicker() => new HostTicker(main);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        // Android's sizes in dp.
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
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Every remote stream is empty here, where Android would fetch the URI over the network,
        /// so images loaded from URIs get no data.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostStorage();

        /// <summary>
        /// Opening a URI only logs it, as "email" for mailto and "uri" otherwise, and launches
        /// nothing.
        /// </summary>
        public void OpenUriAction(Uri uri) => HostLog.Add(uri.Scheme == "mailto" ? "email" : "uri", uri.ToString());

        // Ticks on the main thread until the callback returns false.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(() =>
            {
                bool again = false;
                try
                {
                    again = callback();
                }
                finally
                {
                    if (again)
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        lock (timers)
                            timers.Remove(timer);
                }
            }));
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Quitting only logs "quit", and the app and the process keep running.
        /// </summary>
        public void QuitApplication() => HostLog.Add("quit", null);

        /// <summary>
        /// Native sizes are always 0 by 0 here, where Android measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Drives Xamarin.Forms animations: a signal every 16 ms on the main thread while any runs.</summary>
    public class HostTicker : Ticker
    {
        readonly MainThread main;
        Timer timer;
        int pending;

        public HostTicker(MainThread main)
        {
            this.main = main;
        }

        protected override void EnableTimer()
        {
            timer = timer ?? new Timer(_ =>
            {
                if (Interlocked.Exchange(ref pending, 1) == 0)
                    main.Post(() =>
                    {
                        pending = 0;
                        if (timer != null)
                            SendSignals();
                    });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The app's private storage (UriImageSource's cache): a folder in the temp directory.</summary>
    public class HostStorage : IIsolatedStorageFile
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "MibeBex.Host");

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    public class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class HostLocalize : ILocalize
    {
        /// <summary>
        /// The culture is fixed at en-US, whatever the host machine's culture is.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo() => new CultureInfo("en-US");
    }

    public class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels at scale 3, which is 360 by 640 dp.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
