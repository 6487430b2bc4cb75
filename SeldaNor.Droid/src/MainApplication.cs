using System;
using Android.App;
using Android.Runtime;
using Plugin.FirebasePushNotification;

namespace SeldaNor.Droid
{
  /// <summary>
  /// Android creates this before any activity: it starts the push service, whose token App waits for.
  /// </summary>
  [Application]
  public class MainApplication : Application
  {
    public MainApplication (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
    {
    }

    public override void OnCreate ()
    {
      base.OnCreate ();
      FirebasePushNotificationManager.Initialize (this, false);
    }
  }
}
