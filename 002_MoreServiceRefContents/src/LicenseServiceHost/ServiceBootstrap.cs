/*
 * Prepares the registry and the license file, then runs the TCP host service. Main first calls
 * RegisterVersion, which stores the executing assembly's version and an encrypted timestamp under
 * .asnlic\shell\open\command in HKEY_CLASSES_ROOT. It then calls RegisterLicense, which rewrites a
 * license file that fails Licenses.IsValidXml into the Licenses format. Only after both steps does
 * ServiceBase.Run start TcpHostService. Exceptions inside both registration steps are caught and
 * discarded, so errors there do not block the call to ServiceBase.Run.
 */
using System;
using System.ServiceProcess;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Win32;

using SelfServiceComman;
using SelfServiceHost;

namespace LicenseServiceHost
{
    static class ServiceBootstrap
    {
        /// <summary>
        /// The main entry point for the service.
        /// </summary>
        private static void Main()
        {
                // Both registration steps must come before ServiceBase.Run, because Run blocks
                // until the service stops.
                RegisterVersion();
                RegisterLicense();

                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[] 
			    { 
				    new TcpHostService() 
			    };
                ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// Register the current version.
        /// </summary>
        private static bool RegisterVersion()
        {
            bool bRetVal = false;
            RegistryKey rkClassesRoot = null, rkShellOpenCommand = null;
            Version oCurrentVersion;
            try
            {
                // The registry view is chosen by operating system bitness, so a 32-bit process
                // still writes to the native view instead of a redirected one.
                if ((Environment.Is64BitOperatingSystem))
                    rkClassesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                else
                    rkClassesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);

                oCurrentVersion = Assembly.GetExecutingAssembly().GetName().Version;
                rkShellOpenCommand = (RegistryKey)rkClassesRoot.OpenSubKey(@".asnlic\shell\open\command", true);
                // When the key does not exist, it is created and given both the encrypted current
                // timestamp as its default value and the version.
                if (rkShellOpenCommand == null) //Empty ASNLIC - Make new entry
                {
                    rkShellOpenCommand = (RegistryKey)rkClassesRoot.CreateSubKey(@".asnlic\shell\open\command", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    rkShellOpenCommand.SetValue("", GeneralLib.PasswordUtil.PasswordUtils.GetEncryptPasswordString(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    rkShellOpenCommand.SetValue(DBVariables.Version, oCurrentVersion.ToString(), RegistryValueKind.String);
                    bRetVal = true;
                
                }
                else if (rkShellOpenCommand.GetValue(DBVariables.Version) == null)
                {
                    // When the key exists but has no version value, only the version is written
                    // and any default value is left as it is.
                    rkShellOpenCommand.SetValue(DBVariables.Version, oCurrentVersion.ToString(), RegistryValueKind.String);
                    bRetVal = true;
                }
                else //Update the information
                {
                    string sVersion = rkShellOpenCommand.GetValue(DBVariables.Version).ToString();

                    Version oRegisteredVersion;
                    if (!Version.TryParse(sVersion, out oRegisteredVersion))
                        oRegisteredVersion = new Version(4, 0);
                    // If the current version is equal or older, nothing is written and the method
                    // returns false.
                    if (oCurrentVersion > oRegisteredVersion)
                    {
                        rkShellOpenCommand.SetValue(DBVariables.Version, oCurrentVersion.ToString(), RegistryValueKind.String);
                        rkShellOpenCommand.SetValue("", GeneralLib.PasswordUtil.PasswordUtils.GetEncryptPasswordString(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        bRetVal = true;
                    }
                }
                rkShellOpenCommand.Close();
                rkClassesRoot.Close();
            }
            catch (Exception ex)
            {
            }
        

            return bRetVal;
        }

        /// <summary>
        /// Convert a license file in the old format.
        /// </summary>
        private static void RegisterLicense()
        {
            // Without a license file there is nothing to convert.
            if (!System.IO.File.Exists(SSCommanVariables.GetLicenseFilePath))
                return;

            try
            {
                    XElement el = XElement.Load(SSCommanVariables.GetLicenseFilePath);
                    // A file already in the new format is left alone. Otherwise its whole text is
                    // read as one old-style key and saved over the same path.
                    if (!Licenses.IsValidXml(el))
                    {
                        Licenses oLics = new Licenses();
                        oLics.RegdLicenses.Add(LicenseInfo.ConvertLicKeyStrToClass(el.ToString()));

                        oLics.GetXmlFromInstance().Save(SSCommanVariables.GetLicenseFilePath);
                    }
            }
            catch
            {
                
            }
        }
    }
}
