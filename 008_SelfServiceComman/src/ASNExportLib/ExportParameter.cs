namespace ASNExportLib
{
    // What an exported report carries besides its data (ExportSettings.xml of a scope).
    public class ExportParameter
    {
        public string ImageName = string.Empty;
        public string FooterText = string.Empty;
        public string Theme = string.Empty;
        public string PageSize = string.Empty;
        public bool needLogo;
        public bool needFooter;
        public bool needPageNumber;
    }
}
