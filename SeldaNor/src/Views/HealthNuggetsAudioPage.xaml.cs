/*
 * Shows a list of articles supplied by an ArticleListViewModel and opens a detail page for a
 * tapped item. The view model is created once in the constructor and set as the page's binding
 * context. OnAppearing runs its load command only while NewArticles is empty, so returning to the
 * page keeps an already filled list.
 */
using System;

using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SeldaNor.Models;
using SeldaNor.ViewModels;
using SeldaNor.Services;
using SeldaNor.View;

namespace SeldaNor.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HealthNuggetsAudioPage : ContentPage
	{
        ArticleListViewModel viewModel;


        public HealthNuggetsAudioPage ()
		{
			InitializeComponent ();
            
            BindingContext = viewModel = new ArticleListViewModel("getHealthNuggetsAudioArticles2");

            Post_List.ItemTapped += (object sender, ItemTappedEventArgs args) =>
            {
                if (Post_List.SelectedItem == null)
                    return;

                // Every path, with or without the {mp3remote} marker and on any platform, pushes
                // an ArticleDetailPage for the tapped article.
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
                };

                // Clearing the selection removes the row highlight before the user comes back to
                // the list.
                Post_List.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel.NewArticles.Count == 0)
                viewModel.LoadNewArticlesCommand.Execute(null);
        }
    }
}
