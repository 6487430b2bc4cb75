/*
 * A footer that turns four labels into tap targets: one opens the phone dialer, and the other
 * three each store an article name in the shared static App.MenuArticleName and then push a new
 * ArticlePageMenu onto this view's navigation stack.
 */
using SeldaNor.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Share;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FooterView : ContentView
    {
        public FooterView()
        {
            // This call must come first, because it creates the named labels from the XAML, and
            // they are null until it runs.
            InitializeComponent();
            // Device.OpenUri hands the tel: URI to the platform, which opens its dialer with the
            // number.
            tel_Label.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => Device.OpenUri(new Uri("tel:1-555-010-3366")))
            });

            contact_Label.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {

                    // The name is stored before ArticlePageMenu is constructed, so the new page
                    // sees this value and not the previous one.
                    App.MenuArticleName = "Contact";
                    this.Navigation.PushAsync(new ArticlePageMenu());

                })
            });

            terms_Label.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {

                    // The terms and privacy labels below follow the same set-then-push order.
                    App.MenuArticleName = "termsofservice";
                    this.Navigation.PushAsync(new ArticlePageMenu());

                })
            });

            privacy_Label.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {

                    App.MenuArticleName = "privacypolicy";
                    this.Navigation.PushAsync(new ArticlePageMenu());

                })
            });
        }
    }
}
