/*
 * Builds a read-only article page from an Articles model, turning its HTML intro and full text
 * into native controls by plain string splitting rather than an HTML parser. The constructor sizes
 * the media area by device idiom, then appends labels, images, audio cells, YouTube and Facebook
 * thumbnails to myStack in the order their markers appear in the text. Tapping an audio cell
 * points the shared audioPlayer at that file, and tapping a YouTube thumbnail hands its id to
 * App.YOUTUBEVIDEOID and navigates per platform. The in-page video block takes its stream from
 * GetYouTubeUrl, which fetches a video info query string and picks one stream by container and
 * quality through ParseQueryString. ChangeViewOrietion and OnDisappearing share ViewOrietionStatus
 * and send the orientation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using SeldaNor.Models;
using SeldaNor.UserControls;
using SeldaNor.View;
using FormsVideoLibrary;
using LabelHtml.Forms.Plugin.Abstractions;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailPage : ContentPage
    {
        /// <summary>
        /// Pieces of the full text, split at each image or iframe tag; String_To_arrayOfString
        /// fills it and the full-text loop in the constructor reads it, so that call must come
        /// first.
        /// </summary>
        string[] result;
        /// <summary>
        /// True while the video block is expanded to full screen width; ChangeViewOrietion flips it
        /// and OnDisappearing sets it back to false.
        /// </summary>
        bool ViewOrietionStatus;
        /// <summary>
        /// Id of the video loaded by SetVideo; ShareYoutube builds its watch link from it, so it
        /// holds a value only after SetVideo has run.
        /// </summary>
        String utubeVDOid;

        /// <summary>
        /// SetVideo reads VideoId from this item, so it must be set before SetVideo runs.
        /// </summary>
        YouTubeItem myYouTubeItem;
        /// <summary>
        /// The constructor calls SetVideo at its end only when this is true.
        /// </summary>
        bool isVideo = false;
        /// <summary>
        /// Builds the whole page in one pass; every block is appended to myStack as it is found, so
        /// the on-screen order follows the order of the markers in the article text.
        /// </summary>
        public ArticleDetailPage(Models.Articles content)
        {
            InitializeComponent();

            BindingContext = content;
            // Only Android gets a custom title view, a bold black label with the article title;
            // other platforms keep the default navigation title.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    StackLayout titleView = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    Label title = new Label()
                    {
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Color.Black,
                        Text = content.title,
                        FontSize = 14,
                        FontAttributes = FontAttributes.Bold,
                    };
                    titleView.Children.Add(title);
                    NavigationPage.SetTitleView(this, titleView);
                    break;

            }

            // Tablets and desktops get a 450 tall video area with a 370 row, phones 250 and 170;
            // ChangeViewOrietion restores these same numbers when collapsing, so both places have
            // to change together.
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


            // All media containers start hidden; the parsing below shows the YouTube or Facebook
            // container only when it meets the first video of that kind.
            myVideoBlock.IsVisible = false;
            FBVedioFullImageView.IsVisible = false;
            FBVedioFullImage.IsVisible = false;
            YouTubeVedioImageView.IsVisible = false;

            // image_fulltext is a relative path joined to a fixed site prefix; an empty or blank
            // value hides the header image. content.images is read without a null check, so it
            // must be present.
            if (!string.IsNullOrWhiteSpace(content.images.image_fulltext))
            {
                string fullText = "http://publisher.example/" + content.images.image_fulltext;
                ArticleFullImage.Source = fullText;
            }
            else
                ArticleFullImage.IsVisible = false;


            // Intro text gets the same link rewriting as the full text, and horizontal rules are
            // removed before it is rendered.
            if (!String.IsNullOrWhiteSpace(content.introtext))
            {
                string tidyStr = HtmlStringModify(content.introtext);
                tidyStr = tidyStr.Replace("<hr />", "");
                if (tidyStr.Contains("{mp3remote}"))
                {
                    var str2 = new[] { "{mp3remote}" };
                    // Example: 'Intro{mp3remote}"a.mp3"{/mp3remote}More' splits into 'Intro' and
                    // '"a.mp3"{/mp3remote}More'; the first becomes plain text and each later part
                    // yields an audio cell followed by the text after the closing tag.
                    string[] sentences2 = tidyStr.Split(str2, StringSplitOptions.None);
                    foreach (string REM in sentences2)
                    {
                        // Parts are matched to the first one by content, not position, so a later
                        // part whose text equals the first part's is rendered as plain text like
                        // the first.
                        if (!REM.Equals(sentences2[0]))
                        {
                            // Empty parts, from two tags in a row or a tag at the end, add
                            // nothing.
                            if (!String.IsNullOrEmpty(REM))
                            {

                                var str3 = new[] { "{" };
                                // The limit of 2 splits only at the first brace, so any later
                                // braces stay in the trailing text; '"a.mp3"{/mp3remote}More'
                                // gives '"a.mp3"' and '/mp3remote}More'.
                                string[] sentences3 = REM.Split(str3, 2, StringSplitOptions.None);
                                foreach (string item in sentences3)
                                {
                                    if (item.Equals(sentences3[0]))
                                    {
                                        // Spaces and then surrounding quotes are removed, so
                                        // '"a.mp3"' becomes a.mp3.
                                        string AudioUrl = item.Trim().Trim('"');
                                        var Aud = new CellAudio(AudioUrl);

                                        // AudioUrl is a fresh local in each pass, so each cell's
                                        // tap plays its own file.
                                        Aud.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { PlayAudioFile2(AudioUrl); }) });
                                        myStack.Children.Add(Aud);

                                    }
                                    else
                                    {

                                        // The appended spacer div adds blank space after the text
                                        // and also makes the string at least 17 characters long,
                                        // so the Substring below stays in range.
                                        string secondHalf = item + @"<div>&nbsp;</div>";

                                        // 11 is the length of "/mp3remote}", so the text starts
                                        // right after the closing tag; '/mp3remote}More' gives
                                        // 'More'. Without the tag, IndexOf gives -1 and the first
                                        // 10 characters are dropped.
                                        int Index2 = secondHalf.IndexOf("/mp3remote}") + 11;

                                        HtmlLabel lblaud = new HtmlLabel
                                        {
                                            Text = secondHalf.Substring(Index2),
                                            TextColor = Color.Black


                                        };

                                        myStack.Children.Add(lblaud);

                                    }
                                }


                            }

                        }
                        else
                        {

                            // Text before the first audio tag, followed by a spacer.
                            HtmlLabel lbl_0 = new HtmlLabel
                            {
                                Text = REM + @"<div>&nbsp;</div>",
                                TextColor = Color.Black

                            };

                            myStack.Children.Add(lbl_0);
                        }


                    }

                }
                else
                {
                    // With no audio tag the whole intro is a single label, without the trailing
                    // spacer.
                    HtmlLabel label_one = new HtmlLabel
                    {
                        Text = tidyStr,
                        TextColor = Color.Black

                    };

                    myStack.Children.Add(label_one);
                }


            }



            if (!String.IsNullOrWhiteSpace(content.fulltext))
            {
                // Fills result from the full text; it must run before the loop below reads result.
                String_To_arrayOfString(content.fulltext);

                // Each piece is treated in one of three ways: pieces with "src=" are images or
                // iframes, pieces with an audio tag become audio cells and text, and all others
                // become a single label.
                foreach (string res in result)
                {
                    // Link rewriting runs per piece, after String_To_arrayOfString has stripped
                    // existing target attributes, so each link ends up with exactly one.
                    string fullTextString = HtmlStringModify(res);

                    if (fullTextString.Contains("src="))
                    {

                        // Iframes whose piece holds no ".php" are handled as YouTube embeds;
                        // pieces with ".php" fall through to the page.php and video.php branches
                        // below.
                        if (fullTextString.Contains("iframe>") && !fullTextString.Contains(".php"))
                        {

                            var stringSeparators2 = new[] { " src=" };
                            // Each part after " src=" begins with the quoted iframe URL; splitting
                            // that on "frameborder=" separates the URL from the rest of the tag
                            // and any text that follows it.
                            string[] sentences2 = fullTextString.Split(stringSeparators2, StringSplitOptions.None);
                            foreach (string sentence in sentences2)
                            {
                                // The part before the first " src=" holds only attributes of the
                                // tag and is skipped, as are empty parts.
                                if (!sentence.Equals(sentences2[0]) && !String.IsNullOrEmpty(sentence))
                                {
                                    var str3 = new[] { "frameborder=" };
                                    string[] sentences3 = sentence.Trim().Split(str3, StringSplitOptions.None);
                                    foreach (string item in sentences3)
                                    {
                                        if (item.Equals(sentences3[0]))
                                        {
                                            // Only URLs containing "youtube" become thumbnails;
                                            // other iframe sources add nothing here.
                                            string youtubeURL = item.Trim().Trim('"');
                                            if (youtubeURL.Contains("youtube"))
                                            {

                                                // "embed/" is 6 characters, so Index is the first
                                                // character of the id, which runs up to the query
                                                // ("?rel=" and the like) or to the end. Example:
                                                // ".../embed/abc123?rel=0" gives "abc123".
                                                int Index = youtubeURL.IndexOf("embed/") + 6;
                                                // The appended "?" makes IndexOf always succeed, so
                                                // an id with no query runs to the end of the URL.
                                                int Length = (youtubeURL + "?").IndexOf("?", Index) - Index;
                                                string youtubeVideoId = youtubeURL.Substring(Index, Length);

                                                // The tap handler passes only the id;
                                                // PlayYoutubeVedio stores it in App and hands
                                                // playback to the platform.
                                                var vdoView = new YoutubeVideoThumbnailView(new YouTubeItem { VideoId = youtubeVideoId, VideoUrl = youtubeURL });
                                                vdoView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { PlayYoutubeVedio(youtubeVideoId); }) });

                                                // The first YouTube video goes into the header
                                                // container above the text; every later one is
                                                // placed inline in myStack at its position in the
                                                // article.
                                                if (!YouTubeVedioImageView.IsVisible)
                                                {
                                                    YouTubeVedioImageView.IsVisible = true;
                                                    YouTubeVedioImageView.Children.Add(vdoView);
                                                }
                                                else { myStack.Children.Add(vdoView); }

                                            }


                                        }
                                        else
                                        {
                                            // The text after "frameborder=" still holds the end of
                                            // the iframe tag, so only the part from the first "<p"
                                            // on is shown, after a spacer; a part with no "<p"
                                            // adds nothing. Any exception while building it skips
                                            // the part.
                                            try
                                            {
                                                String Half2part = item.Trim();
                                                if (Half2part.Contains("<p"))
                                                {
                                                    int Index2 = Half2part.IndexOf("<p");
                                                    String finalHalf = "<div>&nbsp;</div>" + Half2part.Substring(Index2);

                                                    HtmlLabel lbl_1 = new HtmlLabel
                                                    {
                                                        Text = finalHalf,
                                                        TextColor = Color.Black

                                                    };

                                                    myStack.Children.Add(lbl_1);
                                                }
                                            }
                                            catch (Exception) { }
                                        }


                                    }

                                }

                            }

                        }

                        else if (fullTextString.Contains("iframe>") && fullTextString.Contains("page.php"))
                        {

                            var stringSeparators1 = new[] { " src=" };
                            // Here every non-empty part is processed, but the loop below skips the
                            // first "alt=" part, which is the quoted source, so only text after an
                            // alt attribute is shown.
                            foreach (string item in fullTextString.Split(stringSeparators1, StringSplitOptions.None))
                            {
                                if (!String.IsNullOrEmpty(item))
                                {

                                    var stringSeparators2 = new[] { "alt=" };
                                    string[] altSeparators = item.Split(stringSeparators2, StringSplitOptions.None);
                                    foreach (string itemAlt in altSeparators)
                                    {
                                        if (!itemAlt.Equals(altSeparators[0]))
                                        {
                                            // A "top:2px" style marks a divider: a 2-unit gray bar
                                            // between two 2-unit transparent gaps, then the text
                                            // from just after the first "p>". If "p>" is missing,
                                            // IndexOf gives -1 and only the first character is
                                            // dropped.
                                            if (itemAlt.Contains("top:2px"))
                                            {
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });

                                                String LastHalf = itemAlt + @"<div>&nbsp;</div>";

                                                int Index2 = LastHalf.IndexOf("p>") + 2;

                                                HtmlLabel lbl_05 = new HtmlLabel
                                                {
                                                    Text = LastHalf.Substring(Index2),
                                                    TextColor = Color.Black

                                                };

                                                myStack.Children.Add(lbl_05);

                                            }
                                            else
                                            {
                                                String LastHalf = itemAlt + @"<div>&nbsp;</div>";

                                                // The text starts after the first ">", which closes
                                                // the tag; '"pic" />Hello' gives 'Hello' plus the
                                                // spacer. The appended div always holds a ">", so
                                                // the index stays in range.
                                                int Index2 = LastHalf.IndexOf(">") + 1;

                                                HtmlLabel lbl_05 = new HtmlLabel
                                                {
                                                    Text = LastHalf.Substring(Index2),
                                                    TextColor = Color.Black

                                                };

                                                myStack.Children.Add(lbl_05);
                                            }
                                        }
                                    }

                                }

                            }
                        }


                        else if (fullTextString.Contains("iframe>") && fullTextString.Contains("video.php"))
                        {

                            // Same URL and text split as the YouTube branch, but the URL is
                            // checked for "facebook".
                            var stringSeparators1 = new[] { " src=" };
                            string[] sentencesTemp = fullTextString.Split(stringSeparators1, StringSplitOptions.None);
                            foreach (string sentence in sentencesTemp)
                            {
                                if (!sentence.Equals(sentencesTemp[0]) && !String.IsNullOrEmpty(sentence))
                                {

                                    var str3 = new[] { "frameborder=" };
                                    string[] sentences3 = sentence.Trim().Split(str3, StringSplitOptions.None);
                                    foreach (string item in sentences3)
                                    {
                                        if (item.Equals(sentences3[0]))
                                        {
                                            string fburl = item.Trim().Trim('"');

                                            if (fburl.Contains("facebook"))
                                            {
                                                string link = fburl;
                                                #region Get Link ID out
                                                // The id lies between the encoded "/videos/" marker
                                                // (12 characters) and "%2F&show_text";
                                                // '...%2Fvideos%2F12345%2F&show_text...' gives
                                                // '12345'. Both markers must be present or Substring
                                                // throws.
                                                int Index = link.IndexOf("%2Fvideos%2F") + 12;
                                                int Length = link.IndexOf("%2F&show_text") - Index;
                                                String link_id = link.Substring(Index, Length);
                                                #endregion

                                                // The first Facebook video is shown in the header as
                                                // the article's intro image, which opens the video
                                                // in the browser when tapped; later videos become
                                                // 200 tall inline thumbnails built from the id and
                                                // the full URL.
                                                if (!FBVedioFullImageView.IsVisible)
                                                {
                                                    FBVedioFullImageView.IsVisible = true;
                                                    FBVedioFullImage.IsVisible = true;
                                                    FBVedioFullImage.Source = content.images.Image_intro;

                                                    // The link to open is the text between "href=" (5
                                                    // characters) and "&width="; both must be in the
                                                    // URL.
                                                    int Index_Temp = fburl.IndexOf("href=") + 5;
                                                    int Length_Temp = fburl.IndexOf("&width=") - Index_Temp;
                                                    string fbVedioURL = fburl.Substring(Index_Temp, Length_Temp);


                                                    FBVedioFullImage.GestureRecognizers.Add(new TapGestureRecognizer
                                                    {
                                                        Command = new Command(() =>
                                                        {
                                                            CrossShare.Current.OpenBrowser("https://www.facebook.com/plugins/video.php?href=" + fbVedioURL);

                                                        })
                                                    });

                                                }

                                                else
                                                {
                                                    myStack.Children.Add(new FacebookVideoThumbnailView(link_id, fburl, "") { HeightRequest = 200 });

                                                }

                                            }

                                        }


                                        else
                                        {
                                            // Same handling of the text after the iframe as in the
                                            // YouTube branch: kept from the first "<p" after a
                                            // spacer, or dropped, with any exception skipping the
                                            // part.
                                            try
                                            {
                                                String Half2part = item.Trim();

                                                if (Half2part.Contains("<p"))
                                                {
                                                    int Index2 = Half2part.IndexOf("<p");
                                                    String finalHalf = "<div>&nbsp;</div>" + Half2part.Substring(Index2);

                                                    HtmlLabel lbl_1 = new HtmlLabel
                                                    {
                                                        Text = finalHalf,
                                                        TextColor = Color.Black

                                                    };

                                                    myStack.Children.Add(lbl_1);
                                                }
                                            }
                                            catch (Exception) { }
                                        }
                                    }

                                }

                            }

                        }

                        else
                        {
                            // Remaining pieces with "src=" are treated as images; each part after
                            // " src=" starts with the quoted image path.
                            var stringSeparators1 = new[] { " src=" };
                            foreach (string item in fullTextString.Split(stringSeparators1, StringSplitOptions.None))
                            {
                                if (!String.IsNullOrEmpty(item))
                                {

                                    var stringSeparators2 = new[] { "alt=" };
                                    // Splitting at "alt=" leaves the quoted source as the first
                                    // part and the alt value, the rest of the tag and any
                                    // following text as later parts.
                                    string[] altSeparators = item.Split(stringSeparators2, StringSplitOptions.None);
                                    // An image without alt= has its quoted src as the first part and the rest of
                                    // the tag, with the text after it, as the second.
                                    if (altSeparators.Length == 1)
                                        altSeparators = new[] { item.Remove(item.IndexOf('"', 1) + 1), item.Substring(item.IndexOf('"', 1) + 1) };
                                    // The first part becomes an image and each later part becomes
                                    // a divider and text or plain text, by the same rules as the
                                    // page.php branch.
                                    foreach (string itemAlt in altSeparators)
                                    {
                                        if (itemAlt.Equals(altSeparators[0]))
                                        {
                                            //custom Image Control
                                            string imageURL = "http://publisher.example/" + itemAlt.Trim().Trim('"');

                                            // Image paths are joined to the same site prefix as
                                            // the header image, and every image gets a fixed 200
                                            // height with AspectFit, so wide images shrink to fit
                                            // rather than being cropped.
                                            UserControls.MyImage image1 = new UserControls.MyImage()
                                            {
                                                Aspect = Aspect.AspectFit, //The area is resized to fit by maintaining its aspect ratio
                                                HeightRequest = 200,
                                                Source = imageURL,
                                                HorizontalOptions = LayoutOptions.StartAndExpand


                                            };
                                            myStack.Children.Add(image1);

                                        }

                                        else if (itemAlt.Contains("top:2px"))
                                        {
                                            // Same divider and "p>" rule as in the page.php
                                            // branch.
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                            myStack.Children.Add(new BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });

                                            String LastHalf = itemAlt + @"<div>&nbsp;</div>";

                                            int Index2 = LastHalf.IndexOf("p>") + 2;

                                            HtmlLabel lbl_05 = new HtmlLabel
                                            {
                                                Text = LastHalf.Substring(Index2),
                                                TextColor = Color.Black

                                            };

                                            myStack.Children.Add(lbl_05);

                                        }
                                        else
                                        {
                                            String LastHalf = itemAlt + @"<div>&nbsp;</div>";

                                            // Text starts after the first ">" that ends the image
                                            // tag.
                                            int Index2 = LastHalf.IndexOf(">") + 1;

                                            HtmlLabel lbl_05 = new HtmlLabel
                                            {
                                                Text = LastHalf.Substring(Index2),
                                                TextColor = Color.Black

                                            };

                                            myStack.Children.Add(lbl_05);
                                        }
                                    }

                                }

                            }
                        }

                    }

                    else if (fullTextString.Contains("{mp3remote}"))
                    {
                        // Same audio split as for the intro, except that no spacer is appended to
                        // the text parts here.
                        var str2 = new[] { "{mp3remote}" };
                        string[] sentences2 = fullTextString.Split(str2, StringSplitOptions.None);
                        foreach (string REM in sentences2)
                        {
                            if (!REM.Equals(sentences2[0]))
                            {
                                if (!String.IsNullOrEmpty(REM))
                                {

                                    var str3 = new[] { "{" };
                                    string[] sentences3 = REM.Split(str3, 2, StringSplitOptions.None);
                                    foreach (string item in sentences3)
                                    {
                                        if (item.Equals(sentences3[0]))
                                        {
                                            string AudioUrl = item.Trim().Trim('"');
                                            var Aud = new CellAudio(AudioUrl);

                                            Aud.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { PlayAudioFile2(AudioUrl); }) });
                                            myStack.Children.Add(Aud);

                                        }
                                        else
                                        {

                                            // Without the appended spacer, a part lacking
                                            // "/mp3remote}" needs at least 10 characters or this
                                            // Substring throws.
                                            int Index2 = item.IndexOf("/mp3remote}") + 11;

                                            HtmlLabel lblaud = new HtmlLabel
                                            {
                                                Text = item.Substring(Index2),
                                                TextColor = Color.Black

                                            };
                                            myStack.Children.Add(lblaud);
                                        }
                                    }


                                }

                            }
                            else
                            {

                                HtmlLabel lblaud = new HtmlLabel
                                {
                                    Text = REM,
                                    TextColor = Color.Black

                                };
                                myStack.Children.Add(lblaud);
                            }


                        }
                    }

                    else
                    {
                        // A piece with neither media nor audio is rendered as one label followed
                        // by a spacer.
                        HtmlLabel lbl_2 = new HtmlLabel
                        {
                            Text = fullTextString + @"<div>&nbsp;</div>",
                            TextColor = Color.Black

                        };

                        myStack.Children.Add(lbl_2);
                    }

                }

            }

            if (isVideo)
            {
                // Loads and wires the in-page video player.
                SetVideo();
            }
        }

        /// <summary>
        /// Removes every existing target="_blank" and then splits at each "&lt;img" and
        /// "&lt;iframe", dropping those tag openings; 'A&lt;img src="x.jpg" /&gt;B' gives 'A' and '
        /// src="x.jpg" /&gt;B'. The text before the first tag is always the first piece, even when
        /// it is empty.
        /// </summary>
        protected void String_To_arrayOfString(String desciption)
        {
            if (desciption.Contains("target=\"_blank\""))
            {
                desciption = desciption.Replace("target=\"_blank\"", "");
            }
            var str = new[] { "<img", "<iframe" };
            result = desciption.Split(str, StringSplitOptions.None);

        }
        /// <summary>
        /// Puts target="_blank" in front of every href=" so links open outside the page, and turns
        /// the article-info placeholder into a line break. The Contains checks only skip a Replace
        /// that would change nothing.
        /// </summary>
        private String HtmlStringModify(String s_orgnl)
        {
            String tmpS_orgnl = s_orgnl;
            if (tmpS_orgnl.Contains("href=\""))
            {
                tmpS_orgnl = tmpS_orgnl.Replace("href=\"", " target=\"_blank\" href=\"");
            }

            if (tmpS_orgnl.Contains("{loadposition article-info}"))
            {
                tmpS_orgnl = tmpS_orgnl.Replace("{loadposition article-info}", @"<br>");
            }


            return tmpS_orgnl;


        }
        /// <summary>
        /// Stores the id in static App state, where the platform player reads it, then sends a
        /// message on Android or calls the native navigation service on iOS; on other platforms
        /// only the id is stored.
        /// </summary>
        void PlayYoutubeVedio(String vedioID)
        {
            App.YOUTUBEVIDEOID = vedioID;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    MessagingCenter.Send<ArticleDetailPage>(this, "YouTube_Player");
                    break;
                case Device.iOS:
                    DependencyService.Get<INativeNavigateService>().Navigate();
                    break;

            }
        }

        #region AudioPart


        /// <summary>
        /// Entry point for audio cell taps; it passes the URL straight on.
        /// </summary>
        private void PlayAudioFile2(String AudioUrl)
        {

            PlayAudioFile2_(AudioUrl);

        }
        /// <summary>
        /// Shows the audio control block, points the one shared audioPlayer at the tapped file and
        /// wires the play/pause and stop labels to act on that player.
        /// </summary>
        private void PlayAudioFile2_(String AudioUrl)
        {

            audioBlock.IsVisible = true;

            audioPlayer.Source = new UriVideoSource() { Uri = AudioUrl };

            playpauseLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                    PlayPauseFile();
                })
            });

            stopLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                    StopFile();
                })
            });

        }

        /// <summary>
        /// Toggles only between Playing and Paused; in any other status, such as before the source
        /// has loaded, a tap does nothing.
        /// </summary>
        private void PlayPauseFile()
        {
            if (audioPlayer.Status == VideoStatus.Playing)
            {
                audioPlayer.Pause();

            }
            else if (audioPlayer.Status == VideoStatus.Paused)
            {
                audioPlayer.Play();
            }
        }
        /// <summary>
        /// Stops playback, resets the play/pause label to the play icon and hides the audio block;
        /// the source stays set until another audio cell is tapped.
        /// </summary>
        private void StopFile()
        {

            audioPlayer.Stop();
            playpauseLabel.Text = UserControls.MenuIcon.FAPLAYCIRLCE;
            audioBlock.IsVisible = false;


        }


        #endregion

        #region VedioPart



        /// <summary>
        /// Loads the video stream for myYouTubeItem into videoPlayer3 and wires its controls.
        /// GetYouTubeUrl waits on a network request, so this blocks the constructor until it
        /// returns, and a null result leaves the player without a usable source.
        /// </summary>
        void SetVideo()
        {

            utubeVDOid = myYouTubeItem.VideoId;

            videoPlayer3.Source = new UriVideoSource() { Uri = GetYouTubeUrl(utubeVDOid) };


            playpauseLabel3.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                    PlayPauseFile2();
                })
            });

            stopLabel3.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                    StopFile2();
                })
            });

            youtubeLabel3.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                    ShareYoutube();
                })
            });

            expandImage3.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ChangeViewOrietion();
                })
            });


            vedioBlock4IOS.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ControlBoxView();
                })
            });


            // PlayPauseFile2 starts playback only from the Paused status, so leaving the player
            // paused here lets the first tap on the play/pause label start it.
            videoPlayer3.Pause();

        }

        /// <summary>
        /// Mirrors whether the video controls in audioBlock3 are shown; it starts true, matching
        /// controls that are visible at first.
        /// </summary>
        bool controlBox_status = true;
        /// <summary>
        /// Each tap on the video area hides the controls if shown and shows them if hidden.
        /// </summary>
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
        /// Toggles full-screen video. Collapsing locks orientation again, restores the
        /// constructor's sizes and shows the nav bar and text; expanding allows rotation, hides
        /// both and sizes the video from App.DisplayScreenWidth.
        /// </summary>
        void ChangeViewOrietion()
        {
            if (ViewOrietionStatus)
            {
                MessagingCenter.Send<ArticleDetailPage>(this, "preventLandScape2");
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
                MessagingCenter.Send<ArticleDetailPage>(this, "allowLandScapePortrait2");

                ViewOrietionStatus = true;
                expandImage3.Source = "icons8_collapse_24.png";

                NavigationPage.SetHasNavigationBar(this, false);
                // Height follows the screen width, with the row 80 less; for a width of 400 the
                // block is 400 tall and the row 320.
                myVideoBlock.HeightRequest = App.DisplayScreenWidth;
                row1.Height = App.DisplayScreenWidth - 80;
                videoPlayer3.HeightRequest = App.DisplayScreenWidth;
                WholePage.BackgroundColor = Color.Black;
                myScrollView.IsVisible = false;
                vedioBlock4IOS.HeightRequest = App.DisplayScreenWidth;
            }



        }

        /// <summary>
        /// Same status rule as PlayPauseFile, applied to the video player.
        /// </summary>
        private void PlayPauseFile2()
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
        /// Stops the video and resets its icon; unlike StopFile it leaves the video block visible.
        /// </summary>
        private void StopFile2()
        {

            videoPlayer3.Stop();
            playpauseLabel3.Text = UserControls.MenuIcon.FAPLAYCIRLCE;


        }
        /// <summary>
        /// Opens the current video's watch page in the browser, using the id stored by SetVideo.
        /// </summary>
        private void ShareYoutube()
        {
            CrossShare.Current.OpenBrowser("https://www.youtube.com/watch?v=" + utubeVDOid);

        }

        #endregion



        /// <summary>
        /// Fetches the video info as a query string, reads the stream map, splits it at commas into
        /// one query string per stream and returns the url of the best stream. Streams are ranked
        /// first by container (mp4, then 3gpp, flv, webm, then anything else) and then by quality.
        /// Example on a phone with webm high, mp4 small and mp4 medium: both mp4 streams rank 10
        /// and medium beats small, so mp4 medium is returned.
        /// </summary>
        public string GetYouTubeUrl(string videoId)
        {
            string url_ytb = @"http://www.youtube.com/get_video_info?video_id=" + videoId;

            try
            {


                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    // Result blocks the calling thread until the download finishes.
                    string videoInfo = httpClient.GetStringAsync(url_ytb).Result;
                    var queryString = ParseQueryString(videoInfo);

                    // The map is HTML-decoded before it is split, so entity-encoded separators
                    // inside it are restored first.
                    return WebUtility.HtmlDecode(queryString["url_encoded_fmt_stream_map"])
                                                     .Split(',')
                                                     .Select(ParseQueryString)
                                                     .OrderBy(s =>
                                                     {
                                                         // A stream without a "type" or "quality" key makes
                                                         // the indexer throw, which ends the whole lookup in
                                                         // the catch below.
                                                         string type = s["type"];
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
                                                         // Within a container, phones prefer medium over
                                                         // high, and tablets and desktops prefer high. A
                                                         // quality not in the list sorts after the listed
                                                         // ones.
                                                         var formats = Device.Idiom == TargetIdiom.Phone ? new[] { "medium", "high", "small" } : new[] { "high", "medium", "small" };
                                                         string quality = s["quality"];
                                                         if (Array.IndexOf(formats, quality) < 0)
                                                             return int.MaxValue;
                                                         return Array.IndexOf(formats, quality);
                                                     })
                                                     .FirstOrDefault()["url"];

                }
            }
            catch (Exception)
            {
                // Any failure returns null, including a failed request, a missing stream map key
                // or an empty map, where FirstOrDefault gives null and the url lookup throws.
                return null;
            }
        }


        /// <summary>
        /// Overload that uses UTF-8 as the encoding.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }

        /// <summary>
        /// Rejects null arguments, returns an empty dictionary for "" or a lone "?", and strips one
        /// leading "?" before the pairs are parsed.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            if ((query.Length == 0) || ((query.Length == 1) && (query[0] == '?')))
            {
                return new Dictionary<string, string>();
            }
            if (query[0] == '?')
            {
                query = query.Substring(1);
            }

            var result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        /// <summary>
        /// Scans pairs separated by "&amp;". For each pair, the first "=" ends the name and the
        /// next "&amp;" ends the value, and both are URL-decoded. Example: "a=1&amp;b=2" gives a=1,
        /// then b=2; the last pair has no "&amp;", so namepos is set to -1 and the loop stops after
        /// it.
        /// </summary>
        private void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            if (query.Length == 0)
            {
                return;
            }

            // HTML-decoding first turns "&amp;" into "&", so entity-encoded separators also split
            // pairs.
            query = WebUtility.HtmlDecode(query);

            int querylength = query.Length;
            int namepos = 0;
            bool first = true;
            // The <= lets a trailing "&" produce one final empty pair, which has no name and is
            // skipped.
            while (namepos <= querylength)
            {
                // find name
                int valuepos = -1, valueend = -1;
                for (int q = namepos; q < querylength; q++)
                {
                    if ((valuepos == -1) && (query[q] == '='))
                    {
                        valuepos = q + 1;
                    }
                    else if (query[q] == '&')
                    {
                        valueend = q;
                        break;
                    }
                }

                if (first)
                {
                    first = false;
                    if (query[namepos] == '?')
                        namepos++;
                }

                string name;
                // A pair with no "=" has no name, and its whole text is taken as the value.
                if (valuepos == -1)
                {
                    name = null;
                    valuepos = namepos;
                }
                else
                {
                    // valuepos is one past the "=", so the name length is valuepos - namepos - 1;
                    // for "a=1" that is 2 - 0 - 1 = 1, giving "a".
                    name = WebUtility.UrlDecode(query.Substring(namepos, valuepos - namepos - 1));
                }
                if (valueend < 0)
                {
                    namepos = -1;
                    valueend = query.Length;
                }
                else
                {
                    namepos = valueend + 1;
                }

                string value = WebUtility.UrlDecode(query.Substring(valuepos, valueend - valuepos));

                // Dictionary.Add throws on a repeated name. In GetYouTubeUrl that lands in the
                // catch and gives null. A pair without a name is skipped, as a dictionary holds no
                // null key.
                if (name != null)
                    result.Add(name, value);
                // namepos is -1 only after the last pair, the one with no "&" after it.
                if (namepos == -1)
                    break;
            }
        }

        /// <summary>
        /// Leaving the page always locks orientation again and resets the flag and expand icon, so
        /// a later return starts collapsed.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send<ArticleDetailPage>(this, "preventLandScape2");
            ViewOrietionStatus = false;
            expandImage3.Source = "icons8_expand_24.png";
        }
    }
}
