/*
 * Builds the side-menu page as a three-row grid: a header image, the MenuListView list and a
 * footer with the app version. Menu and GridMenu are public so RootPage can subscribe to the
 * list's ItemSelected and clear its selection. The version text comes from the platform
 * IAppVersionProvider once, when the page is constructed.
 */
using SeldaNor.UserControls;
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    public class MenuPage : ContentPage
    {
        public ListView Menu { get; set; }
        public Grid GridMenu { get; set; }
      
        public MenuPage()
        {
            Title = "Menu";
            BackgroundColor = Color.FromHex("dbdbdb");

            // The list is created first so it can be wrapped in menuLayout and placed in the
            // middle row.
            Menu = new MenuListView();

            var menuLayout = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, Padding = 5 };
            menuLayout.Children.Add(Menu);

            GridMenu = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            // Rows are 200 units for the header, Auto for the menu list sized to its content, and
            // 50 for the version footer.
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = 200 });
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridMenu.RowDefinitions.Add(new RowDefinition { Height = 50 });
            GridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            //set logo in header
            GridMenu.Children.Add(new StackLayout
            {
                BackgroundColor = Color.FromHex("#9e4671"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions =LayoutOptions.FillAndExpand,
                Children = {
                            new StackLayout { Spacing = 0, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions =LayoutOptions.CenterAndExpand, Padding = 5, Children = {
                                    new Image { HorizontalOptions = LayoutOptions.FillAndExpand,VerticalOptions =LayoutOptions.FillAndExpand,Aspect=Aspect.AspectFill, Source = ImageSource.FromFile("chn_header_500.png") }
                                }
                            }
                        }
            }, 0, 3, 0, 1);
            // Children.Add takes left, right, top and bottom with right and bottom exclusive, so
            // this spans columns 0 to 2 in row 1, the same span as the header and footer.
            GridMenu.Children.Add(menuLayout, 0, 3,1, 2);

            //set version app
            var appVersionIcon = new FontAwesomeLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                TextColor = Color.Gray,
                WidthRequest = 40,
                Text = MenuIcon.FAVERSIONAPP
            };

            // DependencyService.Get returns null when no implementation is registered, so every
            // platform needs one or this line throws.
            string getAppVersion = DependencyService.Get<IAppVersionProvider>().AppVersion;

            var versionText = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Gray,
                Text = "App Version: " + getAppVersion
            };

            // Stacks vertically: a 2-unit gray BoxView separator, then a padded horizontal row
            // holding the version label.
            var horizontalStackVersion = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            horizontalStackVersion.Children.Add(new BoxView
            {
                HeightRequest = 2,
                Color = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            horizontalStackVersion.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5, 5, 10),
                Children = { versionText }
            });


            // The footer goes into row 2, the fixed 50-unit row.
            GridMenu.Children.Add(horizontalStackVersion,0,3, 2, 3);
            Content = GridMenu;
        }

    }
}
