using System;

namespace SeldaNor.MenuItems
{
    /// <summary>
    /// Entry of MainPageCHN's drawer: its text, its icon file and the page it opens.
    /// </summary>
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
