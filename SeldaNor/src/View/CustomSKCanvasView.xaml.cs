/*
 * Code-behind for a compiled XAML content view that exposes a bindable two-way string Key, whose
 * CLR setter also copies the value into a private IconFont field.
 */
using SeldaNor.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

using System.IO;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms.Xaml;

namespace SeldaNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSKCanvasView : ContentView
    {
        /// <summary>
        /// Defaults to an empty string and binds two-way, so a new Key value set on the view flows
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty KeyProperty =
                BindableProperty.Create("Key", typeof(string), typeof(CustomSKCanvasView), string.Empty, BindingMode.TwoWay,
                  propertyChanged: OnKeyPropertyChanged);

        public string Key
        {
            get => (string)GetValue(KeyProperty);
            set
            {
                 SetValue(KeyProperty, value);
                // The null-coalescing keeps IconFont non-null even when Key is assigned null.
                IconFont = value ?? "";//Fire base data cannot put .lastone null will crash the app
            }
        }

        private static void OnKeyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        { }

        string IconFont;

        public CustomSKCanvasView()
        {
            InitializeComponent();
        }
    }
}
