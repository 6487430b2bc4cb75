/*
 * A Xamarin.Forms view that, once built, shows the given URL as its name and puts its controls in
 * a loading state: spinner running, play and pause labels hidden, time at zero.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AudioBoxView : ContentView
    {
        public AudioBoxView(string AudioUrl)
        {
            InitializeComponent();
            // PlayAudioFile makes the spinner visible again straight after this.
            ActInd.IsVisible = false;
            pauseLabel.IsVisible = false;
            PlayAudioFile(AudioUrl);
		}

        void PlayAudioFile(string AudioUrl)
        {
            audioName.Text = AudioUrl;
            ActInd.IsVisible = true;
            ActInd.IsRunning = true;
            pauseLabel.IsVisible = false;
            playLabel.IsVisible = false;
            currentTimeLabel.Text = "00:00";
        }
    }
}
