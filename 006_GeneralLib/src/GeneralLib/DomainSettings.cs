/*
 * Keeps the list of scopes in an XML settings file at GeneralVariables.GetDomainSettingsFilePath
 * and caches it in memory. Load reads the file and passes its text to ConvertStringToInstance,
 * which builds one ScopeManagement per child element. Save goes the other way through
 * ConvertInstanceToString and then rebuilds the static cache. ConfiguredScopes fills that cache
 * lazily on first access, keyed by lower-cased scope, while CurrentScope rereads the file on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GeneralLib
{
    public class DomainSettings
    {
        public static Dictionary<string, ScopeManagement> ConfiguredScopes
        {
            get
            {
                // The dictionary is built once; later reads return the same object until Save or
                // the setter replaces it.
                if (configuredScopes == null)
                {
                    configuredScopes = new Dictionary<string, ScopeManagement>();
                    DomainSettings settings = Load();
                    foreach (ScopeManagement item in settings.Scopes)
                    {
                        // Keys are lower-cased, so "Corp" and "corp" land on one entry; when two
                        // scopes differ only by case, the later one in the file wins.
                        configuredScopes[item.Scope.ToLower()] = item;
                    }
                }
                
                return configuredScopes;
            }

            set { configuredScopes = value; }
        }
        private static Dictionary<string, ScopeManagement> configuredScopes;

        /// <summary>
        /// True when a scope is configured that can serve as the default one.
        /// </summary>
        public static bool UseDefaultScope
        {
            // This reads the cached dictionary, so the first call may trigger the file load.
            get { return ConfiguredScopes.Count > 0; }
        }

        /// <summary>
        /// The default scope: the first one of the domain settings (null when none is configured).
        /// </summary>
        public static ScopeManagement CurrentScope
        {
            get
            {
                // This goes to disk each time rather than to the cache, so it reflects the file as
                // last saved, in file order.
                List<ScopeManagement> scopes = Load().Scopes;
                return scopes.Count > 0 ? scopes[0] : null;
            }
        }

        public List<ScopeManagement> Scopes;

        public static DomainSettings ConvertStringToInstance(string strContent)
        {
            DomainSettings instance;
            XElement eleSettings;

            instance = new DomainSettings();

            // Null or empty text yields an instance with an empty Scopes list instead of an
            // exception.
            if (string.IsNullOrEmpty(strContent))
            {
                return instance;
            }

            eleSettings = XElement.Parse(strContent);

            // Every child element is read as a scope, whatever its name; malformed XML makes Parse
            // throw to the caller.
            foreach (XElement item in eleSettings.Elements())
            {
                instance.Scopes.Add((ScopeManagement)ScopeManagement.GetInstanceFromXmlStr(item.ToString()));
            }

            return instance;
        }

        public string ConvertInstanceToString()
        {
            string strContent;
            XElement eleSettings;

            strContent = string.Empty;

            eleSettings = new XElement(CommonLibMessage.SETTINGS_ELEMENT);
            foreach (ScopeManagement item in Scopes)
            {
                eleSettings.Add(XElement.Parse(item.ConvertInstanceToString()));
            }

            strContent = eleSettings.ToString();
            return strContent;
        }

        public bool Save()
        {
            bool success = false;
            try
            {
                XElement eleScopes = XElement.Parse(this.ConvertInstanceToString());
                eleScopes.Save(GeneralVariables.GetDomainSettingsFilePath);
                success = true;
                // Clearing first forces the getter to reload from the file just written; assigning
                // without the reset would return the old dictionary.
                configuredScopes = null;
                configuredScopes = ConfiguredScopes;
            }
            catch
            {
            }

            return success;
        }

        public static DomainSettings Load()
        {
            DomainSettings instance = new DomainSettings();

            try
            {
                // A missing file, or any error while reading or parsing, leaves the empty instance
                // created above.
                if (File.Exists(GeneralVariables.GetDomainSettingsFilePath))
                {
                    XElement eleScopes = XElement.Load(GeneralVariables.GetDomainSettingsFilePath);
                    instance = (DomainSettings)DomainSettings.ConvertStringToInstance(eleScopes.ToString());
                }

            }
            catch (Exception ex)
            {
            }

            return instance;
        }

        public DomainSettings()
        {
            this.Scopes = new List<ScopeManagement>();
        }
    }
}
