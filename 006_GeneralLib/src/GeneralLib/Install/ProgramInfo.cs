/*
 * Looks up an installed program by its display name in the Windows uninstall entries of the
 * registry. GetProductInfo searches the current-user hive first, then the local-machine hive, and
 * finally the Wow6432Node uninstall path of the local-machine hive. Find scans one uninstall key
 * and fills a ProgramInfo from the first entry that matches. An empty productID is how a miss is
 * reported, both between these steps and to the caller.
 */
using System;
using Microsoft.Win32;

namespace GeneralLib.Install
{
    public class ProgramInfo
    {
        /// <summary>
        /// Holds the name of the matching uninstall subkey, or empty when no entry matched.
        /// </summary>
        public string productID;

        public bool isInstalled;

        public string installationPath;

        public string version;

        public static ProgramInfo GetProductInfo(string prodName)
        {
            string[] relativePath = null;
            ProgramInfo info = null;
            RegistryKey rk = null;

            relativePath = new string[] 
            { 
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", 
                @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
            };

            // The registry view follows the bitness of the OS, so a 64-bit OS is read through its
            // native view even from a 32-bit process.
            if (Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
            }

            info = Find(rk, relativePath[0], "DisplayName", prodName);

            // A match in the current-user hive ends the search, and the machine-wide entries are
            // then not consulted.
            if (!string.IsNullOrEmpty(info.productID))
                return info;

            switch(Environment.Is64BitOperatingSystem)
            {
                case true:

                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                    break;

                case false:

                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

                    break;
            }

            info = Find(rk, relativePath[0], "DisplayName", prodName);

            // On 64-bit Windows, Wow6432Node holds the entries of 32-bit programs, and it is only
            // searched when the native path found nothing.
            if (string.IsNullOrEmpty(info.productID))
                info = Find(rk, relativePath[1], "DisplayName", prodName);

            return info;
        }

        private static ProgramInfo Find(RegistryKey baseKey, string subKeyPath, string valueName, string prodName)
        {
            ProgramInfo info;
            RegistryKey uninstallKey;
            info = new ProgramInfo();
            uninstallKey = baseKey.OpenSubKey(subKeyPath);
            try
            {
                if (uninstallKey != null)
                {
                    foreach (string subKeyName in uninstallKey.GetSubKeyNames())
                    {
                        using (RegistryKey productKey = uninstallKey.OpenSubKey(subKeyName))
                        {
                            string displayName = productKey.GetValue(valueName) as string;
                            // The comparison is ordinal and ignores case, so "My App" matches "my
                            // app". An entry with no string DisplayName yields null and never
                            // matches.
                            if (prodName.Equals(displayName, StringComparison.OrdinalIgnoreCase))
                            {
                                info.version = productKey.GetValue("DisplayVersion") as string;
                                info.installationPath = productKey.GetValue("InstallLocation") as string;
                                info.isInstalled = true;
                                info.productID = subKeyName;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (uninstallKey != null)
                {
                    uninstallKey.Dispose();
                }
            }
            return info;
        }

        /// <summary>
        /// Fields start as empty strings rather than null, so a ProgramInfo for a program that was
        /// not found still has usable field values.
        /// </summary>
        public ProgramInfo()
        {
            isInstalled = false;
            version = string.Empty;
            installationPath = string.Empty;
            productID = string.Empty;
        }
    }
}
