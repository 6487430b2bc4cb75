/*
 * A XAML-backed page whose four tap handlers each push a newly created page onto the current
 * navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CategoryPage : ContentPage
	{

		public CategoryPage()
		{
			// Builds the elements declared in the XAML markup.
			InitializeComponent();
		}

		void OnTapHealthArticles(object sender, EventArgs args)
        {
			 // The returned task is not awaited, so the handler returns before the page transition
			 // completes.
			 Navigation.PushAsync(new HealthArticlesPage()); 
		}

		void OnTapHealthNuggetsAudio(object sender, EventArgs args)
        {
			 Navigation.PushAsync(new HealthNuggetsAudioPage()); 
		}

		void OnTapCoastToCoast(object sender, EventArgs args)
		{
			Navigation.PushAsync(new CoastToCoastPage());
		}

		void OnTapBrightBitesVideo(object sender, EventArgs args)
        {
			 Navigation.PushAsync(new BrightBitesVideoPage()); 
		}


	}
}
