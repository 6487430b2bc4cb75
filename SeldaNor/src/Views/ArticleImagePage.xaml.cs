/*
 * Displays one image, passed in as a path string, on its own XAML page.
 */
using SeldaNor.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleImagePage : ContentPage
	{
		public ArticleImagePage (string imgpath)
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates ArticleImage; the string converts
			// implicitly to an ImageSource.
			ArticleImage.Source = imgpath;
		}
	}
}
