// IISUtil.cs
namespace GeneralLib.WebServerUtil
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Net.NetworkInformation;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using Microsoft.Web.Administration;
    using Microsoft.Win32;
    using System.Diagnostics;
    using System.Linq;
    using ServerManager = Microsoft.Web.Administration.ServerManager;

    #region used enums

    /// <summary>
    /// Specify .Net Version of Application Pool
    /// </summary>
    public enum IISAppPoolVersion
    {
        /// <summary>
        /// .Net 4.x
        /// </summary>
        V4,
        /// <summary>
        /// .Net 2.x
        /// </summary>
        V2
    }

    #endregion

    public class IISUtil
    {
        #region methods

        #region get version of IIS
        /// <summary>
        /// This function is used to get version of installed IIS server.
        /// </summary>
        /// <param name="message">Provide detail message about exception occured in function</param>
        /// <returns>Installed IIS Version - If any error occured it returns 0</returns>
        public static int GetVersionOfIIS(out string message)
        {
            message = string.Empty;
            var version = 0;
            RegistryKey rk;

            try
            {
                var isoKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp\Components", false);

                if (isoKey == null)
                {
                    var iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp", false);
                    rk = iisKey;
                }
                else
                {
                    rk = isoKey;
                }

                if (rk != null)
                {
                    var o = rk.GetValue("MajorVersion", 0) ?? 0;
                    version = (int)o;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return version;
        }
        #endregion

        #region get site detail of particular site
        /// <summary>
        /// This function is used to get information about particular site
        /// </summary>
        /// <param name="identifier">SiteId of site</param>
        /// <returns>All the information about website like name, ApplicationPool, Port etc. catched in object</returns>
        public static Site GetSiteDetail(string identifier)
        {
            Site site;
            using (var iisManager = new ServerManager())
            {
                site = null;

                foreach (Site mSite in iisManager.Sites)
                {
                    var id = mSite.Id;
                    if (!id.Equals(long.Parse(identifier))) continue;
                    site = mSite;
                    break;
                }
            }
            return site;
        }
        #endregion

        #region get available sites
        /// <summary>
        /// This function is used to retrieve all the available site(s) in system.
        /// To execute this function the account of application must have Write access
        /// at %windows%\Microsoft.NET\Framework\v2.0.50727\Temporary ASP.NET Files\ 
        /// and %windows%\Microsoft.NET\Framework\v2.0.50727\Temporary ASP.NET Files\
        /// </summary>
        /// <returns>Dictionary of key value pair, it will return only site name with port</returns>
        public static Dictionary<string, int> GetAvailableSites()
        {
            var sites = new Dictionary<string, int>();
            try
            {
                using (var localHost = new DirectoryEntry("IIS://localhost/W3SVC"))
                {
                    foreach (DirectoryEntry child in localHost.Children)
                    {
                        if (child.SchemaClassName.Equals("IIsWebServer"
                                                         , StringComparison.InvariantCultureIgnoreCase))
                            sites.Add(child.Properties["ServerComment"][0].ToString(), int.Parse(child.Name));
                    }
                }
            }
            catch (Exception)
            {
            }

            return sites;
        }
        #endregion

        #region find unused port for site
        /// <summary>
        /// This function is used to retrieve any unused port in system. 
        /// The default port is provided as input parameter, after this the port with +1 is 
        /// occupied in system or not is checked and so on.
        /// </summary>
        /// <param name="defaultPort">Default port from which different combination of checks are performed.</param>
        /// <returns>Return the unused port</returns>
        public static int GetUnusedSitePort(int defaultPort)
        {
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            bool flag;

            do
            {
                flag = false;
                for (var index = 0; index < ipEndPoints.Length; ++index)
                {
                    var ep = ipEndPoints[index];
                    if (ep.Port == defaultPort)
                    {
                        flag = true;
                        break;
                    }
                }

                if (flag)
                    defaultPort++;
            } while (flag);

            return defaultPort;
        }

        /// <summary>
        /// This function is used to determine if port is available or not?
        /// </summary>
        /// <param name="portNum">Port number which is used to check if its available or not.</param>
        /// <returns>Returns true if port is available otherwise false</returns>
        public static bool IsPortAvailable(int portNum)
        {
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            var portInUse = false;
            for (var index = 0; index < ipEndPoints.Length; ++index)
            {
                var ep = ipEndPoints[index];
                if (ep.Port == portNum)
                {
                    portInUse = true;
                    break;
                }
            }
            return !portInUse;
        }
        #endregion

        #region check for specified application pool
        /// <summary>
        ///  This function is used to verify if specified application pool is available or not for IIS 7.0 & IIS 8.0 
        ///  If application pool is not already created then function will create it with <see cref="IISAppPoolVersion"/> value.
        /// </summary>
        /// <param name="appPoolName">The name of the application pool</param>
        /// <param name="dotNetVersion">The desired .Net Version out of <see cref="IISAppPoolVersion"/> enum</param>
        /// <param name="iisVersion">The version of IIS at which it will be created.</param>
        /// <param name="message">Provide detail message about exception occured in function</param>
        /// <returns><c>true</c> the application pool is created or available, <c>false</c> application pool was not available and error has occured while 
        /// creating fresh application pool; <paramref name="message"/> shall have relevant error message.</returns>
        public static bool CheckAppPool(string appPoolName, IISAppPoolVersion dotNetVersion, int iisVersion, out string message)
        {
            message = string.Empty;
            if (iisVersion >= 7)
            {
                try
                {
                    using (var iisManager = new ServerManager())
                    {
                        var appName = appPoolName;
                        var available = iisManager.ApplicationPools.Where(iisAppPool => iisAppPool.Name.Equals(appName, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;

                        ApplicationPool appPool;
                        if (available)
                        {
                            appPool = iisManager.ApplicationPools
                                .Where(iisAppPool => iisAppPool.Name.Equals(appName, StringComparison.InvariantCultureIgnoreCase))
                                .ToList()[0];
                        }
                        else
                        {
                            appPool = iisManager.ApplicationPools.Add(appName);
                        }

                        appPool.ProcessModel.IdentityType = ProcessModelIdentityType.NetworkService;
                        appPool.ManagedRuntimeVersion = dotNetVersion == IISAppPoolVersion.V4 ? "v4.0" : "v2.0";
                        appPool.ManagedPipelineMode = ManagedPipelineMode.Classic;
                        appPool.AutoStart = true;

                        appPool.Enable32BitAppOnWin64 = true; // to deal with computer which supports 64 bit

                        iisManager.CommitChanges();
                    }
                    message = string.Empty;
                    return true;
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                    return false;
                }
            }

            // IIS 6.0 
            try
            {
                using (var dir = new DirectoryEntry("IIS://localhost/W3SVC/AppPools"))
                {
                    DirectoryEntry appPoolEntry;
                    try
                    {
                        appPoolEntry = (DirectoryEntry)dir.Children.Find(appPoolName, "IIsApplicationPool");
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                        appPoolEntry = (DirectoryEntry)dir.Children.Add(appPoolName, "IIsApplicationPool");
                    }

                    appPoolEntry.CommitChanges();
                }

                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
        #endregion

        #region creation of new website
        /// <summary>
        /// This function is used to create new website in MS IIS 7 or 6.
        /// </summary>
        /// <param name="siteName">Name of the site to be created</param>
        /// <param name="port">Port at which site will be hosted</param>
        /// <param name="physicalPath">Physical path of site, it is in different formats c:\\app\\ or actual physical path</param>
        /// <param name="appPool">Application Pool in which application should be hosted</param>
        /// <param name="iisVersion">Version of installed IIS</param>
        /// <param name="siteId">Outputs Newly Created Site ID</param>
        /// <param name="message">Provide detail message about exception occured in function</param>
        /// <returns><c>true</c> new website is successfully created, <c>false</c> error has occured while creating
        /// new website; <paramref name="message"/> shall have relevant error message.</returns>
        public static bool CreateWebSite(string siteName, int port, string physicalPath, string appPool, int iisVersion, out int siteId, out string message)
        {
            var returnValue = false;
            string bindingInfo;

            siteId = 0;
            message = string.Empty;
            bindingInfo = string.Format("*:{0}:", port);

            #region create site for IIS 6.0
            if (iisVersion < 7)
            {
                try
                {
                    using (var vDir = new DirectoryEntry("IIS://localhost/W3SVC"))
                    {
                        // Create new web site
                        object[] siteControl = { siteName, new object[] { bindingInfo }, physicalPath };
                        siteId = (int)vDir.Invoke("CreateNewSite", siteControl);
                        returnValue = true;
                        message = "Website created successfully";

                        try
                        {
                            #region Set properties of called site entry
                            var de = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/{0}", siteId));

                            de.Properties["AccessRead"][0] = true;
                            de.Properties["AuthFlags"].Value = 513;
                            de.Properties["AccessFlags"].Value = 7;

                            de.CommitChanges();

                            de.Invoke("AppCreate", null);

                            de.Properties["AppPoolId"].Value = appPool;

                            de.CommitChanges();

                            SetAccessRuleForNetworkService(physicalPath);

                            #endregion
                        }
                        catch (Exception ex)
                        {
                            message = message + string.Format("Could not set properties of called site entry{0}{1}", Environment.NewLine, ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    returnValue = false;
                    message = ex.Message;
                }
            }

            #endregion

            else
            {
                #region create site for IIS 7.0 & IIS 8.0

                using (var iisManager = new ServerManager())
                {
                    try
                    {
                        var newSite = iisManager.Sites.Add(siteName, "http", bindingInfo, physicalPath);
                        newSite.ApplicationDefaults.ApplicationPoolName = appPool;
                        newSite.ServerAutoStart = true;

                        siteId = (int)newSite.Id; // will have site id

                        iisManager.CommitChanges();
                        SetAccessRuleForNetworkService(physicalPath);
                        returnValue = true;
                    }
                    catch (Exception ex)
                    {
                        returnValue = false;
                        message = ex.Message;
                    }
                }

                #endregion
            }

            #region start the site

            try
            {
                var systemRoot = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                systemRoot = Path.Combine(systemRoot, "system32");

                var startInfo = new ProcessStartInfo(Path.Combine(systemRoot, "iisreset.exe"), @"/restart");
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                var process = Process.Start(startInfo);
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Console.Write(ex.Message);
            }

            #endregion

            return returnValue;
        }
        #endregion

        #region create virtual application
        /// <summary>
        /// This function is used to create a virtual application under the given website.
        /// </summary>
        /// <param name="vDirName">Name of the virtual application</param>
        /// <param name="physicalPath">Physical location of the application on disk</param>
        /// <param name="siteId">Site ID of the website (used for IIS 6.0)</param>
        /// <param name="siteName">Name of the website (used for IIS 7.0 and later)</param>
        /// <param name="appPool">Application Pool in which application should be hosted</param>
        /// <param name="iisVersion">Version of installed IIS</param>
        /// <param name="message">Provide detail message about exception occured in function</param>
        /// <returns>true if the application was created otherwise false</returns>
        public static bool CreateVirtualApplication(string vDirName, string physicalPath, string siteId, string siteName, string appPool, int iisVersion, out string message)
        {
            var returnValue = false;
            message = string.Empty;
            if (iisVersion < 7)
            {
                try
                {
                    var iis6WebSiteDirEntry = string.Format("IIS://localhost/W3SVC/{0}", siteId);
                    using (var dirEntry = new DirectoryEntry(iis6WebSiteDirEntry))
                    {
                        string path = dirEntry.SchemaClassName.ToString();
                        Console.WriteLine(path);

                        if (path.EndsWith("IIsWebServer") || path.EndsWith("IIsWebVirtualDir"))
                        {
                            var children = dirEntry.Children;
                            var newVDir = (DirectoryEntry)children.Add(vDirName, path.Replace("IIsWebServer", "IIsWebVirtualDir"));

                            newVDir.Properties["Path"][0] = physicalPath;
                            newVDir.Properties["AccessRead"][0] = true;
                            newVDir.Properties["AuthFlags"].Value = 513;
                            newVDir.Properties["AccessFlags"].Value = 7;
                            newVDir.Properties["AppPoolId"].Value = appPool;
                            newVDir.Properties["AppFriendlyName"][0] = vDirName;
                            newVDir.Properties["AppIsolated"][0] = "2";
                            newVDir.Properties["AppRoot"][0] = "/LM" + iis6WebSiteDirEntry.Substring(iis6WebSiteDirEntry.IndexOf("/", "IIS://".Length));
                            newVDir.CommitChanges();
                            Console.WriteLine("Done.");
                        }
                    }

                    returnValue = true;
                }
                catch (Exception ex)
                {
                    message = string.Format("Failed to create virtual dir or setting permissions. Message : {0}", ex.Message);
                    returnValue = false;
                }
            }
            else
            {
                using (var iisManager = new ServerManager())
                {
                    var iis7WebSite = iisManager.Sites[siteName];
                    var app = iis7WebSite.Applications.Add(string.Format("/{0}", vDirName), physicalPath);
                    app.ApplicationPoolName = appPool;
                    iisManager.CommitChanges();
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// To check if Virtual application exists in site
        /// </summary>
    /// <param name="appName">Name of the application</param>
    /// <param name="siteId">Site ID where the application shall be searched for</param>
    /// <param name="message">error message in case there is error in inputs or otherwise</param>
    /// <returns>true if the application exists otherwise false</returns>
        public static bool IsVirtualApplicationExists(string appName, int siteId, out string message)
        {
            bool returnValue;
            try
            {
                message = string.Empty;
                var iis6WebSiteDirEntry = string.Format("IIS://localhost/W3SVC/{0}/ROOT", siteId);
                using (var dirEntry = new DirectoryEntry(iis6WebSiteDirEntry))
                {
                    var child = (DirectoryEntry)dirEntry.Children.Find(appName, "IIsWebVirtualDir");
                    returnValue = (null != child);
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
                message = ex.Message;
            }

            return returnValue;
        }
        #endregion

        #region set access to physical site
        /// <summary>
        /// This function is used to set proper rule for .net account which is application to 
        /// have particular rule on physical path of site.
        /// It perform the necessary modification on .NET Account to set necessary 
        /// Access Rule on website's physical directory.
        /// </summary>
        /// <param name="physicalPath">Physical location of website on disk</param>
        public static void SetAccessRuleForNetworkService(string physicalPath)
        {
            var account = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
            var directoryInfo = new DirectoryInfo(physicalPath);
            var directorySecurity = directoryInfo.GetAccessControl();
            directorySecurity.AddAccessRule(new FileSystemAccessRule(account,
                                  FileSystemRights.Write |
                                  FileSystemRights.AppendData |
                                  FileSystemRights.WriteExtendedAttributes |
                                  FileSystemRights.DeleteSubdirectoriesAndFiles |
                                  FileSystemRights.WriteAttributes,
                                  InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                  PropagationFlags.None,
                                  AccessControlType.Allow));
            directoryInfo.SetAccessControl(directorySecurity);
        }
        #endregion

        #region delete website
        /// <summary>
        /// This function removes the application pool for whole server
        /// </summary>
        /// <param name="appPoolName">Name of the application pool to be removed.</param>
        /// <param name="message">error message in case there is error in inputs or otherwise</param>
        /// <returns>true if the application pool was successfully removed otherwise false</returns>
        public static bool RemoveApplicationPool(string appPoolName, out string message)
        {
            bool returnValue;
            message = string.Empty;
            try
            {
                var appDirectory = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/AppPools/{0}", appPoolName));
                appDirectory.DeleteTree();
                returnValue = true;
            }
            catch (Exception ex)
            {
                returnValue = false;
                message = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// To get ID of web site having weebsite name specified.
        /// </summary>
        /// <param name="websiteName">The name of the website</param>
        /// <returns>Site ID</returns>
        public static string GetWebsiteID(string websiteName)
        {
            var site = string.Empty;

            var iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry web in iis.Children)
            {
                // We want to get the SiteID for the website referenced in siteName. 
                if (web.SchemaClassName == "IIsWebServer" &&
                    web.Properties["ServerComment"][0].ToString() == websiteName)
                {
                    site = web.Name;
                    break;
                }
            }

            return site;
        }

        /// <summary>
        /// This function removes the website
        /// </summary>
        /// <param name="siteName">Name of the website to be removed.</param>
        /// <param name="message">error message in case there is error in inputs or otherwise</param>
        /// <returns>true if the website was successfully removed otherwise false</returns>
        public static bool RemoveWebsite(string siteName, out string message)
        {
            bool returnValue;
            message = string.Empty;
            try
            {
                var siteId = GetWebsiteID(siteName);
                if (string.IsNullOrEmpty(siteId))
                    throw new ArgumentException(string.Format("Website {0} not found", siteName));
                var appDirectory = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/{0}", siteId));
                // Completely delete website
                appDirectory.DeleteTree();
                returnValue = true;
            }
            catch (Exception ex)
            {
                returnValue = false;
                message = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// This function removes the application
        /// </summary>
        /// <param name="siteId">Site ID in which application is to be removed.</param>
    /// <param name="appName">Name of the application</param>
        /// <param name="message">error message in case there is error in inputs or otherwise</param>
        /// <returns>true if the application has been successfully removed otherwise false</returns>
        public static bool RemoveVirtualApplication(int siteId, string appName, out string message)
        {
            bool returnValue;
            message = string.Empty;
            try
            {
                var appDirectory = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/{0}/ROOT/{1}", siteId, appName));
                appDirectory.DeleteTree();
                returnValue = true;
            }
            catch (Exception ex)
            {
                returnValue = false;
                message = ex.Message;
            }

            return returnValue;
        }
        #endregion

        #region get site detail

        /// <summary>
        /// To get the port information of a given site ID.
        /// </summary>
        /// <param name="siteId">Site ID of any site</param>
        /// <returns>Port number on which site is running.</returns>
        public static int GetSitePort(string siteId)
        {
            var port = 80; // default

            string siteBinding = string.Empty;
            using (var sitePath = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/{0}/", siteId)))
            {
                siteBinding = sitePath.Properties[@"ServerBindings"][0].ToString();
            }

            if (string.IsNullOrEmpty(siteBinding))
                return port;

            var ssplit = siteBinding.Split(':');
            if (ssplit.Length > 2)
                int.TryParse(ssplit[1], out port);

            return port;
        }


        /// <summary>
        /// To get the binding information of a given site ID.
        /// </summary>
        /// <param name="siteId">Site ID of any site</param>
        /// <returns>Binidng information of the site.</returns>
        public static string GetBindingInformation(string siteId)
        {
            string bindingInfo;

            using (var sitePath = new DirectoryEntry(string.Format("IIS://localhost/W3SVC/{0}/", siteId)))
            {
                bindingInfo = sitePath.Properties[@"ServerBindings"][0].ToString();
            }

            return bindingInfo;
        }

        /// <summary>
        /// To get the siteid of a given site name. This is an IIS 7 function and for any
        /// other version it returns -1 from this function.
        /// </summary>
        /// <param name="siteName">Site Name of any site</param>
        /// <param name="message">Any error message that occurred in this function.</param>
        /// <returns>Site ID of the specified site.</returns>
        public static int GetSiteId(string siteName, out string message)
        {
            int siteId = -1;
            try
            {
                message = string.Empty;
                ServerManager serverManager = new ServerManager();
                Site site = serverManager.Sites[siteName];
                siteId = int.Parse(site.GetAttributeValue("Id").ToString());
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return siteId;
        }
        #endregion
        #endregion
    }
}
