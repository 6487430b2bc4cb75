/*
 * Checks the app's page rules and helpers against the app running in this test process. Pages are
 * built through InProcess.Open and judged by the screen text it returns. Xamarin.Forms objects are
 * created, read and changed only inside InProcess.Phone.OnMain, and InProcess.Printed collects
 * alerts and opened links for assertions. Most tests end with InProcess.Home or Phone.Show, often
 * in a finally block, so the next test starts from a known screen. The tests share static state
 * such as App.MenuArticleName and App.storeUrl.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.App;
using Android.Content;
using FormsVideoLibrary;
using LabelHtml.Forms.Plugin.Abstractions;
using SeldaNor.Droid;
using SeldaNor.Helpers;
using SeldaNor.Menu;
using SeldaNor.Models;
using SeldaNor.UserControls;
using SeldaNor.View;
using SeldaNor.Views;
using Xamarin.Forms;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace SeldaNor.Tests
{
    /// <summary>
    /// The rules the jobs rest on, on the app started in this process.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The markup mixes audio tags, a loadposition placeholder, relative image paths, an image
        /// with an empty alt and an inline style, and several kinds of embedded frame. The expected
        /// screen puts the first YouTube thumbnail at the top as item 1 and leaves only the text
        /// after video A inline. It gives nothing for the first Facebook film or the page plugin,
        /// and shows the second film's picture with the play icon on its own line.
        /// </summary>
        [Fact]
        public void ArticlePage_SplitsItsMarkupIntoClipsVideosPicturesDividersAndText()
        {
            var article = new Articles
            {
                title = "Markup",
                introtext = "<p>Intro <a href=\"https://a.example/\">link</a>.{loadposition article-info}</p>{mp3remote}\"https://media.example/a.mp3\"{/mp3remote}<p>After clip A.</p>",
                fulltext = "<p>Body <a href=\"https://b.example/\" target=\"_blank\">link</a>.</p>{mp3remote}\"https://media.example/b.mp3\"{/mp3remote}<p>After clip B.</p>"
                    + "<img src=\"images/one.jpg\" alt=\"One\" /><p>Caption one.</p>"
                    + "<img src=\"images/line.png\" alt=\"\" style=\"margin-top:2px\" /><p>After the line.</p>"
                    + "<iframe src=\"https://www.youtube.com/embed/AAA?rel=0\" frameborder=\"0\"></iframe><p>After video A.</p>"
                    + "<iframe src=\"https://www.youtube.com/embed/BBB?rel=0\" frameborder=\"0\"></iframe><p>After video B.</p>"
                    + "<iframe src=\"https://www.facebook.com/plugins/video.php?href=https%3A%2F%2Fwww.facebook.com%2Fx%2Fvideos%2F111%2F&show_text=0&width=560\" frameborder=\"0\"></iframe><p>After film one.</p>"
                    + "<iframe src=\"https://www.facebook.com/plugins/video.php?href=https%3A%2F%2Fwww.facebook.com%2Fx%2Fvideos%2F222%2F&show_text=0&width=560\" frameborder=\"0\"></iframe><p>After film two.</p>"
                    + "<iframe src=\"https://www.facebook.com/plugins/page.php?href=x&width=340\" frameborder=\"0\" alt=\"page\"></iframe><p>After the page.</p>"
                    + "<img src=\"images/two.jpg\" /><p>Caption two.</p>"
                    + "<iframe src=\"https://www.youtube.com/embed/CCC\" frameborder=\"0\"></iframe><p>After video C.</p>",
                images = new ArticleImages { image_intro = "images/intro.jpg", image_fulltext = "" },
            };
            ArticleDetailPage page = null;
            var screen = InProcess.Open(() => page = new ArticleDetailPage(article));
            try
            {
                // Intro images resolve against the site host, while body images resolve against
                // another host; the styled image with an empty alt is followed by a "----" divider
                // line.
                Assert.StartsWith("== Markup ==\n[1] image https://img.youtube.com/vi/AAA/0.jpg | image icons8_circled_play_48.png\n"
                    + "[2] image https://seldanor.com/images/intro.jpg\nIntro link.\n[3] <f144> | Play Now\nAfter clip A.\n"
                    + "Body link.\n[4] <f144> | Play Now\nAfter clip B.\n"
                    + "image http://publisher.example/images/one.jpg\nCaption one.\n"
                    + "image http://publisher.example/images/line.png\n----\nAfter the line.\n"
                    + "After video A.\n[5] image https://img.youtube.com/vi/BBB/0.jpg | image icons8_circled_play_48.png\nAfter video B.\n"
                    + "After film one.\n[6] image https://graph.facebook.com/222/picture\nimage icons8_circled_play_48.png\nAfter film two.\nAfter the page.\n"
                    + "image http://publisher.example/images/two.jpg\nCaption two.\n"
                    + "[7] image https://img.youtube.com/vi/CCC/0.jpg | image icons8_circled_play_48.png\nAfter video C.\n", screen);
                // No image line may end in a bare images folder, which is what an empty image path
                // would give.
                Assert.DoesNotContain("publisher.example/images/\n", screen);

                // Label text is read on the main thread, like every other access to the page.
                var html = InProcess.Phone.OnMain(() => InProcess.Descendants(page).OfType<HtmlLabel>().Select(label => label.Text).ToList());
                Assert.Contains(html, text => text.Contains("link</a>.<br></p>"));
                // The link that carried target="_blank" must show it once, moved ahead of href,
                // and the plain link must get a <br> before its closing paragraph tag.
                Assert.Single(html, text => text.Contains("target=\"_blank\" href=\"https://b.example/\""));
                Assert.DoesNotContain(html, text => text.Contains("{loadposition") || text.Contains("target=\"_blank\"  target"));
            }
            finally
            {
                // Runs even when an assertion fails, so the article page does not stay open for
                // later tests.
                InProcess.Home();
            }
        }

        /// <summary>
        /// The jail variant gives every embedded player frame its own Play Now cell, including both
        /// intro clips and the vimeo frame. A protocol-relative frame gets no cell. Of the body
        /// pictures, the gif is dropped and only its caption stays, while the png and jpg files
        /// remain.
        /// </summary>
        [Fact]
        public void VimeoPage_GivesEachWebFrameACell_KeepsOnlyPictureFiles()
        {
            var article = new Articles
            {
                title = "Frames",
                introtext = "<p>Intro.</p><iframe src=\"https://www.youtube.com/embed/Xn3vB8cQy1M\" frameborder=\"0\"></iframe><p>After the intro clip.</p>"
                    + "<iframe src=\"https://www.youtube.com/embed/kT4qWmJ8s2A?rel=0\" frameborder=\"0\"></iframe>",
                fulltext = "<p>Body.</p><iframe src=\"https://player.vimeo.com/video/1\" frameborder=\"0\"></iframe><p>After vimeo.</p>"
                    + "<iframe src=\"//player.example/2\" frameborder=\"0\"></iframe><p>After a frame with no address.</p>"
                    + "<img src=\"images/two.PNG\" alt=\"Two\" /><p>Caption two.</p>"
                    + "<img src=\"images/three.gif\" alt=\"Three\" /><p>Caption three.</p>"
                    + "<img src=\"images/line.png\" alt=\"\" style=\"margin-top:2px\" /><p>After the line.</p>"
                    + "<iframe src=\"https://www.youtube.com/embed/unknown\" frameborder=\"0\"></iframe><p>After the lost video.</p>"
                    + "<img src=\"images/four.jpg\" /><p>Caption four.</p>",
            };
            var screen = InProcess.Open(() => new ArticleDetailPageJail(article));
            try
            {
                Assert.EndsWith("== Frames ==\nIntro.\n[1] <f144> | Play Now\nAfter the intro clip.\n[2] <f144> | Play Now\n"
                    + "Body.\n[3] <f144> | Play Now\nAfter vimeo.\nAfter a frame with no address.\n"
                    + "image http://seldanor.com/images/two.PNG\nCaption two.\nCaption three.\n"
                    + "image http://seldanor.com/images/line.png\n----\nAfter the line.\n"
                    + "[4] <f144> | Play Now\nAfter the lost video.\nimage http://seldanor.com/images/four.jpg\nCaption four.\n", screen);
                // The matches for "Play Now" are items 1 to 4 in screen order, so nth 2 taps item
                // 3, the vimeo cell, which opens no player.
                Assert.DoesNotContain("player", InProcess.Tap("Play Now", 2));

                // Cleared first, so the empty check below covers only the tap of item 4.
                InProcess.Printed.Clear();
                // Item 4 is the YouTube id the lookup cannot resolve: the player shows no source
                // and stays NotReady, and no alert is printed.
                Assert.Contains("player (no source) NotReady\n", InProcess.Tap("Play Now", 3));
                Assert.Empty(InProcess.Printed);
                // Item 1 plays the 3gp address that the lookup test expects for the same id.
                Assert.Contains("player https://media.example/video/Xn3vB8cQy1M/medium.3gp?id=Xn3vB8cQy1M&itag=17 Playing\n", InProcess.Tap("Play Now"));
            }
            finally
            {
                InProcess.Home();
            }
        }

        [Fact]
        public void GetYouTubeUrl_TakesMp4Before3gppBeforeWebm_ThenMediumOnAPhone_InEveryPage()
        {
            var article = new Articles { title = "Any", introtext = "", fulltext = "" };
            // App.MenuArticleName is set before ArticlePageMenu is built, because that page's
            // content depends on the name.
            var lookups = InProcess.Phone.OnMain(() =>
            {
                App.MenuArticleName = "Contact";
                return new Func<string, string>[] { new ArticleDetailPage(article).GetYouTubeUrl, new ArticleDetailPageJail(article).GetYouTubeUrl, new ArticlePageMenu().GetYouTubeUrl };
            });
            // Each page's lookup runs on the test thread and must give the same answers: itag 18
            // mp4 for one id, itag 17 3gp for the other, and null for an id with no entry.
            foreach (var lookup in lookups)
            {
                Assert.Equal("https://media.example/video/kT4qWmJ8s2A/medium.mp4?id=kT4qWmJ8s2A&itag=18", lookup("kT4qWmJ8s2A"));
                Assert.Equal("https://media.example/video/Xn3vB8cQy1M/medium.3gp?id=Xn3vB8cQy1M&itag=17", lookup("Xn3vB8cQy1M"));
                Assert.Null(lookup("unknown"));
            }
            InProcess.Phone.Show();
        }

        /// <summary>
        /// Finds the single newsletter view on the home detail page. Subscribe types an address,
        /// clicks on the main thread and lets the app settle, then returns every printed line.
        /// Whitespace only gives the empty-box alert. Missing host, one-letter ending, space,
        /// doubled @ and trailing dot each give the invalid alert. A dotted, hyphenated address on
        /// a multi-part domain prints nothing and reaches the server's subscriber list.
        /// </summary>
        [Fact]
        public void Newsletter_TakesOnlyAnAddressWithAUserAHostAndShortEndings()
        {
            var home = InProcess.Phone.OnMain(() => (Page)((FlyoutPage)Application.Current.MainPage).Detail);
            var (entry, button) = InProcess.Phone.OnMain(() =>
            {
                var view = InProcess.Descendants(home).OfType<NewsletterView>().Single();
                return (InProcess.Descendants(view).OfType<Entry>().Single(), InProcess.Descendants(view).OfType<Button>().Single());
            });
            string Subscribe(string address)
            {
                InProcess.Printed.Clear();
                InProcess.Phone.OnMain(() => { entry.Text = address; button.SendClicked(); });
                InProcess.Phone.Show();
                return string.Join("\n", InProcess.Printed);
            }

            Assert.Equal("alert 'Alert': Email textbox is empty. [Cancel]", Subscribe("   "));
            foreach (var bad in new[] { "reader", "reader@mail", "reader@mail.c", "two words@mail.com", "reader@@mail.com", "reader@mail.com." })
                Assert.Equal("alert 'Alert': Please enter a valid email. [Cancel]", Subscribe(bad));
            Assert.Equal("", Subscribe("first.last-name@mail-host.co.uk"));
            Assert.Contains("first.last-name@mail-host.co.uk", InProcess.Phone.Server.Subscribers);
            InProcess.Home();
        }

        /// <summary>
        /// Each menu name should open a page holding its own phrase; Home between opens returns to
        /// the home screen each time.
        /// </summary>
        [Fact]
        public void ArticlePageMenu_OpensTheArticleItsNameMaps_AndAboutUsForAnyOther()
        {
            var names = new Dictionary<string, string>
            {
                ["Contact"] = "Write to us at office@seldanor.example",
                ["Low Price Guarantee"] = "Found it cheaper elsewhere?",
                ["Event"] = "Seminars are announced here first.",
                ["ThankYouNewsletter"] = "Thank you! Your first newsletter is on its way.",
                ["termsofservice"] = "By using this app you agree to these terms.",
                ["privacypolicy"] = "We keep your email address only",
                ["261-somebody-needs-to-go-to-jail"] = "The story behind the recall",
                ["what-do-i-take"] = "The daily basics, explained.",
                ["SeldaNor"] = "SeldaNor has reported on health and nutrition since 2009.",
            };
            foreach (var name in names)
            {
                InProcess.Phone.OnMain(() => App.MenuArticleName = name.Key);
                Assert.Contains(name.Value, InProcess.Open(() => new ArticlePageMenu()));
                InProcess.Home();
            }

            // The Event article also shows two video thumbnails as tappable items and a picture
            // resolved against the content host.
            InProcess.Phone.OnMain(() => App.MenuArticleName = "Event");
            Assert.Contains("Seminars are announced here first.\n[1] image https://img.youtube.com/vi/Xn3vB8cQy1M/0.jpg | image icons8_circled_play_48.png\n"
                + "[2] image https://img.youtube.com/vi/kT4qWmJ8s2A/0.jpg | image icons8_circled_play_48.png\nEach seminar is filmed.\n"
                + "image http://content.example/images/articles/seminar-hall.jpg\nThe hall seats two hundred.\n", InProcess.Open(() => new ArticlePageMenu()));
            InProcess.Home();
        }

        /// <summary>
        /// Pick opens the drawer, taps a row, lets the app settle, then reads App.MenuArticleName
        /// and the type of the current detail page. The order matters. Row 4 sets the name back to
        /// SeldaNor and prints the store link but leaves the earlier SearchPage in place. Row 0
        /// returns home with the drawer closed.
        /// </summary>
        [Fact]
        public void Drawer_SetsTheArticleNameAndOpensItsPage_OrTheStoreLink()
        {
            var drawer = InProcess.Phone.OnMain(() => (MainPageCHN)Application.Current.MainPage);
            var list = InProcess.Phone.OnMain(() => drawer.FindByName<ListView>("navigationDrawerList"));
            (string name, Type page) Pick(int row)
            {
                InProcess.Phone.OnMain(() => { drawer.IsPresented = true; list.NotifyRowTapped(row, null); });
                InProcess.Phone.Show();
                return InProcess.Phone.OnMain(() => (App.MenuArticleName, ((NavigationPage)drawer.Detail).CurrentPage.GetType()));
            }

            Assert.Equal(("Contact", typeof(ArticlePageMenu)), Pick(2));
            Assert.Equal(("SeldaNor", typeof(CategoryPage)), Pick(1));
            Assert.Equal(("Low Price Guarantee", typeof(ArticlePageMenu)), Pick(5));
            Assert.Equal(("Search", typeof(SearchPage)), Pick(6));
            InProcess.Printed.Clear();
            Assert.Equal(("SeldaNor", typeof(SearchPage)), Pick(4));
            Assert.Equal("opened link " + App.storeUrl, InProcess.Printed.Single());
            Assert.Equal(("SeldaNor", typeof(HomePage)), Pick(0));
            Assert.False(InProcess.Phone.OnMain(() => drawer.IsPresented));
        }

        /// <summary>
        /// The first menu row shows its icon glyph and title. Tapping row 1 opens LatestArticlePage
        /// and clears the selection. Row 3 only prints the store link and leaves the detail page
        /// unchanged.
        /// </summary>
        [Fact]
        public void RootPage_ShowsMenuIcons_OpensAPageByItsType_AndTheStoreLinkForMainPage5()
        {
            var root = InProcess.Phone.OnMain(() => new RootPage());
            var menu = InProcess.Phone.OnMain(() => ((MenuPage)root.Master).Menu);
            var first = InProcess.Phone.OnMain(() => InProcess.Descendants(menu.TemplatedItems[0]).OfType<Label>().Select(label => label.Text).ToArray());
            Assert.Equal(new[] { MenuIcon.FAPopular, "Populer Article" }, first);

            InProcess.Phone.OnMain(() => menu.NotifyRowTapped(1, null));
            Assert.IsType<LatestArticlePage>(InProcess.Phone.OnMain(() => ((NavigationPage)root.Detail).CurrentPage));
            Assert.Null(InProcess.Phone.OnMain(() => menu.SelectedItem));

            InProcess.Printed.Clear();
            InProcess.Phone.OnMain(() => menu.NotifyRowTapped(3, null));
            Assert.Equal("opened link " + App.storeUrl, InProcess.Printed.Single());
            Assert.IsType<LatestArticlePage>(InProcess.Phone.OnMain(() => ((NavigationPage)root.Detail).CurrentPage));
            InProcess.Phone.Show();
        }

        /// <summary>
        /// Duration is set through the IVideoPlayerController cast, on the one player whose source
        /// was set by the tap. Position 65 s shows as 00:01:05, and time left is 3725 − 65 = 3660
        /// s, shown as 01:01:00.
        /// </summary>
        [Fact]
        public void AudioBar_ShowsPositionAndTimeLeft()
        {
            var article = new Articles { title = "Clip", introtext = "{mp3remote}\"https://media.example/c.mp3\"{/mp3remote}<p>After.</p>", fulltext = "" };
            ArticleDetailPage page = null;
            InProcess.Open(() => page = new ArticleDetailPage(article));
            try
            {
                InProcess.Tap("Play Now");
                InProcess.Phone.OnMain(() =>
                {
                    var player = InProcess.Descendants(page).OfType<VideoPlayer>().Single(p => p.Source != null);
                    ((IVideoPlayerController)player).Duration = TimeSpan.FromSeconds(3725);
                    player.Position = TimeSpan.FromSeconds(65);
                });
                Assert.Contains("player https://media.example/c.mp3 Playing\n00:01:05\n[2] <f28b>\n[3] <f28d>\n01:01:00\n", InProcess.Phone.Show());
            }
            finally
            {
                InProcess.Home();
            }
        }

        /// <summary>
        /// Launches SplashActivity again after the app has already started. The store link must
        /// then carry the uid query once and not a second time.
        /// </summary>
        [Fact]
        public void Relaunch_PutsTheStoreUidInTheStoreLinkOnce()
        {
            InProcess.Phone.Show();
            InProcess.Phone.OnMain(() => ActivityThread.Start(new Intent(Android.App.Application.Context, typeof(SplashActivity))));
            InProcess.Phone.Show();
            Assert.Equal("https://seldanor.example/youngevity-store/?uid=58213", App.storeUrl);
        }

        /// <summary>
        /// The teaser drops tags, entities, the audio tag and the loadposition placeholder, and
        /// collapses whitespace. It keeps 100 characters, here "Salt and sun too. " (18) plus 82
        /// a's, then adds "...". An article with no intro gives an empty string.
        /// </summary>
        [Fact]
        public void Teaser_IsTheIntroAsShortPlainText()
        {
            var article = new Articles { introtext = "<p>Salt&nbsp;and   <b>sun</b> too.</p>{mp3remote}\"https://media.example/x.mp3\"{/mp3remote}{loadposition article-info}<p>" + new string('a', 120) + "</p>" };
            Assert.Equal("Salt and sun too. " + new string('a', 82) + "...", article.introtextnew);
            Assert.Equal("", new Articles().introtextnew);
        }

        /// <summary>
        /// A default AddRange raises one Add notice at index 1, just after the existing item, with
        /// both new items. ReplaceRange, a RemoveRange that includes the absent 5, and an AddRange
        /// asked for Reset each raise one Reset, which leaves 8, 9, 4.
        /// </summary>
        [Fact]
        public void ObservableRangeCollection_RaisesOneNoticeARange()
        {
            var numbers = new ObservableRangeCollection<int>(new[] { 1 });
            var notices = new List<NotifyCollectionChangedEventArgs>();
            numbers.CollectionChanged += (sender, e) => notices.Add(e);

            numbers.AddRange(new[] { 2, 3 });
            Assert.Equal(NotifyCollectionChangedAction.Add, notices.Single().Action);
            Assert.Equal(1, notices.Single().NewStartingIndex);
            Assert.Equal(new[] { 2, 3 }, notices.Single().NewItems.Cast<int>());

            numbers.ReplaceRange(new[] { 7, 8, 9 });
            numbers.RemoveRange(new[] { 7, 5 });
            numbers.AddRange(new[] { 4 }, NotifyCollectionChangedAction.Reset);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Reset }, notices.Skip(1).Select(e => e.Action));
            Assert.Equal(new[] { 8, 9, 4 }, numbers);
            Assert.Throws<ArgumentNullException>(() => numbers.AddRange(null));
        }

        /// <summary>
        /// Seconds are padded and any leftover milliseconds are dropped, so 65 999 ms gives 1:05.
        /// From one hour up, hours lead with unpadded minutes: 3 725 000 ms = 1 h 2 min 5 s gives
        /// 1:2:05.
        /// </summary>
        [Fact]
        public void MilliSecondsToTimer_GivesMinutesAndPaddedSeconds_AndHoursPastAnHour()
        {
            var utilities = new Utilities();
            Assert.Equal("0:00", utilities.MilliSecondsToTimer(0));
            Assert.Equal("1:05", utilities.MilliSecondsToTimer(65_999));
            Assert.Equal("59:59", utilities.MilliSecondsToTimer(3_599_000));
            Assert.Equal("1:2:05", utilities.MilliSecondsToTimer(3_725_000));
        }
    }
}
