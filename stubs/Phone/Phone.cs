// Stand-in for the phone the app runs on, and for Xamarin.Forms' Android renderers: it starts the
// app's launcher activity as Android does, shows the screen as text (Screen.cs), plays media by
// moving the players' status, and turns commands into taps, typing and the back button.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using FormsVideoLibrary;
using SeldaNor.Server;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace SeldaNor.Phone
{
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// The installed app, whose activities the launcher looks through.
        /// </summary>
        const string AppAssembly = "SeldaNorDroid";

        /// <summary>
        /// How long the app must stay idle before the screen counts as settled, and the longest
        /// wait for that.
        /// </summary>
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(150);
        static readonly TimeSpan MostWait = TimeSpan.FromSeconds(8);

        readonly Action<string> print;
        readonly HttpWatch http = new HttpWatch();
        readonly HashSet<VideoPlayer> players = new HashSet<VideoPlayer>();
        Page appearing;
        Screen screen;

        /// <summary>
        /// Pool threads that the program hosting the phone keeps busy of its own, such as a test
        /// runner's; the app's work is what runs beyond them.
        /// </summary>
        int hostThreads;

        Phone(Action<string> print)
        {
            this.print = print;
        }

        /// <summary>
        /// The site stand-in started with the phone, or null when SELDANOR_SERVER named another.
        /// </summary>
        public SiteServer Server { get; private set; }

        /// <summary>
        /// Starts the site stand-in unless SELDANOR_SERVER names one, points the app and the
        /// proxy at it, creates the app's application class and starts its launcher activity.
        /// What happens outside the screen (started activities, opened links, alerts, window
        /// changes) goes to print.
        /// </summary>
        public static Phone Start(Action<string> print)
        {
            var phone = new Phone(print);
            phone.hostThreads = Enumerable.Range(0, 5).Min(sample =>
            {
                Thread.Sleep(10);
                return BusyThreads();
            });
            if (Environment.GetEnvironmentVariable("SELDANOR_SERVER") == null)
            {
                phone.Server = SiteServer.Start();
                Environment.SetEnvironmentVariable("SELDANOR_SERVER", phone.Server.Url);
            }
            Environment.SetEnvironmentVariable("HTTP_PROXY", Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("SELDANOR_SERVER"));
            Environment.SetEnvironmentVariable("NO_PROXY", "127.0.0.1,localhost");

            DiagnosticListener.AllListeners.Subscribe(phone.http);
            ActivityThread.ActivityStarted += activity => print("started activity " + activity.GetType().Name);
            ActivityThread.LinkOpened += uri => print("opened link " + uri.OriginalString);
            ActivityThread.WindowChanged += activity => print(activity.GetType().Name + " window: orientation "
                + activity.RequestedOrientation + ", flags " + (activity.Window.Attributes.Flags == 0 ? "none" : activity.Window.Attributes.Flags.ToString()));
            ActivityThread.UncaughtException += e => print("the app crashed: " + e.GetBaseException().Message);
            MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (page, alert) =>
            {
                print("alert '" + alert.Title + "': " + alert.Message + " [" + string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]");
                alert.SetResult(false);
            });

            var types = Assembly.Load(AppAssembly).GetTypes();
            phone.OnMain(() => ActivityThread.BindApplication(types.SingleOrDefault(type => type.GetCustomAttribute<ApplicationAttribute>() != null)));
            var launcher = types.Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            ActivityThread.Start(new Intent(Android.App.Application.Context, launcher));
            return phone;
        }

        /// <summary>
        /// Runs f on the app's main thread and waits for its result.
        /// </summary>
        public T OnMain<T>(Func<T> f)
        {
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                new Handler(ActivityThread.MainLooper).Post(() =>
                {
                    try { result = f(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new InvalidOperationException("On the main thread: " + error.Message, error);
            return result;
        }

        public void OnMain(Action action) => OnMain(() => { action(); return 0; });

        /// <summary>
        /// Waits for the app to settle, then gives the screen as text.
        /// </summary>
        public string Show()
        {
            do
                WaitForIdle();
            while (OnMain(Sync));
            screen = OnMain(() => Screen.Of(ActivityThread.Activities.LastOrDefault()));
            return screen.Text;
        }

        /// <summary>
        /// Carries out one command and gives the screen that follows.
        /// </summary>
        public string Command(params string[] words)
        {
            int n = 0;
            bool numbered = words.Length > 1 && int.TryParse(words[1], out n) && screen != null && n >= 1 && n <= screen.Targets.Count;
            switch (words[0])
            {
                case "show":
                    break;
                case "tap" when numbered:
                    OnMain(screen.Targets[n - 1].Tap);
                    break;
                case "type" when numbered && screen.Targets[n - 1].Entry != null:
                    OnMain(() => screen.Targets[n - 1].Entry.Text = words.Length > 2 ? words[2] : "");
                    break;
                case "pull":
                    var list = screen?.PullToRefresh;
                    if (list == null)
                        return "nothing here to pull\n";
                    OnMain(list.SendRefreshing);
                    break;
                case "back":
                    OnMain(() => ActivityThread.Activities.LastOrDefault()?.OnBackPressed());
                    break;
                case "menu":
                    OnMain(() =>
                    {
                        if (Application.Current?.MainPage is FlyoutPage drawer)
                            drawer.IsPresented = true;
                    });
                    break;
                default:
                    return "commands: tap N, type N TEXT, pull, back, menu, show, quit\n";
            }
            return Show();
        }

        /// <summary>
        /// Idle: no message waiting on the main thread or running there, no request in flight and
        /// no other work under way, for a short while.
        /// </summary>
        void WaitForIdle()
        {
            var looper = ActivityThread.MainLooper;
            var clock = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            bool wasIdle = false;
            while (clock.Elapsed < MostWait)
            {
                bool idle = looper.Queue.IsIdle && http.InFlight == 0 && ThreadPool.PendingWorkItemCount == 0
                    && BusyThreads() <= hostThreads;
                if (idle && !wasIdle)
                    quietSince = clock.Elapsed;
                if (idle && clock.Elapsed - quietSince >= Quiet)
                    return;
                wasIdle = idle;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pool threads at work, less the one asking.
        /// </summary>
        static int BusyThreads()
        {
            ThreadPool.GetMaxThreads(out int maxWorkers, out _);
            ThreadPool.GetAvailableThreads(out int freeWorkers, out _);
            return maxWorkers - freeWorkers - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        /// <summary>
        /// What a renderer does as pages come and go: the page on screen appears and the one it
        /// replaced disappears, and each new player gets its renderer. True if a page changed,
        /// since that can start new work.
        /// </summary>
        bool Sync()
        {
            // An activity on top, such as the YouTube player, covers the app's page but does not
            // make it disappear; closing the app's activity does.
            var page = ActivityThread.Activities.Any(activity => activity is FormsAppCompatActivity) ? Screen.Leaf(Application.Current?.MainPage) : null;
            if (page != null)
            {
                // Pages with a renderer can show alerts; until then XF keeps them waiting.
                for (Element shown = page; shown != null; shown = shown.Parent)
                    if (shown is Page container)
                        container.IsPlatformEnabled = true;
                if (Application.Current.MainPage is FlyoutPage drawer)
                    drawer.Flyout.IsPlatformEnabled = true;
                foreach (var player in Screen.Descendants(page).OfType<VideoPlayer>())
                    if (players.Add(player))
                        Render(player);
            }
            if (page == appearing)
                return false;
            appearing?.SendDisappearing();
            appearing = page;
            page?.SendAppearing();
            return true;
        }

        /// <summary>
        /// The player's renderer: a new source plays from the start, Pause and Play move the
        /// status, Stop releases the media. There is no decoder here, so the position stays put
        /// and the duration unknown.
        /// </summary>
        static void Render(VideoPlayer player)
        {
            var controller = (IVideoPlayerController)player;
            void Load()
            {
                player.Position = TimeSpan.Zero;
                controller.Status = string.IsNullOrEmpty((player.Source as UriVideoSource)?.Uri) ? VideoStatus.NotReady : VideoStatus.Playing;
            }
            player.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == VideoPlayer.SourceProperty.PropertyName)
                    Load();
            };
            player.PlayRequested += (sender, e) =>
            {
                if (player.Status == VideoStatus.Paused)
                    controller.Status = VideoStatus.Playing;
            };
            player.PauseRequested += (sender, e) =>
            {
                if (player.Status == VideoStatus.Playing)
                    controller.Status = VideoStatus.Paused;
            };
            player.StopRequested += (sender, e) =>
            {
                player.Position = TimeSpan.Zero;
                controller.Status = VideoStatus.NotReady;
            };
            if (player.Source != null)
                Load();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            Server?.Dispose();
        }

        /// <summary>
        /// Counts the app's HTTP requests between their start and their reply.
        /// </summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            int inFlight;

            public int InFlight => Volatile.Read(ref inFlight);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref inFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref inFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
