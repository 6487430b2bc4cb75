using Xamarin.Forms;

namespace SeldaNor.UserControls
{
    /// <summary>
    /// Embedded YouTube player; the platform's renderer plays the video UtubVedioId names.
    /// </summary>
    public class UTubePlayerView : Xamarin.Forms.View
    {
        public static readonly BindableProperty UtubVedioIdProperty =
            BindableProperty.Create(nameof(UtubVedioId), typeof(string), typeof(UTubePlayerView), null);

        public string UtubVedioId
        {
            get { return (string)GetValue(UtubVedioIdProperty); }
            set { SetValue(UtubVedioIdProperty, value); }
        }
    }
}
