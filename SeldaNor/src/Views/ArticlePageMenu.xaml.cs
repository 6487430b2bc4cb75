/*
 * Renders one menu article as a native stack of views. The constructor maps App.MenuArticleName to
 * a request string, hands it to ArticleMenuViewModel and starts loading; the completion hook then
 * passes the loaded Articles array to DisplayData2. DisplayData2 cuts the first article's intro
 * and full text at each "<img" and "<iframe" through String_To_arrayOfString, which leaves the
 * pieces in the shared result field. It tidies each piece with HtmlStringModify and, by plain
 * substring tests, turns it into YouTube thumbnails, images, dividers and HTML labels appended to
 * myStack. Tapping a thumbnail hands the video id to the platform player, while the in-page player
 * resolves a stream URL through GetYouTubeUrl and its own query-string parser once PlayYouTbeVDO
 * supplies an item. The tap handlers wired by SetVideoBlock drive play, pause, stop, sharing, full
 * screen and the control bar, and OnDisappearing sends the portrait lock message and clears the
 * full-screen state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using SeldaNor.ViewModels;
using SeldaNor.Models;
using System.Net;
using System.Web;
using Xamarin.Forms.Xaml;
using Plugin.Share;
using FormsVideoLibrary;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlePageMenu : ContentPage
    {
        /// <summary>
        /// Request string for ArticleMenuViewModel, chosen from App.MenuArticleName in the
        /// constructor. String_To_arrayOfString also compares it to single out the low price
        /// guarantee article, so it must be set before any content is displayed.
        /// </summary>
        public string url_data = "";
      

        /// <summary>
        /// Loads the article named by url_data and reports back through OnDidComplete, which
        /// AttachHooks assigns.
        /// </summary>
        SeldaNor.ViewModels.ArticleMenuViewModel viewModel;
        private SeldaNor.Models.Articles content;
        /// <summary>
        /// Pieces produced by the latest String_To_arrayOfString call. Each call replaces the
        /// array, so the intro pieces must be fully rendered before the full text is split.
        /// </summary>
        private string[] result;
        /// <summary>
        /// True while the player is in full-screen mode; ChangeViewOrietion flips it and
        /// OnDisappearing clears it.
        /// </summary>
        private bool ViewOrietionStatus;
        /// <summary>
        /// Mirrors whether audioBlock3, the control bar, is shown. It starts true, and
        /// ControlBoxView flips the flag and the bar together.
        /// </summary>
        private bool controlBox_status = true;
        /// <summary>
        /// Id of the video last loaded by SetVideo. ShareYoutube builds its link from it, so it
        /// stays empty until a video has been set.
        /// </summary>
        string utubeVDOid = "";
        /// <summary>
        /// Item chosen by PlayYouTbeVDO. SetVideo reads its VideoId, so it must be assigned before
        /// SetVideo runs.
        /// </summary>
        private YouTubeItem myYouTubeItem;
        private bool isVideo = false;

        /// <summary>
        /// Called with the loaded articles just before they are rendered, so the page's creator
        /// sees the same data.
        /// </summary>
        public SeldaNor.ViewModels.OnBootstrapDidCompleteDelegate OnBootstrapDidComplete { get; set; }

        /// <summary>
        /// Builds the page for the current menu entry. The switch maps App.MenuArticleName to a
        /// request: known entries get an article id, some also get a fixed title, and any other
        /// value, null included, falls to the about-us request.
        /// </summary>
        public ArticlePageMenu()
        {
            InitializeComponent();
            // The null-coalescing keeps the label from receiving null when no menu name is set;
            // the switch and DisplayData2 may overwrite it later.
            title_text.Text = App.MenuArticleName ?? "";
            content = new Articles();
            switch (App.MenuArticleName)
            {
                case "Contact": url_data = "getArticeByID&id=42"; break;
                case "Low Price Guarantee": url_data = "getArticeByID&id=324"; break;
                case "Event": url_data = "getArticeByID&id=331"; break;
                // This entry sets the navigation Title and hides the in-page label instead of
                // renaming it.
                case "ThankYouNewsletter":
                    Title = "Thank You Newsletter";
                    title_text.IsVisible = false;
                    url_data = "getArticeByID&id=273";
                    break;
                case "termsofservice":
                    title_text.Text = "Terms of Service";
                    url_data = "getArticeByID&id=187";
                    break;
                case "privacypolicy":
                    title_text.Text = "Privacy Policy";
                    url_data = "getArticeByID&id=330";
                    break;
                // This entry uses its own request name rather than an article id.
                case "261-somebody-needs-to-go-to-jail":
                    title_text.Text = "Dr. Avery: Somebody Needs To Go To Jail";
                    url_data = "getSBNTGTJ";
                    break;
                case "what-do-i-take":
                    title_text.Text = "What Do I Take ?";
                    url_data = "getArticeByID&id=240";
                    break;
                default: url_data = "getAboutUsArticle"; break;
            }

            // The same view model instance serves as the binding context, so XAML bindings and the
            // completion hook work on one object.
            BindingContext = viewModel = new ArticleMenuViewModel(url_data);
            // The hook is attached before the load command runs, so a completion raised while
            // Execute is still running is not missed.
            AttachHooks();
            // Loading starts at once; the page body is built later, in DisplayData2, when the view
            // model reports completion.
            viewModel.LoadMenuArticleCommand.Execute(null);

            // Tablets and desktops get a 450-high video block with a 370 row; phones get 250 and
            // 170. ChangeViewOrietion restores these same values when leaving full screen, so both
            // places must change together.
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

            // The video block stays hidden until a video is chosen; StopFile2 hides it again.
            myVideoBlock.IsVisible = false;
        }
        /// <summary>
        /// Routes the view model's completion first to OnBootstrapDidComplete and then to
        /// DisplayData2, so an outside listener sees the data before the page renders it.
        /// </summary>
        protected void AttachHooks()
        {
            viewModel.OnDidComplete = ArticleMenu => {
                OnBootstrapDidComplete?.Invoke(ArticleMenu);
                DisplayData2(ArticleMenu);
            };
        }

        /// <summary>
        /// Builds the article body from content[0] only, so content must hold at least one article.
        /// Intro and full text run through the same pipeline: split at each "&lt;img" or
        /// "&lt;iframe", tidy with HtmlStringModify, then sort each piece by substring tests into
        /// an iframe, image, mp3 or plain-text case.
        /// </summary>
        void DisplayData2(Articles[] content)
        {
            // The article's own title replaces whatever the constructor put in the label,
            // including the fixed titles of the named entries.
            title_text.Text = content[0].title;
            // A blank or null intro skips the whole intro pass.
            if (!string.IsNullOrWhiteSpace(content[0].introtext))
            {
                // Fills the result field, which the loop below reads.
                String_To_arrayOfString(content[0].introtext);
                // Pieces are handled in order, so the views in myStack follow the order of the
                // source HTML.
                foreach (string str in result)
                    {
                        // Every piece after the first begins right after a removed "<img" or
                        // "<iframe" marker, so the tests below see that tag's attributes first.
                        var s_orgnl = HtmlStringModify(str);

                        // A piece containing "src=" came from an image or iframe tag. Because the
                        // opening "<iframe" was removed by the split, "iframe>" here comes from a
                        // closing iframe tag, and it marks the piece as a video embed rather than
                        // an image.
                        if (s_orgnl.Contains("src="))
                        {
                            if (s_orgnl.Contains("iframe>"))
                            {
                                // some Youtube iFrames without images
                                var componentParts = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                // The first part is what preceded " src=", the iframe's leading
                                // attributes, and is skipped. The skip compares text, so a later
                                // part with identical text is skipped too. Each later part starts
                                // with the quoted source URL.
                                foreach (string item in componentParts)
                                {
                                    if (!item.Equals(componentParts[0]) && !string.IsNullOrEmpty(item))
                                    {
                                        // Cutting at "frameborder=" leaves the source, up to that
                                        // attribute, in the first part and the rest of the tag
                                        // with its caption in the following ones.
                                        string[] itemParts = item.Split(new string[] { "frameborder=" }, StringSplitOptions.None);
                                        foreach (string item2 in itemParts)
                                        {
                                            if (item2.Equals(itemParts[0]))
                                            {
                                                // Trimming whitespace and then quotes leaves the
                                                // bare URL, provided src is the last attribute
                                                // before frameborder.
                                                var vdoID = item2.Trim().Trim('"');
                                                // As in the full text, an "embed/" URL gives a
                                                // thumbnail; its id runs up to the query, if any.
                                                if (vdoID.Contains("embed/"))
                                                {
                                                    int indexCount1 = vdoID.IndexOf("embed/") + 6;
                                                    // Example: for "v/embed/abc12?rel=0", "embed/" sits
                                                    // at 2, so indexCount1 is 8. The "?" is found at 13,
                                                    // giving a length of 5 and the id "abc12".
                                                    int indexCount2 = (vdoID + "?").IndexOf("?", indexCount1) - indexCount1;
                                                    string youtubeVideoId = vdoID.Substring(indexCount1, indexCount2);
                                                    // The thumbnail gets the id for display and the full
                                                    // embed URL as VideoUrl.
                                                    var tempYotbeThumb = new SeldaNor.View.YoutubeVideoThumbnailView(new YouTubeItem { VideoId = youtubeVideoId, VideoUrl = vdoID });
                                                    // The lambda captures this branch's own
                                                    // youtubeVideoId, so each thumbnail plays its own
                                                    // video.
                                                    tempYotbeThumb.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => PlayYoutubeVedio(youtubeVideoId)) });
                                                    myStack.Children.Add(tempYotbeThumb);
                                                }
                                            }
                                            else
                                            {
                                                var descriptionPart = itemParts.Length;
                                                // The caption is taken from the first "<p" onward;
                                                // a piece with no "<p" adds nothing.
                                                var textStart = item2.IndexOf("<p");
                                                if (textStart >= 0)
                                                {
                                                    // The caption keeps its markup from "<p" onward and
                                                    // is drawn as HTML in black.
                                                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                    myStack.Children.Add(lblhtm);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // images
                                string[] s_arr = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                // Every part, the first included, is examined. A part whose first
                                // segment names no image file adds no image, but its later
                                // segments can still add captions.
                                foreach (string item in s_arr)
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        // Cutting at "alt=" puts the quoted source in the first
                                        // part, and the alt text, the rest of the tag and any
                                        // following text after it.
                                        string[] imageParts = item.Split(new string[] { "alt=" }, StringSplitOptions.None);
                                        // An image without alt= has its quoted src as the first part and the rest of
                                        // the tag, with the text after it, as the second.
                                        if (imageParts.Length == 1)
                                            imageParts = new[] { item.Remove(item.IndexOf('"', 1) + 1), item.Substring(item.IndexOf('"', 1) + 1) };
                                        // Parts are compared by text with imageParts[0], so only
                                        // the source segment takes the image path; the other
                                        // segments become dividers or captions.
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                if (!string.IsNullOrWhiteSpace(item2.Trim()))
                                                {
                                                    // Only a source naming a png, jpg or jpeg file,
                                                    // written all lowercase or all uppercase, gets an
                                                    // image; mixed case such as ".Jpg" is not matched.
                                                    if (item2.Contains(".png") || item2.Contains(".PNG") || item2.Contains(".jpg") || item2.Contains(".jpeg") || item2.Contains(".JPG") || item2.Contains(".JPEG"))
                                                    {
                                                        // The trimmed relative path is appended to the fixed
                                                        // content host to form the image address.
                                                        var image_ = "http://content.example/" + item2.Trim().Trim('"');
                                                        // Images are shown at a fixed height of 200, scaled
                                                        // to fit without cropping.
                                                        myStack.Children.Add(new SeldaNor.UserControls.MyImage
                                                        {
                                                            Aspect = Aspect.AspectFit,
                                                            HeightRequest = 200,
                                                            Source = image_,
                                                            HorizontalOptions = LayoutOptions.StartAndExpand

                                                        });
                                                    }
                                                }
                                            }
                                            else if (item2.Contains("top:2px"))
                                            {
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });

                                                // The trailing "<div>&nbsp;</div>" adds a blank line
                                                // after the caption.
                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                // The caption starts after the first "p>", which
                                                // drops the rest of the image tag and the opening of
                                                // the styled paragraph.
                                                var textStart = final_DescValue.IndexOf("p>") + 2;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                            else
                                            {
                                                var descriptionPart = imageParts.Length;
                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                // Text begins after the first '>', which normally
                                                // ends the image tag. Because the spacer is appended
                                                // first, a '>' is always found; for a segment with
                                                // no '>' of its own, the label shows only the
                                                // spacer.
                                                var textStart = final_DescValue.IndexOf(">") + 1;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (s_orgnl.Contains("{mp3remote}"))
                        {
                            // mp3 audio without images
                            string[] s_arr = s_orgnl.Split(new string[] { "{mp3remote}" }, StringSplitOptions.None);

                            // The first part is the text before the first {mp3remote} tag and
                            // becomes a plain label; each later part starts with the audio URL.
                            foreach (string item in s_arr)
                            {
                                if (!item.Equals(s_arr[0]))
                                {
                                    // An empty part, from two adjacent tags or a tag at the very
                                    // end, is dropped.
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        // Splitting at the first "{" separates the mp3 URL from the
                                        // closing "{/mp3remote}" tag; any later "{" stays in the
                                        // text.
                                        string[] imageParts = item.Split(new string[] { "{" }, 2, StringSplitOptions.None);
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                var media_url = item2.Trim().Trim('"');
                                            }
                                            else
                                            {
                                                // Eleven is the length of "/mp3remote}", so the
                                                // label shows only the text after the closing tag.
                                                // No spacer is appended here, unlike in the
                                                // plain-text case.
                                                var textStart = item2.IndexOf("/mp3remote}") + 11;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Text before the first tag is shown as it is.
                                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item, TextColor = Color.Black };
                                    myStack.Children.Add(lblhtm);
                                }
                            }
                        }
                        else
                        {
                            //text based only and no images
                            var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = s_orgnl + "<div>&nbsp;</div>", TextColor = Color.Black };
                            // Each piece becomes its own label, so text on either side of a
                            // removed media tag renders as separate blocks.
                            myStack.Children.Add(lblhtm);
                        }

                    }
            }

            // Full Text
            if (!string.IsNullOrWhiteSpace(content[0].fulltext))
            {
                // Overwrites result with the full-text pieces; by this point the intro pieces are
                // no longer needed.
                String_To_arrayOfString(content[0].fulltext);
                foreach (string str in result)
                    {
                        var s_orgnl = HtmlStringModify(str);
                        if (s_orgnl.Contains("src="))
                        {
                            if (s_orgnl.Contains("iframe>"))
                            {
                                // some Youtube iFrames without images
                                var componentParts = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                // The structure matches the intro pass; the differences are in how
                                // the source segment is checked and where the caption starts.
                                foreach (string item in componentParts)
                                {
                                    if (!item.Equals(componentParts[0]) && !string.IsNullOrEmpty(item))
                                    {
                                        string[] itemParts = item.Split(new string[] { "frameborder=" }, StringSplitOptions.None);
                                        foreach (string item2 in itemParts)
                                        {
                                            if (item2.Equals(itemParts[0]))
                                            {
                                                string youtubeVideoId = null;
                                                YouTubeItem youTubeItem = new YouTubeItem();

                                                // Here the source segment must be non-blank and
                                                // contain "http" before it is read; the intro pass
                                                // has no such test.
                                                if (!string.IsNullOrWhiteSpace(item2.Trim()) && (item2.Contains("http")))
                                                {
                                                    var vdoID = item2.Trim().Trim('"');

                                                    if (vdoID.Contains("embed/"))
                                                    {
                                                        // Example without a query: for "v/embed/abc12",
                                                        // indexCount1 is 8 and the appended "?" lands at 13,
                                                        // so the id is again "abc12".
                                                        int indexCount1 = vdoID.IndexOf("embed/") + 6;
                                                        int indexCount2 = (vdoID + "?").IndexOf("?", indexCount1) - indexCount1;
                                                        youtubeVideoId = vdoID.Substring(indexCount1, indexCount2);

                                                        youTubeItem.VideoId = youtubeVideoId;

                                                        youTubeItem.VideoUrl = vdoID;

                                                        // The item is built step by step here, but it
                                                        // carries the same id and URL as in the intro pass.
                                                        SeldaNor.View.YoutubeVideoThumbnailView tempYotbeThumb = new SeldaNor.View.YoutubeVideoThumbnailView(youTubeItem);
                                                        tempYotbeThumb.GestureRecognizers.Add(new TapGestureRecognizer()
                                                        {
                                                            Command = new Command(() =>
                                                            {
                                                                // The captured id is local to this branch, so every
                                                                // thumbnail keeps its own.
                                                                PlayYoutubeVedio(youtubeVideoId);
                                                            })
                                                        });
                                                        myStack.Children.Add(tempYotbeThumb);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                var descriptionPart = itemParts.Length;
                                                // Seven is the length of "iframe>", so the caption
                                                // starts just after the closing iframe tag, while
                                                // the intro pass starts at the first "<p".
                                                var textStart = item2.IndexOf("iframe>") + 7;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // images
                                string[] s_arr = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                foreach (string item in s_arr)
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        string[] imageParts = item.Split(new string[] { "alt=" }, StringSplitOptions.None);
                                        // Same alt-less fallback as in the intro pass: the quoted
                                        // source and the remainder become two parts.
                                        if (imageParts.Length == 1)
                                            imageParts = new[] { item.Remove(item.IndexOf('"', 1) + 1), item.Substring(item.IndexOf('"', 1) + 1) };
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                if (!string.IsNullOrWhiteSpace(item2.Trim()))
                                                {
                                                    // Same extension test as the intro pass: png, jpg or
                                                    // jpeg, all lowercase or all uppercase.
                                                    if (item2.Contains(".png") || item2.Contains(".PNG") || item2.Contains(".jpg") || item2.Contains(".jpeg") || item2.Contains(".JPG") || item2.Contains(".JPEG"))
                                                    {
                                                        var image_ = "http://content.example/" + item2.Trim().Trim('"');
                                                        myStack.Children.Add(new SeldaNor.UserControls.MyImage
                                                        {
                                                            Aspect = Aspect.AspectFit,
                                                            HeightRequest = 200,
                                                            Source = image_,
                                                            HorizontalOptions = LayoutOptions.StartAndExpand
                                                        });
                                                    }
                                                }
                                            }
                                            else if (item2.Contains("top:2px"))
                                            {
                                                // Same divider-and-caption rule as in the intro
                                                // pass.
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });

                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                var textStart = final_DescValue.IndexOf("p>") + 2;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                            else
                                            {
                                                var descriptionPart = imageParts.Length;
                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                var textStart = final_DescValue.IndexOf(">") + 1;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else if (s_orgnl.Contains("{mp3remote}"))
                        {
                            // mp3 audio without images
                            string[] s_arr = s_orgnl.Split(new string[] { "{mp3remote}" }, StringSplitOptions.None);

                            // The mp3 handling matches the intro pass: leading text as a label,
                            // and after each tag only the text past its closing tag.
                            foreach (string item in s_arr)
                            {
                                if (!item.Equals(s_arr[0]))
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        // The limit of 2 keeps any later "{" inside the caption
                                        // part.
                                        string[] imageParts = item.Split(new string[] { "{" }, 2, StringSplitOptions.None);
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                var media_url = item2.Trim().Trim('"');
                                            }
                                            else
                                            {
                                                var textStart = item2.IndexOf("/mp3remote}") + 11;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item, TextColor = Color.Black };
                                    myStack.Children.Add(lblhtm);
                                }
                            }
                        }
                        else
                        {
                            //text based only and no images
                            var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = s_orgnl + "<div>&nbsp;</div>", TextColor = Color.Black };
                            myStack.Children.Add(lblhtm);
                        }
                    }
            }
            // The player's control taps are wired once the body has been built.
            SetVideoBlock();
        }
        /// <summary>
        /// Play your Youtube vedio. For Android and iOS.
        /// Ex: videoId = "lC0Pqcjm8Aw"
        /// </summary>
        /// <param name="vedioID"></param>
        private void PlayYoutubeVedio(string vedioID) 
        {
            // The id travels through the shared App.YOUTUBEVIDEOID rather than as an argument, so
            // it must be stored before the platform player starts. On platforms other than Android
            // and iOS, only the id is stored.
            App.YOUTUBEVIDEOID = vedioID;

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    // The message carries no id, so whatever subscribes to "YouTube_Player" must
                    // read App.YOUTUBEVIDEOID; this page is the sender.
                    MessagingCenter.Send(this, "YouTube_Player");
                    break;
                case Device.iOS:
                    // DependencyService.Get returns the registered iOS implementation; the id
                    // again comes from App.YOUTUBEVIDEOID.
                    DependencyService.Get<INativeNavigateService>().Navigate();
                    break;
            }
        }
        private void PlayYouTbeVDO(string isYouTubeVDO, YouTubeItem youTubeItem_)
        {
            // Shows the in-page player and loads the given item only when the flag string contains
            // "yes"; any other string leaves the page unchanged, and a null string throws. The
            // item is stored before SetVideo, which reads it.
            if (isYouTubeVDO.Contains("yes"))
            {
                myVideoBlock.IsVisible = true;
                myYouTubeItem = youTubeItem_;
                isVideo = true;
                if (isVideo == true)
                {
                    SetVideo();
                }
            }
            else
            {
            }

        }

        /// <summary>
        /// An alternative renderer for the same article data. The intro is not split at images: it
        /// is tidied as one string and shown either as mp3-aware labels or as one label, while the
        /// full text follows the DisplayData2 pipeline.
        /// </summary>
        void DisplayData(Articles[] content)
        {
            // Description Block
            if (!string.IsNullOrWhiteSpace(content[0].introtext))
            {
                var s_orgnl = HtmlStringModify(content[0].introtext);
                // Removing "<hr />" here drops horizontal rules from the intro only; the full text
                // keeps them.
                s_orgnl = s_orgnl.Replace("<hr />", "");

                if (s_orgnl.Contains("{mp3remote}"))
                {
                    // mp3 audio without images
                    string[] s_arr = s_orgnl.Split(new string[] { "{mp3remote}" }, StringSplitOptions.None);

                    foreach (string item in s_arr)
                    {
                        if (!item.Equals(s_arr[0]))
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                // Splits at the first "{" only, as in DisplayData2.
                                string[] imageParts = item.Split(new string[] { "{" }, 2, StringSplitOptions.None);
                                foreach (string item2 in imageParts)
                                {
                                    if (item2.Equals(imageParts[0]))
                                    {
                                        var media_url = item2.Trim().Trim('"');
                                    }
                                    else
                                    {
                                        var final_DescValue = item2 + "<div>&nbsp;</div>";
                                        // Here the spacer is appended before the offset is taken;
                                        // adding 11 skips "/mp3remote}".
                                        var textStart = final_DescValue.IndexOf("/mp3remote}") + 11;
                                        var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                        myStack.Children.Add(lblhtm);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unlike in DisplayData2, the text before the first tag also gets a
                            // spacer.
                            var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item + "<div>&nbsp;</div>", TextColor = Color.Black };
                            myStack.Children.Add(lblhtm);
                        }
                    }
                }
                else
                {
                    //text based only and no images
                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = s_orgnl, TextColor = Color.Black };
                    // With no mp3 tag, the whole tidied intro, any image and iframe markup
                    // included, goes into a single HTML label.
                    myStack.Children.Add(lblhtm);
                }
            }

            // Full Text
            if (!string.IsNullOrWhiteSpace(content[0].fulltext))
            {
                // Fills result for the loop below; only the full text is split here.
                String_To_arrayOfString(content[0].fulltext);
                foreach (string str in result)
                    {
                        var s_orgnl = HtmlStringModify(str);
                        if (s_orgnl.Contains("src="))
                        {
                            if (s_orgnl.Contains("iframe>"))
                            {
                                // some Youtube iFrames without images
                                var componentParts = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                foreach (string item in componentParts)
                                {
                                    if (!item.Equals(componentParts[0]) && !string.IsNullOrEmpty(item))
                                    {
                                        string[] itemParts = item.Split(new string[] { "frameborder=" }, StringSplitOptions.None);
                                        foreach (string item2 in itemParts)
                                        {
                                            if (item2.Equals(itemParts[0]))
                                            {
                                                var vdoID = item2.Trim().Trim('"');
                                                int indexCount1 = vdoID.IndexOf("embed/") + 6;
                                                int indexCount2 = (vdoID + "?").IndexOf("?", indexCount1) - indexCount1;
                                                string youtubeVideoId = vdoID.Substring(indexCount1, indexCount2);
                                            }
                                            else
                                            {
                                                var descriptionPart = itemParts.Length;
                                                // The caption starts at the first "<p"; a part
                                                // without one adds no label.
                                                var textStart = item2.IndexOf("<p");
                                                if (textStart >= 0)
                                                {
                                                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                    myStack.Children.Add(lblhtm);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // images
                                string[] s_arr = s_orgnl.Split(new string[] { " src=" }, StringSplitOptions.None);
                                foreach (string item in s_arr)
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        string[] imageParts = item.Split(new string[] { "alt=" }, StringSplitOptions.None);
                                        if (imageParts.Length == 1)
                                            imageParts = new[] { item.Remove(item.IndexOf('"', 1) + 1), item.Substring(item.IndexOf('"', 1) + 1) };
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                // Every source segment becomes an image here,
                                                // without the file-extension test that DisplayData2
                                                // applies.
                                                var imageUrl = "http://content.example/" + item2.Trim().Trim('"');
                                                SeldaNor.UserControls.MyImage myImage = new SeldaNor.UserControls.MyImage();
                                                myImage.Aspect = Aspect.AspectFit;
                                                myImage.HeightRequest = 200;
                                                myImage.Source = imageUrl;
                                                myImage.HorizontalOptions = LayoutOptions.StartAndExpand;
                                                myStack.Children.Add(myImage);
                                            }
                                            else if (item2.Contains("top:2px"))
                                            {
                                                // Same divider as in DisplayData2: a 2-unit gray
                                                // line between 2-unit transparent gaps.
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Gray });
                                                myStack.Children.Add(new Xamarin.Forms.BoxView { HeightRequest = 2, BackgroundColor = Color.Transparent });

                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                var textStart = final_DescValue.IndexOf("p>") + 2;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                            else
                                            {
                                                var descriptionPart = imageParts.Length;
                                                var final_DescValue = item2 + "<div>&nbsp;</div>";
                                                // As in DisplayData2, the appended spacer guarantees
                                                // that a '>' is found.
                                                var textStart = final_DescValue.IndexOf(">") + 1;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = final_DescValue.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else if (s_orgnl.Contains("{mp3remote}"))
                        {
                            // mp3 audio without images
                            string[] s_arr = s_orgnl.Split(new string[] { "{mp3remote}" }, StringSplitOptions.None);

                            foreach (string item in s_arr)
                            {
                                if (!item.Equals(s_arr[0]))
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        // The limit of 2 keeps later braces in the caption.
                                        string[] imageParts = item.Split(new string[] { "{" }, 2, StringSplitOptions.None);
                                        foreach (string item2 in imageParts)
                                        {
                                            if (item2.Equals(imageParts[0]))
                                            {
                                                var media_url = item2.Trim().Trim('"');
                                            }
                                            else
                                            {
                                                var textStart = item2.IndexOf("/mp3remote}") + 11;
                                                var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item2.Substring(textStart), TextColor = Color.Black };
                                                myStack.Children.Add(lblhtm);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Text before the first mp3 tag is shown without a spacer.
                                    var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = item, TextColor = Color.Black };
                                    myStack.Children.Add(lblhtm);
                                }
                            }
                        }
                        else
                        {
                            //text based only and no images
                            var lblhtm = new LabelHtml.Forms.Plugin.Abstractions.HtmlLabel { Text = s_orgnl + "<div>&nbsp;</div>", TextColor = Color.Black };
                            myStack.Children.Add(lblhtm);
                        }
                    }
            }

        }

        /// <summary>
        /// Prepares raw article HTML and splits it into pieces, storing them in result instead of
        /// returning them. Split drops the markers themselves, so "a&lt;img src=\"x\"&gt;b" gives
        /// "a" and " src=\"x\"&gt;b", and empty pieces are kept. Every target="_blank" is removed
        /// first; HtmlStringModify later inserts a fresh one before each href.
        /// </summary>
        protected void String_To_arrayOfString(string desciption)
        {
            // remove the "shop now" button styling on the low price guarantee article
            if(url_data == "getArticeByID&id=324")
            {
                desciption = Shop_now(desciption);
            }
            // remove target blank from tags so that article images don't misbehave on open
            if (desciption.Contains("target=\"_blank\""))
            {
                desciption = desciption.Replace("target=\"_blank\"", "");
            }
            //-------separated array of string at image----------------------------
            result = desciption.Split(new string[] { "<img", "<iframe" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Applies four literal rewrites to one piece and returns it: a target attribute before
        /// each href, a line break in place of the article-info placeholder, and removal of two
        /// exact inline style attributes. Each Contains check only guards its Replace, which would
        /// leave the string unchanged anyway. Matching is exact, so a style written with other
        /// spacing is kept.
        /// </summary>
        private string HtmlStringModify(string s_orgnl)
        {
            //-------redirect href link by target_ blank---------------------------
            if (s_orgnl.Contains("href=\""))
            {
                // Example: <a href="x"> becomes <a  target="_blank" href="x">, with the inserted
                // text starting with its own space.
                s_orgnl = s_orgnl.Replace("href=\"", " target=\"_blank\" href=\"");
            }
            //--------replace {loadposition article-info} with <br>--------------
            if (s_orgnl.Contains("{loadposition article-info}"))
            {
                s_orgnl = s_orgnl.Replace("{loadposition article-info}", "<br>");
            }
            if (s_orgnl.Contains("style=\"max-width:100%;\""))
            {
                s_orgnl = s_orgnl.Replace("style=\"max-width:100%;\"", "");
            }
            if (s_orgnl.Contains("style=\"margin-right:0px !important; \""))
            {
                s_orgnl = s_orgnl.Replace("style=\"margin-right:0px !important; \"", "");
            }

            return s_orgnl;
        }
        /// <summary>
        /// Removes every occurrence of that exact background-color declaration;
        /// String_To_arrayOfString calls it only for the low price guarantee request.
        /// </summary>
        protected string Shop_now(string s_orgnl)
        {
            if (s_orgnl.Contains("background-color:#FF0000;"))
            {
                s_orgnl = s_orgnl.Replace("background-color:#FF0000;", "");
            }
            return s_orgnl;
        }
        private async void SetVideo()
        {
            // The id is kept in utubeVDOid so that ShareYoutube opens the same video. The stream
            // URL is looked up off the UI thread.
            utubeVDOid = myYouTubeItem.VideoId;
            UriVideoSource newVideoSource = new UriVideoSource()
            {
                Uri = await Task.Run(() => GetYouTubeUrl(utubeVDOid)),
            };
            // After the await, this line runs back on the captured UI context, and assigning a new
            // source makes the player load that stream.
            videoPlayer3.Source = newVideoSource;
        }

        private void SetVideoBlock()
        {
            // Attaches tap commands to the player's controls: play/pause, stop, share, full-screen
            // toggle, and a tap on the video area that shows or hides the control bar.
            playpauseLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    PlayPauseFile2();
                })
            });
            stopLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    StopFile2();
                })
            });
            youtubeLabel3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ShareYoutube();
                })
            });
            expandImage3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ChangeViewOrietion();
                })
            });

            vedioBlock4IOS.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ControlBoxView();
                })
            });
        }

        private void ControlBoxView()
        {
            // Flips the flag and the control bar together, so the next tap on the video area
            // reverses this one.
            if (controlBox_status == true)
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

        private void ChangeViewOrietion()
        {

            // A true status means full screen is on, so this branch leaves it: it sends
            // "preventLandScape2", restores the expand icon and the navigation bar, and resets the
            // sizes to the constructor's values.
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

                // The article body reappears only when full screen ends.
                myScrollView.IsVisible = true;
            }
            else
            {
                // Entering full screen sends "allowLandScapePortrait2", hides the navigation bar
                // and the article scroll view, and sizes the player from App.DisplayScreenWidth.
                // With a width of 400, the block, player and tap area become 400 high and row1
                // becomes 320.
                MessagingCenter.Send(this, "allowLandScapePortrait2");
                ViewOrietionStatus = true;
                expandImage3.Source = "icons8_collapse_24.png";
                NavigationPage.SetHasNavigationBar(this, false);
                myVideoBlock.HeightRequest = App.DisplayScreenWidth;
                row1.Height = App.DisplayScreenWidth - 80;
                videoPlayer3.HeightRequest = App.DisplayScreenWidth;
                WholePage.BackgroundColor = Color.Black;
                myScrollView.IsVisible = false;
                vedioBlock4IOS.HeightRequest = App.DisplayScreenWidth;
            }
        }

        private void PlayPauseFile2()
        {
            // Toggles only between playing and paused; any other status is left alone.
            if (videoPlayer3.Status == VideoStatus.Playing)
            {
                videoPlayer3.Pause();
            }
            else if (videoPlayer3.Status == VideoStatus.Paused)
            {
                videoPlayer3.Play();
            }
        }

        private void StopFile2()
        {
            // Stopping also resets the play/pause label to the play icon and hides the video
            // block, which PlayYouTbeVDO shows again.
            videoPlayer3.Stop();
            playpauseLabel3.Text = UserControls.MenuIcon.FAPLAYCIRLCE;
            myVideoBlock.IsVisible = false;
        }

        private void ShareYoutube()
        {

            // Opens the YouTube watch page for utubeVDOid in the browser; before SetVideo has run,
            // the id is empty.
            CrossShare.Current.OpenBrowser("https://www.youtube.com/watch?v=" + utubeVDOid);
        }

        public string GetYouTubeUrl(string videoId)
        {
            // Blocks on .Result below. SetVideo calls this method inside Task.Run, so the wait
            // holds a worker thread rather than the UI thread. A network failure arrives wrapped
            // in an AggregateException, which the catch also turns into null.
            var url = $"http://www.youtube.com/get_video_info?video_id=" + videoId;

            try
            {
                // A new HttpClient is created and disposed for each lookup.
                using (var client = new HttpClient())
                {
                    // The reply body is read as one string and parsed as a query string.
                    var html = client.GetStringAsync(url).Result;
                    // Each comma-separated entry of the stream map is itself a query string. Entries
                    // are ordered by container (mp4 10, 3gpp 20, flv 30, webm 40, anything else last)
                    // and then by quality. Each entry is expected to carry "type", "quality" and "url"
                    // keys: the Dictionary indexer throws on a missing key, and any failure, a
                    // network error or a reply without the stream map too, gives null.
                    return WebUtility.HtmlDecode(HttpUtility.ParseQueryString(html)["url_encoded_fmt_stream_map"]).Split(',')
                        .Select(s => ParseQueryString(s))
                        .OrderBy(qscoll =>
                        {
                            // Example: entries mp4/medium, mp4/high and webm/high sort with both
                            // mp4 entries first; quality then decides that a phone takes
                            // mp4/medium and a tablet mp4/high.
                            string type = qscoll["type"];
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
                        .ThenBy(qscoll =>
                        {
                            string quality = qscoll["quality"];
                            // An unlisted quality sorts after the listed ones.
                            if (Array.IndexOf(new[] { "medium", "high", "small" }, quality) < 0)
                                return int.MaxValue;
                            // Phones rank medium first and other devices rank high first; small
                            // comes last for both.
                            if (Device.Idiom == TargetIdiom.Phone)
                                return Array.IndexOf(new[] { "medium", "high", "small" }, quality);
                            return Array.IndexOf(new[] { "high", "medium", "small" }, quality);
                        })
                        .FirstOrDefault()["url"];
                }
            }
            catch (Exception)
            {
                // Because Split always yields at least one entry, FirstOrDefault does not return
                // null here; a missing "url" key throws instead and ends here.
                return null;
            }
        }

        Dictionary<string, string> ParseQueryString(string query)
        {
            // Decodes with UTF-8 and maps each name to its decoded value.
            return ParseQueryString(query, Encoding.UTF8);
        }

        Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            // Both arguments must be non-null. An empty query or a lone "?" gives an empty
            // dictionary; otherwise one leading "?" is dropped before parsing.
            if (query == null)
                throw new ArgumentNullException("query");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
                return new Dictionary<string, string>();
            if (query[0] == '?')
                query = query.Substring(1);

            // The dictionary is filled in place by the three-argument overload.
            Dictionary<string, string> result = new Dictionary<string, string>();
            ParseQueryString(query, encoding, result);
            return result;
        }

        void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
        {
            // Scans the decoded query one segment at a time. In each segment the first '=' splits
            // the name from the value and the next '&' ends the segment, so later '=' signs stay
            // in the value: "a=b=c" gives a = "b=c".
            if (query.Length == 0)
                return;

            // HTML-decoding runs before the scan so that "&amp;" becomes a real "&" separator.
            // Example: "a=1&amp;b=2" decodes to "a=1&b=2" and yields a=1 and b=2.
            string decoded = WebUtility.HtmlDecode(query);
            int decodedLength = decoded.Length;
            int namePos = 0;
            bool first = true;
            // namePos may equal the length, so a trailing '&' yields one last empty segment:
            // "a=1&" stores a=1, then finds an empty, nameless segment that is dropped.
            while (namePos <= decodedLength)
            {
                int valuePos = -1, valueEnd = -1;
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

                // On the first segment only, a leading '?' is left out of the name.
                if (first)
                {
                    first = false;
                    if (decoded[namePos] == '?')
                        namePos++;
                }

                string name;
                // A segment without '=', such as "flag" in "flag&a=1", has no name; its whole text
                // would be the value, but it is not stored.
                if (valuePos == -1)
                {
                    name = null;
                    valuePos = namePos;
                }
                else
                {
                    // The name runs from namePos to just before the '='. Name and value are both
                    // URL-decoded, so "%2F" becomes '/' and '+' becomes a space.
                    name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }
                if (valueEnd < 0)
                {
                    // No '&' was found, so this is the last segment: the value runs to the end,
                    // and setting namePos to -1 ends the loop after storing.
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    // The next segment starts just past the '&'.
                    namePos = valueEnd + 1;
                }
                string value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                // Dictionary.Add throws on a repeated name, so a query needs unique names to parse
                // fully. A segment without a name is skipped, as a dictionary holds no null key.
                if (name != null)
                    result.Add(name, value);
                if (namePos == -1)
                    break;
            }
        }

        protected override void OnDisappearing()
        {
            // Leaving the page sends the portrait lock message and resets the full-screen flag and
            // expand icon, so the next ChangeViewOrietion call enters full screen.
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape2");
            ViewOrietionStatus = false;
            expandImage3.Source = "icons8_expand_24.png";
        }
    }
}
