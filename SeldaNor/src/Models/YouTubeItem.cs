namespace SeldaNor.Models
{
    /// <summary>
    /// A YouTube video embedded in an article: its id and the iframe's src.
    /// </summary>
    public class YouTubeItem
    {
        public string VideoId { get; set; }
        public string VideoUrl { get; set; }
    }
}
