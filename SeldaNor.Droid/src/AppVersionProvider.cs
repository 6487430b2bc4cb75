/*
 * Reports the installed Android package's version name to shared Xamarin.Forms code through the
 * DependencyService registration above the namespace.
 */
using Android.App;
using Android.Content.PM;
using SeldaNor.Droid;
using Xamarin.Forms;

[assembly:Dependency(typeof(AppVersionProvider))]
namespace SeldaNor.Droid
{
    public class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion
        {
            get
            {
                var context = Android.App.Application.Context;
#pragma warning disable 618
                // Flags value 0 requests basic package info; a missing version name becomes an
                // empty string, so callers never get null.
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName ?? "";
#pragma warning restore 618
            }
        }
    }
}
