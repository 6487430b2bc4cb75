/*
 * Builds a content view from its compiled XAML and binds it to one YouTube item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCell : ContentView
    {
		public VideoCell(Models.YouTubeItem youTubeItem)
		{
			InitializeComponent();

			// Bindings declared in the XAML read their values from this item.
			this.BindingContext = youTubeItem;
		}
    }
}
