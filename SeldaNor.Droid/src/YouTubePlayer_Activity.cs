/*
 * Plays one video full screen: OnCreate puts a player view on screen and starts its setup with
 * DeveloperKey.Key, and the library then calls back one of the two listener methods.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Com.Google.Android.Youtube.Player;

namespace SeldaNor.Droid
{
  /// <summary>
  /// Full-screen YouTube player that MainActivity starts for the video a page stored in
  /// App.YOUTUBEVIDEOID.
  /// </summary>
  [Activity (Label = "YouTube", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize)]
  public class YouTubePlayer_Activity : YouTubeBaseActivity, IYouTubePlayerOnInitializedListener
  {
    protected override void OnCreate (Bundle bundle)
    {
      base.OnCreate (bundle);

      var playerView = new YouTubePlayerView (this);
      SetContentView (playerView);
      playerView.Initialize (DeveloperKey.Key, this);
    }

    public void OnInitializationSuccess (IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored)
    {
      // A restored player already holds its video and place, so loading the video again would
      // restart it from the beginning.
      if (!wasRestored)
        player.LoadVideo (App.YOUTUBEVIDEOID);
    }

    public void OnInitializationFailure (IYouTubePlayerProvider provider, YouTubeInitializationResult errorReason)
    {
      Android.Util.Log.Error ("YouTubePlayer_Activity", "YouTube player failed: " + errorReason);
      // Without a player nothing is left to show, so the activity closes and the screen below it
      // returns.
      Finish ();
    }
  }
}
