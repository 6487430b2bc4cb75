/*
 * Code-behind for a list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleCell2 : ViewCell
	{
		public ArticleCell2()
		{
			InitializeComponent();
		}
	}
}
