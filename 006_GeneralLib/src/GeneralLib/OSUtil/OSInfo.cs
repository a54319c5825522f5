/*
 * Works out which Windows release the machine runs by reading the operating system caption through
 * WMI and matching it against fixed release names. It takes the first Win32_OperatingSystem
 * result, disposes the enumerator even if reading fails, and tests the caption with substring
 * checks. Any caption that matches none of the names gives OSName.Unknown.
 */
#region Namespace Definitions

using System;
using System.Management;

#endregion

namespace GeneralLib.OSUtil
{
    /// <summary>
    /// GeneralLib OSInfo Class
    /// To get the os version and general system information
    /// </summary>
    internal class OSInfo
    {
        /// <summary>
        /// Operatings the system version.
        /// </summary>
        /// <returns></returns>
        public static OSName OperatingSystemVersion()
        {
            // Stays Unknown unless a later substring check matches.
            OSName osName = OSName.Unknown;
            String strName = string.Empty;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();

            try
            {
                // only the first operating system entry is read
                if (enumerator.MoveNext())
                {
                    ManagementBaseObject mo = enumerator.Current;
                    // The caption is the display name, so the checks below match substrings rather
                    // than comparing whole strings.
                    strName = mo["Caption"].ToString();
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            // Substring matching means a caption containing "Windows 8.1" also maps to Windows8.
            if (strName.Contains("Windows 7"))
            {
                osName = OSName.Windows7;
            }
            else if (strName.Contains("Windows 8"))
            {
                osName = OSName.Windows8;
            }
            else if (strName.Contains("Windows XP"))
            {
                osName = OSName.WindowsXp;
            }

            // These standalone ifs run after the if/else chain and override it, so the later a
            // check comes, the higher its precedence.
            if (strName.Contains("Windows Server 2008"))
            {
                osName = OSName.Server2008;
            }

            if (strName.Contains("Windows Server 2003"))
            {
                osName = OSName.Server2003;
            }

            // Vista is tested last, so it wins over any earlier match in the same caption.
            if (strName.Contains("Windows Vista"))
            {
                osName = OSName.Vista;
            }

            return osName;

        }
    }
}
