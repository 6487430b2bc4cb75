/*
 * Renders one article as a cell whose tap briefly greys it, then opens that article's detail page.
 */
using System;
using System.Threading.Tasks;
using SeldaNor.Models;
using SeldaNor.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleCellView : ContentView
	{
		public ArticleCellView (Articles article)
		{
			// Runs before the tap handler is attached, since ArticleCellViewGrid is set up by this
			// call.
			InitializeComponent ();
			this.BindingContext = article;

			ArticleCellViewGrid.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
					// Add a highlight effect.
					this.ArticleCellViewGrid.BackgroundColor = Color.LightGray;

					try
					{
						// Waiting on a background task keeps the UI thread free to paint the grey,
						// so the reset and navigation must then return to the main thread.
						Task.Run(() =>
							{
								// Wait 1 second
								Task.Delay(1000).Wait();

								// Remove the highlight effect
								Device.BeginInvokeOnMainThread(() => {

									ArticleCellViewGrid.BackgroundColor = Color.Transparent;

									// Push to next page
									this.Navigation.PushAsync(new ArticleDetailPage(article));
								});
							});
					}
					catch( Exception )
					{
					}
                })
            });
		}
	}
}
