// The phone's screen: what the activity on top shows, as lines of text, with a number before
// everything the user can tap or type into.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Com.Google.Android.Youtube.Player;
using FormsVideoLibrary;
using LabelHtml.Forms.Plugin.Abstractions;
using SeldaNor.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace SeldaNor.Phone
{
    /// <summary>
    /// Turns the activity on top into lines of text: with no activity it names the home screen, a
    /// Forms activity shows the app's current page, and any other activity shows its
    /// ActivityAttribute label and, for a YouTube player view, the video it holds. Show picks the
    /// open drawer or the leaf page and walks its elements through Add and AddOwn. While the text
    /// is built, each tap target, list row and enabled entry is registered through Number in the
    /// order it is printed, and the first refreshable list is kept. A Screen therefore has to be
    /// built again after any change before its numbers match the app.
    /// </summary>
    sealed class Screen
    {
        readonly StringBuilder text = new StringBuilder();

        public sealed class Target
        {
            public Action Tap;
            public Entry Entry;
        }

        public List<Target> Targets { get; } = new List<Target>();

        /// <summary>
        /// The first list on screen that a pull refreshes, if any.
        /// </summary>
        public ListView PullToRefresh { get; private set; }

        public string Text => text.ToString();

        public static Screen Of(Activity activity)
        {
            var screen = new Screen();
            if (activity == null)
                screen.text.AppendLine("(home screen: the app is not running)");
            else if (activity is FormsAppCompatActivity)
                screen.Show(Application.Current?.MainPage);
            else
            {
                screen.text.AppendLine("== " + activity.GetType().GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().FirstOrDefault()?.Label + " ==");
                if (activity.ContentView is YouTubePlayerView player)
                    screen.text.AppendLine(player.PlayingVideoId == null ? "youtube player (loading)" : "youtube player: video " + player.PlayingVideoId + " playing");
            }
            return screen;
        }

        /// <summary>
        /// The page the user sees inside drawers and navigation stacks.
        /// </summary>
        public static Page Leaf(Page page)
        {
            switch (page)
            {
                case FlyoutPage drawer: return Leaf(drawer.Detail);
                case NavigationPage stack: return Leaf(stack.CurrentPage);
                default: return page;
            }
        }

        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in Children(element))
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ContentPage page: return Of(page.Content);
                case ScrollView scroll: return Of(scroll.Content);
                case ContentView content: return Of(content.Content);
                case ILayoutController layout: return layout.Children;
                default: return Enumerable.Empty<Element>();
            }
            IEnumerable<Element> Of(Element child) => child == null ? Enumerable.Empty<Element>() : new[] { child };
        }

        void Show(Page root)
        {
            var page = root is FlyoutPage drawer && drawer.IsPresented ? drawer.Flyout : Leaf(root);
            if (page == null)
                return;
            if (!NavigationPage.GetHasNavigationBar(page))
                text.AppendLine("(full screen)");
            else
            {
                var titleView = NavigationPage.GetTitleView(page);
                var title = titleView == null ? page.Title : string.Join(" ", Lines(titleView));
                text.AppendLine("== " + title + " ==");
            }
            foreach (var line in Lines(page))
                text.AppendLine(line);
        }

        List<string> Lines(Element element)
        {
            var lines = new List<string>();
            Add(element, lines);
            return lines;
        }

        /// <summary>
        /// A view with a tap shows as one numbered line holding all that it shows.
        /// </summary>
        void Add(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var taps = element is Xamarin.Forms.View view && view.IsEnabled
                ? view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() : new List<TapGestureRecognizer>();
            if (taps.Count > 0)
            {
                var target = Number(() => taps.ForEach(tap => tap.SendTapped((Xamarin.Forms.View)element)));
                var inside = new List<string>();
                AddOwn(element, inside);
                lines.Add(target + (inside.Count == 0 ? "(tap area)" : string.Join(" | ", inside)));
            }
            else
                AddOwn(element, lines);
        }

        void AddOwn(Element element, List<string> lines)
        {
            switch (element)
            {
                case HtmlLabel html:
                    AddText(lines, Plain(html.Text));
                    break;
                case Label label:
                    AddText(lines, Glyphs(label.Text ?? label.FormattedText?.ToString()));
                    break;
                case Entry entry:
                    var numbered = entry.IsEnabled ? Number(() => entry.Focus(), entry) : "";
                    lines.Add(numbered + "entry '" + entry.Placeholder + "': " + entry.Text);
                    break;
                case Button button:
                    lines.Add((button.IsEnabled ? Number(button.SendClicked) : "") + "button " + button.Text);
                    break;
                case Image image:
                    AddImage(lines, image.Source);
                    break;
                case BoxView box:
                    if (box.HeightRequest > 0 && box.HeightRequest <= 2 && (Painted(box.Color) || Painted(box.BackgroundColor)))
                        lines.Add("----");
                    break;
                case ActivityIndicator spinner:
                    if (spinner.IsRunning)
                        lines.Add("(loading)");
                    break;
                case VideoPlayer player:
                    lines.Add("player " + ((player.Source as UriVideoSource)?.Uri ?? "(no source)") + " " + player.Status);
                    break;
                case UTubePlayerView youTube:
                    lines.Add("youtube player: video " + youTube.UtubVedioId);
                    break;
                case ListView list:
                    AddList(list, lines);
                    break;
                case CarouselView carousel:
                    AddCarousel(carousel, lines);
                    break;
                default:
                    foreach (var child in Children(element))
                        Add(child, lines);
                    break;
            }
        }

        void AddList(ListView list, List<string> lines)
        {
            if (PullToRefresh == null && list.IsPullToRefreshEnabled && list.RefreshAllowed)
                PullToRefresh = list;
            if (list.IsRefreshing)
                lines.Add("(refreshing)");
            var rows = list.TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
            {
                var cell = rows[i];
                int index = i;
                var inside = new List<string>();
                switch (cell)
                {
                    case ViewCell viewCell:
                        Add(viewCell.View, inside);
                        break;
                    case ImageCell imageCell:
                        AddImage(inside, imageCell.ImageSource);
                        AddText(inside, imageCell.Text);
                        break;
                    case TextCell textCell:
                        AddText(inside, textCell.Text);
                        AddText(inside, textCell.Detail);
                        break;
                }
                lines.Add(Number(() => list.NotifyRowTapped(index, cell)) + string.Join(" | ", inside));
            }
        }

        void AddCarousel(CarouselView carousel, List<string> lines)
        {
            var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0 || carousel.ItemTemplate == null)
                return;
            // The position is clamped to the items, so a Position of 5 with 3 items shows
            // "carousel 3/3". The slide is a fresh copy of the template bound to that item, not a
            // view already on screen.
            int position = Math.Max(0, Math.Min(carousel.Position, items.Count - 1));
            var slide = (Element)carousel.ItemTemplate.CreateContent();
            slide.BindingContext = items[position];
            var inside = Lines(slide);
            lines.Add("carousel " + (position + 1) + "/" + items.Count + ": " + string.Join(" | ", inside));
        }

        void AddImage(List<string> lines, ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri:
                    lines.Add("image " + uri.Uri);
                    break;
                case FileImageSource file when !string.IsNullOrEmpty(file.File):
                    lines.Add("image " + file.File + (Drawable(file.File) ? "" : " (missing)"));
                    break;
                case StreamImageSource stream:
                    lines.Add("image (from a stream)" + (Opens(stream) ? "" : " (missing)"));
                    break;
            }
        }

        string Number(Action tap, Entry entry = null)
        {
            Targets.Add(new Target { Tap = tap, Entry = entry });
            // Numbers count from 1 in registration order, so the line printed "[3] " is
            // Targets[2], the entry Phone.Command uses for "tap 3".
            return "[" + Targets.Count + "] ";
        }

        static void AddText(List<string> lines, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                lines.Add(text.Trim());
        }

        static bool Painted(Color color) => color != Color.Default && color.A > 0;

        /// <summary>
        /// Android finds a file image among the app's drawables, by its name without extension.
        /// </summary>
        static bool Drawable(string file) =>
            Directory.EnumerateDirectories(Path.Combine(AppContext.BaseDirectory, "Resources"), "drawable*")
                .Any(folder => Directory.EnumerateFiles(folder, Path.GetFileNameWithoutExtension(file) + ".*").Any());

        /// <summary>
        /// A stream image, such as one embedded in the app, shows if its stream opens. The source
        /// awaits on the calling thread's context, so it opens on another thread.
        /// </summary>
        static bool Opens(IStreamImageSource source)
        {
            // .Result blocks the caller until the stream is opened. That caller is the main thread
            // when the phone builds the screen.
            using (var stream = Task.Run(() => source.GetStreamAsync()).Result)
                return stream != null;
        }

        /// <summary>
        /// Font Awesome draws its icons from private-use code points, shown here by number.
        /// </summary>
        static string Glyphs(string text) =>
            text == null ? null : Regex.Replace(text, "[\uE000-\uF8FF]", m => "<" + ((int)m.Value[0]).ToString("x") + ">");

        /// <summary>
        /// What an HTML label shows: the text without its tags; inline ones such as links leave no
        /// gap.
        /// </summary>
        static string Plain(string html) =>
            html == null ? null : Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"</?(a|b|i|em|strong|span)\b[^>]*>", ""), "<[^>]*>", " ")), @"\s+", " ").Trim();
    }
}
