/*
 * Hosts the Xamarin.Forms app on Android: OnCreate registers MessagingCenter handlers, records the
 * screen size in density-independent units, loads App and passes launch and later intents to the
 * Firebase push plugin. Orientation handlers come in pairs: an allow message unlocks rotation,
 * saves the window flags and adds Fullscreen, and the matching prevent message locks portrait and
 * restores the saved flags. MainPage2 has its own saved-flags slot, while three article page types
 * share a second one, so each allow should come before its prevent. Image picking completes
 * through OnActivityResult.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Threading.Tasks;
using SeldaNor;
using SeldaNor.Views;
using Plugin.FirebasePushNotification;

namespace SeldaNor.Droid
{
  [Activity (Label = "SeldaNor", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", MainLauncher = false,ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize)]
  public class MainActivity : FormsAppCompatActivity
  {
    /// <summary>
    /// Request code that OnActivityResult matches before completing PickImageTaskCompletionSource,
    /// so whatever starts the picker must pass this value.
    /// </summary>
    public static readonly int PickImageId = 1000;


    /// <summary>
    /// Flags saved by the MainPage2 allow handler and written back by its prevent handler.
    /// </summary>
    WindowManagerFlags _originalFlags;
    /// <summary>
    /// Shared by ArticleDetailPage, ArticlePageMenu and ArticleDetailPageJail; the latest allow
    /// message from any of them overwrites it.
    /// </summary>
    WindowManagerFlags _originalFlags2;
    /// <summary>
    /// Set at the start of OnCreate and used as the source context for the YouTube player intents.
    /// </summary>
    public static Context Context;

    protected override void OnCreate (Bundle bundle)
    {
      Context = this;

      MessagingCenter.Subscribe<MainPage2>(this, "allowLandScapePortrait", (sender) => {
                RequestedOrientation = ScreenOrientation.Unspecified;

        var attrs = Window.Attributes;

        _originalFlags = attrs.Flags;

        // The OR keeps existing flags and adds Fullscreen; because the old flags were saved first,
        // restoring them later removes Fullscreen again.
        attrs.Flags |= WindowManagerFlags.Fullscreen;

        // Assigning Attributes back is what applies the changed flags to the window.
        Window.Attributes = attrs;
            });

      MessagingCenter.Subscribe<MainPage2>(this, "preventLandScape", (sender) => {
                RequestedOrientation = ScreenOrientation.Portrait;

        WindowManagerLayoutParams attrs = Window.Attributes;

        // Replaces the whole flag set, undoing Fullscreen and any other flag changed since the
        // allow; with no earlier allow the field still holds the enum default of zero.
        attrs.Flags = _originalFlags;

        Window.Attributes = attrs;
            });

      // Same pattern as the MainPage2 handlers, but saving into the shared second slot.
      MessagingCenter.Subscribe<ArticleDetailPage>(this, "allowLandScapePortrait2", (sender) => {
                RequestedOrientation = ScreenOrientation.Unspecified;

        var attrs = Window.Attributes;

        _originalFlags2 = attrs.Flags;

        attrs.Flags |= WindowManagerFlags.Fullscreen;

        Window.Attributes = attrs;
            });

      MessagingCenter.Subscribe<ArticleDetailPage>(this, "preventLandScape2", (sender) => {
                RequestedOrientation = ScreenOrientation.Portrait;

        WindowManagerLayoutParams attrs = Window.Attributes;

        attrs.Flags = _originalFlags2;

        Window.Attributes = attrs;
            });

      MessagingCenter.Subscribe<ArticlePageMenu>(this, "allowLandScapePortrait2", (sender) => {
        RequestedOrientation = ScreenOrientation.Unspecified;// Setting the orientation to Unspecified

        var attrs = Window.Attributes;

        _originalFlags2 = attrs.Flags;

        attrs.Flags |= WindowManagerFlags.Fullscreen;//This is to set the full screen.

        Window.Attributes = attrs;
        });

      MessagingCenter.Subscribe<ArticlePageMenu>(this, "preventLandScape2", (sender) => {
        RequestedOrientation = ScreenOrientation.Portrait;
        // Setting the Orientation to Portrait

        WindowManagerLayoutParams attrs = Window.Attributes;

        attrs.Flags = _originalFlags2;
        Window.Attributes = attrs;
        //This is to set the normal screen
        });
      MessagingCenter.Subscribe<ArticleDetailPageJail>(this, "allowLandScapePortrait2", (sender) => {
        RequestedOrientation = ScreenOrientation.Unspecified;// Setting the orientation to Unspecified

        var attrs = Window.Attributes;

        _originalFlags2 = attrs.Flags;

        attrs.Flags |= WindowManagerFlags.Fullscreen;//This is to set the full screen.

        Window.Attributes = attrs;
        });

      MessagingCenter.Subscribe<ArticleDetailPageJail>(this, "preventLandScape2", (sender) => {
        RequestedOrientation = ScreenOrientation.Portrait;
        // Setting the Orientation to Portrait

        WindowManagerLayoutParams attrs = Window.Attributes;

        attrs.Flags = _originalFlags2;
        Window.Attributes = attrs;
        //This is to set the normal screen
        });

      // ReorderToFront brings an existing YouTubePlayer_Activity forward instead of stacking
      // another copy.
      MessagingCenter.Subscribe<ArticleDetailPage>(this, "YouTube_Player", (sender) => {
        Android.Util.Log.Debug("MainActivity: ", " - starting YouTubePlayer_Activity." );
        var intent = new Intent(Context, typeof(YouTubePlayer_Activity));
        intent.AddFlags( ActivityFlags.ReorderToFront);
                StartActivity(intent);
                });


      MessagingCenter.Subscribe<ArticlePageMenu>(this, "YouTube_Player", (sender) => {
        Android.Util.Log.Debug("MainActivity: ", " - starting YouTubePlayer_Activity." );
        var intent = new Intent(Context, typeof(YouTubePlayer_Activity));
        intent.AddFlags( ActivityFlags.ReorderToFront);
                StartActivity(intent);
                });


      // Current is set before base.OnCreate so it is available as soon as the Forms app starts.
      Current = this;
      // Both layout resources are assigned ahead of base.OnCreate, which is where
      // FormsAppCompatActivity reads them.
      TabLayoutResource = Resource.Layout.Tabbar;
      ToolbarResource = Resource.Layout.Toolbar;

      base.OnCreate (bundle);

      // Pixels divided by density give device-independent units, e.g. 1080 px at density 3.0 gives
      // a width of 360.
      App.DisplayScreenWidth = (double)Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
      App.DisplayScreenHeight = (double)Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
      App.DisplayScaleFactor = Resources.DisplayMetrics.Density;

      // Flags take effect only when set before Forms.Init.
      Forms.SetFlags("CollectionView_Experimental");
      LabelHtml.Forms.Plugin.Droid.HtmlLabelRenderer.Initialize();

      Xamarin.Forms.Forms.Init(this, bundle);

      LoadApplication (new App ());
      // Handles a notification that launched the activity; OnNewIntent covers ones arriving while
      // it already exists.
      FirebasePushNotificationManager.ProcessIntent(this, this.Intent);
    }

    protected override void OnNewIntent(Intent intent)
    {
            base.OnNewIntent(intent);
            FirebasePushNotificationManager.ProcessIntent(this, intent);
    }

    public static MainActivity Current { get; private set; }
    /// <summary>
    /// Assigned by the code that starts the picker; OnActivityResult completes it with a result
    /// string or null.
    /// </summary>
    public TaskCompletionSource<string> PickImageTaskCompletionSource { set; get; }

#pragma warning disable 618
    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
#pragma warning restore 618
    {
      base.OnActivityResult(requestCode, resultCode, data);

      if (requestCode == PickImageId)
      {
#pragma warning disable 618
          // A cancelled pick or missing data completes the task with null rather than faulting it,
          // so awaiting code must check for null.
          if ((resultCode == Result.Ok) && (data != null))
#pragma warning restore 618
        {
          // DataString is the picked item's URI as text.
          PickImageTaskCompletionSource.SetResult(data.DataString);
        }
        else
        {
          PickImageTaskCompletionSource.SetResult(null);
        }
      }
    }
}
}
