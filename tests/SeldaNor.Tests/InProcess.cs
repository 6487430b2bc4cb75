using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using PhoneStandIn = SeldaNor.Phone.Phone;

namespace SeldaNor.Tests
{
    /// <summary>
    /// The app started once in this test process through the phone's launch code, for the tests
    /// that build its pages and parts themselves.
    /// </summary>
    static class InProcess
    {
        static readonly Lazy<PhoneStandIn> phone = new Lazy<PhoneStandIn>(() =>
        {
            var started = PhoneStandIn.Start(Printed.Enqueue);
            started.Show();
            return started;
        });

        /// <summary>
        /// What the phone printed besides screens: links, alerts, activities.
        /// </summary>
        public static ConcurrentQueue<string> Printed { get; } = new ConcurrentQueue<string>();

        public static PhoneStandIn Phone => phone.Value;

        /// <summary>
        /// Pushes the page that create builds onto the app's navigation and gives the screen.
        /// </summary>
        public static string Open(Func<Page> create)
        {
            Phone.OnMain(() => Detail.PushAsync(create()));
            return Phone.Show();
        }

        public static string Tap(string text, int nth = 0) => Phone.Command("tap", PhoneProcess.Number(Phone.Show(), text, nth).ToString());

        /// <summary>
        /// Back to the app's first page.
        /// </summary>
        public static void Home()
        {
            Phone.OnMain(() => Detail.PopToRootAsync());
            Phone.Show();
        }

        public static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        static INavigation Detail => ((FlyoutPage)Application.Current.MainPage).Detail.Navigation;
    }
}
