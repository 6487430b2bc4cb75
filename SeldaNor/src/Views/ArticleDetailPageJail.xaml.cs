/*
 * Builds an article page from an article's introtext and fulltext HTML by cutting the markup at
 * every "<img" and "<iframe" and turning each segment into native views stacked in myStack:
 * HtmlLabel text, MyImage pictures, divider BoxViews and tappable CellAudio cells for embedded
 * videos. String_To_arrayOfString fills the shared result field, and HtmlStringModify then
 * rewrites each segment before it is matched, so those two always run in that order. Tapping a
 * YouTube embed cell stores its item and calls SetVideo, which resolves a direct stream URL off
 * the UI thread through GetYouTubeUrl and its own query-string parser, then hands it to
 * videoPlayer3. SetVideoBlock wires the player's play/pause, stop, share, full-screen and
 * control-strip taps. The full-screen toggle and OnDisappearing send MessagingCenter messages
 * about landscape.
 */
using SeldaNor.Models;
using SeldaNor.View;
using SeldaNor.UserControls;
using Plugin.Share;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LabelHtml.Forms.Plugin.Abstractions;
using FormsVideoLibrary;
using Microsoft.AppCenter.Analytics;
using System.Text;
using System.Threading.Tasks;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailPageJail : ContentPage
    {
        /// <summary>
        /// Segments from the last String_To_arrayOfString call; the constructor and DisplayData
        /// read it right after each call, so every call replaces what the one before left here.
        /// </summary>
        string[] result;

        /// <summary>
        /// True while the video fills the screen; ChangeViewOrietion flips it and OnDisappearing
        /// sets it back to false.
        /// </summary>
        private bool ViewOrietionStatus = false;

        /// <summary>
        /// Id of the video SetVideo loaded last; ShareYoutube builds its YouTube watch address from
        /// it, so it is null until a video has been loaded.
        /// </summary>
        string utubeVDOid;
        /// <summary>
        /// Set by PlayYouTbeVDO just before SetVideo reads its VideoId.
        /// </summary>
        YouTubeItem myYouTubeItem;
        bool isVideo = false;
        /// <summary>
        /// Mirrors whether audioBlock3 is visible; it starts true and ControlBoxView flips both
        /// together.
        /// </summary>
        bool controlBox_status = true;

        /// <summary>
        /// Renders the whole article at once: title view, player sizes, then the introtext and
        /// fulltext segments appended to myStack in document order, and last the player's tap
        /// handlers. No video info is fetched here; that waits until a cell is tapped.
        /// </summary>
        public ArticleDetailPageJail(Articles content)
        {
            InitializeComponent();
            // The article is also the binding source for the XAML.
            BindingContext = content;

            // Only Android gets a custom title view here, a bold black 14-point label with the
            // article title; other platforms get nothing from this switch.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:

                    var TitleView1 = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };

                    var labelTitle = new Label
                    {
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Color.Black,
                        Text = content.title,
                        FontSize = 14,
                        FontAttributes = FontAttributes.Bold
                    };
                    TitleView1.Children.Add(labelTitle);
                    NavigationPage.SetTitleView(this, TitleView1);

                    break;
            }

            // Tablets and desktops get a 450-unit player with a 370-unit row1; phones and every
            // other idiom get 250 and 170. ChangeViewOrietion sets the same values when leaving
            // full screen, so both places have to change together.
            if (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
            {
                myVideoBlock.HeightRequest = 450;
                row1.Height = 370;
                videoPlayer3.HeightRequest = 450;
                WholePage.BackgroundColor = Color.Transparent;
                vedioBlock4IOS.HeightRequest = 450;
            }
            else
            {
                myVideoBlock.HeightRequest = 250;
                row1.Height = 170;
                videoPlayer3.HeightRequest = 250;
                WholePage.BackgroundColor = Color.Transparent;
                vedioBlock4IOS.HeightRequest = 250;
            }

            // The player stays hidden until a YouTube cell is tapped.
            myVideoBlock.IsVisible = false;

            #region "introtext"
            // Each segment after the first begins just after a removed "<img" or "<iframe", so a
            // segment with both "src=" and "iframe>" is an embed, one with only "src=" is an
            // image, and the rest is text or an mp3remote block.
            if (!string.IsNullOrWhiteSpace(content.introtext))
            {
                // HtmlStringModify runs on each segment after this split, so the target="_blank"
                // it adds is not stripped again by this call.
                String_To_arrayOfString(content.introtext);

                foreach (string s_orgnl in result)
                {
                    string s = HtmlStringModify(s_orgnl);

                    if (s.Contains("src="))
                    {
                        if (s.Contains("iframe>"))
                        {
                            // Splitting at " src=" leaves the iframe's leading attributes in the
                            // first part, which is skipped; each later part starts with the quoted
                            // URL, and "frameborder=" then separates that URL from the tag's tail
                            // and the text after it.
                            string[] separatingChars = { " src=" };
                            string[] YT_Qauntity = s.Split(separatingChars, System.StringSplitOptions.None);
                            foreach (string ss in YT_Qauntity)
                            {
                                if (!ss.Equals(YT_Qauntity[0]))       //not description
                                {
                                    if (!string.IsNullOrEmpty(ss))
                                    {
                                        string[] separatingChars22 = { "frameborder=" };
                                        string[] H_Qauntity = ss.Split(separatingChars22, System.StringSplitOptions.None);

                                        foreach (string h in H_Qauntity)
                                        {
                                            if (h.Equals(H_Qauntity[0]))
                                            {
                                                string VDOid1 = h.Trim().Trim('"');
                                                // As in the full text, an "embed/" URL gives a cell
                                                // that plays its video; its id runs up to the query,
                                                // if any.
                                                if (VDOid1.Contains("embed/"))
                                                {
                                                    // For ".../embed/abc123?rel=0", Start_index lands on
                                                    // the "a"; the appended "?" guarantees a match, so
                                                    // Len stops at the real "?" and videoId is "abc123",
                                                    // while without a query the appended "?" ends the id
                                                    // at the string's end.
                                                    int Start_index = VDOid1.IndexOf("embed/") + 6;
                                                    int Len = (VDOid1 + "?").IndexOf("?", Start_index) - Start_index;
                                                    string videoId = VDOid1.Substring(Start_index, Len);
                                                    // VideoUrl keeps the full embed URL; SetVideo reads
                                                    // only VideoId.
                                                    YouTubeItem _youTubeItem = new YouTubeItem { VideoId = videoId, VideoUrl = VDOid1 };
                                                    var utube = new CellAudio(VDOid1);
                                                    // The lambda captures this iteration's _youTubeItem,
                                                    // so each cell plays its own video; intro embeds
                                                    // always pass "yes".
                                                    utube.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => PlayYouTbeVDO("yes", _youTubeItem)) });
                                                    myStack.Children.Add(utube);
                                                }

                                            }
                                            else
                                            {
                                                if (H_Qauntity.Length > 0)
                                                {
                                                    // The label starts at the first "<p" after
                                                    // frameborder=; a piece with no "<p" adds nothing.
                                                    int startIndex = h.IndexOf("<p");
                                                    if (startIndex >= 0)
                                                        myStack.Children.Add(new HtmlLabel { Text = h.Substring(startIndex), TextColor = Color.Black });
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else  // NOT iframe
                        {
                            // Outside an iframe, " src=" splits at each image source; when the
                            // segment starts with " src=", the empty first part is skipped by the
                            // null-or-empty test.
                            string[] separatingChars_img2 = { " src=" };
                            string[] img_Qauntity = s.Split(separatingChars_img2, System.StringSplitOptions.None);


                            foreach (string s2 in img_Qauntity)
                            {
                                if (!string.IsNullOrEmpty(s2))
                                {
                                    string[] separatingChars2 = { "alt=" };
                                    string[] img2_Qauntity = s2.Split(separatingChars2, System.StringSplitOptions.None);
                                    // An image without alt= has its quoted src as the first part and the rest of
                                    // the tag, with the text after it, as the second.
                                    if (img2_Qauntity.Length == 1)
                                        img2_Qauntity = new[] { s2.Remove(s2.IndexOf('"', 1) + 1), s2.Substring(s2.IndexOf('"', 1) + 1) };

                                    // If s2 has no '"' after its first character, IndexOf gives
                                    // -1, so the first part becomes "" and the whole of s2 goes to
                                    // the second part, where it is shown as text.
                                    foreach (string img2 in img2_Qauntity)
                                    {
                                        // Only the first part can become an image, and only if it
                                        // names a .png, .jpg or .jpeg file in all-lower or
                                        // all-upper case; a ".gif" or ".Jpg" source adds nothing.
                                        if (img2.Equals(img2_Qauntity[0]))      //img
                                        {
                                            if (!string.IsNullOrWhiteSpace(img2.Trim()) && (img2.Contains(".png") || img2.Contains(".PNG") || img2.Contains(".jpg") || img2.Contains(".jpeg") || img2.Contains(".JPG") || img2.Contains(".JPEG")))
                                            {
                                                // The source is read as a path under the fixed site
                                                // root: trimmed, stripped of quotes and appended to
                                                // it.
                                                var url_image = "http://seldanor.com/" + img2.Trim().Trim('"');
                                                myStack.Children.Add(new MyImage { Aspect = Aspect.AspectFit, HeightRequest = 200, Source = url_image, HorizontalOptions = LayoutOptions.StartAndExpand });

                                            }
                                        }
                                        else
                                        {
                                            // A part holding "top:2px" is drawn as a grey 2-unit
                                            // rule between two transparent 2-unit spacers,
                                            // followed by its text from after the first "p>".
                                            if (img2.Contains("top:2px"))
                                            {
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                var newLine_s = img2 + "<div>&nbsp;</div>";

                                                if (img2_Qauntity.Length > 0)
                                                {
                                                    // The appended div has no "p>", so when the part has
                                                    // none either, IndexOf gives -1 and the label starts
                                                    // at the part's second character.
                                                    int startIndex = newLine_s.IndexOf("p>") + 2;
                                                    myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });

                                                }
                                            }
                                            else
                                            {
                                                //txt
                                                if (img2_Qauntity.Length > 0)
                                                {
                                                    var newLine_s = img2 + "<div>&nbsp;</div>";
                                                    // The appended div guarantees a ">", so startIndex
                                                    // is at least 1: the text starts after the rest of
                                                    // the image tag or, if the part had no ">", inside
                                                    // the appended div.
                                                    int startIndex = newLine_s.IndexOf(">") + 1;
                                                    myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });

                                                }
                                            }


                                        }
                                    }
                                }
                            }
                        }
                    }
                    //MP3
                    else if (s.Contains("{mp3remote}"))
                    {
                        // In the text after "{mp3remote}", everything up to the next "{" is the
                        // audio source and is not rendered. The rest, split off at that "{", begins
                        // with "/mp3remote}".
                        string[] mp3Qauntity = { "{mp3remote}" };
                        string[] mp3_Qauntity = s.Split(mp3Qauntity, System.StringSplitOptions.None);

                        foreach (string s3 in mp3_Qauntity)
                        {
                            if (!s3.Equals(mp3_Qauntity[0]))
                            {
                                if (!string.IsNullOrEmpty(s3))
                                {
                                    string[] separatingChars333 = { "{" };
                                    // The limit of 2 keeps any later "{" inside the second piece,
                                    // so only the first one splits.
                                    string[] H_Qauntity = s3.Split(separatingChars333, 2, System.StringSplitOptions.None);

                                    foreach (string h in H_Qauntity)
                                    {
                                        if (h.Equals(H_Qauntity[0]))
                                        {
                                            string VDOid1 = h.Trim().Trim('"');
                                        }
                                        else
                                        {
                                            // 11 is the length of "/mp3remote}", so the label
                                            // starts just after the closing marker.
                                            int Start_index = h.IndexOf("/mp3remote}") + 11;
                                            myStack.Children.Add(new HtmlLabel { Text = h.Substring(Start_index), TextColor = Color.Black });
                                        }
                                    }

                                }
                            }
                            else
                            {
                                //if only description
                                myStack.Children.Add(new HtmlLabel { Text = s3, TextColor = Color.Black });

                            }
                        }                        
                    }
                    else
                    {
                        // Segments with neither "src=" nor an mp3remote marker are shown as HTML,
                        // followed by an empty div.
                        myStack.Children.Add(new HtmlLabel { Text = s + "<div>&nbsp;</div>", TextColor = Color.Black }); //decription (HTML String as it )
                    }
                }
            }
            #endregion

            #region "fulltext" 
            // The fulltext pass repeats the introtext logic except in the iframe branch: any
            // source holding "http" becomes a cell, and the text after the frame starts after
            // "iframe>" instead of at "<p".
            if (!string.IsNullOrWhiteSpace(content.fulltext))
            {
                String_To_arrayOfString(content.fulltext);

                foreach (string s_orgnl in result)
                {
                    string s = HtmlStringModify(s_orgnl);

                    if (s.Contains("src="))
                    {
                        if (s.Contains("iframe>"))
                        {
                            string[] separatingChars = { " src=" };
                            string[] YT_Qauntity = s.Split(separatingChars, System.StringSplitOptions.None);
                            foreach (string ss in YT_Qauntity)
                            {
                                if (!ss.Equals(YT_Qauntity[0]))       //not description
                                {
                                    if (!string.IsNullOrEmpty(ss))
                                    {
                                        string[] separatingChars22 = { "frameborder=" };
                                        string[] H_Qauntity = ss.Split(separatingChars22, System.StringSplitOptions.None);

                                        foreach (string h in H_Qauntity)
                                        {
                                            if (h.Equals(H_Qauntity[0]))
                                            {
                                                // A first piece that is blank or lacks "http" adds
                                                // no cell.
                                                if (!string.IsNullOrWhiteSpace(h.Trim()) && h.Contains("http"))
                                                {

                                                    string VDOid1 = h.Trim().Trim('"');
                                                    // isYouTubeVDO stays "no" for sources without
                                                    // "embed/", so their cell is shown but PlayYouTbeVDO
                                                    // ignores its taps; both locals are new per
                                                    // iteration, so each lambda keeps its own pair.
                                                    string isYouTubeVDO = "no";
                                                    YouTubeItem _youTubeItem = new YouTubeItem();

                                            if (VDOid1.Contains("embed/"))
                                            {
                                                int Start_index = VDOid1.IndexOf("embed/") + 6;
                                                int Len = (VDOid1 + "?").IndexOf("?", Start_index) - Start_index;
                                                string videoId = VDOid1.Substring(Start_index, Len);

                                                _youTubeItem.VideoId = videoId;
                                                _youTubeItem.VideoUrl = VDOid1; 
                                                isYouTubeVDO = "yes";
                                            }

                                            // CellAudio gets the full source URL whether or not it
                                            // is a YouTube embed.
                                            var utube = new CellAudio(VDOid1);
                                                    utube.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => PlayYouTbeVDO(isYouTubeVDO, _youTubeItem)) });
                                                    myStack.Children.Add(utube);
                                               }
                                            }
                                            else
                                            {
                                                if (H_Qauntity.Length > 0)
                                                {
                                                    // 7 is the length of "iframe>", so the label starts
                                                    // right after the closing tag.
                                                    int startIndex = h.IndexOf("iframe>") + 7;
                                                    myStack.Children.Add(new HtmlLabel { Text = h.Substring(startIndex), TextColor = Color.Black });
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else  // NOT iframe
                        {
                            string[] separatingChars_img2 = { " src=" };
                            string[] img_Qauntity = s.Split(separatingChars_img2, System.StringSplitOptions.None);


                            foreach (string s2 in img_Qauntity)
                            {
                                if (!string.IsNullOrEmpty(s2))
                                {
                                    string[] separatingChars2 = { "alt=" };
                                    string[] img2_Qauntity = s2.Split(separatingChars2, System.StringSplitOptions.None);
                                    // Same split as in the introtext pass: without alt=, the text
                                    // up to the second quote is the source and the rest is text.
                                    if (img2_Qauntity.Length == 1)
                                        img2_Qauntity = new[] { s2.Remove(s2.IndexOf('"', 1) + 1), s2.Substring(s2.IndexOf('"', 1) + 1) };

                                    foreach (string img2 in img2_Qauntity)
                                    {
                                        if (img2.Equals(img2_Qauntity[0]))      //img
                                        {
                                            if (!string.IsNullOrWhiteSpace(img2.Trim()) && (img2.Contains(".png") || img2.Contains(".PNG") || img2.Contains(".jpg") || img2.Contains(".jpeg") || img2.Contains(".JPG") || img2.Contains(".JPEG")))
                                            {
                                                var url_image = "http://seldanor.com/" + img2.Trim().Trim('"');
                                                myStack.Children.Add(new MyImage { Aspect = Aspect.AspectFit, HeightRequest = 200, Source = url_image, HorizontalOptions = LayoutOptions.StartAndExpand });

                                            }
                                        }
                                        else
                                        {
                                            if (img2.Contains("top:2px"))
                                            {
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                var newLine_s = img2 + "<div>&nbsp;</div>";

                                                if (img2_Qauntity.Length > 0)
                                                {
                                                    int startIndex = newLine_s.IndexOf("p>") + 2;
                                                    myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });

                                                }
                                            }
                                            else
                                            {
                                                //txt
                                                if (img2_Qauntity.Length > 0)
                                                {
                                                    var newLine_s = img2 + "<div>&nbsp;</div>";
                                                    int startIndex = newLine_s.IndexOf(">") + 1;
                                                    myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });

                                                }
                                            }


                                        }
                                    }
                                }
                            }
                        }
                    }
                    //MP3
                    else if (s.Contains("{mp3remote}"))
                    {
                        string[] mp3Qauntity = { "{mp3remote}" };
                        string[] mp3_Qauntity = s.Split(mp3Qauntity, System.StringSplitOptions.None);

                        foreach (string s3 in mp3_Qauntity)
                        {
                            if (!s3.Equals(mp3_Qauntity[0]))
                            {
                                if (!string.IsNullOrEmpty(s3))
                                {
                                    string[] separatingChars333 = { "{" };
                                    // As in the introtext pass, the piece before the first "{" is
                                    // not rendered; only the text after "/mp3remote}" is.
                                    string[] H_Qauntity = s3.Split(separatingChars333, 2, System.StringSplitOptions.None);

                                    foreach (string h in H_Qauntity)
                                    {
                                        if (h.Equals(H_Qauntity[0]))
                                        {
                                            string VDOid1 = h.Trim().Trim('"');
                                        }
                                        else
                                        {
                                            int Start_index = h.IndexOf("/mp3remote}") + 11;
                                            myStack.Children.Add(new HtmlLabel { Text = h.Substring(Start_index), TextColor = Color.Black });
                                        }
                                    }

                                }
                            }
                            else
                            {
                                //if only description
                                myStack.Children.Add(new HtmlLabel { Text = s3, TextColor = Color.Black });

                            }
                        }
                    }
                    else
                    {
                        myStack.Children.Add(new HtmlLabel { Text = s + "<div>&nbsp;</div>", TextColor = Color.Black }); //decription (HTML String as it )
                    }
                }
            }
            #endregion

            // Runs once, after InitializeComponent has created the controls the handlers are
            // attached to.
            SetVideoBlock();
        }

        /// <summary>
        /// Acts only when the flag contains "yes"; isVideo is set just before it is tested, so
        /// SetVideo runs every time on that path.
        /// </summary>
        private void PlayYouTbeVDO(string isYouTubeVDO, YouTubeItem youTubeItem_)
        {
            if (isYouTubeVDO.Contains("yes"))
            {
                myVideoBlock.IsVisible = true;
                myYouTubeItem = youTubeItem_;

                isVideo = true;
                if (isVideo)
                {
                    // Loading the source fetches the stream URL over the network; the player gets
                    // it once it returns.
                    SetVideo();
                }
		    
            }
            
        }

        /// <summary>
        /// Builds views from content[0], so it needs a non-null, non-empty array. Unlike the
        /// constructor, introtext is not split at tags and only its mp3remote blocks are handled,
        /// its "&lt;hr /&gt;" rules are removed, fulltext iframes add only their trailing text and
        /// no cell, and every first image part is shown without an extension check.
        /// </summary>
        private void DisplayData(Articles[] content)
        {
            if (!string.IsNullOrWhiteSpace(content[0].introtext))
            {
                // The whole introtext is rewritten by HtmlStringModify first, then stripped of
                // "<hr />".
                string introText = HtmlStringModify(content[0].introtext);
                introText = introText.Replace("<hr />", "");

                if (introText.Contains("{mp3remote}"))
                {
                    string[] mp3Separator = { "{mp3remote}" };
                    string[] mp3Parts = introText.Split(mp3Separator, System.StringSplitOptions.None);

                    foreach (string part in mp3Parts)
                    {
                        if (!part.Equals(mp3Parts[0]))
                        {
                            if (!string.IsNullOrEmpty(part))
                            {
                                string[] braceSeparator = { "{" };
                                string[] pieces = part.Split(braceSeparator, 2, System.StringSplitOptions.None);

                                foreach (string piece in pieces)
                                {
                                    // Here the trailing piece gets the empty div before
                                    // "/mp3remote}" is searched, so the label ends with it.
                                    if (!piece.Equals(pieces[0]))
                                    {
                                        var newLine = piece + "<div>&nbsp;</div>";
                                        int startIndex = newLine.IndexOf("/mp3remote}") + 11;
                                        myStack.Children.Add(new HtmlLabel { Text = newLine.Substring(startIndex), TextColor = Color.Black });
                                    }
                                }
                            }
                        }
                        else
                        {
                            //if only description
                            myStack.Children.Add(new HtmlLabel { Text = part + "<div>&nbsp;</div>", TextColor = Color.Black });
                        }
                    }
                }
                else
                {
                    myStack.Children.Add(new HtmlLabel { Text = introText, TextColor = Color.Black });
                }
            }

            if (!string.IsNullOrWhiteSpace(content[0].fulltext))
            {
                String_To_arrayOfString(content[0].fulltext);

                // Reads the result field that String_To_arrayOfString has just filled.
                foreach (string original in result)
                {
                    string text = HtmlStringModify(original);

                    if (text.Contains("src="))
                    {
                        if (text.Contains("iframe>"))
                        {
                            string[] srcSeparator = { " src=" };
                            string[] frames = text.Split(srcSeparator, System.StringSplitOptions.None);
                            foreach (string frame in frames)
                            {
                                if (!frame.Equals(frames[0]) && !string.IsNullOrEmpty(frame))
                                {
                                    string[] borderSeparator = { "frameborder=" };
                                    string[] framePieces = frame.Split(borderSeparator, System.StringSplitOptions.None);

                                    foreach (string piece in framePieces)
                                    {
                                        if (piece.Equals(framePieces[0]))
                                        {
                                            // The id is worked out as in the constructor, but no
                                            // item or cell is made from it.
                                            string videoUrl = piece.Trim().Trim('"');
                                            int startIndex = videoUrl.IndexOf("embed/") + 6;
                                            int length = (videoUrl + "?").IndexOf("?", startIndex) - startIndex;
                                            string videoId = videoUrl.Substring(startIndex, length);
                                        }
                                        else
                                        {
                                            // Text after frameborder= starts at its first "<p"; a
                                            // piece without one adds nothing.
                                            int startIndex = piece.IndexOf("<p");
                                            if (startIndex >= 0)
                                                myStack.Children.Add(new HtmlLabel { Text = piece.Substring(startIndex), TextColor = Color.Black });
                                        }
                                    }
                                }
                            }
                        }
                        else  // NOT iframe
                        {
                            string[] srcSeparator = { " src=" };
                            foreach (string image in text.Split(srcSeparator, System.StringSplitOptions.None))
                            {
                                if (!string.IsNullOrEmpty(image))
                                {
                                    string[] altSeparator = { "alt=" };
                                    string[] imagePieces = image.Split(altSeparator, System.StringSplitOptions.None);
                                    if (imagePieces.Length == 1)
                                        imagePieces = new[] { image.Remove(image.IndexOf('"', 1) + 1), image.Substring(image.IndexOf('"', 1) + 1) };

                                    foreach (string piece in imagePieces)
                                    {
                                        // The first part becomes an image whatever its extension.
                                        if (piece.Equals(imagePieces[0]))      //img
                                        {
                                            var url_image = "http://seldanor.com/" + piece.Trim().Trim('"');
                                            myStack.Children.Add(new MyImage { Aspect = Aspect.AspectFit, HeightRequest = 200, Source = url_image, HorizontalOptions = LayoutOptions.StartAndExpand });
                                        }
                                        else if (piece.Contains("top:2px"))
                                        {
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                            var newLine_s = piece + "<div>&nbsp;</div>";
                                            int startIndex = newLine_s.IndexOf("p>") + 2;
                                            myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });
                                        }
                                        else
                                        {
                                            //txt
                                            var newLine_s = piece + "<div>&nbsp;</div>";
                                            int startIndex = newLine_s.IndexOf(">") + 1;
                                            myStack.Children.Add(new HtmlLabel { Text = newLine_s.Substring(startIndex), TextColor = Color.Black });
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //MP3
                    else if (text.Contains("{mp3remote}"))
                    {
                        string[] mp3Separator = { "{mp3remote}" };
                        string[] mp3Parts = text.Split(mp3Separator, System.StringSplitOptions.None);

                        foreach (string part in mp3Parts)
                        {
                            if (!part.Equals(mp3Parts[0]))
                            {
                                if (!string.IsNullOrEmpty(part))
                                {
                                    string[] braceSeparator = { "{" };
                                    string[] pieces = part.Split(braceSeparator, 2, System.StringSplitOptions.None);

                                    foreach (string piece in pieces)
                                    {
                                        if (!piece.Equals(pieces[0]))
                                        {
                                            int startIndex = piece.IndexOf("/mp3remote}") + 11;
                                            myStack.Children.Add(new HtmlLabel { Text = piece.Substring(startIndex), TextColor = Color.Black });
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //if only description
                                myStack.Children.Add(new HtmlLabel { Text = part, TextColor = Color.Black });
                            }
                        }
                    }
                    else
                    {
                        myStack.Children.Add(new HtmlLabel { Text = text + "<div>&nbsp;</div>", TextColor = Color.Black }); //decription (HTML String as it )
                    }
                }
            }
        }


        /// <summary>
        /// Strips every target="_blank" attribute, then cuts the text at each "&lt;img" and
        /// "&lt;iframe" into the result field. The tag names themselves are dropped, so each later
        /// segment starts with the tag's attributes, and text with neither tag gives one segment.
        /// Example: "a&lt;img src=\"x.png\"&gt;b" gives "a" and " src=\"x.png\"&gt;b".
        /// </summary>
        protected void String_To_arrayOfString(string desciption)
        {
            if (desciption.Contains("target=\"_blank\""))
            {
                desciption = desciption.Replace("target=\"_blank\"", "");
            }
            string[] stringSeparators2 = new string[] { "<img", "<iframe" };
            result = desciption.Split(stringSeparators2, System.StringSplitOptions.None);

        }

        //Modify HTML String
        private string HtmlStringModify(string s_orgnl)
        {
            // Applies four plain text replacements in order and returns the new string; each
            // Contains test only skips a Replace that would change nothing.
            string s = s_orgnl;

            if (s.Contains("href=\""))
            {
                // Every href=" gains a target="_blank" before it; String_To_arrayOfString has
                // already removed older ones, so each tag ends up with one.
                s = s.Replace("href=\"", " target=\"_blank\" href=\"");
            }
            if (s.Contains("{loadposition article-info}"))
            {
                // The article-info load-position token becomes a line break.
                s = s.Replace("{loadposition article-info}", "<br>");
            }
            if (s.Contains("style=\"max-width:100%;\""))
            {
                // The two inline style attributes are removed only when they match these exact
                // strings, spaces included.
                s = s.Replace("style=\"max-width:100%;\"", "");
            }
            if (s.Contains("style=\"margin-right:0px !important; \""))
            {
                s = s.Replace("style=\"margin-right:0px !important; \"", "");
            }

            return s;
        }

        /// <summary>
        /// Returns the text with every red background-color declaration removed; nothing else
        /// changes.
        /// </summary>
        protected string Shop_now(string s_orgnl)
        {
            string s = s_orgnl;
            if (s.Contains("background-color:#FF0000;"))
            {
                s = s.Replace("background-color:#FF0000;", "");
            }
            return s;
        }

        /// <summary>
        /// Requires myYouTubeItem to be set. The player receives the direct stream URL that
        /// GetYouTubeUrl resolves, not the YouTube page; the lookup runs off the UI thread.
        /// </summary>
        async void SetVideo()
        {
            // Storing the id here lets ShareYoutube open the video loaded last. If GetYouTubeUrl
            // gives null, the source gets a null Uri.
            utubeVDOid = myYouTubeItem.VideoId;
            var videoSource = new UriVideoSource
            {
                Uri = await Task.Run(() => GetYouTubeUrl(utubeVDOid))
            };
            videoPlayer3.Source = videoSource;
        }

        private void SetVideoBlock()
        {

            // Each call adds one more recognizer per control, so this runs once from the
            // constructor; a second call would make a single tap run its action twice.
            playpauseLabel3.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => PlayPauseFile2()) });
            stopLabel3.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => StopFile2()) });
            youtubeLabel3.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ShareYoutube()) });

            expandImage3.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ChangeViewOrietion()) });

            // Tapping the video area shows or hides audioBlock3 through ControlBoxView.
            vedioBlock4IOS.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ControlBoxView()) });


        }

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
        /// Toggles full screen. Entering sends "allowLandScapePortrait2", hides the navigation bar
        /// and scroll view, turns the page black and sizes the video from App.DisplayScreenWidth;
        /// leaving sends "preventLandScape2" and restores the constructor's sizes.
        /// </summary>
        void ChangeViewOrietion()
        {
            if (ViewOrietionStatus == true)
            {

                MessagingCenter.Send(this, "preventLandScape2");
                ViewOrietionStatus = false;
                expandImage3.Source = "icons8_expand_24.png";
                NavigationPage.SetHasNavigationBar(this, true);

                if (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
                {
                    myVideoBlock.HeightRequest = 450;
                    row1.Height = 370;
                    videoPlayer3.HeightRequest = 450;
                    WholePage.BackgroundColor = Color.Transparent;
                    vedioBlock4IOS.HeightRequest = 450;
                }
                else
                {
                    myVideoBlock.HeightRequest = 250;
                    row1.Height = 170;
                    videoPlayer3.HeightRequest = 250;
                    WholePage.BackgroundColor = Color.Transparent;
                    vedioBlock4IOS.HeightRequest = 250;
                }

                myScrollView.IsVisible = true;
            }
            else
            {

                MessagingCenter.Send(this, "allowLandScapePortrait2");
                ViewOrietionStatus = true;
                expandImage3.Source = "icons8_collapse_24.png";
                NavigationPage.SetHasNavigationBar(this, false);

                myVideoBlock.HeightRequest = App.DisplayScreenWidth;
                // row1 stays 80 units shorter than the block, as in both fixed layouts: with a
                // width of 400 the blocks are 400 high and row1 is 320.
                row1.Height = (App.DisplayScreenWidth-80);
                videoPlayer3.HeightRequest = App.DisplayScreenWidth;
                WholePage.BackgroundColor = Color.Black;

                myScrollView.IsVisible = false;

                vedioBlock4IOS.HeightRequest = App.DisplayScreenWidth;

            }
        }

        /// <summary>
        /// Only switches between Playing and Paused; a tap in any other status does nothing.
        /// </summary>
        void PlayPauseFile2()
        {
            if (videoPlayer3.Status == VideoStatus.Playing)
            {
                videoPlayer3.Pause();
            }
            else if (videoPlayer3.Status == VideoStatus.Paused)
            {
                videoPlayer3.Play();
            }
        }

        /// <summary>
        /// Stopping also resets the play/pause icon and hides the block; tapping a video cell shows
        /// it again.
        /// </summary>
        void StopFile2()
        {
            videoPlayer3.Stop();
            playpauseLabel3.Text = UserControls.MenuIcon.FAPLAYCIRLCE;
            myVideoBlock.IsVisible = false;
        }

        /// <summary>
        /// Opens the YouTube watch page for utubeVDOid through the Share plugin's browser call.
        /// </summary>
        void ShareYoutube()
        {
            CrossShare.Current.OpenBrowser("https://www.youtube.com/watch?v=" + utubeVDOid);
        }

        /// <summary>
        /// Requests get_video_info for the id, reads its url_encoded_fmt_stream_map field, parses
        /// each comma-separated entry with ParseQueryString, and returns the "url" of the entry
        /// that sorts first by type rank and then by quality rank.
        /// </summary>
        public string GetYouTubeUrl(string videoId)
        {
            var url = $"http://www.youtube.com/get_video_info?video_id={videoId}";

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // .Result blocks the calling thread, so SetVideo calls this off the UI thread.
                    // Any failure, such as a network error or a reply without the stream map,
                    // gives null.
                    var response = client.GetStringAsync(url).Result;
                    var videoInfo = HttpUtility.ParseQueryString(response);
                    var streamMap = WebUtility.HtmlDecode(videoInfo["url_encoded_fmt_stream_map"]);

                    // Example on a phone: entries webm/high, mp4/small and mp4/medium rank 40, 10
                    // and 10 by type, and medium's 0 beats small's 2, so the mp4/medium url is
                    // returned.
                    var result = streamMap.Split(',').Select(s => ParseQueryString(s)).OrderBy(s =>
                    {
                    // An entry without a "type" key makes the dictionary indexer throw, which the
                    // catch turns into null.
                    var type=s["type"];
                    if (type.Contains("video/mp4"))
                        return 10;
                    if (type.Contains("video/3gpp"))
                        return 20;
                    if (type.Contains("video/x-flv"))
                        return 30;
                    if (type.Contains("video/webm"))
                        return 40;
                    return int.MaxValue;
                    })
                        .ThenBy(s =>
                        {
                    // Phones prefer medium, then high, then small; other devices prefer high first. An
                    // unlisted quality sorts after every listed one.
                    var quality = s["quality"];
                    if (Array.IndexOf(new[] { "medium", "high", "small", }, quality) < 0)
                        return int.MaxValue;
                    if (Device.Idiom == TargetIdiom.Phone)
                        return Array.IndexOf(new[] { "medium", "high", "small", }, quality);
                    return Array.IndexOf(new[] { "high", "medium", "small", }, quality);
                        }).FirstOrDefault();

                    // A chosen entry without a "url" key throws here as well and also ends in
                    // null.
                    return result["url"];

                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits one stream-map entry into its name/value pairs, passing UTF-8 as the encoding.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }

        /// <summary>
        /// Rejects null arguments, returns an empty dictionary for "" or a lone "?", and drops one
        /// leading '?' before parsing.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
                throw new ArgumentNullException("query");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
                return new Dictionary<string, string>();
            if (query[0] == '?')
                query = query.Substring(1);

            var result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        /// <summary>
        /// HTML entities are decoded first, so "&amp;amp;" separates pairs like "&amp;"; each name
        /// and value is then URL-decoded on its own. Example: "a=1&amp;b=x=y" gives a="1" and
        /// b="x=y", since only the first '=' of a pair splits it.
        /// </summary>
        private void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
                return;

            string decoded = System.Net.WebUtility.HtmlDecode(query);
            int decodedLength = decoded.Length;
            int namePos = 0;
            bool first = true;

            // The test is <= so a trailing '&' still produces one more pair. Its name is null and
            // its value is "", and it is skipped like any other pair without a name.
            while (namePos <= decodedLength)
            {
                int valuePos = -1, valueEnd = -1;
                // The scan stops at the first '&' and records the first '=' before it; an '='
                // after that '&' belongs to the next pair.
                for (int q = namePos; q < decodedLength; q++)
                {
                    if ((valuePos == -1) && (decoded[q] == '='))
                    {
                        valuePos = q + 1;
                    }
                    else if (decoded[q] == '&')
                    {
                        valueEnd = q;
                        break;
                    }
                }

                // A '?' is skipped only at the very start of the text.
                if (first)
                {
                    first = false;
                    if (decoded[namePos] == '?')
                        namePos++;
                }

                string name;
                // A pair without '=' has no name, and its whole text is read as the value.
                if (valuePos == -1)
                {
                    name = null;
                    valuePos = namePos;
                }
                else
                {
                    // The name runs from namePos up to, but not including, the '='.
                    name = System.Net.WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }
                if (valueEnd < 0)
                {
                    // No '&' means this is the last pair: the value runs to the end, and namePos
                    // -1 ends the loop once the pair is stored.
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    namePos = valueEnd + 1;
                }
                string value = System.Net.WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                // Add throws ArgumentException if a name repeats. A pair without a name is skipped,
                // as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, value);
                if (namePos == -1)
                    break;
            }
        }

        /// <summary>
        /// Leaving the page always sends "preventLandScape2" and resets the expand flag and icon,
        /// so the next expand tap enters full screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Send(this, "preventLandScape2");
            ViewOrietionStatus = false;
            expandImage3.Source = "icons8_expand_24.png";

        }
    }
}
