/*
 * Drives the app end to end, one job per test, as a user would. Each test starts its own
 * PhoneProcess and sends it commands: "menu", "back", "pull", "show", "type N text", or a tap on a
 * row found by its text. It then asserts on the screen text the phone prints back and on what
 * phone.Site recorded: the tasks asked for, the subscribers and the device tokens. Rows reduces a
 * screen to the titles of its list rows in screen order, so list order can be compared. Each test
 * disposes its phone through using, so no test sees another's taps or recorded requests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace SeldaNor.Tests
{
    /// <summary>
    /// Each job as a user does it on the phone, from the app's start.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Tests append "\n" to this whole printed line, so a longer uid or an extra query
        /// parameter after it fails the match.
        /// </summary>
        const string StoreLink = "opened link https://seldanor.example/youngevity-store/?uid=58213";

        /// <summary>
        /// The rows of the list on screen, each named by the first of titles that it holds.
        /// </summary>
        static string[] Rows(string screen, params string[] titles) =>
            Regex.Matches(screen, @"^\[\d+\] (.*)$", RegexOptions.Multiline).Cast<Match>()
                .Select(row => titles.FirstOrDefault(row.Value.Contains)).Where(title => title != null).ToArray();

        /// <summary>
        /// Starts the app, reads the drawer and follows the store link, then checks that the device
        /// token reached the site.
        /// </summary>
        [Fact]
        public void Start_ShowsTheDrawerAndVersion_PutsTheStoreUidInTheStoreLink_SendsTheDeviceToken()
        {
            using var phone = new PhoneProcess();

            var drawer = phone.Do("menu");
            // Drawer rows print as "[n] image icon | Label"; only the label is kept, so the icon
            // file can change without breaking the order check.
            var entries = Regex.Matches(drawer, @"^\[\d+\] image \S+ \| (.+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "Home", "Category", "Contact", "About Us", "Store", "Low Price Guarantee", "Search" }, entries);
            // AndroidManifest.xml is read from the test output folder, and versionName is looked
            // up in the android XML namespace, so the drawer must show the manifest's version
            // exactly.
            var manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            // The trailing newline makes a longer version, such as one with a suffix, fail.
            Assert.Contains("App Version: " + manifest.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android")).Value + "\n", drawer);

            Assert.Contains(StoreLink + "\n", phone.Tap("Store"));
            // Single fails if the token is sent twice or not at all; each queued entry is "token
            // device", so "^\w+ Android$" wants one word then the device name.
            Assert.Single(phone.Site.DeviceTokens, token => Regex.IsMatch(token, @"^\w+ Android$"));
        }

        /// <summary>
        /// Covers the home page: its carousel, its popular list and its banner.
        /// </summary>
        [Fact]
        public void Home_CarouselMovesOnAndOpensItsArticle_MostPopularOpensItsArticle_BannerOpensTheStore()
        {
            using var phone = new PhoneProcess();
            Assert.Contains("carousel 1/5: [2] image https://seldanor.com/images/articles/c2c-longevity.jpg | Coast to Coast: The Longevity Hour", phone.Screen);
            // Rows keeps screen order, so this checks ranking as well as membership; a title shown
            // in two rows would appear twice and fail.
            Assert.Equal(new[] { "Greens Every Day", "Coast to Coast: The Longevity Hour", "Minerals and Your Heart", "Bright Bites: Berry Smoothie", "Health Nugget: Vitamin D in Winter" },
                Rows(phone.Screen, "Greens Every Day", "Coast to Coast: The Longevity Hour", "Minerals and Your Heart", "Bright Bites: Berry Smoothie", "Health Nugget: Vitamin D in Winter"));

            // The carousel moves on by itself: "show" is polled every 500 ms for up to 15 s, and
            // if it never reaches slide 2 the next assert fails.
            var clock = Stopwatch.StartNew();
            while (!phone.Do("show").Contains("carousel 2/5:") && clock.Elapsed < TimeSpan.FromSeconds(15))
                System.Threading.Thread.Sleep(500);
            Assert.Contains("carousel 2/5: [2] image https://seldanor.com/images/articles/bb-berry-smoothie.jpg | Bright Bites: Berry Smoothie", phone.Screen);
            // Tapping by a substring of the slide image opens the article of the slide now shown,
            // not of the first one.
            Assert.Contains("== Bright Bites: Berry Smoothie ==", phone.Tap("bb-berry-smoothie.jpg"));
            phone.Do("back");

            Assert.Contains("== Minerals and Your Heart ==\nThe heart beats on magnesium", phone.Tap("Minerals and Your Heart"));
            phone.Do("back");
            // The shop banner leads to the same store link as the drawer's Store entry.
            Assert.Contains(StoreLink + "\n", phone.Tap("860health_shop.png"));
        }

        [Fact]
        public void Newsletter_AlertsOnAnEmptyOrMalformedAddress_SubscribesAGoodOneAndThanks()
        {
            using var phone = new PhoneProcess();
            // The entry's row number is taken while it is still empty, since after typing it no
            // longer prints as entry ''.
            int entry = phone.Number("entry ''");

            Assert.StartsWith("alert 'Alert': Email textbox is empty. [Cancel]\n", phone.Tap("button Subscribe"));
            // "reader@mail" has no dot after the @ part, so it must be refused as invalid even
            // though it is not empty.
            phone.Do("type " + entry + " reader@mail");
            Assert.StartsWith("alert 'Alert': Please enter a valid email. [Cancel]\n", phone.Tap("button Subscribe"));
            // Neither refused address may reach the site.
            Assert.Empty(phone.Site.Subscribers);

            phone.Do("type " + entry + " reader@mail.com");
            Assert.Contains("== Thank You Newsletter ==\nThank you! Your first newsletter is on its way.", phone.Tap("button Subscribe"));
            // Exactly one subscriber, the valid one, was stored.
            Assert.Equal(new[] { "reader@mail.com" }, phone.Site.Subscribers);
        }

        [Fact]
        public void HomeBottomLinks_OpenTheirArticlesTheCoastToCoastListAndTheirSites()
        {
            using var phone = new PhoneProcess();

            // The on-demand image opens an outside link directly instead of an app page.
            Assert.StartsWith("opened link http://radio.example/coasttocoast.php\n", phone.Tap("chn_doc_on_demand.png"));
            Assert.Contains("Somebody Needs To Go To Jail\nThe story behind the recall, told in full.", phone.Tap("CHN_side_SBNTGTJ.png"));
            phone.Do("back");
            Assert.Contains("What Do I Take?\nThe daily basics, explained.", phone.Tap("chn_what_do_i_take.png"));
            phone.Do("back");
            var list = phone.Tap("chn_c2c_archive.png");
            Assert.Equal(new[] { "Coast to Coast: The Longevity Hour", "Coast to Coast: Questions on Minerals" },
                Rows(list, "Coast to Coast: The Longevity Hour", "Coast to Coast: Questions on Minerals"));
            phone.Do("back");
            Assert.StartsWith("opened link https://distributor.example/\n", phone.Tap("Youngevity"));
        }

        [Fact]
        public void Footer_DialsThePhoneAndOpensContactTermsAndPrivacy()
        {
            using var phone = new PhoneProcess();

            // The label shows letters, but the dialled link must carry only digits.
            Assert.StartsWith("opened link tel:1-555-010-3366\n", phone.Tap("555 010-DEMO (3366)"));
            Assert.Contains("Contact\nWrite to us at office@seldanor.example", phone.Tap("Contact Page."));
            phone.Do("back");
            Assert.Contains("Terms of Service\nBy using this app you agree to these terms.", phone.Tap("Terms of Service"));
            phone.Do("back");
            Assert.Contains("Privacy Policy\nWe keep your email address only to send the newsletter.", phone.Tap("Privacy Policy"));
        }

        /// <summary>
        /// Opens each category tile from the drawer's Category page and checks that pulling the
        /// list reloads it.
        /// </summary>
        [Fact]
        public void Category_TilesOpenTheirLists_ARowOpensItsArticle_PullReloads()
        {
            using var phone = new PhoneProcess();
            phone.Do("menu");
            phone.Tap("Category");

            var health = new[] { "Greens Every Day", "Minerals and Your Heart", "Sleep Better Tonight", "Watch: The Mineral Interview" };
            Assert.Equal(health, Rows(phone.Tap("Health Articles"), health));
            Assert.Contains("== Sleep Better Tonight ==\nSeven habits", phone.Tap("Sleep Better Tonight"));
            phone.Do("back");
            // "pull" on the list refetches it.
            Assert.Equal(health, Rows(phone.Do("pull"), health));
            // One fetch for opening the tile and one for the pull make 2; going back from the
            // article must not fetch again, or the count would be 3.
            Assert.Equal(2, phone.Site.Tasks.Count(task => task == "getAllHealthArticles2"));
            phone.Do("back");

            var nuggets = new[] { "Health Nugget: Vitamin D in Winter", "Health Nugget: Salt Is Not the Enemy" };
            Assert.Equal(nuggets, Rows(phone.Tap("Health Nuggets (Audio)"), nuggets));
            phone.Do("back");
            var coastToCoast = new[] { "Coast to Coast: The Longevity Hour", "Coast to Coast: Questions on Minerals" };
            Assert.Equal(coastToCoast, Rows(phone.Tap("Coast to Coast Appearances (Audio)"), coastToCoast));
            phone.Do("back");
            var brightBites = new[] { "Bright Bites: Berry Smoothie", "Bright Bites: Nut Butter Snacks" };
            Assert.Equal(brightBites, Rows(phone.Tap("Bright Bites (Video)"), brightBites));
        }

        [Fact]
        public void ArticlePage_ShowsTextImagesDivider_PlaysAudio_StartsYouTube_OpensFacebook()
        {
            using var phone = new PhoneProcess();
            var page = phone.Tap("Greens Every Day");
            // The video thumbnail carries a play icon overlay on the same tappable row [1].
            Assert.Contains("[1] image https://img.youtube.com/vi/kT4qWmJ8s2A/0.jpg | image icons8_circled_play_48.png\n", page);
            Assert.Contains("image http://publisher.example/images/articles/greens-full.jpg\nLeafy greens carry minerals that most plates lack.\n", page);
            Assert.Contains("image http://publisher.example/images/articles/greens-bowl.jpg\nKale, chard and spinach in one bowl.\n", page);
            // The divider prints as "----" between the body and the closing caption.
            Assert.Contains("----\nWatch the kitchen demonstration.\n", page);
            // No player exists until Play Now is tapped.
            Assert.DoesNotContain("player", page);

            Assert.Contains("player https://media.example/audio/greens-every-day.mp3 Playing\n", phone.Tap("Play Now"));
            // The icon buttons are tapped by their printed glyph codes; the asserted state after
            // each tap is what pins down their effect.
            Assert.Contains("player https://media.example/audio/greens-every-day.mp3 Paused\n", phone.Tap("<f28b>"));
            Assert.Contains("player https://media.example/audio/greens-every-day.mp3 Playing\n", phone.Tap("<f144>"));
            // This glyph removes the player from the page, not just its state.
            Assert.DoesNotContain("player", phone.Tap("<f28d>"));

            var youTube = phone.Tap("img.youtube.com/vi/kT4qWmJ8s2A");
            // The video id in the thumbnail URL is the one the YouTube activity plays.
            Assert.StartsWith("started activity YouTubePlayer_Activity\n== YouTube ==\nyoutube player: video kT4qWmJ8s2A playing\n", youTube);
            // Back returns from the YouTube activity to the article.
            Assert.Contains("== Greens Every Day ==", phone.Do("back"));

            // The article image opens the Facebook video plugin, with the video's own URL
            // percent-encoded into href and show_text=0.
            Assert.StartsWith("opened link https://www.facebook.com/plugins/video.php?href=https%3A%2F%2Fwww.facebook.com%2Fseldanor%2Fvideos%2F7710048823%2F&show_text=0\n",
                phone.Tap("greens-every-day.jpg"));
        }

        /// <summary>
        /// Checks the pages opened from the drawer's Contact, Low Price Guarantee and About Us
        /// entries.
        /// </summary>
        [Fact]
        public void DrawerPages_ContactLowPriceGuaranteeAndAboutUs()
        {
            using var phone = new PhoneProcess();

            // The drawer is opened again before each entry is tapped.
            phone.Do("menu");
            Assert.Contains("Contact\nWrite to us at office@seldanor.example or call 1-555-010-3366 on weekdays.", phone.Tap("Contact"));
            phone.Do("menu");
            Assert.Contains("Low Price Guarantee\nFound it cheaper elsewhere? We match the price. Shop now", phone.Tap("Low Price Guarantee"));
            phone.Do("menu");
            Assert.Contains("== About Us ==\nSeldaNor brings together select alternative health voices", phone.Tap("About Us"));
        }

        [Fact]
        public void Search_AlertsOnAnEmptyBox_ListsTheMatches_OpensTheArticleOrTheVimeoPage()
        {
            using var phone = new PhoneProcess();
            phone.Do("menu");
            phone.Tap("Search");
            int box = phone.Number("entry 'Enter Text'");

            // Searching with an empty box alerts instead of querying.
            Assert.StartsWith("alert 'Alert': Search textbox is empty. [Cancel]\n", phone.Tap("button Search"));
            // Upper-case text must still find "Berry Smoothie", so the match ignores case.
            phone.Do("type " + box + " SMOOTHIE");
            var found = phone.Tap("button Search");
            // Exactly one result row carries Read More, so only one article matched.
            Assert.Single(Regex.Matches(found, @"^\[\d+\] .*Read More", RegexOptions.Multiline));
            Assert.Contains("[3] Bright Bites: Berry Smoothie", found);
            Assert.Contains("image https://img.youtube.com/vi/kT4qWmJ8s2A/0.jpg", phone.Tap("Bright Bites: Berry Smoothie"));
            phone.Do("back");

            // Retyping into the same box number replaces the earlier search text.
            phone.Do("type " + box + " interview");
            phone.Tap("button Search");
            var vimeo = phone.Tap("Watch: The Mineral Interview");
            // This article's page shows two Play Now rows, each followed by its own caption.
            Assert.Contains("The interview was recorded in the studio.\n[1] <f144> | Play Now\nThe full interview on Vimeo.\n[2] <f144> | Play Now\nA short clip from the show.", vimeo);
        }

        /// <summary>
        /// Plays the Vimeo page's YouTube stream inline, opens YouTube, and switches full screen on
        /// and off.
        /// </summary>
        [Fact]
        public void VimeoPage_PlaysTheYouTubeStreamInline_OpensYouTube_GoesFullScreenAndBack()
        {
            using var phone = new PhoneProcess();
            phone.Do("menu");
            phone.Tap("Search");
            phone.Do("type " + phone.Number("entry 'Enter Text'") + " interview");
            phone.Tap("button Search");
            phone.Tap("Watch: The Mineral Interview");

            // The first Play Now starts no player; only the second (nth 1) plays the stream.
            Assert.DoesNotContain("player", phone.Tap("Play Now"));
            // The media URL carries the video id and itag=18, and the trailing space separates it
            // from the player state.
            const string player = "player https://media.example/video/Rb7uLx0pQe4/medium.mp4?id=Rb7uLx0pQe4&itag=18 ";
            Assert.Contains(player + "Playing\n", phone.Tap("Play Now", 1));
            Assert.Contains(player + "Paused\n", phone.Tap("<f28b>"));
            Assert.Contains(player + "Playing\n", phone.Tap("<f144>"));
            Assert.DoesNotContain("player", phone.Tap("<f28d>"));
            // Plays again so that the YouTube and full-screen checks run with the player started.
            phone.Tap("Play Now", 1);

            Assert.StartsWith("opened link https://www.youtube.com/watch?v=Rb7uLx0pQe4\n", phone.Tap("YouTube"));

            var full = phone.Tap("icons8_expand_24.png");
            // Full screen unlocks orientation, sets the Fullscreen flag and hides the article
            // text.
            Assert.Contains("MainActivity window: orientation Unspecified, flags Fullscreen\n(full screen)\n", full);
            Assert.DoesNotContain("The interview was recorded", full);
            var normal = phone.Tap("icons8_collapse_24.png");
            // Collapsing restores Portrait with no flags and shows the article again.
            Assert.Contains("MainActivity window: orientation Portrait, flags none\n== Watch: The Mineral Interview ==\n", normal);

            phone.Tap("icons8_expand_24.png");
            // Back from full screen leaves the page for home and must still reset the window to
            // Portrait with no flags.
            Assert.Contains("MainActivity window: orientation Portrait, flags none\n== SeldaNor ==\n", phone.Do("back"));
        }
    }
}
