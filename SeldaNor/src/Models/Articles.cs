using System.Net;
using System.Text.RegularExpressions;

namespace SeldaNor.Models
{
    /// <summary>
    /// One article as the site sends it; introtext and fulltext hold the raw HTML with its
    /// {mp3remote} and iframe markup.
    /// </summary>
    public class Articles
    {
        /// <summary>
        /// Longest teaser the list rows show before it is cut at "...".
        /// </summary>
        const int TeaserLength = 100;

        public string title { get; set; }
        public string introtext { get; set; }
        public string fulltext { get; set; }
        public ArticleImages images { get; set; } = new ArticleImages();

        /// <summary>
        /// The intro as short plain text for the list rows: audio clips, placeholders such as
        /// {loadposition article-info} and tags are dropped, entities decoded, spaces collapsed.
        /// </summary>
        public string introtextnew
        {
            get
            {
                var text = Regex.Replace(introtext ?? "", @"\{mp3remote\}.*?\{/mp3remote\}|\{[^}]*\}|<[^>]*>", " ");
                text = Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
                return text.Length <= TeaserLength ? text : text.Substring(0, TeaserLength).TrimEnd() + "...";
            }
        }
    }
}
