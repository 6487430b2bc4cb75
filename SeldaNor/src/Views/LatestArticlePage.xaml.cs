/*
 * Shows a list of recent articles from a LatestArticleListViewModel, opens a detail page for the
 * tapped article, and loads articles when the page appears with an empty list. The view model is
 * created once and kept in a field so OnAppearing can check its collection and run its load
 * command.
 */
using System;
using SeldaNor.Models;
using SeldaNor.ViewModels;
using SeldaNor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatestArticlePage : ContentPage
    {
        LatestArticleListViewModel viewModel;
        public LatestArticlePage()
        {
            InitializeComponent();
            BindingContext = viewModel = new ViewModels.LatestArticleListViewModel();
            Post_List.ItemTapped += (object sender, ItemTappedEventArgs args) =>
            {
                // Stopping when nothing is selected keeps a null item out of the casts below.
                if (Post_List.SelectedItem == null)
                    return;
                // Every branch opens ArticleDetailPage with the tapped article, and PushAsync is
                // not awaited, so the handler goes on at once.
                if ((Post_List.SelectedItem as Articles).introtext.Contains("{mp3remote}"))
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            Navigation.PushAsync(new ArticleDetailPage(Post_List.SelectedItem as Articles));
                            break;

                        default:
                            Navigation.PushAsync(new ArticleDetailPage(Post_List.SelectedItem as Articles));
                            break;
                    }
                }
                else
                    Navigation.PushAsync(new ArticleDetailPage(Post_List.SelectedItem as Articles));
                // Clearing the selection lets the same row be tapped again and reach this handler
                // with a fresh selection.
                Post_List.SelectedItem = null;
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading only when the list is empty keeps the articles already fetched when the user
            // returns from a detail page.
            if (viewModel.NewArticles.Count == 0)
                viewModel.LoadNewArticlesCommand.Execute(null);
        }
    }
}
