/*
 * Holds web service deployment settings and stores part of them as a small XML file. Save writes
 * the port, site name and application pool under one root element. Load reads those three back,
 * uses defaults for missing elements, and leaves every other field at its initial value. Load
 * returns null when the file doesn't exist, so callers must check before use.
 */
using System.IO;
using System.Xml.Linq;

namespace SelfServiceComman
{
    public class ClientSetting
    {
        const string COMMANDLINE_SETTING_TAGE = "webservicesettings";
        const string ELEMENT_PORT = "port";
        const string ELEMENT_SERVERNAME = "server";
        const string ELEMENT_SHORTCUT = "shortcut";
        const string ELEMENT_ISSITE = "issite";
        const string ELEMENT_WSITENAME = "websitename";
        const string ELEMENT_APP = "app";
        const string ELEMENT_AppPool = "applicationpool";
        const string ELEMENT_Id = "id";
        public string ServerName;
        public int TcpPort = 8880;
        public bool ShortCutForAll = false;
        public bool IsSite = true;
        public string SiteName="Default Web Site";
        public string AppName = "SelfService";
        public string AppPoolName = "DefaultAppPool";

        public int SiteId = 1;
       
        /// <summary>
        /// ServerName, ShortCutForAll, IsSite, AppName and SiteId are not written, so they come
        /// back as defaults after a Load.
        /// </summary>
        public void Save(string filePath)
        {
            XElement element = new XElement(COMMANDLINE_SETTING_TAGE);
            element.Add(new XElement(ELEMENT_PORT, TcpPort));
            element.Add(new XElement(ELEMENT_WSITENAME, SiteName));
            element.Add(new XElement(ELEMENT_AppPool, AppPoolName));
            element.Save(filePath);
 
        }

       public static ClientSetting Load(string filePath)
        {
            ClientSetting commandLineSetting = null;
            if (File.Exists(filePath))
            {
                commandLineSetting = new ClientSetting();
                var element = XElement.Load(filePath);
                // A missing port element falls back to 8880; text that isn't a number makes
                // int.Parse throw.
                commandLineSetting.TcpPort = int.Parse((element.Element(ELEMENT_PORT) ?? new XElement(ELEMENT_PORT, 8880)).Value);
            commandLineSetting.SiteName = (string)(element.Element(ELEMENT_WSITENAME) ?? new XElement(ELEMENT_WSITENAME, "Default Web Site")).Value;
                commandLineSetting.AppPoolName = (string)(element.Element(ELEMENT_AppPool) ?? new XElement(ELEMENT_AppPool, "DefaultAppPool")).Value;
            }
            return commandLineSetting;
        }

    }

}
