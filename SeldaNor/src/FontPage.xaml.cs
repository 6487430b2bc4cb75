/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontPage : ContentPage
    {
        public FontPage()
        {
            // Builds the XAML-declared content; without it the page stays empty.
            InitializeComponent();
        }
    }
}
