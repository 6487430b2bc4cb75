// Stand-ins for the Android assemblies of Xam.Plugin.HtmlLabel and
// Plugin.FirebasePushNotification (no registry here serves them): the members the head calls.
using Android.App;
using Android.Content;

namespace LabelHtml.Forms.Plugin.Droid
{
    public static class HtmlLabelRenderer
    {
        /// <summary>
        /// The real call keeps the renderer from being linked away; with no renderers here it has
        /// nothing to keep.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}

namespace Plugin.FirebasePushNotification
{
    public static class FirebasePushNotificationManager
    {
        /// <summary>
        /// The app's Application.OnCreate starts the service here; only then does a subscribe
        /// bring the device its token.
        /// </summary>
        public static void Initialize(Context context, bool resetToken)
        {
            CrossFirebasePushNotification.Initialized = true;
        }

        /// <summary>
        /// A tapped notification reaches the app as extras on the intent. The stand-in delivers no
        /// notifications, so no intent carries any.
        /// </summary>
        public static void ProcessIntent(Activity activity, Intent intent)
        {
        }
    }
}
