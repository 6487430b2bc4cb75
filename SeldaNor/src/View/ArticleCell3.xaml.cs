/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleCell3 : ViewCell
    {
        public ArticleCell3()
        {
            // Builds the cell's XAML-defined content.
            InitializeComponent();
        }
    }
}
