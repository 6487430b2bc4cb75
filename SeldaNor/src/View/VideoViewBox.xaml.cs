/*
 * Shows one YouTube item as a small video player with tap controls. The constructor binds the
 * item, starts a background lookup of a direct stream URL, and hands the result to the player on
 * the UI thread. It then wires taps on the labels and on the player to play or pause, stop,
 * opening the watch page in a browser, switching between normal and expanded size, and showing or
 * hiding the control block. GetYouTubeUrl reads the video info reply and sorts its streams by
 * container type, then by quality, using the ParseQueryString overloads to split each stream entry
 * into fields.
 */
using FormsVideoLibrary;
using Plugin.Share;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using SeldaNor.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoViewBox : ContentView
    {
        /// <summary>
        /// False, the default, means the normal 250-unit height, so the first expand tap takes the
        /// expanding branch.
        /// </summary>
        bool ViewOrietionStatus;
        /// <summary>
        /// Set once in the constructor and read both by the URL lookup and by ShareYoutube.
        /// </summary>
        string utubeVDOid;

        public VideoViewBox(YouTubeItem youTubeItem)
        {
            InitializeComponent();
            BindingContext = youTubeItem;

            utubeVDOid = youTubeItem.VideoId;

            // The stream URL is looked up off the UI thread; the player gets it, paused, once it
            // returns.
            Task.Run(() => GetYouTubeUrl(utubeVDOid)).ContinueWith(lookup => Device.BeginInvokeOnMainThread(() =>
            {
                videoPlayer3.Source = new UriVideoSource()
                { Uri = lookup.Result
                };
                videoPlayer3.Pause();
            }));

            playpauseLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    PlayPauseFile();
                })
            });

            stopLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    StopFile();
                })
            });


            youtubeLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ShareYoutube();
                })
            });

            expandLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ChangeViewOrietion();
                })
            });


            // A tap on the video surface itself toggles the control block rather than playback.
            videoPlayer3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ControlBoxView();
                })
            });
        }



        /// <summary>
        /// Starts true, so the first tap on the video hides audioBlock3 and the next tap shows it
        /// again.
        /// </summary>
        bool controlBox_status = true;

        void ControlBoxView()
        {
            if (controlBox_status)
            {
                controlBox_status = false;
                audioBlock3.IsVisible = false;
            }
            else
            {
                controlBox_status = true;
                audioBlock3.IsVisible = true;
            }
        }

        /// <summary>
        /// Each call flips ViewOrietionStatus and does the opposite of the previous call. Expanding
        /// sends "allowLandScapePortrait2", shows the compress icon, hides the navigation bar and
        /// sets the block height to App.DisplayScreenWidth. Collapsing sends "preventLandScape2"
        /// and restores the expand icon, the navigation bar and the 250 height.
        /// </summary>
        void ChangeViewOrietion()
        {
            if (ViewOrietionStatus)
            {
                MessagingCenter.Send(this, "preventLandScape2");
                ViewOrietionStatus = false;
                expandLabel3.Text = UserControls.MenuIcon.FAEXPAND;
                NavigationPage.SetHasNavigationBar(this, true);
                vedioBlock3.HeightRequest = 250;
            }
            else
            {
                MessagingCenter.Send(this, "allowLandScapePortrait2");
                ViewOrietionStatus = true;
                expandLabel3.Text = UserControls.MenuIcon.FACOMPRESS;
                NavigationPage.SetHasNavigationBar(this, false);
                vedioBlock3.HeightRequest = App.DisplayScreenWidth;
            }
        }

        /// <summary>
        /// Only Playing and Paused are acted on; any other player status leaves the player as it
        /// is.
        /// </summary>
        void PlayPauseFile()
        {
            if (videoPlayer3.Status == FormsVideoLibrary.VideoStatus.Playing)
            {
                videoPlayer3.Pause();
            }
            else if (videoPlayer3.Status == FormsVideoLibrary.VideoStatus.Paused)
            {
                videoPlayer3.Play();
            }
        }


        void StopFile()
        {
            videoPlayer3.Stop();
            // After a stop the label shows the play icon again.
            playpauseLabel3.Text = UserControls.MenuIcon.FAPLAYCIRLCE;
        }


        void ShareYoutube()
        {
            CrossShare.Current.OpenBrowser("https://www.youtube.com/watch?v=" + utubeVDOid);
        }


        /// <summary>
        /// Blocks on GetStringAsync(...).Result, which is acceptable here only because the
        /// constructor runs it inside Task.Run. The result is the URL of the first stream after
        /// sorting, or null.
        /// </summary>
        public string GetYouTubeUrl(string videoId)
        {
            string url = "http://www.youtube.com/get_video_info?video_id=" + videoId;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Fetches the info for the id, reads "url_encoded_fmt_stream_map", splits it on
                    // commas and parses each piece as its own query string, so every element is one
                    // stream's fields such as "type", "quality" and "url". Any failure, a network
                    // error, a reply without the stream map or a stream without those fields,
                    // gives null.
                    var stream = WebUtility.HtmlDecode(HttpUtility.ParseQueryString((client.GetStringAsync(url).Result))["url_encoded_fmt_stream_map"])
                        .Split(',')
                        .Select(ParseQueryString)
                        .OrderBy(s =>
                        {
                            // Containers rank by the first match: mp4 10, 3gpp 20, flv 30, webm
                            // 40, and anything else last. Because type is sorted first, an mp4
                            // stream of "small" quality still comes before a webm stream of "high"
                            // quality.
                            switch (s["type"])
                            {
                                case string type when type.Contains("video/mp4"): return 10;
                                case string type when type.Contains("video/3gpp"): return 20;
                                case string type when type.Contains("video/x-flv"): return 30;
                                case string type when type.Contains("video/webm"): return 40;
                            }

                            return int.MaxValue;
                        })
                        .ThenBy(s =>
                        {

                            String[] preferredQuality;
                            // A tablet prefers "medium" and any other device prefers "high". For
                            // example, an mp4 "medium" stream gets the key (10, 1) on a phone and
                            // (10, 0) on a tablet.
                            preferredQuality = Device.Idiom == TargetIdiom.Tablet ?
                                new String[] { "medium", "high", "small" } : new String[] { "high", "medium", "small" };

                            // A quality not in the list sorts after the listed ones.
                            if (Array.IndexOf(preferredQuality, s["quality"]) < 0)
                                return int.MaxValue;
                            return Array.IndexOf(preferredQuality, s["quality"]);
                        }).FirstOrDefault();


                    return stream["url"];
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
        /// Both arguments are required. An empty query or a lone "?" gives an empty dictionary, and
        /// a single leading "?" is removed before parsing.
        /// </summary>
        Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
                throw new ArgumentNullException("query");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
                return new Dictionary<string, string>();
            if (query[0] == '?')
                query = query.Substring(1);

            Dictionary<string, string> result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        /// <summary>
        /// HTML entities are decoded first, so an encoded ampersand also separates pairs. Example
        /// "a=1&amp;b=x%20y": the first pass finds '=' at 1 and '&amp;' at 3, which gives name "a"
        /// and value "1", and the next name starts at 4. The second pass finds '=' at 5 and no
        /// '&amp;', so the value runs to the end and decodes to "x y".
        /// </summary>
        void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
                return;

            string decoded = WebUtility.HtmlDecode(query);
            int decodedLength = decoded.Length;
            int namePos = 0;
            bool first = true;

            // Using <= lets a query ending in '&' run one more pass. That pass sees an empty
            // nameless pair, which is skipped before the loop breaks.
            while (namePos <= decodedLength)
            {
                int valuePos = -1, valueEnd = -1;
                for (int q = namePos; q < decodedLength; q++)
                {
                    // Only the first '=' of a pair splits name from value, so "k=a=b" gives name
                    // "k" and value "a=b".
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
                // A piece with no '=', such as "flag", has no name, and its whole text becomes the
                // value.
                if (valuePos == -1)
                {
                    name = null;
                    valuePos = namePos;
                }
                else
                {
                    name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }
                // When no '&' follows, this pair is the last one: the value runs to the end of the
                // string and namePos -1 stops the loop.
                if (valueEnd < 0)
                {
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    namePos = valueEnd + 1;
                }
                string value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                // A repeated name throws ArgumentException from Add. A pair without a name is
                // skipped, as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, value);
                if (namePos == -1)
                    break;
            }
        }

    }
}
