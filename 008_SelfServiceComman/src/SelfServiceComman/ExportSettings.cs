/*
 * Stores report export options for a scope directory as an XML file. Save writes the current
 * exportParameter fields as child elements of an Export root. The static GetExportParameter reads
 * them back into a new ExportParameter. Both methods must use the same element names, because
 * reading matches by name and puts in a default for any element it cannot find.
 */
using System.IO;
using System.Xml.Linq;
using ASNExportLib;

namespace SelfServiceComman {
    public class ExportSettings
    {
        /// <summary>
        /// Starts as a new ExportParameter, so Save can be called without setting it first.
        /// </summary>
        public ExportParameter exportParameter;

        public ExportSettings()
        {
            exportParameter = new ExportParameter();
        }

        public static ExportParameter GetExportParameter(string scopeDn)
        {
            XElement root;
            ExportParameter para = new ExportParameter();

            // Any exception is swallowed, for example malformed XML or a flag value that
            // bool.Parse rejects. The caller then gets para with the fields set before the
            // failure, and the rest as a new ExportParameter has them.
            try
            {
                string exportSettingFilePath = Path.Combine(scopeDn , SSCommanVariables.ExportSettingsFileName );
                // With no settings file, para is returned as a plain new ExportParameter.
                if (File.Exists(exportSettingFilePath))
                {
                    root = XElement.Load(exportSettingFilePath);
                    para.ImageName = (root.Element(XName.Get("LogoName")) ?? new XElement(XName.Get("LogoName"), string.Empty)).Value;
                    para.FooterText = (root.Element(XName.Get("FooterText")) ?? new XElement(XName.Get("FooterText"), "footer content")).Value;
                    para.Theme = (root.Element(XName.Get("Theme")) ?? new XElement(XName.Get("Theme"), "report")).Value;
                    para.PageSize = (root.Element(XName.Get("PageSize")) ?? new XElement(XName.Get("PageSize"), "A4")).Value;
                    // Save writes bools through XElement as lowercase true or false, which
                    // bool.Parse accepts because it ignores case.
                    para.needLogo = bool.Parse(
                        (root.Element(XName.Get("needLogo")) ?? new XElement(XName.Get("needLogo"), false)).Value);
                    para.needFooter =
                        bool.Parse((root.Element(XName.Get("needFooter")) ?? new XElement(XName.Get("needFooter"), true)).Value);
                    para.needPageNumber =
                        bool.Parse((root.Element(XName.Get("needPageNumber")) ?? new XElement(XName.Get("needPageNumber"), true)).Value);
                }
            }
            catch
            {
            }
            return para;
        }
        public void Save(string scopeDn)
        {
            // Save creates the directory if needed and overwrites any existing settings file
            // there.
            if (! Directory.Exists(scopeDn))
                Directory.CreateDirectory(scopeDn);

            string exportSettingFilePath = Path.Combine(scopeDn, SSCommanVariables.ExportSettingsFileName);

            XElement root = new XElement("Export");
            root.Add(new XElement("LogoName", exportParameter.ImageName));
            root.Add(new XElement("FooterText",exportParameter.FooterText));
            root.Add(new XElement("Theme", exportParameter.Theme));
            root.Add(new XElement("needLogo", exportParameter.needLogo));
            root.Add(new XElement("needFooter", exportParameter.needFooter));
            root.Add(new XElement("needPageNumber", exportParameter.needPageNumber));
            root.Add(new XElement("PageSize", exportParameter.PageSize));

            root.Save(exportSettingFilePath);
        }
    }
}
