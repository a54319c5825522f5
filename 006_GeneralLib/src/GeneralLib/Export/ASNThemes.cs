namespace GeneralLib.Export
{
    /// <summary>
    /// Colour themes of the forms and HTML exports; the short names are the same themes as the ASN ones.
    /// </summary>
    public enum ASNThemes
    {
        ASNGreen,
        ASNBlue,
        ASNDarkGray,
        ASNDeepOrange,
        Red,
        Green = ASNGreen,
        Blue = ASNBlue,
        Gray = ASNDarkGray,
        ThemeOrange = ASNDeepOrange
    }
}
