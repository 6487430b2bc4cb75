/*
 * Plays one YouTube video inline and lets the user switch an expanded layout on and off, play or
 * pause, stop, and open the video in a browser. The constructor wires tap handlers and starts a
 * background lookup whose result becomes the player's source on the main thread. GetYouTubeUrl
 * fetches the video's info reply, splits its stream map into entries parsed by the private
 * ParseQueryString overloads, ranks them by container type and by quality for the device idiom,
 * and returns the top entry's url. The expanded layout set by ChangeViewOrietion is undone when
 * the page disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using SeldaNor.UserControls;
using FormsVideoLibrary;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage2 : ContentPage
    {
        /// <summary>
        /// True while the expanded layout is shown; it starts false, so the first tap on
        /// expandLabel takes the expanding branch of ChangeViewOrietion.
        /// </summary>
        bool ViewOrietionStatus;
        /// <summary>
        /// The same id feeds both the stream lookup and the browser link in ShareYoutube.
        /// </summary>
        private string utubeVDOid = "G8196fwbsZY";
        /// <summary>
        /// Mirrors whether audioBlock is shown; it starts true, so the first tap on the video hides
        /// the block.
        /// </summary>
        bool controlBox_status = true;
        public MainPage2()
        {
            InitializeComponent();
            playerStatusBox.IsVisible = false;
            var source = new UriVideoSource();
            // The stream URL is looked up off the UI thread; the player gets it once it returns.
            Task.Run(() => GetYouTubeUrl(utubeVDOid)).ContinueWith(lookup => Device.BeginInvokeOnMainThread(() =>
            {
                // GetYouTubeUrl catches its own exceptions, so Result yields a string or null
                // rather than throwing; on null the player gets a source with no Uri.
                source.Uri = lookup.Result;
                videoPlayer.Source = source;
            }));
            playpauseLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { PlayPauseFile(); }) });
            stopLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { StopFile(); }) });
            youtubeLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ShareYoutube(); }) });
            expandLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ChangeViewOrietion(); }) });
            videoPlayer.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ControlBoxView(); }) });
        }
        private void ControlBoxView()
        {
            // The flag and the block's visibility are flipped together so they stay in step on
            // every tap.
            if (controlBox_status)
            {
                controlBox_status = false;
                audioBlock.IsVisible = false;


            }
            else
            {
                controlBox_status = true;
                audioBlock.IsVisible = true;

            }
        }
        private void ChangeViewOrietion()
        {
            // Each branch sends its message, flips the flag, swaps the icon and sets the
            // navigation bar and block height, so the two branches undo each other.
            if (ViewOrietionStatus)
            {
                MessagingCenter.Send(this, "preventLandScape");
                ViewOrietionStatus = false;
                expandLabel.Text = MenuIcon.FAEXPAND;
                NavigationPage.SetHasNavigationBar(this, true);
                vedioBlock.HeightRequest = 250;
            }
            else
            {
                MessagingCenter.Send(this, "allowLandScapePortrait");
                ViewOrietionStatus = true;
                expandLabel.Text = MenuIcon.FACOMPRESS;
                NavigationPage.SetHasNavigationBar(this, false);
                // The block's height is set from the screen width value.
                vedioBlock.HeightRequest = App.DisplayScreenWidth;
            }
        }
        protected override void OnAppearing()
        {
        }
        private void PlayPauseFile()
        {
            // Only Playing and Paused are handled; any other status makes the tap do nothing.
            if (videoPlayer.Status == VideoStatus.Playing)
            {
                videoPlayer.Pause();
                StatusLabel.Text = "Paused";
            }
            else if (videoPlayer.Status == VideoStatus.Paused)
            {
                videoPlayer.Play();
                StatusLabel.Text = "Playing";
            }
        }
        private void StopFile()
        {
            // After stopping, the button shows the play icon again and the status reads Stopped.
            videoPlayer.Stop();
            playpauseLabel.Text = MenuIcon.FAPLAYCIRLCE;
            StatusLabel.Text = "Stopped";
        }
        private void ShareYoutube()
        {
            CrossShare.Current.OpenBrowser("https://www.youtube.com/watch?v=" + utubeVDOid, null);
        }

        public string GetYouTubeUrl(string videoId)
        {
            string infoRequestUrl = "http://www.youtube.com/get_video_info?video_id=" + videoId;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // Result blocks the calling thread until the reply arrives, which is why the
                    // constructor runs this method through Task.Run.
                    string infoText = httpClient.GetStringAsync(infoRequestUrl).Result;

                    IEnumerable<Dictionary<string, string>> videos;

                    // The info reply is itself a query string; this key's value is a
                    // comma-separated list holding one query string per stream.
                    infoText = WebUtility.HtmlDecode((HttpUtility.ParseQueryString(infoText)["url_encoded_fmt_stream_map"]));
                    var streamUris = infoText.Split(',');
                    // Entries sort by container first, then by quality. On a phone, mp4 medium
                    // beats mp4 high (type 10 for both, then 0 against 1); mp4 small beats webm
                    // high because the type rank is compared first (10 against 40).
                    videos = streamUris
                        .Select(ParseQueryString)
                        .OrderBy(s => {
                            // An entry without a type key makes the indexer throw
                            // KeyNotFoundException, which the catch below turns into null.
                            switch (s["type"])
                            {
                                case string val when val.Contains("video/mp4"): return 10;
                                case string val when val.Contains("video/3gpp"): return 20;
                                case string val when val.Contains("video/x-flv"): return 30;
                                case string val when val.Contains("video/webm"): return 40;
                                default: return int.MaxValue;
                            }
                        })
                        .ThenBy(s => {
                            // Phones rank medium above high, while every other idiom ranks high
                            // first; small is third either way and unknown qualities sort last.
                            switch (Device.Idiom)
                            {
                                case TargetIdiom.Phone:
                                    switch (s["quality"])
                                    {
                                        case "medium":
                                            return 0;
                                        case "high":
                                            return 1;
                                        case "small":
                                            return 2;

                                        default:
                                            return int.MaxValue;
                                    }

                                default:
                                    switch (s["quality"])
                                    {
                                        case "high":
                                            return 0;
                                        case "medium":
                                            return 1;
                                        case "small":
                                            return 2;

                                        default:
                                            return int.MaxValue;
                                    }

                            }
                        });
                    // The "url" of the top-ranked entry is the direct stream address given to the
                    // player. Any failure, such as a network error or a reply without the stream
                    // map, gives null.
                    return videos.FirstOrDefault()["url"];
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }
        /// <summary>
        /// A null argument throws; an empty string or a lone question mark gives an empty
        /// dictionary before any parsing.
        /// </summary>
        Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
                throw new ArgumentNullException(nameof(query));
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));
            if (query.Length == 0 ||
                (query.Length == 1 && query[0] == '?'))
            {
                return new Dictionary<string, string>();
            }
            // One leading question mark is removed here, and the inner parser checks again for
            // another.
            if (query[0] == '?')
                query = query.Substring(1);

            var result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }
        void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
                return;
            // The whole string is HTML-decoded first, while names and values are URL-decoded
            // separately after splitting.
            var decoded = WebUtility.HtmlDecode(query);

            var decodedLength = decoded.Length;
            var namePos = 0;
            var first = true;

            // Walks pairs split on '&'. For "a=1&b=2": the first pass finds '=' at 1 and '&' at 3,
            // giving name "a", value "1" and namePos 4; the second pass reaches the end, giving
            // name "b", value "2", and then stops.
            while (namePos <= decodedLength)
            {
                var valuePos = -1;
                var valueEnd = -1;
                for (var q = namePos; q < decodedLength; q++)
                {
                    // Only the first '=' in a pair separates name from value, so "u=x=y" gives
                    // name "u" and value "x=y".
                    if (valuePos == -1 && decoded[q] == '=')
                    {
                        valuePos = q + 1;
                    }
                    else if (decoded[q] == '&')
                    {
                        valueEnd = q;
                        break;
                    }
                }

                if (first)
                {
                    first = false;
                    if (decoded[namePos] == '?')
                        namePos++;
                }

                string name;
                if (valuePos == -1)
                {
                    name = null;
                    valuePos = namePos;
                }
                else
                {
                    // The length subtracts one more so the '=' itself is left out of the name.
                    name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }
                // No '&' was found, so this is the last pair: the value runs to the end and
                // namePos -1 marks the loop to stop.
                if (valueEnd < 0)
                {
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    namePos = valueEnd + 1;
                }
                // A trailing '&' leaves an empty final segment with no '=', which yields a null
                // name and is skipped.
                var value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                // A repeated name throws, because Dictionary.Add rejects duplicate keys. A pair
                // without a name is skipped, as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, value);
                if (namePos == -1)
                    break;
            }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page sends preventLandScape and clears the flag and the full-screen
            // layout, so a return shows the inline player and the next toggle enters full-screen
            // again.
            MessagingCenter.Send(this, "preventLandScape");
            // These steps match the collapsing branch of ChangeViewOrietion.
            ViewOrietionStatus = false;
            expandLabel.Text = MenuIcon.FAEXPAND;
            NavigationPage.SetHasNavigationBar(this, true);
            vedioBlock.HeightRequest = 250;
        }
    }
}
