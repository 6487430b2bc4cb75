// Stand-in for Mono.Android's Android.App: the application, activities and the application
// context, and ActivityThread, the phone's side, which runs the main thread, creates the
// application, starts and finishes activities and tells the phone what happens on its screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// The running application, once ActivityThread has created it.
        /// </summary>
        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; internal set; }

        public Window Window { get; }

        /// <summary>
        /// What SetContentView last showed.
        /// </summary>
        public View ContentView { get; private set; }

        bool finishing;

        public ScreenOrientation RequestedOrientation
        {
            get { return requestedOrientation; }
            set
            {
                if (requestedOrientation == value)
                    return;
                requestedOrientation = value;
                ActivityThread.OnWindowChanged(this);
            }
        }

        public void SetContentView(View view) => ContentView = view;

        public void Finish()
        {
            if (finishing)
                return;
            finishing = true;
            ActivityThread.Remove(this);
        }

        public virtual void OnBackPressed() => Finish();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        internal void PerformCreate() => OnCreate(null);

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public static class ActivityThread
    {
        static readonly List<Activity> stack = new List<Activity>();

        public static event Action<Activity> ActivityStarted;
        public static event Action<Activity> WindowChanged;
        public static event Action<Uri> LinkOpened;
        public static event Action<Exception> UncaughtException;

        /// <summary>
        /// The running activities, the one on screen last.
        /// </summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (stack) return stack.ToArray(); }
        }

        /// <summary>
        /// Starts the main thread once, as the phone does when it boots.
        /// </summary>
        public static Looper MainLooper
        {
            get
            {
                lock (stack)
                    if (Looper.MainLooper == null)
                        Looper.StartMainLooper(e =>
                        {
                            Log.Error("AndroidRuntime", "FATAL EXCEPTION: main\n" + e);
                            UncaughtException?.Invoke(e);
                        });
                return Looper.MainLooper;
            }
        }

        /// <summary>
        /// What Android does on the main thread when the app's process starts, before any
        /// activity: it creates the application class the app names (Android's own when it names
        /// none) and runs its OnCreate.
        /// </summary>
        public static void BindApplication(Type application)
        {
            var app = application == null ? new Application()
                : (Application)Activator.CreateInstance(application, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Application.Context = app;
            app.OnCreate();
        }

        /// <summary>
        /// Queues the start on the main thread. With ReorderToFront a running instance of the same
        /// class comes to the top and gets the intent instead.
        /// </summary>
        public static void Start(Intent intent)
        {
            new Handler(MainLooper).Post(() =>
            {
                Activity activity;
                lock (stack)
                {
                    activity = intent.Flags.HasFlag(ActivityFlags.ReorderToFront)
                        ? stack.LastOrDefault(a => a.GetType() == intent.Component) : null;
                    if (activity != null)
                        stack.Remove(activity);
                    else
                        activity = (Activity)Activator.CreateInstance(intent.Component);
                    stack.Add(activity);
                }
                if (activity.Intent != null)
                {
                    activity.PerformNewIntent(intent);
                    return;
                }
                activity.Intent = intent;
                ActivityStarted?.Invoke(activity);
                activity.PerformCreate();
            });
        }

        /// <summary>
        /// Opens a link in the app that handles it, outside this one.
        /// </summary>
        public static void OpenUri(Uri uri) => LinkOpened?.Invoke(uri);

        internal static void Remove(Activity activity)
        {
            lock (stack)
                stack.Remove(activity);
        }

        internal static void OnWindowChanged(Activity activity) => WindowChanged?.Invoke(activity);
    }
}
