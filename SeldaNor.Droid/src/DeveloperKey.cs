/*
 * Exposes a YouTube API key as a compile-time string constant.
 */
namespace SeldaNor.Droid
{
  public static class DeveloperKey
  {
      public const string Key = "YOUR_YOUTUBE_API_KEY";
  }
}
