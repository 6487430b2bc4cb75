/*
 * Menu cell that lays out an icon label and a black title label side by side in a padded
 * horizontal stack that starts at the leading edge.
 */
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    public class CellMenuSkia : ViewCell
    {
        public CellMenuSkia()
        {
            Grid gridMenu = new Grid();
            gridMenu.Padding = new Thickness(5, 10, 0, 0);
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 1
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 2

            var iconSkiaMenu = new Label() { };
            // Only this label's TextColor is bound, to IconColor; its Text has no binding.
            iconSkiaMenu.SetBinding(Label.TextColorProperty, "IconColor");

            var titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            // Title is the only text binding in the row.
            titleLabel.SetBinding(Label.TextProperty, "Title");

            //set row icon + label
            var horizontalStackAccount = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5, 5, 10),
                Children = {
                       new StackLayout { Orientation = StackOrientation.Horizontal, Children = { iconSkiaMenu, titleLabel } }
                    },
            };

            // The padded stack becomes the cell's View, with padding of 10, 5, 5, 10 as left, top,
            // right and bottom.
            View = horizontalStackAccount;
        }
    }
}
