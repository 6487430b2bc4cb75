/*
 * Attaches tap handlers to named elements of a panel defined in XAML. Two taps open external web
 * addresses outside the app. Two store an article name in static App.MenuArticleName and then push
 * an article page. One pushes a dedicated page. All handlers are wired once, in the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeBottomView : ContentView
    {
        public HomeBottomView()
        {
            // This must run first because it creates the named elements used below, which would
            // otherwise be null.
            InitializeComponent();

            Doc_on_demand_Imag.GestureRecognizers.Add(new TapGestureRecognizer()

            {

                Command = new Command(() =>

                {
                    // Device.OpenUri passes the address to the platform to open outside the app.
                    Device.OpenUri(new Uri("http://radio.example/coasttocoast.php"));
                })

            });

            SBNTGTJ_Imag.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>

                {
                    // The name is set before the push so the new page can read it from this shared
                    // static field.
                    App.MenuArticleName = "261-somebody-needs-to-go-to-jail";
                    // The returned task is not awaited, so the handler returns before navigation
                    // finishes.
                    Navigation.PushAsync(new Views.ArticlePageMenu());
                })
            });

            What_do_i_take_Imag.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>

                {
                    App.MenuArticleName = "what-do-i-take";
                    Navigation.PushAsync(new Views.ArticlePageMenu());
                })
            });

            C2C_Imag.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>

                {
                    Navigation.PushAsync(new Views.CoastToCoastPage());
                })
            });

            Youngevity_Label.GestureRecognizers.Add(new TapGestureRecognizer()

            {

                Command = new Command(() =>

                {
                    Device.OpenUri(new Uri("https://distributor.example/"));
                })

            });


        }
    }
}
