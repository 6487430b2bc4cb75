// Stand-in for the NuGet package Plugin.Share (no registry here serves it): only the members
// SeldaNor calls. OpenBrowser hands the link to the platform through Device.OpenUri.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;
using Xamarin.Forms;

namespace Plugin.Share.Abstractions
{
    public class BrowserOptions
    {
    }

    public interface IShare
    {
        Task<bool> OpenBrowser(string url, BrowserOptions options = null);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();

        class ShareImplementation : IShare
        {
            public Task<bool> OpenBrowser(string url, BrowserOptions options = null)
            {
                Device.OpenUri(new Uri(url));
                return Task.FromResult(true);
            }
        }
    }
}
