using Xamarin.Forms;

namespace SeldaNor.UserControls
{
    /// <summary>
    /// Picture placed inline in an article's text.
    /// </summary>
    public class MyImage : Image
    {
    }
}
