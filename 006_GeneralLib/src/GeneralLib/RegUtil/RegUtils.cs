/*
 * Stores, reads and removes per-product registration values under a fixed company key in
 * HKEY_LOCAL_MACHINE. Each product/type pair has its own key at company\product\type. Each method
 * picks the 64-bit or 32-bit registry view from the operating system's bitness, so a 32-bit
 * process on a 64-bit OS still reaches the 64-bit view. Each public method catches every
 * exception, writes its message to the console, and reports failure through its return value
 * instead of throwing. Deletion uses a private helper to reopen the company key for writing so it
 * can remove the product key.
 */
#region Namespace Definitions

using System;
using System.Collections.Generic;
using Microsoft.Win32;

#endregion

namespace GeneralLib.RegUtil
{
    /// <summary>
    /// GeneralLib RegUtils Class
    /// RegUtils 
    /// </summary>
    public class RegUtils
    {
        /// <summary>
        /// Company key path in the registry.
        /// </summary>
        private static readonly string CompanyKeyPath = @"SOFTWARE\Syvavan\SelneNix Applications";

        /// <summary>
        /// Registers the application.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="regData">The reg data.</param>
        public static bool RegisterApplication(string productName, string type, Dictionary<string, string> regData)
        {
            // Stays false when the key already exists, when creation yields null, or when an
            // exception is thrown.
            bool isSuccess = false;

            try
            {
                RegistryKey regKey;

                if (Environment.Is64BitOperatingSystem)
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                // first check whether the product need to be registered.
                string createKeyPath = string.Format(@"{0}\{1}\{2}", CompanyKeyPath, productName, type);

                // Registration is write-once: if the product/type key already exists, nothing is
                // written and the method returns false.
                if (regKey.OpenSubKey(createKeyPath) == null)
                {
                    // don't make the registry tree to writable, newly creating key by default it will have writable property.
                    RegistryKey subKey = regKey.CreateSubKey(createKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

                    // Values set before an exception stay in the registry, but the method still
                    // returns false.
                    if (subKey != null)
                    {
                        foreach (KeyValuePair<string, string> registryPair in regData)
                        {
                            // Each pair becomes a string value named by its key.
                            subKey.SetValue(registryPair.Key, registryPair.Value);
                        }

                        isSuccess = true;
                    }
                }
            }
            catch (Exception exp)
            {
                // Creating keys under HKLM can fail without sufficient rights, and that failure is
                // reported only here.
                Console.Write(exp.Message);
            }

            return isSuccess;
        }

        /// <summary>
        /// Gets the registered details.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetRegisteredDetails(string productName, string type)
        {
            // Returned empty when the key is missing or cannot be read.
            Dictionary<string, string> regData = new Dictionary<string, string>();

            try
            {
                RegistryKey regKey;

                if (Environment.Is64BitOperatingSystem)
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                string registerKeyPath = string.Format(@"{0}\{1}\{2}", CompanyKeyPath, productName, type);

                // If the lookup fails partway, values already added remain in the returned
                // dictionary.
                if (regKey.OpenSubKey(registerKeyPath) != null)
                {
                    RegistryKey productKey = regKey.OpenSubKey(registerKeyPath);

                    foreach (string registryKey in productKey.GetValueNames())
                    {
                        // Non-string registry values are turned into text with ToString.
                        regData.Add(registryKey, productKey.GetValue(registryKey).ToString());
                    }
                }

            }
            catch (Exception exp)
            {
                Console.Write(exp.Message);
            }

            return regData;
        }

        /// <summary>
        /// Gets the parent key from registry key.
        /// </summary>
        /// <param name="regKey">The reg key.</param>
        /// <returns></returns>
        private static RegistryKey GetParentKeyFromRegistryKey(object regKey)
        {
            // For example, "HKEY_LOCAL_MACHINE\SOFTWARE\X\P" yields "SOFTWARE\X\" (the hive prefix
            // and the last segment dropped, trailing backslash kept).
            string keyName = ((RegistryKey)regKey).Name;
            int preIndex = keyName.IndexOf(@"\");
            int postIndex = keyName.LastIndexOf(@"\");

            // take the path between the hive name and the last key
            string strKeyName = keyName.Substring(preIndex + 1, postIndex - preIndex);

            // The path is always reopened under LocalMachine, in the same view as the given key,
            // and with write access so the caller can delete child keys.
            RegistryKey parentKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, ((RegistryKey)regKey).View).OpenSubKey(strKeyName, true);

            if (parentKey == null)
            {
                return null;
            }

            return parentKey;
        }

        /// <summary>
        /// Deletes the registered details.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <returns></returns>
        public static bool DeleteRegisteredDetails(string productName, string type)
        {
            bool isSuccess = false;

            try
            {
                RegistryKey regKey;

                #region Variable Declaration

                RegistryKey subKey = null;
                string registerKeyPath;
                #endregion

                if (Environment.Is64BitOperatingSystem)
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else // 32 bit machine
                {
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                // Targets the product key, not the type key, because the type key is removed from
                // this parent.
                registerKeyPath = string.Format(@"{0}\{1}", CompanyKeyPath, productName);

                if (regKey.OpenSubKey(registerKeyPath) != null)
                {
                    // Opened writable because DeleteSubKey needs write access on the parent.
                    subKey = regKey.OpenSubKey(registerKeyPath, true);

                    if (subKey != null)
                    {
                        // DeleteSubKey throws if the type key is missing or has its own subkeys;
                        // the catch below then returns false.
                        subKey.DeleteSubKey(type);

                        // The product key can't delete itself, so the company key is reopened
                        // writable from this key's name.
                        RegistryKey parentKey = GetParentKeyFromRegistryKey(subKey);
                        // If the product still has other type keys, this throws and the method
                        // returns false, even though the type key is already deleted.
                        parentKey.DeleteSubKey(productName);

                        isSuccess = true;
                    }
                }
            }
            catch (Exception exp)
            {
                Console.Write(exp.Message);
            }

            return isSuccess;
        }
    }
}
