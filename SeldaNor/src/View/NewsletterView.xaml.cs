/*
 * Newsletter signup panel that checks the typed email and locks the form behind a busy indicator
 * while one request goes to ArticleService. It then restores the form and opens ArticlePageMenu.
 * The click handler validates the input and disables the controls, and Add_subscriber sends the
 * request and undoes those changes. The email is kept in a field so Add_subscriber can read it.
 */
using SeldaNor.Services;
using SeldaNor.Views;
using Plugin.FirebasePushNotification;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsletterView : ContentView
	{
        ArticleService service;

        string TextEmailSubscribe = "";

        Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");

        public NewsletterView()
        {
            InitializeComponent();

            service = new ArticleService();

        }

        private void OnSubscribeButtonClicked(object sender, EventArgs e)
        {
            TextEmailSubscribe = Email_subscribe.Text ?? "";
            try
            {

                if (!string.IsNullOrWhiteSpace(TextEmailSubscribe.Trim()))
                {
                    if (regex.Match(TextEmailSubscribe).Success)
                    {
                        ActInd3.IsVisible = true;
                        ActInd3.IsRunning = true;
                        Email_subscribe.IsEnabled = false;
                        Btn_subscribe.IsEnabled = false;
                        NewsLatterGrid.BackgroundColor = Color.LightGray;

                        App.MenuArticleName = "ThankYouNewsletter";

                         // Not awaited, so the handler returns once Add_subscriber reaches its
                         // first await.
                         Add_subscriber ();
                    }
                    else
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", "Please enter a valid email.", "Cancel");
                    }
                }
                else
                {
                    Application.Current.MainPage.DisplayAlert("Alert", "Email textbox is empty.", "Cancel");
                }

            }
            catch (Exception)
            {
            }


        }

        protected async void Add_subscriber()
        {
            await service.GetReponseFromServer("add_subscriber&email=" + TextEmailSubscribe.Trim());            

            // Runs after the request completes, whatever the response, since the result is
            // discarded.
            ActInd3.IsVisible = false;
            ActInd3.IsRunning = false;
            Email_subscribe.IsEnabled = true;
            Btn_subscribe.IsEnabled = true;
            NewsLatterGrid.BackgroundColor = Color.Transparent;

            Email_subscribe.Text = "";

            await Navigation.PushAsync(new ArticlePageMenu());

        }
    }



}
