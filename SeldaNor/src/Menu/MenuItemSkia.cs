/*
 * Side-menu row with icon markup text, title and target page type.
 */
using System;

namespace SeldaNor.Menu
{
    public class MenuItemSkia
    {
        public string IconSkia { get; set; }
        public string Title { get; set; }
        public Type TargetType { get; set; }
    }
}
