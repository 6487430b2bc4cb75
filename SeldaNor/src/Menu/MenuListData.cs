/*
 * Fixed list of the five side-menu entries that MenuListView shows. They appear in display order,
 * each with a MenuIcon glyph, a title and a target page type.
 */
using SeldaNor.Views;
using System.Collections.Generic;
using SeldaNor.UserControls;

namespace SeldaNor.Menu
{
    public class MenuListData : List<MenuItem>
    {
        public MenuListData()
        {
            Add(new MenuItem() { IconFont = MenuIcon.FAPopular, Title = "Populer Article", TargetType = typeof(MainPage) });
            Add(new MenuItem() { IconFont = MenuIcon.FALatest, Title = "Latest Article", TargetType = typeof(LatestArticlePage) });
            Add(new MenuItem() { IconFont = MenuIcon.FACategory, Title = "Category", TargetType = typeof(CategoryPage) });
            // RootPage matches MainPage5 by name and opens the store URL instead of creating this
            // page.
            Add(new MenuItem() { IconFont = MenuIcon.FASTORE, Title = "Store", TargetType = typeof(MainPage5) });
            Add(new MenuItem() { IconFont = MenuIcon.FAAboutUs, Title = "About Us", TargetType = typeof(AboutUsPage) });
        }
    }
}
