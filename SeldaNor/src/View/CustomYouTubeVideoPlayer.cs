/*
 * Declares a content view with a bindable string SourceUrl that defaults to null and binds
 * one-way; the view adds no child content of its own.
 */
using Xamarin.Forms;

namespace SeldaNor.View
{
    public class CustomYouTubeVideoPlayer : ContentView
    {
        public static readonly BindableProperty SourceUrlProperty =
           BindableProperty.Create("SourceUrl", typeof(string), typeof(CustomYouTubeVideoPlayer), null, BindingMode.OneWay, null, null);

        #region Properties

        /// <summary>
        /// Reads and writes go through the bindable store, so bindings see values set here.
        /// </summary>
        public string SourceUrl
        {
            get { return (string)GetValue(SourceUrlProperty); }
            set { SetValue(SourceUrlProperty, value); }
        }

        #endregion
        public CustomYouTubeVideoPlayer()
        {
        }
    }
}
