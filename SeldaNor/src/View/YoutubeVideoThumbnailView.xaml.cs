using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YoutubeVideoThumbnailView : ContentView
    {
        public YoutubeVideoThumbnailView(Models.YouTubeItem youTubeItem)
        {
            InitializeComponent();
            // YouTube serves a still of every video under its id; callers attach the tap.
            youtube_preview_image.Source = "https://img.youtube.com/vi/" + youTubeItem.VideoId + "/0.jpg";
        }
    }
}
