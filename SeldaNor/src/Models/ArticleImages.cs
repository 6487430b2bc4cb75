namespace SeldaNor.Models
{
    /// <summary>
    /// An article's pictures; the site sends paths relative to its root.
    /// </summary>
    public class ArticleImages
    {
        /// <summary>
        /// Root that the relative paths hang from. HomePage strips it again from a banner's source
        /// to find the tapped article, so both must agree.
        /// </summary>
        public const string SiteRoot = "https://seldanor.com/";

        public string image_intro { get; set; }
        public string image_fulltext { get; set; }

        /// <summary>
        /// Absolute address of the intro picture, for the image bindings.
        /// </summary>
        public string Image_intro
        {
            get { return SiteRoot + image_intro; }
        }
    }
}
