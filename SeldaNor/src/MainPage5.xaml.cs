/*
 * Plays a video from a fixed URI in a page where taps on labels drive playback and a tap on the
 * player shows or hides the control block. The constructor wires each label to one private
 * handler, and the handlers share only the player and the controlBox_status flag.
 */
using System;
using FormsVideoLibrary;
using Xamarin.Forms;
using SeldaNor.UserControls;
using Xamarin.Forms.Xaml;

namespace SeldaNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage5 : ContentPage
	{

        /// <summary>
        /// Tracks whether audioBlock is shown; it starts true, so the first tap on the player hides
        /// the block.
        /// </summary>
        private bool controlBox_status = true;

        public MainPage5()
        {
            InitializeComponent();
            // audioPlayer initialization
            audioPlayer.Source = new UriVideoSource
            {
                Uri = "http://clips.vorwaerts-gmbh.de/big_buck_bunny.mp4"
            };


            // Each tap gesture runs its Command, which ignores any parameter and calls one
            // handler.
            playpauseLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => PlayPauseFile()) });
            stopLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => StopFile()) });
            youtubeLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ShareYoutube()) });
            expandLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ChangeViewOrietion()) });
            audioPlayer.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ControlBoxView()) });

        }

        private void ControlBoxView()
        {
            if (controlBox_status)
            {
                controlBox_status = false;
                this.audioBlock.IsVisible = false;
            }
            else
            {
                controlBox_status = true;
                this.audioBlock.IsVisible = true;
            }
        }

        private void ChangeViewOrietion()
        {
            
        }


        private void PlayPauseFile()
        {
            // Only a Playing or Paused status toggles; any other status leaves the tap without
            // effect.
            if (audioPlayer.Status == VideoStatus.Playing)
            {
                audioPlayer.Pause();
            }
            else if (audioPlayer.Status == VideoStatus.Paused)
            { 
                audioPlayer.Play();
            }
        }

        private void StopFile()
        {
            audioPlayer.Stop();
            // Resets the toggle label to the play icon after stopping.
            playpauseLabel.Text = MenuIcon.FAPLAYCIRLCE;
        }



        private void ShareYoutube()
        {
            
        }
    }
}
