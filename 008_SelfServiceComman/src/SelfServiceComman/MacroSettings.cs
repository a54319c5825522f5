namespace SelfServiceComman
{
    using System;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Linq;
    /// <summary>
    /// This class define Macro settings to handle the email notifications
    /// </summary>
    public class MacroSettings
    {
        /// <summary>
        /// Macro List of key value pair
        /// </summary>
        public Dictionary<string, string> Macros;

        /// <summary>
        /// Get default macro list for notify action
        /// </summary>
        public static Dictionary<string, string> defNotifyMacros => new Dictionary<string, string>() { { "${AGENTID}", "Agent Id" }, { "${DOMAINID}", "Domain" }, { "${SERVICEDID}", "Service id" }, { "${SITEID}", "Site Id" }, { "${TIMESTAMP}", "Time of request"} };

        /// <summary>
        /// Get default mail macro list for denite work mail action 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> DefDenyWorkMailMacros()
        {
            var denyMacros = new Dictionary<string, string>();
            denyMacros["${AGENTID}"] = "Agent Id";
            denyMacros["${DOMAINID}"] = "Domain";
            denyMacros["${SERVICEDID}"] = "Service id";
            denyMacros["${SITEID}"] = "Site Id";
            denyMacros["${TIMESTAMP}"] = "Time of request";
            return denyMacros;
        }


        /// <summary>
        /// Gets the xml text of the local macro file, either Notify macros or DenyWorkEmail macros
        /// </summary>
        /// <param name="isNotify">Notify Macros or DenyWorkMail Macros</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoadMacros(bool isNotify, string domain)
        {

            string jsonText, macrofileName;
            XElement xElement;
            string returnText = string.Empty;
            new MacroSettings();
            macrofileName = Path.Combine(SSCommanVariables.GetConfigDirectory, domain, SSCommanVariables.MacroMgmtFileName);
            if (isNotify)
                macrofileName = Path.Combine(SSCommanVariables.GetConfigDirectory, domain, SSCommanVariables.MacroActionsFileName);

            jsonText = macrofileName;
            if (File.Exists(jsonText))
            {
                xElement = XElement.Load(jsonText);
                returnText = xElement.ToString();
            }
            return returnText;
        }

        /// <summary>
        /// Get machine wide instance of macro settings either gives Notify macros or DenyWorkEmail macros
        /// </summary>
        /// <param name="isNotify">Notify Macros or DenyWorkMail Macros</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MacroSettings GetInstanceFromXmlString(string xmlString, bool isNotify)
        {
            MacroSettings result = new MacroSettings();
            try
            {
                XElement xMacroNames = XElement.Parse(xmlString);
                foreach (XElement item in xMacroNames.Elements())
                {
                    result.Macros[(item.Attribute((XName)"key") ?? new XAttribute((XName)"key", string.Empty)).Value] = (item.Attribute((XName)"value") ?? new XAttribute((XName)"value", string.Empty)).Value;
                }
            }
            catch
            {

            }
            Dictionary<string, string> defaultMacros = isNotify ? MacroSettings.defNotifyMacros : DefDenyWorkMailMacros();
            foreach (KeyValuePair<string, string> macro in defaultMacros)
            {
                if (!result.Macros.ContainsKey(macro.Key))
                {
                    result.Macros[macro.Key] = macro.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets xml text from current instanse
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetXmlStringFromInstance()
        {
            string xmlFile = string.Empty;
            try
            {
                XElement xMacros = new XElement((XName)"macros");
                foreach (KeyValuePair<string, string> item in Macros)
                {
                    XElement xAction = new XElement((XName)"macro");
                    xAction.Add(new XAttribute((XName)"key", item.Key));
                    xMacros.Add(xAction);
                    xAction.Add(new XAttribute((XName)"value", item.Value));
                    xmlFile = xMacros.ToString();
                }
            }
            catch (Exception)
            {

            }
            return xmlFile;
        }

        /// <summary>
        /// Saves xml text to local macro management xml file.
        /// </summary>
        /// <param name="xmlString">Xml programme text</param>
        /// <param name="isNotify">Notify macro or work email macro</param>
        /// <param name="message">Returned message text to be shown by caller</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Save(bool isNotify, string domain, string xmlString, out string message)
        {
            bool flag;
            message = string.Empty;
            flag = false;
            try
            {
                XElement all = XElement.Parse(xmlString);
                all.Save(isNotify ? Path.Combine(SSCommanVariables.GetConfigDirectory, domain, SSCommanVariables.MacroActionsFileName) : Path.Combine(SSCommanVariables.GetConfigDirectory, domain, SSCommanVariables.MacroMgmtFileName));
                flag = true;
                message = "Saved";
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return flag;
        }

        /// <summary>
        /// ctor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MacroSettings()
        {
            Macros = new Dictionary<string, string>();
        }
    }
}
