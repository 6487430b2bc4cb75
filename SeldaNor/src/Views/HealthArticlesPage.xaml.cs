using System;
using SeldaNor.Models;
using SeldaNor.ViewModels;
using SeldaNor.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthArticlesPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so OnAppearing can check whether the list already holds articles.
        /// </summary>
        readonly ArticleListViewModel viewModel;
        public HealthArticlesPage()
        {
            // Must run first: it creates Post_List, which is used just below.
            InitializeComponent();
            
            // The XAML bindings (NewArticles, LoadNewArticlesCommand, IsBusy) all resolve against
            // this same instance.
            BindingContext = viewModel = new ArticleListViewModel("getAllHealthArticles2");

            Post_List.ItemTapped += (sender, args) => {

                // Prevents: Yellow Screen of Death when tapping an empty area of the page, say under the channels.
                if (Post_List.SelectedItem == null) return;

                // MP3 Media Source may not be viewable on an iPhone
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
                
                // Clearing the selection means no row stays highlighted on return, and the same
                // article can be tapped again.
                Post_List.SelectedItem = null; // Reset selected item

            };

            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
           
            // Returning from a detail page keeps the loaded list; pull-to-refresh still reloads
            // it. If a load yields no articles, every appearance loads again.
            if (viewModel.NewArticles.Count ==0) // Improve performance: only load the news when the list has no items
               viewModel.LoadNewArticlesCommand.Execute(null);
            
        }

       

    }
}
