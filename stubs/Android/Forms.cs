// Stand-in for Xamarin.Forms.Platform.Android (no Android workload or SDK here): Forms.Init runs
// Xamarin.Forms on the main thread of the Android stand-in with no renderers, and
// FormsAppCompatActivity loads and starts the app. Drawing its pages is the phone's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static string[] flags = new string[0];

        /// <summary>
        /// The real SetFlags throws once Init has run, but this stub takes a late call, and the
        /// flags reach Device only at the next Init.
        /// </summary>
        public static void SetFlags(params string[] flags)
        {
            Forms.flags = flags;
        }

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            // The idiom is always Phone here, while the real Init picks Tablet when the screen's
            // smallest width is 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            readonly DisplayMetrics metrics;

            public AndroidDeviceInfo(DisplayMetrics metrics)
            {
                this.metrics = metrics;
                // The orientation is set once and never updated in this stub, while the real
                // device info follows rotation.
                CurrentOrientation = DeviceOrientation.Portrait;
            }

            public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

            public override double ScalingFactor => metrics.Density;
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Drives animations at 60 frames a second on the main thread while any run.
        /// </summary>
        sealed class AndroidTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                // -1 lets the ticker measure the time since its last signal itself.
                timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals(-1)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// The app's private files, in a folder of its own under the machine's temporary folder.
        /// </summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Path.GetTempPath(), "android-stand-in", Android.App.Application.Context.PackageName);

            static string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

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

        sealed class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient client = new HttpClient();

            public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// The theme is fixed at Light here, while on a phone the real value follows the
            /// system's dark mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);

            public Ticker CreateTicker() => new AndroidTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }

            /// <summary>
            /// Android's text sizes in device-independent units.
            /// </summary>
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

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => client.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

            public void OpenUriAction(Uri uri) => ActivityThread.OpenUri(uri);

            /// <summary>
            /// Runs the callback on the main thread after each interval for as long as it returns
            /// true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication()
            {
                foreach (var activity in ActivityThread.Activities)
                    activity.Finish();
            }

            /// <summary>
            /// No native views measure here, so every view asks for no room of its own.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Xamarin.Forms.Application application;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>
        /// Shows the app's MainPage and starts it.
        /// </summary>
        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            // No platform or renderers are built here, so MainPage is never drawn, whereas the
            // real activity creates them to show it.
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            application.SendStart();
        }

        /// <summary>
        /// The app's pages go back first; when they have nowhere to go, the activity ends.
        /// </summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }
    }
}
