using Android.App;
using Android.Content;
using Android.OS;

namespace SeldaNor.Droid
{
  /// <summary>
  /// The launcher's entry: it hands over to MainActivity and leaves the back stack.
  /// </summary>
  [Activity (Label = "SeldaNor", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", MainLauncher = true)]
  public class SplashActivity : Activity
  {
    protected override void OnCreate (Bundle savedInstanceState)
    {
      base.OnCreate (savedInstanceState);
      StartActivity (new Intent (this, typeof (MainActivity)));
      Finish ();
    }
  }
}
