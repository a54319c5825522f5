using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// The string table of GeneralLib (OperatingSystemDetector, NativeWindowHelper, ControlMessageRelay, ThemeColors,
    /// ExceptionHandlerIsland.Interop): id -> string.
    /// </summary>
    internal static class StringTable
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 1386, "SELECT Caption FROM Win32_OperatingSystem" },
            { 1472, "Caption" },
            { 1490, "Windows 7" },
            { 1512, "Windows 8" },
            { 1534, "Windows XP" },
            { 1558, "Windows Server 2008" },
            { 1600, "Windows Server 2003" },
            { 1642, "Windows Vista" },
            { 14718, "WndProc" },
            { 15438, "NormalColor" },
            { 15464, "HomeStead" },
            { 15486, "Metallic" }
        };

        public static string GetString(int id)
        {
            return Strings[id];
        }
    }
}
