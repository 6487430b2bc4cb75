// Stand-in for Mono.Android's Android.Content, .Content.PM and .Content.Res: contexts, intents,
// the installed package as its AndroidManifest.xml describes it, and a phone's screen metrics.
using System;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
    public class Context
    {
        public virtual string PackageName => InstalledPackage.Name;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Resources Resources { get; } = new Resources();

        /// <summary>
        /// As on a phone, the activity starts once the current work on the main thread is done.
        /// </summary>
        public virtual void StartActivity(Intent intent) => ActivityThread.Start(intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        ReorderToFront = 0x20000,
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// The activity class the intent starts.
        /// </summary>
        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public string DataString { get; set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }

    /// <summary>
    /// The app as installed beside the phone: its AndroidManifest.xml and Resources folder.
    /// </summary>
    static class InstalledPackage
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Lazy<XElement> manifest = new Lazy<XElement>(() =>
            XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")));

        public static string Name => (string)manifest.Value.Attribute("package");

        public static string VersionName => (string)manifest.Value.Attribute(android + "versionName");
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public class PackageManager
    {
        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != InstalledPackage.Name)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = InstalledPackage.VersionName };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// A 1080 by 1920 phone at density 3, so 360 by 640 in device-independent units.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3 };
    }
}
