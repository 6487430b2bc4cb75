/*
 * Shows a page whose player control receives the video ID given to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    public partial class UTubePlayerPage : ContentPage
    {
        public UTubePlayerPage(string youtubevedioID)
        {
            InitializeComponent();
            myPlayer.UtubVedioId = youtubevedioID;
        }
    }
}
