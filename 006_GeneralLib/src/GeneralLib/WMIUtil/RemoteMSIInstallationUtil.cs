using System;
using System.IO;
using System.Management;

namespace GeneralLib.WMIUtil
{
    /// <summary>Installs or removes an MSI package on a remote machine through WMI (Win32_Product).</summary>
    public class RemoteMSIInstallationUtil
    {
        /// <summary>
        /// Installs the package at msiPath on the machine (isInst), or removes the product installed from it,
        /// connecting with the scope's account.
        /// </summary>
        public bool RemoteMSIInstallation_NTLM(string computerName, ScopeManagement scope, string msiPath, bool allUsers, bool isInst, out string message)
        {
            bool done = false;
            try
            {
                MachineConnection connection = new MachineConnection(@"\root\CIMV2", scope.Username, scope.Password, scope.DomainName, computerName, out message);
                uint result = 1;
                if (isInst)
                {
                    using (ManagementClass product = new ManagementClass(connection.connectionScope, new ManagementPath("Win32_Product"), null))
                    {
                        result = (uint)product.InvokeMethod("Install", new object[] { msiPath, string.Empty, allUsers });
                    }
                }
                else
                {
                    ObjectQuery query = new ObjectQuery(string.Format("SELECT * FROM Win32_Product WHERE PackageName = '{0}'", Path.GetFileName(msiPath).Replace("'", "''")));
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(connection.connectionScope, query))
                    {
                        foreach (ManagementObject product in searcher.Get())
                        {
                            result = (uint)product.InvokeMethod("Uninstall", null);
                        }
                    }
                }
                done = result == 0;
                message = done ? string.Empty : string.Format("Windows Installer on {0} returned {1}.", computerName, result);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return done;
        }
    }
}
