namespace FormsVideoLibrary
{
    /// <summary>
    /// What a VideoPlayer plays.
    /// </summary>
    public abstract class VideoSource
    {
    }
}
