using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// The service's string table (HelpDeskReportFilter): id -> string.
    /// </summary>
    internal static class StringResources
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 7326, "Report" },
            { 7342, "UserName" },
            { 7362, "UserName" },
            { 7382, "UserName" },
            { 7402, "RoleSettings.xml" },
            { 7438, "UserName" },
            { 7458, "abcdefghijklmnopqrstuvwxyz" },
            { 7514, "ABCDEFGHIJKLMNOPQRSTUVWXYZ" },
            { 7570, "0123456789" },
            { 7594, "!@#$%^&*" }
        };

        public static string GetString(int id)
        {
            return Strings[id];
        }
    }
}
