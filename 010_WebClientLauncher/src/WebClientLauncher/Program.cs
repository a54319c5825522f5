/*
 * Finds the web components' IIS site and opens one of its pages in the default browser. Main loads
 * and re-saves the local settings file, then GetProtocol reads the installed components' settings
 * file for the site name and builds the protocol and host:port from that site's first IIS binding.
 * Main joins these into a base URL, picks a page from the first argument, and OpenUrl launches it
 * according to the platform. Any exception is swallowed by the empty catch, so failures exit
 * silently.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GeneralLib.Install;
using GeneralLib.WebServerUtil;
using Microsoft.Web.Administration;
using SelfServiceComman;

namespace WebClientLauncher
{
    class Program
    {
        /// <summary>
        /// a - admin
        /// u - user
        /// h - helpdesk
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                var settingPath = Path.Combine(SSCommanVariables.GetExeDirectory, "WebserviceSettings.xml");
                var ws = WebServiceSettings.Load(settingPath);
                // A null result from Load ends the program before any URL is built or opened.
                if (ws == null)
                    return;
                ws.Save(settingPath);

                string bindingInfo = string.Empty;
                string page = string.Empty;
                // When no install path or site name is found, both parts stay empty, so the URL
                // starts with "://" followed by the page path.
                var protocol = GetProtocol(out bindingInfo);
                var url = string.Format("{0}://{1}", protocol, bindingInfo);

                if (args.Length > 0)
                {
                    page = args[0];
                }
                // With no argument the page is empty, so it falls to the default branch; any
                // unknown letter also opens the admin page.
                switch (page)
                {
                    case "a":
                        OpenUrl(url + "/admin.aspx");
                        break;
                    case "h":
                        OpenUrl(url + "/helpdesk.aspx");
                        break;
                    case "u":
                        OpenUrl(url + "/user.aspx");
                        break;
                    default:
                        OpenUrl(url + "/admin.aspx");
                        break;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Mono on Unix opens a url only through xdg-open (Process.Start(url) can't find it)
        /// </summary>
        static void OpenUrl(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", url);
            else
                System.Diagnostics.Process.Start(url);
        }

        static string GetProtocol(out string bindingInfo)
        {
            string protocol = string.Empty;
            bindingInfo = string.Empty;
            ProgramInfo pInfo = ProgramInfo.GetProductInfo("GardaLin Password Manager Web Components");
            if (!string.IsNullOrEmpty(pInfo.installationPath))
            {
                XElement xEle = XElement.Load(Path.Combine(pInfo.installationPath, "WebserviceSettings.xml"));
                string webPort = (xEle.Element("port") ?? new XElement("port", 8880)).Value;
                string webSite = (xEle.Element("websitename") ?? new XElement("websitename", "")).Value;
                if (!string.IsNullOrEmpty(webSite))
                {
                    string applicationpool = string.Empty;
                    int id = IISUtil.GetSiteId(webSite, out applicationpool);
                    Site site = IISUtil.GetSiteDetail(id.ToString());

                    // Only the first binding of the site is used, even if the site has several.
                    protocol = site.Bindings[0].GetAttributeValue("protocol").ToString();
                    bindingInfo = site.Bindings[0].GetAttributeValue("bindingInformation").ToString();
                    var bindingParts = bindingInfo.Split(':');
                    if (bindingParts[0].Equals("*") || string.IsNullOrEmpty(bindingParts[0]))
                    {
                        bindingInfo = string.Format("localhost:{0}", bindingParts[1]);
                    }
                    else
                    {
                        bindingInfo = string.Format("{0}:{1}", bindingParts[0], bindingParts[1]);
                    }
                }
                else
                {
                    // After this message the protocol and binding stay empty and are returned that
                    // way to Main.
                    MessageBox.Show("Kindly configure website before open.", SSCommanVariables.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            return protocol;
        }
    }
}
