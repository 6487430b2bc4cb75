/*
 * Side-menu row: FontAwesome glyph text, title, and page type RootPage opens.
 */
using System;

namespace SeldaNor.Menu
{
    public class MenuItem
    {
        public string IconFont { get; set; }
        public string Title { get; set; }
        public Type TargetType { get; set; }
    }
}
