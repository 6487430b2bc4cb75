using Xamarin.Forms;

namespace SeldaNor.UserControls
{
    /// <summary>
    /// Label that draws its Text, one of the MenuIcon codes, in the Font Awesome solid face.
    /// </summary>
    public class FontAwesomeLabel : Label
    {
        public FontAwesomeLabel()
        {
            FontFamily = Device.RuntimePlatform == Device.Android ? "Fonts/Font Awesome 5 Free Solid.otf#Font Awesome 5 Free Solid"
                : Device.RuntimePlatform == Device.iOS ? "Font Awesome 5 Free Solid"
                : "Assets/Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free";
        }
    }
}
