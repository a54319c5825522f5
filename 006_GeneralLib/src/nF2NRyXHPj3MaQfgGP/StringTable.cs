using System.Collections.Generic;

namespace nF2NRyXHPj3MaQfgGP
{
    /// <summary>
    /// The obfuscator's string pool of GeneralLib (ControlMessageRelay, ThemeColors): id -> string.
    /// </summary>
    internal static class StringTable
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 14718, "WndProc" },
            { 15438, "NormalColor" },
            { 15464, "HomeStead" },
            { 15486, "Metallic" }
        };

        public static string fMgCQdkJIM(int id)
        {
            return Strings[id];
        }
    }
}
