/*
 * Home screen that shows a banner carousel of the latest articles and a list of popular articles.
 * The constructor sizes the slider row by device type, creates both view models, attaches the
 * completion hook, then starts the menu load. A five-second timer advances the carousel. When the
 * popular articles arrive, each becomes a cell, and then the store UID is fetched to extend the
 * store link.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using SeldaNor.ViewModels;
using SeldaNor.Models;
using SeldaNor.View;
using Newtonsoft.Json;
using SeldaNor.Services;
using System.Net.Http;

namespace SeldaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
		ArticleMenuViewModel viewModel;
		LatestArticleListViewModel viewModel2;

		public OnBootstrapDidCompleteDelegate OnBootstrapDidComplete { get; set; }
		int SlidePosition = 0;
		
		
		public HomePage()
        {
            InitializeComponent();
			if(Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
			{
				this.slider_row_1.Height = 400;
				

			}
			else
			{
				this.slider_row_1.Height = 200;
				
			}

			
			this.BindingContext = viewModel = new ArticleMenuViewModel("getPopulerArticles2");
			// This assignment replaces the previous one, so the page binds to the latest-article
			// view model; the menu view model is reached only through its hook and command.
			this.BindingContext = viewModel2 = new LatestArticleListViewModel();
			viewModel2.LoadNewArticlesCommand.Execute(null);
			this.Recommended_Imag.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					Device.OpenUri(new Uri(App.storeUrl ?? ""));
				})
			});
			// The hook is attached before the load command runs, so OnDidComplete is already set
			// when the results arrive.
			this.AttachHooks();
			this.viewModel.LoadMenuArticleCommand.Execute(null);

			// The Bannar Slider
			Device.StartTimer(
                TimeSpan.FromSeconds(5), () =>
                {
					  int count = viewModel2.NewArticles.Count;
					 if (count > 0)
					 {
						 SlidePosition += 1;
						 // With 3 articles, the positions run 1, 2, 0. The callback returns true
						 // in every case, so the timer keeps running even while the list is empty.
						 if (SlidePosition >= count)
						 {
							 SlidePosition = 0;
						 }
						 BannerCarousel.Position = SlidePosition;
						 return true;
					 }

					return true;
                    });
        }


		
		void OnBannerImageTapped(object sender, EventArgs args)
        {
			var theImage = (Image)sender;
			foreach (Articles item in viewModel2.NewArticles)
			{
				// The "Uri: " prefix and the site root are stripped from the source text, and the
				// rest is compared with the article's intro image path; the first match is opened.
				if(theImage.Source.ToString().Replace("Uri: " + ArticleImages.SiteRoot, "").Trim() == item.images.image_intro)
                {
					Navigation.PushAsync(new ArticleDetailPage(item));
					break;
                }
			}
		}


		// Protected Method
		protected void AttachHooks()
        {

			viewModel.OnDidComplete = delegate (Articles[] ArticleMenu)
			{
				OnBootstrapDidComplete?.Invoke(ArticleMenu);
				foreach (Articles article in ArticleMenu)
                {
					ArticleCellView articleCell = new ArticleCellView(article);
					this.Most_Popular_View.Children.Add(articleCell);
				}

				GetStoreUID();
			};
			
		}
		protected async void GetStoreUID()
		{
			// An empty youngevityStore means the UID was not fetched yet, so the store URL is
			// extended only once.
			if (App.youngevityStore == "")
			{

				try
				{

					ArticleService client = new ArticleService();
					var obj = await client.GetReponseFromServer("getStoreUID");
					var content = await obj.Content.ReadAsStringAsync();
					
					StoreUID storeUID = JsonConvert.DeserializeObject<StoreUIDObject>
					   (content).result;

					// IndexOf plus 5, the length of "?uid=", cuts the URL just after that token,
					// and the UID is appended after it.
					App.storeUrl = App.storeUrl.Remove(App.storeUrl.IndexOf("?uid=") + 5) + storeUID.other_id_25;
 					App.youngevityStore = "?uid=" + storeUID.other_id_25;

				}
				catch (Exception)
				{
				}
			}
		}
	}
}
