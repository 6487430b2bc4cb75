/*
 * Builds a Xamarin.Forms page for one article by turning its intro and full HTML text into a
 * vertical stack of views: HTML labels, images, tappable audio cells and divider lines. The
 * constructor splits the text on image and iframe tags and on "{mp3remote}" markers, passes the
 * text through HtmlStringModify, and adds one view per fragment in the order the fragments appear.
 * Tapping an audio cell reaches PlayAudioFile2, which on iOS shows the player block. GetYouTubeUrl
 * is separate from page building: it fetches a video info query string and picks one stream URL
 * using the ParseQueryString helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using SeldaNor.Models;
using SeldaNor.UserControls;
using SeldaNor.View;

using LabelHtml.Forms.Plugin.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailPage2 : ContentPage
    {
        /// <summary>
        /// Pieces of the full text produced by String_To_arrayOfString; the constructor calls it
        /// before its loop reads this field.
        /// </summary>
        string[] result;
        /// <summary>
        /// Filled from the embed address of an iframe in the full text, and isVideo is then set to
        /// true; with several iframes, the last one processed stays here.
        /// </summary>
        YouTubeItem myYouTubeItem;
        bool isVideo = false;

        /// <summary>
        /// Views are added to myStack in a fixed order: the full image, then the intro fragments,
        /// then the full-text fragments.
        /// </summary>
        public ArticleDetailPage2(Articles content)
        {
            
            InitializeComponent();

            BindingContext = content;
            // The spinner and pause label stay hidden until an audio cell is tapped.
            ActIndI.IsVisible = false;
            pauseLabelI.IsVisible = false;

            if (!string.IsNullOrWhiteSpace(content.images.image_fulltext))
            {
                var image2Uri = "http://portal.example/" + content.images.image_fulltext;
                ArticleFullImage2.Source = image2Uri;

            }
            else
            {
                ArticleFullImage2.IsVisible = false;
            }

            if (!string.IsNullOrWhiteSpace(content.introtext))
            {
                string parsing = HtmlStringModify(content.introtext);
                // The horizontal rules are removed after the href rewrite, so they produce no
                // output.
                parsing = parsing.Replace("<hr />", "");

                if (parsing.Contains("{mp3remote}"))
                {
                    string[] stringSeparators22 = new string[] { "{mp3remote}" };
                    // For example, Intro{mp3remote}"a.mp3"{/mp3remote}More gives ["Intro", "a.mp3"
                    // with its quotes followed by {/mp3remote}More]; the closing tag does not
                    // match the separator, so it stays inside the second part.
                    var result22 = parsing.Split(stringSeparators22, StringSplitOptions.None);

                    foreach (var res22 in result22)
                    {
                        // Parts are compared by value with the first part, which is the text
                        // before the first marker and is handled in the else branch.
                        if (!res22.Equals(result22[0]))
                        {
                            if (!string.IsNullOrEmpty(res22))
                            {
                                string[] stringSeparators22i = new string[] { "{" };
                                // Splitting at the first "{" leaves the address as the first part.
                                // The second starts with "/mp3remote}", so that closing tag is
                                // skipped below.
                                var result22i = res22.Split(stringSeparators22i, 2, StringSplitOptions.None);
                                foreach (var res22i in result22i)
                                {
                                    if (res22i.Equals(result22i[0]))
                                    {
                                        // Surrounding whitespace and quotes are trimmed, so a
                                        // quoted "a.mp3" becomes a.mp3, the address shown by the
                                        // cell and passed on tap.
                                        var AudioUrl = res22i.Trim().Trim('"');
                                        CellAudio myAudio = new CellAudio(AudioUrl);
                                        // The lambda captures this cell's own AudioUrl, so each
                                        // cell plays its own address.
                                        myAudio.GestureRecognizers.Add(new TapGestureRecognizer
                                        {
                                            Command = new Command(() => { PlayAudioFile2(AudioUrl); })
                                        });
                                        myStack.Children.Add(myAudio);
                                    }
                                    else
                                    {
                                        var allres22 = res22i + "<div>&nbsp;</div>";
                                        // "/mp3remote}" is 11 characters long, so for
                                        // "/mp3remote}More" the start is 0 + 11 and the label
                                        // shows "More<div>&nbsp;</div>"; the div leaves an empty
                                        // line below.
                                        var startRes22 = allres22.IndexOf("/mp3remote}") + 11;
                                        HtmlLabel myResult22 = new HtmlLabel
                                        {
                                            Text = allres22.Substring(startRes22),
                                            TextColor = Color.Black
                                        };
                                        // Add a label.
                                        myStack.Children.Add(myResult22);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Text before the first marker, shown as a label with a spacer line.
                            HtmlLabel myResult22 = new HtmlLabel
                            {
                                Text = res22 + "<div>&nbsp;</div>",
                                TextColor = Color.Black
                            };
                            // Add a label.
                            myStack.Children.Add(myResult22);
                        }
                    }
                }
                else
                {
                    // Without markers the whole intro becomes one label.
                    HtmlLabel myIntroText = new HtmlLabel
                    {
                        Text = parsing,
                        TextColor = Color.Black
                    };
                    // Add a label.
                    myStack.Children.Add(myIntroText);
                }


            }
            if (!string.IsNullOrWhiteSpace(content.fulltext))
            {
                // Fills the result field before the loop below reads it.
                String_To_arrayOfString(content.fulltext);
                foreach (var res in result)
                {
                    string stringI = HtmlStringModify(res);

                    if (stringI.Contains("src="))
                    {
                        // A piece from "<iframe" that still contains its closing tag is treated as
                        // an embedded video.
                        if (stringI.Contains("iframe>"))
                        {
                            string[] stringSeparators4i = new string[] { " src=" };
                            // For a piece such as width="560" src="…/embed/abc?rel=0"
                            // frameborder="0"></iframe><p>Text</p>, the first part holds the width
                            // attribute and the second starts at the quoted address.
                            var result4i = stringI.Split(stringSeparators4i, StringSplitOptions.None);

                            foreach (var res4i in result4i)
                            {
                                if (!res4i.Equals(result4i[0]))
                                {
                                    if (!string.IsNullOrEmpty(res4i))
                                    {
                                        string[] stringSeparators4ii = new string[] { "frameborder=" };
                                        // Splitting on "frameborder=" separates the quoted address
                                        // (first part) from the tag remainder and the text that
                                        // follows.
                                        var result4ii = res4i.Split(stringSeparators4ii, StringSplitOptions.None);

                                        foreach (var res4ii in result4ii)
                                        {
                                            if (res4ii.Equals(result4ii[0]))
                                            {

                                                var imageBody = res4ii.Trim().Trim('"');
                                                string startTag4i = imageBody;
                                                var startIndex = startTag4i.IndexOf("embed/") + 6;
                                                var lengthI = (startTag4i + "?").IndexOf("?", startIndex) - startIndex;
                                                var vedeoID = startTag4i.Substring(startIndex, lengthI);

                                                var youtubeGO = new YouTubeItem
                                                {
                                                    VideoId = vedeoID,
                                                    VideoUrl = imageBody
                                                };

                                                myYouTubeItem = youtubeGO;
                                                isVideo = true;

                                            }
                                            else
                                            {
                                                // The text after "frameborder=" still holds the rest
                                                // of the iframe tag, so the label starts at the
                                                // first "<p"; a piece with no "<p" adds nothing.
                                                var startTag4i = res4ii.IndexOf("<p");
                                                if (startTag4i >= 0)
                                                {
                                                    HtmlLabel myTubePage = new HtmlLabel
                                                    {
                                                        Text = res4ii.Substring(startTag4i),
                                                        TextColor = Color.Black
                                                    };

                                                    // Add a label.
                                                    myStack.Children.Add(myTubePage);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            // A piece from "<img", or any other piece with src= but no iframe
                            // close, is handled as an image.
                            string[] stringSeparators4i = new string[] { " src=" };
                            var result4i = stringI.Split(stringSeparators4i, StringSplitOptions.None);

                            foreach (var res4i in result4i)
                            {
                                // A piece such as  src="images/a.jpg" alt="pic" /><p>Text</p>
                                // splits into an empty first part, which is skipped here, and the
                                // quoted path with the rest of the tag.
                                if (!string.IsNullOrEmpty(res4i))
                                {
                                    string[] stringSeparators4ii = new string[] { "alt=" };
                                    var result4ii = res4i.Split(stringSeparators4ii, StringSplitOptions.None);
                                    // An image without alt= has its quoted src as the first part and the rest of
                                    // the tag, with the text after it, as the second.
                                    if (result4ii.Length == 1)
                                        result4ii = new[] { res4i.Remove(res4i.IndexOf('"', 1) + 1), res4i.Substring(res4i.IndexOf('"', 1) + 1) };

                                    foreach (var res4ii in result4ii)
                                    {
                                        // The first part is the quoted image path; the parts are
                                        // compared by value.
                                        if (res4ii.Equals(result4ii[0]))
                                        {
                                            // Relative image paths are joined to the portal base,
                                            // as with the full image.
                                            var attachmentImage = "http://portal.example/" + res4ii
                                            .Trim().Trim('"');

                                            // Every attachment image gets a fixed height of 200
                                            // and keeps its aspect ratio within that height.
                                            myStack.Children.Add(new MyImage
                                            {
                                                Aspect = Aspect.AspectFit,
                                                HeightRequest = 200,
                                                Source = attachmentImage,
                                                HorizontalOptions = LayoutOptions.StartAndExpand

                                            });
                                        }
                                        else
                                        {//<p style="top:2px;" align="left">
                                            // A caption paragraph styled top:2px is shown after a
                                            // divider: a gray 2-unit line between two transparent
                                            // 2-unit gaps.
                                            if (res4ii.Contains("top:2px"))
                                            {
                                                myStack.Children.Add(new BoxView
                                                {
                                                    HeightRequest = 2,
                                                    BackgroundColor = Color.Transparent
                                                });

                                                myStack.Children.Add(new BoxView
                                                {
                                                    HeightRequest = 2,
                                                    BackgroundColor = Color.Gray
                                                });

                                                myStack.Children.Add(new BoxView
                                                {
                                                    HeightRequest = 2,
                                                    BackgroundColor = Color.Transparent
                                                });

                                                var allSubtext = res4ii + "<div>&nbsp;</div>";
                                                // The label text begins after the first "p>" in the
                                                // piece, with a spacer line appended.
                                                var startSub = allSubtext.IndexOf("p>") + 2;

                                                HtmlLabel mySubText = new HtmlLabel
                                                {
                                                    Text = allSubtext.Substring(startSub),
                                                    TextColor = Color.Black
                                                };
                                                // Add a label.
                                                myStack.Children.Add(mySubText);
                                            }
                                            else
                                            {
                                                var allres4ii = res4ii + "<div>&nbsp;</div>";
                                                // The first ">" ends the image tag. For example,
                                                // "pic" /><p>Text</p> becomes
                                                // "<p>Text</p><div>&nbsp;</div>".
                                                var startRes4ii = allres4ii.IndexOf(">") + 1;

                                                HtmlLabel myResult4ii = new HtmlLabel
                                                {
                                                    Text = allres4ii.Substring(startRes4ii),
                                                    TextColor = Color.Black
                                                };
                                                // Add a label.
                                                myStack.Children.Add(myResult4ii);
                                            }
                                        }
                                    }

                                }
                            }


                        }
                    }
                    else if (stringI.Contains("{mp3remote}"))
                    {
                        // Same marker handling as the intro, except that no spacer divs are
                        // appended to these labels.
                        string[] stringSeparators22 = new string[] { "{mp3remote}" };
                        var result22 = stringI.Split(stringSeparators22, StringSplitOptions.None);

                        foreach (var res22 in result22)
                        {
                            if (!res22.Equals(result22[0]))
                            {
                                if (!string.IsNullOrEmpty(res22))
                                {
                                    string[] stringSeparators22i = new string[] { "{" };
                                    var result22i = res22.Split(stringSeparators22i, 2, StringSplitOptions.None);
                                    foreach (var res22i in result22i)
                                    {
                                        if (res22i.Equals(result22i[0]))
                                        {
                                            var AudioUrl = res22i.Trim().Trim('"');
                                            CellAudio myAudio = new CellAudio(AudioUrl);
                                            myAudio.GestureRecognizers.Add(new TapGestureRecognizer
                                            {
                                                Command = new Command(() => { PlayAudioFile2(AudioUrl); })
                                            });
                                            myStack.Children.Add(myAudio);
                                        }
                                        else
                                        {
                                            var allres22 = res22i;
                                            // The piece starts with "/mp3remote}", so 11
                                            // characters are skipped to reach the text after the
                                            // closing tag.
                                            var startRes22 = allres22.IndexOf("/mp3remote}") + 11;
                                            HtmlLabel myResult22 = new HtmlLabel
                                            {
                                                Text = allres22.Substring(startRes22),
                                                TextColor = Color.Black
                                            };
                                            // Add a label.
                                            myStack.Children.Add(myResult22);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                HtmlLabel myResult22 = new HtmlLabel
                                {
                                    Text = res22,
                                    TextColor = Color.Black
                                };
                                // Add a label.
                                myStack.Children.Add(myResult22);
                            }
                        }
                    }
                    else
                    {
                        // A fragment with no image, video or audio becomes one label followed by a
                        // spacer line.
                        HtmlLabel myResult = new HtmlLabel
                        {
                            Text = stringI + "<div>&nbsp;</div>",
                            TextColor = Color.Black
                        };
                        // Add a label.
                        myStack.Children.Add(myResult);


                    }
                }
            }


        }

        /// <summary>
        /// The separators are removed, so each piece after the first starts with that tag's
        /// attributes. For example, "A&lt;img src=x&gt;B&lt;iframe src=y&gt;" gives ["A", "
        /// src=x&gt;B", " src=y&gt;"]. Text with neither tag gives a single piece.
        /// </summary>
        protected void String_To_arrayOfString(string desciption)
        {
            string[] stringSeparators = new string[] { "<img", "<iframe" };
            result = desciption.Split(stringSeparators, StringSplitOptions.None);
        }

        private string HtmlStringModify(string s_orgnl)
        {
            string s = s_orgnl;

            if (s.Contains("href=\""))
            {
                s = s.Replace("href=\"", " target=\"_blank\" href=\"http://portal.example/");
            }
            if (s.Contains("{loadposition article-info}"))
            {
                s = s.Replace("{loadposition article-info}", "<br>");
            }

            return s;
        }

        /// <summary>
        /// The player block is shown only on iOS; on any other platform a tap does nothing here.
        /// </summary>
        void PlayAudioFile2(string AudioUrl)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                PlayAudioFileI(AudioUrl);
            }
        }



        /// <summary>
        /// Puts the player UI into a loading state: the block is visible with the URL as its name,
        /// the spinner is running, play and pause are hidden, and the time reads 00:00.
        /// </summary>
        void PlayAudioFileI(string AudioUrl)
        {

            audioBlockI.IsVisible = true;
            audioNameI.Text = AudioUrl;


            ActIndI.IsVisible = true;
            ActIndI.IsRunning = true;
            pauseLabelI.IsVisible = false;
            playLabelI.IsVisible = false;
            currentTimeLabelI.Text = "00:00";


        }


        /// <summary>
        /// Fetches the video info query string and returns the "url" field of the stream that ranks
        /// best by container type and then by quality.
        /// </summary>
        public string GetYouTubeUrl(string videoId)
        {
            var api = "http://www.youtube.com/get_video_info?video_id=" + videoId;
            using (var client = new HttpClient())
            {
                // Reading .Result blocks the calling thread until the response arrives; the client
                // is disposed when the using block ends.
                var data = client.GetStringAsync(api).Result;

                // This field holds comma-separated stream entries, and each entry is its own query
                // string parsed below.
                string result = WebUtility.HtmlDecode(HttpUtility.ParseQueryString(data)["url_encoded_fmt_stream_map"]);
                var stream = (from q in result.Split(',')
                              select ParseQueryString(q))
                .OrderBy(q => q["type"].Contains("video/mp4") ? 10 :
                              q["type"].Contains("video/3gpp") ? 20 :
                              q["type"].Contains("video/x-flv") ? 30 :
                              q["type"].Contains("video/webm") ? 40 : int.MaxValue)
                // A quality not in the lists below comes after the listed ones.
                .ThenBy(q => Array.IndexOf(new[] { "medium", "high", "small" }, q["quality"]) < 0)
                .ThenBy(q => Device.Idiom == TargetIdiom.Phone ?
                                Array.IndexOf(new[] { "medium", "high", "small" }, q["quality"]) :
                                Array.IndexOf(new[] { "high", "medium", "small" }, q["quality"]))
                .FirstOrDefault();

                return stream["url"];
            }

        }

        /// <summary>
        /// Decodes with UTF-8 by delegating to the two-argument overload.
        /// </summary>
        Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }

        Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            // A null query or encoding throws ArgumentNullException before any parsing.
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            // An empty query, or one that is only "?", yields an empty dictionary.
            if ((query.Length == 0) || ((query.Length == 1) && (query[0] == '?')))
            {
                return new Dictionary<string, string>();
            }

            // One leading "?" is removed before the pairs are parsed.
            if (query[0] == '?')
            {
                query = query.Substring(1);
            }

            var result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        /// <summary>
        /// Adds each name=value pair to result. A name that appears twice makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
            {
                return;
            }

            // Decoding entities first turns "&amp;" into "&", so it acts as a pair separator.
            string decoded = WebUtility.HtmlDecode(query);
            int decodedLength = decoded.Length;
            int namePos = 0;
            bool firstPass = true;

            while (namePos <= decodedLength)
            {
                int valuePos = -1, valueEnd = -1;
                // Scans to the next "&", remembering only the first "=", so a value can itself
                // contain "=".
                for (int q = namePos; q < decodedLength; q++)
                {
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

                if (firstPass)
                {
                    firstPass = false;
                    // After the caller has already removed one "?", a second leading "?" is
                    // skipped here on the first pair.
                    if (decoded[namePos] == '?')
                    {
                        namePos++;
                    }
                }

                string name;
                // A segment without "=" gets no name, and its whole text is taken as the value.
                if (valuePos == -1)
                {
                    name = null;
                    valuePos = namePos;
                }
                else
                {
                    // UrlDecode also turns "+" into a space.
                    name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }

                // With no further "&" this pair is the last one; namePos set to -1 ends the loop
                // after the pair is added.
                if (valueEnd < 0)
                {
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    namePos = valueEnd + 1;
                }

                // For example, "type=video%2Fmp4&quality=medium" yields type=video/mp4 and then
                // quality=medium.
                string value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                // A pair without a name is skipped, as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, value);
                // A trailing "&" gives one more pass with an empty segment, which adds nothing and
                // stops here.
                if (namePos == -1)
                {
                    break;
                }
            }
        }

    }
}
