/*
 * Reads and writes web service hosting settings (port, website name and application pool) as a
 * small XML document with root webservicesettings and one child element per value. Save writes all
 * three values, while Load returns null when the file is absent and substitutes defaults for any
 * missing element.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace SelfServiceComman
{
    public class WebServiceSettings
    {
        private const string rootElemName = "webservicesettings";
        private const string portElemName = "port";
        private const string websiteElemName = "websitename";
        private const string applicationPoolElemName = "applicationpool";

        public int WebServicePort;
        public string WebsiteName;
        public string ApplicationPool;

        /// <summary>
        /// Writes all three elements every time, replacing any existing file at filePath.
        /// </summary>
        public void Save(string filePath)
        {
            XElement settings = null;
            settings = new XElement(XName.Get(rootElemName));
            settings.Add(new XElement(XName.Get(portElemName), WebServicePort));
            settings.Add(new XElement(XName.Get(websiteElemName), WebsiteName));
            settings.Add(new XElement(XName.Get(applicationPoolElemName), ApplicationPool));
            settings.Save(filePath);
        }

        /// <summary>
        /// Returns null, not a default instance, when the file does not exist, so callers must
        /// check for null. A port element whose text is not an integer, such as "abc", makes
        /// int.Parse throw.
        /// </summary>
        public static WebServiceSettings Load(string filePath)
        {
            WebServiceSettings settings = null;
            if (File.Exists(filePath))
            {
                settings = new WebServiceSettings();
                XElement settingsEle = XElement.Load(filePath);
                settings.WebsiteName = (settingsEle.Element(XName.Get(websiteElemName)) ?? new XElement(XName.Get(websiteElemName), String.Empty)).Value;
                settings.ApplicationPool = (settingsEle.Element(XName.Get(applicationPoolElemName)) ?? new XElement(XName.Get(applicationPoolElemName), string.Empty)).Value;
                // A missing port element falls back to a temporary element holding 8880, which
                // parses to 8880.
                settings.WebServicePort = int.Parse((settingsEle.Element(XName.Get(portElemName)) ?? new XElement(XName.Get(portElemName), 8880)).Value);
            }
            return settings;
        }

        /// <summary>
        /// These defaults match the fallbacks in Load, so a new instance and a file lacking the
        /// elements give the same values.
        /// </summary>
        public WebServiceSettings()
        {
            WebServicePort = 8880;
            WebsiteName = string.Empty;
            ApplicationPool = string.Empty;
        }
    }
}
