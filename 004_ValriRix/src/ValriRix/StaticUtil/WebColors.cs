namespace ValriRix.StaticUtil
{
    /// <summary>
    /// Web colour codes (RRGGBB) for FormBase.StringToColor.
    /// </summary>
    public static class WebColors
    {
        public const string GRAY_LIGHT = "D3D3D3";
    }
}
