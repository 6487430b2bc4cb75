/*
 * A content page compiled from XAML, which builds its controls in the constructor and holds click
 * handlers for two buttons.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaNor {
    
    
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MainPage4 : global::Xamarin.Forms.ContentPage {

        public MainPage4() {
            // Builds the XAML-declared controls, which must exist before any code uses them.
            this.InitializeComponent();
        }

        void MainBtn_OnClicked(object sender, System.EventArgs e) {}

        void MutedBtn_OnClicked(object sender, System.EventArgs e) {}
    }
}
