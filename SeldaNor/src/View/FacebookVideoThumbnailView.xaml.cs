/*
 * Shows a tappable Facebook video preview: a supplied intro picture (hiding the play icon) or the
 * Graph picture for the video ID. A tap opens the video plugin page, using the href value cut from
 * the embed URL.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Share;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacebookVideoThumbnailView : ContentView
    {
        public FacebookVideoThumbnailView(string facebookVedioID,string vedioURL,string introImage = "")
        {
            InitializeComponent();
            // Without an intro picture (null or the default empty string) the Graph preview is
            // used and the play icon stays visible.
            if (string.IsNullOrEmpty(introImage))
            {
                fb_preview_image.Source = @"https://graph.facebook.com/" + facebookVedioID + "/picture";
            }
            else
            {
                this.fb_preview_image.Source = introImage;
                this.go_to_facebook.IsVisible = false;
            }
            // pos1 lands just past "href=" and pos2 is the length up to "&width=": for
            // "a?href=V&width=5", pos1 is 7, "&width=" is at 8, so the cut is "V".
            int pos1 = vedioURL.IndexOf("href=") + 5;
            int pos2 = vedioURL.IndexOf("&width=") - pos1;

            string fbVedioURL = vedioURL.Substring(pos1, pos2);
            
            fb_preview_image.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CrossShare.Current.OpenBrowser("https://www.facebook.com/plugins/video.php?href=" + fbVedioURL); })});
        }
    }
}
