/*
 * Converts between a language XML layout and in-memory LanguageSettings lists, looks up translated
 * strings, and builds an editing table. The layout has a root holding a Main element and Data
 * elements. Main carries a semicolon-separated Selected attribute. Each Data has a Key attribute
 * and LAttribute children with Language, DisplayName, Value and DynamicValue.
 * GetListLanguageSetting groups these entries per language, and GetXMlFromListInstance groups them
 * back per key. LoadLanuageSettings supplies the XML string that GetLanguageValue parses, with a
 * fallback to a path stored in the app settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;

namespace SelfServiceComman
{
    [Serializable()]
    public class LanguageSettings
    {
        public string Language = string.Empty;
        public string DisplayName = string.Empty;
        public List<LKeysValues> KeysValues = new List<LKeysValues>();

        /// <summary>
        /// Filled from Main's Selected attribute on parsing, so every parsed instance carries the
        /// same list of names.
        /// </summary>
        public List<string> selectedLanguage = new List<string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<LanguageSettings> GetListLanguageSetting(string xmlString)
        {
            List<LanguageSettings> listLanguageSetting = new List<LanguageSettings>();
            if (!string.IsNullOrEmpty(xmlString))
            {
                XElement xmlElement = XElement.Parse(xmlString);

                // Holds distinct language names in order of first appearance, and that order fixes
                // the order of the returned list.
                List<string> uniqueKeys = new List<string>();

                // Main must exist and carry a Selected attribute whenever any LAttribute matches;
                // otherwise the read on the Selected line throws.
                XElement mainText = xmlElement.Element("Main");
                XElement dataRoot = xmlElement.Element("Data");
                foreach (XElement tempItem in xmlElement.Elements("Data"))
                {
                    foreach (XElement item in tempItem.Elements("LAttribute"))
                    {
                        if (!uniqueKeys.Contains(item.Attribute("Language").Value))
                        {
                            uniqueKeys.Add(item.Attribute("Language").Value);
                        }
                    }
                }
                foreach (var item in uniqueKeys)
                {
                    LanguageSettings languageSetting = new LanguageSettings();
                    // Scans every key for this language. A key with no entry for it is simply
                    // absent from its KeysValues. For example, Title having en and fr but Save
                    // having only en gives en two pairs and fr one.
                    foreach (XElement tempItem in xmlElement.Elements("Data"))
                    {
                        foreach (XElement languageAttribute in tempItem.Elements("LAttribute"))
                        {
                            if (languageAttribute.Attribute("Language").Value == item)
                            {
                                LKeysValues lKeysValues = new LKeysValues();
                                languageSetting.DisplayName = languageAttribute.Attribute("DisplayName").Value;
                                languageSetting.Language = languageAttribute.Attribute("Language").Value;
                                lKeysValues.Key = tempItem.Attribute("Key").Value;
                                lKeysValues.Value = languageAttribute.Attribute("Value").Value;
                                // int.Parse throws on a missing or non-integer DynamicValue, and
                                // nothing here catches it.
                                lKeysValues.DynamicValue = int.Parse(languageAttribute.Attribute("DynamicValue").Value);
                                languageSetting.KeysValues.Add(lKeysValues);
                                languageSetting.selectedLanguage = mainText.Attribute("Selected").Value.Split(';').ToList();
                                // Only the first LAttribute of this language under a given Data is
                                // taken, so repeats of that language within one key are ignored.
                                break;
                            }
                        }
                    }
                    listLanguageSetting.Add(languageSetting);
                }
            }
            return listLanguageSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXMlFromListInstance(List<LanguageSettings> listLanguageSettings)
        {
            string xmlString = string.Empty;
            // Distinct keys across all languages in first-seen order; each becomes one Data
            // element.
            List<string> uniqueKeys = new List<string>();

            XElement Doc = new XElement("Setting");
            XElement mainXelement = new XElement("Main");

            foreach (var item in listLanguageSettings)
            {

                foreach (var keyValue in item.KeysValues)
                {
                    if (!uniqueKeys.Contains(keyValue.Key))
                    {
                        uniqueKeys.Add(keyValue.Key);
                    }
                }
            }
            foreach (var itemKey in uniqueKeys)
            {
                XElement xelement = new XElement("Data");
                xelement.Add(new XAttribute("Key", itemKey));
                foreach (var item in listLanguageSettings)
                {
                    foreach (var keyValue in item.KeysValues)
                    {
                        if (keyValue.Key == itemKey)
                        {
                            XElement xml = new XElement("LAttribute");
                            xml.Add(new XAttribute("Language", item.Language));
                            xml.Add(new XAttribute("DisplayName", item.DisplayName));
                            xml.Add(new XAttribute("Value", keyValue.Value));
                            xml.Add(new XAttribute("DynamicValue", keyValue.DynamicValue));
                            // Selected is written only once, from the first language that matches
                            // the first key processed. An empty selectedLanguage there falls back
                            // to the English(United Kingdom) entry.
                            if (mainXelement.Attribute("Selected") == null)
                                mainXelement.Add(new XAttribute("Selected", string.Join(";", item.selectedLanguage.Count > 0 ? item.selectedLanguage : new string[] { "English(United Kingdom)" }.ToList())));
                            xelement.Add(xml);
                            // Only the first pair with this key per language is written, so
                            // duplicate keys inside one language are dropped.
                            break;
                        }
                    }
                }
                Doc.Add(mainXelement);
                Doc.Add(xelement);
            }

            // With no keys at all, neither Main nor any Data is added and the result is an empty
            // Setting element.
            xmlString = Doc.ToString();
            return xmlString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsExistLanguage(string language)
        {
            bool keyExist = false;
            // Reads Language.xml directly rather than through LoadLanuageSettings, so the
            // app-settings fallback does not apply. The comparison is exact and case-sensitive.
            foreach (LanguageSettings item in GetListLanguageSetting(SSCommonMethods.LoadSettings(SSCommanVariables.GetConfigDirectory + Path.DirectorySeparatorChar + "Language.xml")))
            {
                if (language == item.Language)
                {
                    keyExist = true;
                    break;
                }
            }
            return keyExist;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLanguageValue(string key, string language)
        {
            string keyValue = string.Empty;

            try
            {
               
                // The file is re-read and re-parsed on every call.
                var listLanguageSettings = GetListLanguageSetting(LoadLanuageSettings());
                var languageSetting =
                    listLanguageSettings.Single(x => x.Language == language);
                // Single throws when the language or key is missing or appears more than once. The
                // empty catch turns that, and any load or parse error, into an empty string.
                keyValue = languageSetting.KeysValues.Single(x => x.Key == key).Value;
            }
            catch
            {
            }
            return keyValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLanguageValue(string key, LanguageSettings languageSettings)
        {
            string keyValue = string.Empty;

            try
            {
                
                // Same rule as the other overload without file access: no match, duplicates or a
                // null argument all yield an empty string.
                keyValue = languageSettings.KeysValues.Single(x => x.Key == key).Value;
            }
            catch
            {
            }
            return keyValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoadLanuageSettings()
        {
            string xmlString = string.Empty;
            try
            {
                string xpath = string.Empty;
                // When Language.xml is absent, an empty string is returned with no fallback.
                if (File.Exists(SSCommanVariables.GetConfigDirectory + Path.DirectorySeparatorChar + "Language.xml"))
                {
                    xpath = Path.Combine(SSCommanVariables.GetConfigDirectory, "Language.xml");
                }
                else
                    return string.Empty;

                if (File.Exists(xpath))
                {
                    xmlString = SSCommonMethods.LoadSettings(xpath);
                    XElement xelement = XElement.Parse(xmlString);
                    // The file is used only if its root has more than one child element, such as
                    // Main plus at least one Data. Otherwise the path in the first Languages
                    // element of the app settings is read instead.
                    if (xelement.Elements().Count() > 1)
                    {
                        return xmlString;
                    }
                    else
                    {
                        xmlString = File.ReadAllText(SSCommanVariables.GetAppSettings().Elements("Languages").First().Value);
                        return xmlString;
                    }
                }
                else
                {
                    xmlString = File.ReadAllText(SSCommanVariables.GetAppSettings().Elements("Languages").First().Value);
                    return xmlString;
                }
            }
            catch
            {
                // Any exception above, such as malformed XML, leads to the same fallback read.
                // Exceptions thrown by that read propagate to the caller.
                xmlString = File.ReadAllText(SSCommanVariables.GetAppSettings().Elements("Languages").First().Value);
            }
            return xmlString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetLanguageData(List<LanguageSettings> languagelist, string defualxmlString)
        {
            // Only the first language of the default XML defines the rows. Index 0 throws when
            // that XML yields no languages.
            List<LanguageSettings> defualtlanguageList = GetListLanguageSetting(defualxmlString);
            DataTable tbllanguage = new DataTable();
            tbllanguage.Columns.Add(LResources.Class);
            tbllanguage.Columns.Add(LResources.Key);
            foreach (var language in languagelist)
            {
                tbllanguage.Columns.Add(language.Language);
            }
            tbllanguage.Columns.Add(LResources.DynamicValue);
            for (int i = 0; i < defualtlanguageList[0].KeysValues.Count; i++)
            {
                // Row layout is the key under Class, the default value under Key, one cell per
                // language, then DynamicValue. For example, two languages give a five-slot array
                // with DynamicValue at index 4.
                var rows = new object[languagelist.Count + 3];
                rows[0] = defualtlanguageList[0].KeysValues[i].Key;
                rows[1] = defualtlanguageList[0].KeysValues[i].Value;
                int k = 2;
                foreach (var language in languagelist)
                {
                    // A language with no pairs or no matching key leaves its cell null, which the
                    // table stores as DBNull.
                    if (language.KeysValues.Count > 0)
                        rows[k] = (language.KeysValues.FirstOrDefault(x => x.Key == defualtlanguageList[0].KeysValues[i].Key)?.Value);
                    k++;
                }
                rows[languagelist.Count + 2] = defualtlanguageList[0].KeysValues[i].DynamicValue;
                tbllanguage.Rows.Add(rows);
            }
            return tbllanguage;
        }
    }
}
