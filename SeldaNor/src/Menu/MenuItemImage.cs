/*
 * Side-menu row with an image file name, title and target page type.
 */
using System;

namespace SeldaNor.Menu
{
    public class MenuItemImage
    {
        public string IconImage { get; set; }
        public string Title { get; set; }
        public Type TargetType { get; set; }
    }
}
