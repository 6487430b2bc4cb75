/*
 * Image variant of the menu cell. It binds the IconImage and Title of a MenuItemImage into a
 * horizontal row of a 40 by 40 image and a black title label.
 */
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    public class CellMenuImage : ViewCell
    {
        public CellMenuImage()
        {
            Grid gridMenu = new Grid();
            gridMenu.Padding = new Thickness(5, 10, 0, 0);
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 1
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });//COL 2

            // AspectFit inside a fixed 40 by 40 box scales any icon file to the same size without
            // cropping, so the titles stay aligned.
            var iconImage = new Image
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40
            };
            // IconImage holds a file name such as those listed in MenuListDataImage.
            iconImage.SetBinding(Image.SourceProperty, "IconImage");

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
                       new StackLayout { Orientation = StackOrientation.Horizontal, Children = { iconImage, titleLabel }}
                    }
            };
            // The padded horizontal stack is the whole visible cell.
            View = horizontalStackAccount;
        }
    }
}
