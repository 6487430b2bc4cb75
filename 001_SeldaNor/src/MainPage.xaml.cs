using SeldaNor.Core;
using SeldaNor.DataServices;
using SeldaNor.Services;
using SeldaNor.UserControls;
using SeldaNor.Utility;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SeldaNor.CalphLanguage;


namespace SeldaNor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Stores the navigation state before settingContent runs, so that method can read it while
		/// building the page.
		/// </summary>
		public MainPage(int navigationState)
		{
			InitializeComponent();

            this.navigationState = navigationState;

            settingContent();
        }
	}
}
