// Stand-in for the NuGet package Plugin.FirebasePushNotification (no registry here serves it):
// only the members SeldaNor's shared code calls. As the service does on an app's first start, it
// issues a device token once the app has initialised it (FirebasePushNotificationManager, in the
// Android stand-in) and first subscribes, on the UI thread after the current work.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
        public string Identifier { get; set; }
    }

    public interface IFirebasePushNotification
    {
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        void Subscribe(string[] topics);
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationImplementation();

        internal static bool Initialized { get; set; }

        class FirebasePushNotificationImplementation : IFirebasePushNotification
        {
            string token;

            public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
            public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

            public void Subscribe(string[] topics)
            {
                if (token != null || !Initialized)
                    return;
                token = Guid.NewGuid().ToString("N");
                Device.BeginInvokeOnMainThread(() =>
                    OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs { Token = token }));
            }
        }
    }
}
