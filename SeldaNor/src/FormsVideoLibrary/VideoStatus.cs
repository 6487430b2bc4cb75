/*
 * Playback states; NotReady is zero, so it is the enum's default value.
 */
namespace FormsVideoLibrary
{
	public enum VideoStatus
	{
		NotReady = 0,
		Playing=1,
		Paused=2
	}
}
