namespace VisualThemes
{
    /// <summary>
    /// XP colour schemes; the value indexes ThemeColors' palette.
    /// </summary>
    internal enum ColorSchemeKind
    {
        NormalColor,
        HomeStead,
        Metallic,
        NoTheme
    }
}
