/*
 * Checks and changes a logon client's MSI installation on a local or remote Windows machine, using
 * WMI, the remote registry and the administrative share of the target's Windows directory.
 * WindowsDirectory finds that directory over WMI, and both CheckGinaStatus and GinaInstallation
 * turn it into a UNC path by replacing the drive colon with "$". GinaInstallation picks an MSI
 * from the detected product, then installs or removes it remotely and falls back to a local
 * msiexec run when the target is this machine. After a successful change it writes a two-line file
 * holding a URL and a custom text. CheckGinaStatus reads that file back, taking the first line as
 * the link and the second as its text.
 */
namespace SydaVan
{
    #region Using
    using System;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Text;
    using System.Diagnostics;
    using System.Management;
    using Microsoft.Win32;

    using SelfServiceComman;
    using GeneralLib;
    using GeneralLib.WMIUtil;
    using GeneralLib.Install;

    #endregion

    public class ClientInstUtil
    {
        private const string WmiNamespacePath = "\\root\\CIMV2";

        private const string MsiFileName = "GardaLinLogonClientXP.msi"; 
        /// <summary>
        /// Static MSI file names that are combined with msiFolderPath only for the X64 product;
        /// they stay null until a caller assigns them.
        /// </summary>
        public static string GardaLinSSLogonProvider32Msi;
        public static string GardaLinSSLogonProvider64Msi;

        /// <summary>
        /// Builds a GinaManagement report for one machine; it returns early with Status still unset
        /// or empty whenever an expected file is absent, so only a full run ends with Status "OK".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GinaManagement CheckGinaStatus(string computerName, ScopeManagement scope, out string message)
        {
            GinaManagement gina;
            string path, windowDir;
            FileVersionInfo info;
            FileInfo fi;
            string line;
            int i;

            gina = new GinaManagement();
            message = string.Empty;
            gina.ComputerName = computerName;
            gina.DomainName = scope.Scope;
            // This template stays in Action only when the first file check fails; a later step
            // clears it.
            gina.Action = "MsiInstalled-{0}";
            windowDir = WindowsDirectory(computerName, scope, out message);

            // The UNC path is reached through the admin share, so it needs share access on the
            // target and a non-empty Windows directory from WMI.
            path = System.IO.Path.Combine(windowDir, string.Format(@"Installer\{0}", string.Empty));
            path = path.Replace(@":", @"$");
            path = string.Format(@"\\{0}\{1}", computerName, path);

            if (!File.Exists(path))
            {
                return gina;
            }

            // From here on the file exists, so its product version and creation time are recorded
            // before the link file is read.
            gina.Action = string.Empty;
            info = FileVersionInfo.GetVersionInfo(path);
            gina.Version = info.ProductVersion;

            fi = new FileInfo(path);
            gina.Time = fi.CreationTime;
            gina.Status = string.Empty;

            // Example: windowDir "C:\Windows" on machine "PC1" becomes "C:\Windows\Installer\",
            // then "C$\Windows\Installer\", then "\\PC1\C$\Windows\Installer\".
            path = System.IO.Path.Combine(windowDir, @"Installer\");
            path = path.Replace(@":", @"$");
            path = string.Format(@"\\{0}\{1}", computerName, path);

            if (!File.Exists(path))
            {
                return gina;
            }

            using (StreamReader sr = new StreamReader(path))
            {
                line = string.Empty;
                i = 0;

                // Only the first two lines are used, in the order GinaInstallation writes them:
                // index 0 is the link and index 1 the link text, while further lines are read and
                // ignored.
                while ((line = sr.ReadLine()) != null)
                {
                    switch (i)
                    {
                        case 0:
                            if (line.Contains(""))
                            {
                                line = line.Split('?')[0];
                            }
                            gina.Link = line;
                            break;

                        case 1:
                            gina.LinkText = line;
                            break;
                    }

                    i++;
                }
            }

            // Status becomes "OK" only after the link file has been read without an exception.
            gina.Status = "OK";

            return gina;
        }

        /// <summary>
        /// Returns true when the install or uninstall reported a change; message carries the text
        /// from the last installer call that ran.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GinaInstallation(string computerName, string clientUrl, string customText, ScopeManagement scope, 
            string msiFolderPath, bool allUsers, bool isInst, out string message)
        {
            bool change;
            string path, dir, productName, clientType, windowDir, linkFile, dirMessage;
            ushort type;
            RegistryKey reg;
            string[] linkLines;

            RemoteMSIInstallationUtil msiUtil;

            message = string.Format("", isInst ? "" : "");
            change = false;
            productName = string.Empty;
            dir = string.Empty;
            clientType = string.Empty;

            // Example of the wrapping: "srv" becomes /location="srv", the form later stored as the
            // first line of the link file.
            if (!clientUrl.Contains(""))
            {
                clientUrl = string.Format(@"/location=""{0}""", clientUrl);
            }

            // Any WMI failure is swallowed, leaving productName and clientType empty so that the
            // registry fallback below runs.
            try
            {
                MachineConnection conn = GetConnection(computerName, scope, out message);

                ObjectQuery oQuery = new ObjectQuery("select * from Win32_OperatingSystem");
                conn.connectionScope.Connect();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(conn.connectionScope, oQuery);

                foreach (ManagementObject oReturn in searcher.Get())
                {
                    dir = oReturn["WindowsDirectory"].ToString();
                    using (ManagementObject osProductPlugID = new ManagementObject(conn.connectionScope, new ManagementPath(@"Win32_OperatingSystemProductPlugIDs.Key='PlugIDFormat=1,Vendor=Microsoft,Model=7'"), null))
                    {
                        // The ProductType value is cast to ushort; only the values 0 and 9 set a
                        // client type.
                        type = (ushort)osProductPlugID["ProductType"];

                        if (dir.Contains(@"whs"))
                        {
                            productName = "GardaLinLogonClientHomeServer";
                        }
                        else if (dir.Contains(""))
                        {
                            productName = "";
                        }

                        if (type == 0)
                        {
                            clientType = "";
                        }
                        else if (type == 9)
                        {
                            clientType = "GardaLinLogonClientHomeServer";
                        }
                    }

                    // Only the first Win32_OperatingSystem instance is used.
                    break;
                }
            }
            catch (Exception)
            {
            }

            // The registry fallback runs when either value is still empty, and it overwrites both
            // values.
            if (string.IsNullOrEmpty(productName) || string.IsNullOrEmpty(clientType))
            {
                try
                {
                    RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computerName, RegistryView.Default);

                    // If the key or its DisplayName value is missing, the resulting exception is
                    // caught, and the values already set stay as they are.
                    reg = baseKey.OpenSubKey(
                        @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{DD8BA637-D09C-4C3D-BA1F-70C6F113B5F8}", false);
                    if (reg.GetValue("DisplayName").ToString().ToLowerInvariant().Contains("x64"))
                    {
                        productName = "GardaLinLogonClientXP_X64";
                    }
                    else
                    {
                        productName = "GardaLinLogonClientXP";
                    }

                    reg = baseKey.OpenSubKey(
                        @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{DD8BA637-D09C-4C3D-BA1F-70C6F113B5F8}", false);
                    if (reg.GetValue("DisplayName").ToString().ToLowerInvariant().Contains("x86"))
                    {
                        clientType = "";
                    }
                    else
                    {
                        clientType = "";
                    }
                }
                catch
                {
                }
            }

            msiUtil = new RemoteMSIInstallationUtil();
            path = string.Empty;

            // Any other product name leaves path empty, and that empty path is still passed to the
            // installer call.
            switch (productName)
            {
                case "GardaLinLogonClientXP":
                    if (clientType.Equals(""))
                    {
                        path = Path.Combine(msiFolderPath, "");
                    }
                    break;

                case "GardaLinLogonClientXP_X64":
                    if (clientType.Equals(""))
                    {
                        path = Path.Combine(msiFolderPath, GardaLinSSLogonProvider32Msi);
                    }
                    else
                    {
                        path = Path.Combine(msiFolderPath, GardaLinSSLogonProvider64Msi);
                    }
                    break;
            }

            // The MSI is copied from the executable's directory into msiFolderPath before the
            // install, so the remote install can read it there; uninstalls skip the copy.
            if (isInst)
            {
                CopyFileFromBaseDirectoryToRemote(msiFolderPath, Path.GetFileName(path));
            }

            change = msiUtil.RemoteMSIInstallation_NTLM(computerName, scope, path, allUsers, isInst, out message);

            // The local msiexec fallback runs only when the remote attempt returned false and the
            // target name matches this machine, ignoring case.
            if (!change && Environment.MachineName.Equals(computerName, StringComparison.OrdinalIgnoreCase))
            {
                change = CurrentMachineInstallation(isInst, path, productName, out message);
            }

            if (change)
            {
                dirMessage = string.Empty;
                linkLines = new string[2];
                linkLines[0] = clientUrl;
                linkLines[1] = customText;

                // dirMessage receives the WMI error so that message keeps the installer's text.
                windowDir = WindowsDirectory(computerName, scope, out dirMessage);
                linkFile = Path.Combine(windowDir, "").Replace(@":", @"$");
                linkFile = string.Format(@"\\{0}\{1}", computerName, linkFile);

                // The file is written in Unicode with the URL first and the custom text second,
                // the layout CheckGinaStatus expects; an I/O failure here propagates to the
                // caller.
                File.WriteAllLines(linkFile, linkLines, Encoding.Unicode);
            }

            return change;
        }

        /// <summary>
        /// Connects to root\CIMV2 on the machine; for the local machine it passes null credentials,
        /// because WMI rejects explicit credentials on local connections.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MachineConnection GetConnection(string machineName, ScopeManagement scopeMgmt, out string message)
        {
            MachineConnection connectionScopeObject = null;

            if (Environment.MachineName.Equals(machineName, StringComparison.InvariantCultureIgnoreCase))
            {
                connectionScopeObject = new MachineConnection(@"root\CIMV2", null, null, null, machineName, out message);
            }
            else
            {
                connectionScopeObject = new MachineConnection(@"root\CIMV2", 
                    scopeMgmt.Username, 
                    scopeMgmt.Password, 
                    scopeMgmt.DomainName, 
                    machineName, out message);
            }

            return connectionScopeObject;
        }

        /// <summary>
        /// Returns the product version of the file at the given path, or an empty string when
        /// reading it throws for any reason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetClientVersion(string msiFolderPath)
        {
            string result;

            try
            {
                FileVersionInfo dll = FileVersionInfo.GetVersionInfo(msiFolderPath);
                result = dll.ProductVersion;
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Copies the named file from the executable's directory into targetFolder, overwriting any
        /// existing copy; a missing source file or any copy error is silently ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CopyFileFromBaseDirectoryToRemote(string targetFolder, string fileName)
        {
            string sourceFile;

            try
            {
                if (new FileInfo(Path.Combine(SSCommanVariables.GetExeDirectory, Path.GetFileName(fileName))).Exists)
                {
                    sourceFile = Path.Combine(SSCommanVariables.GetExeDirectory, fileName);

                    File.Copy(sourceFile, Path.Combine(targetFolder, fileName), true); 
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the first Win32_OperatingSystem WindowsDirectory value, or an empty string with
        /// message set to the exception text on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string WindowsDirectory(string machineName, ScopeManagement scopeMgmt, out string message)
        {
            string result;

            result = string.Empty;

            message = string.Empty;

            try
            {
                ConnectionOptions co = new ConnectionOptions();
                // Credentials are set only for remote machines, for the same local-connection rule
                // that GetConnection follows.
                if (!machineName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    co.Username = scopeMgmt.Username;
                    co.Password = scopeMgmt.Password;
                }

                ManagementScope lScope = new ManagementScope(string.Format(@"\\{0}\Root\CIMV2", machineName), co);

                SelectQuery query = new SelectQuery("Select * From Win32_OperatingSystem");

                ManagementObjectSearcher mosSearch = new ManagementObjectSearcher(lScope, query);
                foreach (ManagementObject mObject in mosSearch.Get())
                {
                    result = mObject["WindowsDirectory"].ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Runs msiexec on this machine and waits for it to exit; it returns true when no exception
        /// occurred, and msiexec's exit code is not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CurrentMachineInstallation(bool isInst, string msiPath, string productName, out string message)
        {
            ProgramInfo result;
            string path;
            string action;
            bool installed;
            try
            {
                Process instClient = new Process();
                instClient.StartInfo.FileName = "msiexec";
                result = ProgramInfo.GetProductInfo(productName);
                // An install passes the MSI path to msiexec, while an uninstall passes the product
                // ID that ProgramInfo finds under productName.
                if(!isInst.Equals(false))
                {
                    path = msiPath;
                }
                else
                {
                    path = result.productID;
                }

                if (!isInst.Equals(false))
                {
                    action = "";
                }
                else
                {
                    action = "";
                }

                instClient.StartInfo.Arguments = string.Format("", action, path);
                instClient.Start();
                instClient.WaitForInputIdle();
                // The process is waited on so that the method returns only after msiexec has
                // finished.
                instClient.WaitForExit();
                instClient.Close();
                message = string.Format("", isInst ? "" : "");
                installed = true;
            }
            catch(Exception e)
            {
                message = e.Message;
                installed = false;
            }
            return installed;
        }
    }
}
