namespace GeneralLib.FormUtil
{
    /// <summary>
    /// Shape in which ASNTabControl draws its tabs.
    /// </summary>
    public enum TabStyle
    {
        VisualStudio,
        Rounded
    }
}
