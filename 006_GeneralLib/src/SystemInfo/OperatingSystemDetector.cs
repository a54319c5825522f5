using System.Management;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
namespace SystemInfo
{
    internal class OperatingSystemDetector
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GeneralLib.OSUtil.OSName DetectOSName()
        {
            var osName = GeneralLib.OSUtil.OSName.Unknown;
            var caption = string.Empty;
            var searcher = new ManagementObjectSearcher(ResourceStrings.StringTable.GetString(1386));
            using (var enumerator = searcher.Get().GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    var managementObject = (ManagementObject)enumerator.Current;
                    caption = managementObject[ResourceStrings.StringTable.GetString(1472)].ToString();
                }
            }

            if (caption.Contains(ResourceStrings.StringTable.GetString(1490)))
            {
                osName = GeneralLib.OSUtil.OSName.Windows7;
            }
            else if (caption.Contains(ResourceStrings.StringTable.GetString(1512)))
            {
                osName = GeneralLib.OSUtil.OSName.Windows8;
            }
            else if (caption.Contains(ResourceStrings.StringTable.GetString(1534)))
            {
                osName = GeneralLib.OSUtil.OSName.WindowsXp;
            }

            if (caption.Contains(ResourceStrings.StringTable.GetString(1558)))
            {
                osName = GeneralLib.OSUtil.OSName.Server2008;
            }

            if (caption.Contains(ResourceStrings.StringTable.GetString(1600)))
            {
                osName = GeneralLib.OSUtil.OSName.Server2003;
            }

            if (caption.Contains(ResourceStrings.StringTable.GetString(1642)))
            {
                osName = GeneralLib.OSUtil.OSName.Vista;
            }

            return osName;
        }
    }
}
