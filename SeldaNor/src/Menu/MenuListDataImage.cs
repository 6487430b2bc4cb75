/*
 * Image-icon version of the side-menu entries, with the same five titles, order and target pages
 * as MenuListData. Each entry carries a bundled icon file name.
 */
using SeldaNor.Views;
using System.Collections.Generic;

namespace SeldaNor.Menu
{
    public class MenuListDataImage : List<MenuItemImage>
    {
        public MenuListDataImage()
        {
            Add(new MenuItemImage() { IconImage = "icons8_popular_16.png", Title = "Populer Article", TargetType = typeof(MainPage) });
            // Latest Article reuses the Populer Article icon file.
            Add(new MenuItemImage() { IconImage = "icons8_popular_16.png", Title = "Latest Article", TargetType = typeof(LatestArticlePage) });
            Add(new MenuItemImage() { IconImage = "icons8_category_16.png", Title = "Category", TargetType = typeof(CategoryPage) });
            // This entry's MainPage5 target opens the store URL in RootPage rather than a page.
            Add(new MenuItemImage() { IconImage = "icons8_small_business_16.png", Title = "Store", TargetType = typeof(MainPage5) });
            Add(new MenuItemImage() { IconImage = "icons8_info_16.png", Title = "About Us", TargetType = typeof(AboutUsPage) });
        }
    }
}
