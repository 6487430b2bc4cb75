/*
 * Shows a list of articles from a view model built with a fixed request name, and opens a detail
 * page for a tapped article. The same view model serves as the binding context and is told to load
 * articles when the page appears with an empty list.
 */
using System;
using SeldaNor.Models;
using SeldaNor.View;
using SeldaNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrightBitesVideoPage : ContentPage
    {
        /// <summary>
        /// Shared by the constructor, which binds it, and OnAppearing, which triggers loading.
        /// </summary>
        ArticleListViewModel viewModel;

        public BrightBitesVideoPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new ArticleListViewModel("getBrightBitesVideoArticles2");

            Post_List.ItemTapped += (sender, args) =>
            {
                if (Post_List.SelectedItem == null)
                    return;

                // Each branch below pushes an ArticleDetailPage for the selected article.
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
                {
                    Navigation.PushAsync(new ArticleDetailPage(Post_List.SelectedItem as Articles));
                }

                // Clearing the selection lets the same row be tapped again.
                Post_List.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();

            // Loading only when empty keeps the existing list when the user navigates back to this
            // page.
            if (viewModel.NewArticles.Count == 0)
            {
                //check to see if NewArticles is empty; if so, load them
                viewModel.LoadNewArticlesCommand.Execute(null);
            }
        }


    }
}
