using SeldaNor.Models;
using SeldaNor.Services;
using SeldaNor.UserControls;
using SeldaNor.ViewModels;
using SeldaNor.Views;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SeldaNor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
	{
		int navigationState;
		ArticleListViewModel viewModel;

		/// <summary>
		/// The menu's "Populer Article" page, as RootPage starts it.
		/// </summary>
		public MainPage() : this(0)
		{
		}

		/// <summary>
		/// Stores the navigation state before settingContent runs, so that method can read it while
		/// building the page.
		/// </summary>
		public MainPage(int navigationState)
		{
			InitializeComponent();

            this.navigationState = navigationState;

            settingContent();
        }

		/// <summary>
		/// Lists the most read articles; a tap opens the article.
		/// </summary>
		void settingContent()
		{
			BindingContext = viewModel = new ArticleListViewModel("getPopulerArticles2");

			Post_List.ItemTapped += (sender, args) =>
			{
				// Without a selected item there is no article to open.
				if (Post_List.SelectedItem == null)
					return;
				Navigation.PushAsync(new ArticleDetailPage(Post_List.SelectedItem as Articles));
				Post_List.SelectedItem = null;
			};

			viewModel.LoadNewArticlesCommand.Execute(null);
		}
	}
}
