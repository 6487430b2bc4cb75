/*
 * Code-behind for a compiled XAML content view; constructing it loads the markup through
 * InitializeComponent.
 */
using SeldaNor.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CellAudio : ContentView
    {
        public CellAudio(string AudioUrl)
        {
            InitializeComponent();
        }
    }
}
