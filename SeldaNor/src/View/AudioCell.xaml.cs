/*
 * Shows the given audio URL string as the text of the audioName label defined in the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AudioCell : ContentView
    {
        public AudioCell(string AudioUrl)
        {
            // Creates audioName from the XAML, so it must run before the label text is set.
            InitializeComponent();
            audioName.Text = AudioUrl;
        }
    }
}
