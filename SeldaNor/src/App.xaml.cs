/*
 * Sets up the app: it shows the first page and, on Android only, subscribes to push topics and
 * reports each new push token to the server through ArticleService. On start it launches App
 * Center analytics and crash reporting, then fetches a store id and writes it into the static
 * store link fields. The static fields are process-wide state that other code can read. The store
 * fields keep their initial values until the fetch completes.
 */
using Plugin.FirebasePushNotification;
using System.Net.Http;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using SeldaNor.Services;
using Newtonsoft.Json;
using SeldaNor.Models;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;

namespace SeldaNor
{
    public partial class App : Application
    {
        public static double DisplayScreenWidth = 0;
        public static double DisplayScreenHeight = 0;
        public static double DisplayScaleFactor = 0;
        public static string DiviceFCMData = "";
        public static string MenuArticleName = "";
        public static string storeUrl = "https://seldanor.example/youngevity-store/?uid=";
        public static string youngevityStore = "?uid=";
        public static string YOUTUBEVIDEOID = "";
        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }
        /// <summary>
        /// Shared by the token-refresh handler and GetStoreUID, which replaces it with a new
        /// instance before each fetch.
        /// </summary>
        ArticleService service;


        public App()
        {
            InitializeComponent();
            this.MainPage = new MainPageCHN();
            service = new ArticleService();
            // Only Android registers for push here; the iOS and UWP cases do nothing.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    MyPushNotificationSetting("Android");
                    break;
                case Device.iOS:
                    break;
                case Device.UWP:
                    break;
            };

        }
        protected async void GetStoreUID()
        {
            try
            {
                service = new ArticleService();
                HttpResponseMessage ses = await service.GetReponseFromServer("getStoreUID");
                // The response body is parsed as a StoreUIDObject, and only the other_id_25 value
                // of its result is used below.
                var storeUid = JsonConvert.DeserializeObject<StoreUIDObject>(await ses.Content.ReadAsStringAsync()).result;
                // The id replaces whatever follows "?uid=", so a second start in the same process
                // does not append it again.
                storeUrl = storeUrl.Remove(storeUrl.IndexOf("?uid=") + 5) + storeUid.other_id_25;
                // Holds just the query part, so an id of "42" gives "?uid=42".
                youngevityStore = "?uid=" + storeUid.other_id_25;
            }
            catch (Exception)
            {
                // Any failure, whether from the network or from parsing, clears the query field,
                // while storeUrl keeps whatever value it already had.
                youngevityStore = "";
            }
        }
        protected override void OnStart()
        {
            // App Center is started before the store fetch, so failures during the fetch happen
            // after analytics and crash reporting are running.
            AppCenter.Start("android={Your Android App secret here};" +
           "uwp={Your UWP App secret here};" +
           "ios={Your iOS App secret here};",
           typeof(Analytics), typeof(Crashes));
            // OnStart does not wait for this call, so the store fields change later, once the
            // response arrives.
            GetStoreUID();
        }



        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
        protected void MyPushNotificationSetting(string device)
        {

            // For "Android" this subscribes to the topics "chn_news" and "chn_news_Android".
            CrossFirebasePushNotification.Current.Subscribe(new string[] { "chn_news", "chn_news_" + device });
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                try
                {
                    // Registers the device with the site as each token arrives; token "abc" on
                    // "Android" gives "addDeviceToken&apptoken=abc&device=Android".
                    DiviceFCMData = "addDeviceToken&apptoken=" + p.Token + "&device=" + device;
                    service.GetReponseFromServer(DiviceFCMData);

                }
                catch (Exception)
                {
                    throw;
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                try
                {
                    // Only a received notification whose data has a "body" key is passed on to the
                    // main thread.
                    if (p.Data.ContainsKey("body"))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {

                        });
                    }
                }
                catch (Exception)
                {
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                foreach (var data in p.Data)
                {
                }
                // An opened notification with no identifier is handled by which key its data has:
                // "color" is checked before "aps.alert.title".
                if (!string.IsNullOrEmpty(p.Identifier))
                {
                }
                else
                {
                    if (p.Data.ContainsKey("color"))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                        });


                    }
                    else if (p.Data.ContainsKey("aps.alert.title"))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                        });
                    }
                }
            };
        }

    }
}
