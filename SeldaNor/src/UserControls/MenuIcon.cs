namespace SeldaNor.UserControls
{
    /// <summary>
    /// Font Awesome 5 glyph codes shown by FontAwesomeLabel; each is named after its icon.
    /// </summary>
    public static class MenuIcon
    {
        public const string FAPLAYCIRLCE = "\uf144";   // play-circle
        public const string FAPAUSECIRLCE = "\uf28b";  // pause-circle
        public const string FASTOPCIRLCE = "\uf28d";   // stop-circle
        public const string FAPLAY = "\uf04b";         // play
        public const string FAPAUSE = "\uf04c";        // pause
        public const string FAEXPAND = "\uf065";       // expand
        public const string FACOMPRESS = "\uf066";     // compress
        public const string FAPopular = "\uf0b2";      // arrows-alt
        public const string FALatest = "\uf0c9";       // bars
        public const string FACategory = "\uf0e8";     // sitemap
        public const string FASTORE = "\uf2d2";        // window-restore
        public const string FAAboutUs = "\uf05a";      // info-circle
        public const string FAVERSIONAPP = "\uf126";   // code-branch
    }
}
