using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GeneralLib.DesktopControls
{
    /// <summary>
    /// Result columns of the object picker per object type, read from the domain's search settings file.
    /// </summary>
    public class SearchSetting
    {
        public Dictionary<ObjectType, SearchParameters> searchPars = new Dictionary<ObjectType, SearchParameters>();

        /// <summary>
        /// Loads the settings of the domain; types the file does not list get the Name and DN columns.
        /// </summary>
        public static SearchSetting Load(string domainName)
        {
            SearchSetting result = new SearchSetting();
            string filePath = Path.Combine(GeneralVariables.GetDomainConfigFolder(domainName ?? string.Empty), GeneralVariables.SearchSettingsFileName);

            if (File.Exists(filePath))
            {
                foreach (XElement eltSearch in XElement.Load(filePath).Elements("Search"))
                {
                    SearchParameters pars = new SearchParameters();
                    foreach (XElement eltColumn in eltSearch.Elements("Column"))
                        pars.propColList[(string)eltColumn.Attribute("Name")] = (string)eltColumn.Attribute("Attribute");
                    result.searchPars[(ObjectType)Enum.Parse(typeof(ObjectType), (string)eltSearch.Attribute("ObjectType"), true)] = pars;
                }
            }

            foreach (ObjectType type in Enum.GetValues(typeof(ObjectType)))
            {
                if (!result.searchPars.ContainsKey(type))
                {
                    SearchParameters pars = new SearchParameters();
                    pars.propColList["Name"] = "name";
                    pars.propColList["Displayed name in result"] = "distinguishedName";
                    result.searchPars[type] = pars;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Result columns of one object type: column name -> LDAP attribute shown in it.
    /// </summary>
    public class SearchParameters
    {
        public Dictionary<string, string> propColList = new Dictionary<string, string>();
    }
}
