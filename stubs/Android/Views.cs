// Stand-in for Mono.Android's Android.Views: an activity's window and its flags, and the base of
// the views an activity shows.
using System;
using Android.App;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
    }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window
    {
        readonly Activity activity;
        WindowManagerFlags flags;

        internal Window(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// A copy of the window's parameters; they take effect when set back.
        /// </summary>
        public WindowManagerLayoutParams Attributes
        {
            get { return new WindowManagerLayoutParams { Flags = flags }; }
            set
            {
                if (flags == value.Flags)
                    return;
                flags = value.Flags;
                ActivityThread.OnWindowChanged(activity);
            }
        }
    }

    public class View
    {
        public View(Context context)
        {
        }
    }
}
