/*
 * Six side-menu entries whose icons are double-brace markup strings naming an icon and a color.
 * They cover the same five pages as MenuListData, plus a Font Page entry.
 */
using System.Collections.Generic;
using SeldaNor.Views;

namespace SeldaNor.Menu
{
    public class MenuListDataSkia : List<MenuItemSkia>
    {
        public MenuListDataSkia()
        {
            Add(new MenuItemSkia() { IconSkia = "{{fa-arrows-alt color=ff0000}} ", Title = "Populer Article", TargetType = typeof(MainPage) });
            Add(new MenuItemSkia() { IconSkia = "{{fa-bars-o color=ff0000}} ", Title = "Latest Article", TargetType = typeof(LatestArticlePage) });
            Add(new MenuItemSkia() { IconSkia = "{{fa-sitemap color=ff0000}} ", Title = "Category", TargetType = typeof(CategoryPage) });
            Add(new MenuItemSkia() { IconSkia = "{{fa-window-restore color=ff0000}} ", Title = "Store", TargetType = typeof(MainPage5) });
            Add(new MenuItemSkia() { IconSkia = "{{fa-info-circle color = ff0000}} ", Title = "About Us", TargetType = typeof(AboutUsPage) });
            // Extra entry missing from the other menu lists; it uses the same info-circle icon as
            // About Us.
            Add(new MenuItemSkia() { IconSkia = "{{fa-info-circle color=ff0000}} ", Title = "Font Page", TargetType = typeof(FontPage) });
        }
    }
}
