/*
 * Runs a search from the text box and shows the matching articles. Each valid search creates a new
 * ArticleListViewModel, sets it as BindingContext and starts its load. Tapping a result opens a
 * detail page chosen by the article's content.
 */
using SeldaNor.Models;
using SeldaNor.ViewModels;
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        ArticleListViewModel viewModel;
        string TextSearch = "";
        public SearchPage()
        {
            InitializeComponent();

            Post_List.ItemTapped += (sender, args) =>
            {
                // Returns early when nothing is selected, which includes the moment after the
                // selection is reset below.
                if (Post_List.SelectedItem == null)
                {
                    return;
                }
                var data = Post_List.SelectedItem as SeldaNor.Models.Articles;
                // Articles whose fulltext contains a Vimeo player address open
                // ArticleDetailPageJail. All others open ArticleDetailPage.
                if (data.fulltext.Contains("player.vimeo.com"))
                {
                    Navigation.PushAsync(new ArticleDetailPageJail(data));
                }
                else
                {
                    Navigation.PushAsync(new ArticleDetailPage(data));
                }

                Post_List.SelectedItem = null;
            };

        }

        void OnSearchButtonClicked(object sender, EventArgs e)
        {
            // A null entry text becomes an empty string, so the Trim calls below do not throw.
            TextSearch = searchText.Text ?? "";

            try
            {
                if (!string.IsNullOrWhiteSpace(TextSearch.Trim()))
                {
                    // The trimmed text is escaped before it is appended to the query. For example,
                    // "a b" becomes "getSearchArticles2&search_text=a%20b".
                    BindingContext = viewModel = new ArticleListViewModel("getSearchArticles2&search_text=" + Uri.EscapeDataString(TextSearch.Trim()));
                    viewModel.LoadNewArticlesCommand.Execute(null);
                }
                else
                {
                    DisplayAlert("Alert", "Search textbox is empty.", "Cancel");
                }
            }
            catch (Exception ex)
            {
            }

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
