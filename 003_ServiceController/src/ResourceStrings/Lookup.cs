using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// The obfuscator's string pool of the service manager (Form1, FormInitialize): id -> string.
    /// </summary>
    internal static class Lookup
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 9744, "Port {0} is free. The service can be installed on it." },
            { 9854, "Port {0} is in use. Use the free port {1}." },
            { 9942, "Please enter the port number" },
            { 10002, "Port {0} is free. The service can be restarted with it." },
            { 10116, "Port {0} is in use. Use the free port {1}." },
            { 10204, "Please enter the port number" },
            { 10264, "GardaLinPasswordManagerService" },
            { 10328, "GardaLinPasswordManagerService" },
            { 10392, "Next" },
            { 13246, "lblInfo" },
            { 13264, "Please wait..." },
            { 13296, "lnkCancel" },
            { 13318, "Cancel" },
            { 13334, "FormInitialize" },
            { 13366, "FormInitialize" },
            { 13398, "Initializing manager..." },
            { 13448, "Loading service details..." },
            { 13504, "Service details loaded." }
        };

        public static string c19RpeBSMc(int id)
        {
            return Strings[id];
        }

        /// <summary>
        /// The obfuscator's runtime check before a designer method runs: it always lets it run.
        /// </summary>
        public static bool BcmRRPR4pc(int id)
        {
            return true;
        }
    }
}
