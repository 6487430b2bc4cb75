/*
 * Code-behind for a reusable content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SeldaNor.View
{
	[XamlCompilation (XamlCompilationOptions.Compile)]	
	public partial class HeaderGraphic : ContentView
	{
		public HeaderGraphic()
		{
			// Builds the XAML-declared children; named elements exist only after this call.
			InitializeComponent();
		}
	}
}
