using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
	//Defining the Look 'n' Feel 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleCell : ViewCell
	{
		public ArticleCell()
		{
			// Builds the XAML layout; bindings read title, images.Image_intro and introtextnew
			// from BindingContext.
			InitializeComponent();
		}
	}
}
