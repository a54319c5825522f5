using System.Collections.Generic;

namespace IFXBxOF4LIpRf0rIua
{
    /// <summary>
    /// The obfuscator's string pool of GeneralLib (ExceptionHandlerIsland.Interop): id -> string.
    /// </summary>
    internal static class Ol9ds4mPwwVucMmD1n
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 14718, "WndProc" }
        };

        public static string GlXlOr3XkF(int id)
        {
            return Strings[id];
        }
    }
}
