using SeldaNor.Menu;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    /// <summary>
    /// Side menu list filled from MenuListData and drawn with CellMenu rows.
    /// </summary>
    public class MenuListView : ListView
    {
        public MenuListView()
        {
            // The items are MenuItem, so their IconFont and Title are what rows can bind to.
            List<MenuItem> data = new MenuListData();
            ItemsSource = data;

            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.Transparent;

            // This ImageCell template is set up but never assigned, so its bindings are unused.
            var cell = new DataTemplate(typeof(ImageCell));

            cell.SetBinding(TextCell.TextProperty, "Title");
            cell.SetBinding(ImageCell.ImageSourceProperty, "IconImage");
            cell.SetValue(TextCell.TextColorProperty, Color.Black);

            SeparatorVisibility = SeparatorVisibility.Default;

            // The template actually used; it binds IconFont and Title, which MenuItem exposes.
            var layout = new DataTemplate(typeof(CellMenu));

            ItemTemplate = layout;
        }
    }
}
