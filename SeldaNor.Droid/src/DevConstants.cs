/*
 * Holds settable static strings for a YouTube developer key and a video ID.
 */
namespace SeldaNor.Droid
{
  public static class DevConstants
  {
      public static string DEVELOPER_KEY = "YOUR_YOUTUBE_API_KEY";
      public static string VIDEO_ID = "_OBlgSz8sSM";
  }
}
