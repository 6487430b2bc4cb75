/*
 * List cell for the side menu that binds a MenuItem's IconFont glyph and Title into one horizontal
 * row. The row is a fixed-width FontAwesomeLabel icon followed by a black title label. Both are
 * vertically centered, and the row is padded and kept to the start.
 */
using SeldaNor.UserControls;
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    public class CellMenu : ViewCell
    {
        public CellMenu()
        {
            Grid gridMenu = new Grid();
            gridMenu.Padding = new Thickness(5, 10, 0, 0);
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 1
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 2


            // WidthRequest 40 keeps icons in a fixed column so titles line up across rows.
            var iconLabel = new FontAwesomeLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                TextColor = Color.Black,
                WidthRequest = 40
            };
            iconLabel.SetBinding(Label.TextProperty, "IconFont");

            var titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            //set row icon + label
            var horizontalStackAccount = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5, 5, 10),
                Children = {
                       new StackLayout { Orientation = StackOrientation.Horizontal, Children = { iconLabel, titleLabel } }
                    },
            };

            // Only the stack becomes the cell's View; its padding of 10, 5, 5, 10 is left, top,
            // right and bottom.
            View = horizontalStackAccount;      
        }
    }
}
