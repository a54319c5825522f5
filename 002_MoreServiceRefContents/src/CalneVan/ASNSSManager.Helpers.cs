using System.Diagnostics;
using SelfServiceComman;

namespace CalneVan
{
    public partial class ASNSSManager
    {
        /// <summary>
        /// The message in the requested language when the language settings hold it; otherwise the message itself.
        /// </summary>
        private static string GetLocalizedMessage(string message, string language)
        {
            string value = LanguageSettings.GetLanguageValue(message, language);
            return string.IsNullOrEmpty(value) ? message : value;
        }

        /// <summary>
        /// Notes a request the service refused for missing data.
        /// </summary>
        private static void LogInvalidData()
        {
            Trace.TraceWarning("ASNSSManager: request refused, a required value is missing.");
        }
    }
}
