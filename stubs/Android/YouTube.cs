// Stand-in for the YouTube Android Player API (its Xamarin binding, namespace
// Com.Google.Android.Youtube.Player): the members YouTubePlayer_Activity calls. There is no
// YouTube service here, so the player takes any developer key but an empty one, and it "plays"
// by keeping the video it was given, which the phone shows.
using Android.App;
using Android.Content;
using Android.Views;

namespace Com.Google.Android.Youtube.Player
{
    public interface IYouTubePlayer
    {
        void LoadVideo(string videoId);
    }

    public interface IYouTubePlayerProvider
    {
        void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener);
    }

    public interface IYouTubePlayerOnInitializedListener
    {
        void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored);
        void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult errorReason);
    }

    public sealed class YouTubeInitializationResult
    {
        public static readonly YouTubeInitializationResult InvalidDeveloperKey = new YouTubeInitializationResult("INVALID_DEVELOPER_KEY");

        readonly string name;

        YouTubeInitializationResult(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public class YouTubeBaseActivity : Activity
    {
    }

    public class YouTubePlayerView : View, IYouTubePlayerProvider, IYouTubePlayer
    {
        public YouTubePlayerView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The video playing, or null before one is loaded.
        /// </summary>
        public string PlayingVideoId { get; private set; }

        public void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener)
        {
            if (string.IsNullOrEmpty(developerKey))
                listener.OnInitializationFailure(this, YouTubeInitializationResult.InvalidDeveloperKey);
            else
                listener.OnInitializationSuccess(this, this, false);
        }

        public void LoadVideo(string videoId) => PlayingVideoId = videoId;
    }
}
