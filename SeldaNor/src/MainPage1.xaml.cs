using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;

namespace SeldaNor
{
    public partial class MainPage1 : ContentPage
    {
        double trackTime;
        bool UpdateSeeker;

        public MainPage1()
        {
            this.InitializeComponent();

            SliderProgress.Minimum = 0;

            SliderProgress.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => SlideTime())
            });
        }

        /// <summary>
        /// Takes the value from the Slider and displays it in the
        /// label next to the Slider.
        /// </summary>
        void SlideTime()
        {
            // Taps alternate. One tap stores and shows the slider value, and the next tap shows
            // the new value if the slider moved.
            if (UpdateSeeker)
            {
                var newValue = SliderProgress.Value;
                if (newValue != trackTime)
                {
                    UpdateSeeker = false;
                    TimeLengthLabel.Text = $"{newValue}";
                }
            }
            else
            {
                UpdateSeeker = true;
                trackTime = SliderProgress.Value;
                TimeLengthLabel.Text = $"{trackTime}";

            }

        }
        void OnSliderValueChanged(object sender, ValueChangedEventArgs args)
        {
            // The cast truncates, so 3.7 shows as 3.
            audioName.Text = string.Format("Progress = {0:F0}", (int)args.NewValue);
        }


        protected override void OnAppearing()
        {
        }


public string GetYouTubeUrl(string videoId)
{
    var url = $"http://www.youtube.com/get_video_info?video_id={videoId}";
    using (HttpClient httpClient = new HttpClient())
    {
        var html = httpClient.GetStringAsync(url).Result;
        var nameValueCollection = HttpUtility.ParseQueryString(html);
        // The stream map is a comma-separated list, and each entry is itself a query string
        // describing one format.
        return WebUtility.HtmlDecode(nameValueCollection["url_encoded_fmt_stream_map"]).Split(',')
            .Select(ParseQueryString)
            .OrderBy(s => {
                // some emphasis on video/mp4, but YMMV
                string type = s["type"];
                // A lower key sorts first, so mp4 comes before 3gpp, flv and webm, and unknown
                // types come last.
                if (type.Contains("video/mp4")) return 10;
                if (type.Contains("video/3gpp")) return 20;
                if (type.Contains("video/x-flv")) return 30;
                if (type.Contains("video/webm")) return 40;
                return int.MaxValue; })
            .ThenBy(s => {
                // on phones prefer medium, then high, then small quality; elsewhere high first
                string quality = s["quality"];
                // an unlisted quality comes after the listed ones
                if (Array.IndexOf(new[] { "medium", "high", "small", }, quality) < 0)
                    return int.MaxValue;
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    return Array.IndexOf(new[] { "medium", "high", "small", }, quality);
                } else
                {
                    return Array.IndexOf(new[] { "high", "medium", "small", }, quality);
                }
                
            })
            .FirstOrDefault()["url"];
    }

}

        private Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }

        private Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
                throw new ArgumentNullException("query");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            // An empty query or a lone '?' gives an empty dictionary.
            if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
                return new Dictionary<string, string>();
            if (query[0] == '?')
                query = query.Substring(1);

            var result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        private void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
                return;

            // decode escaped html entities
            var df = WebUtility.HtmlDecode(query);

            int querylength = df.Length;
            int namevaluecount = 0;
            bool firstval = true;

            // Each pass reads one segment up to the next '&'. The loop ends through the break
            // below, which is reached once a segment has no '&' after it.
            for (int scan = 0; scan <= querylength;) {
                int startValue = -1, endValue = -1;
                for (int scan2 = scan; scan2 < querylength; scan2++) {
                    // Only the first '=' splits name from value, so "a=b=c" gives name "a" and
                    // value "b=c".
                    if (startValue == -1 && df[scan2] == '=') {
                        startValue = scan2 + 1;
                    } else if (df[scan2] == '&') {
                        endValue = scan2;
                        break;
                    }
                }

                if (firstval) {
                    firstval = false;
                    if (df[scan] == '?')
                        scan++; // remove '?'
                }

                string name;
                if (startValue == -1) {
                    // only empty values specified (e.g. "x&y")
                    name = null;
                    startValue = scan;
                } else {
                    // name=value pair
                    name = WebUtility.UrlDecode(df.Substring(scan, startValue - scan - 1));
                }

                // Stop scanning
                if (endValue < 0) {
                    // No further '&' means this is the last segment, so its value runs to the end
                    // of the string.
                    scan = -1;
                    endValue = df.Length;
                } else {
                    scan = endValue + 1;
                }

                string val = WebUtility.UrlDecode(df.Substring(startValue, endValue - startValue));

                // Add throws on a repeated name, so each name may appear only once in the query. A
                // segment without a name is skipped, as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, val);

                if (scan == -1)
                    break;
            }

        }

    }

}
