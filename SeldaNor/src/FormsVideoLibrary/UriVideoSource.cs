namespace FormsVideoLibrary
{
    /// <summary>
    /// Media at an address, such as an mp3 clip or a video stream.
    /// </summary>
    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }
}
