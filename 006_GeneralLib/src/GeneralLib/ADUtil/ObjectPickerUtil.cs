using System.Collections.Generic;
using System.DirectoryServices;
using GeneralLib.DesktopControls;

namespace GeneralLib.ADUtil
{
    /// <summary>
    /// Searches behind the object picker: objects of a kind by name, and the OUs / containers under a DN.
    /// </summary>
    public class ObjectPickerUtil
    {
        /// <summary>
        /// Searches objects of the given type whose name contains searchValue under searchBase (the scope when empty);
        /// each found object goes to addRecord with the values of the search setting's columns of the type.
        /// </summary>
        public static void SearchADObjects(string searchBase, string domainScope, ObjectType type, ScopeManagement scopeMgmt, string searchValue, ProgressDelegate progress, AddRecordDelegate addRecord, ref bool isCanceled)
        {
            List<string> attributes = new List<string>(SearchSetting.Load(domainScope).searchPars[type].propColList.Values);
            string filter = string.Format("(&{0}(name=*{1}*))", ReportUtil.GetObjectTypeQuery(type), EscapeFilterValue(searchValue));
            int found = 0;

            if (progress != null)
                progress("Searching...");

            using (DirectoryEntry root = GetEntry(string.IsNullOrEmpty(searchBase) ? scopeMgmt.Scope : searchBase, scopeMgmt))
            using (DirectorySearcher searcher = new DirectorySearcher(root, filter, attributes.ToArray()))
            {
                searcher.PageSize = 1000;
                using (SearchResultCollection results = searcher.FindAll())
                {
                    int count = results.Count;
                    foreach (SearchResult result in results)
                    {
                        if (isCanceled)
                            break;
                        List<string> values = new List<string>();
                        foreach (string attribute in attributes)
                            values.Add(LDAPUtil.GetPropertyValue(result, attribute));
                        if (addRecord != null)
                            addRecord(values, count);
                        found++;
                    }
                }
            }

            if (progress != null)
                progress(string.Format("{0} object(s) found.", found));
        }

        /// <summary>
        /// Returns the distinguished names of the OUs and containers directly under the given DN.
        /// </summary>
        public static List<string> GetOUAndContainerObjPropertiesFromDN(string distinguishedName, ScopeManagement scopeMgmt)
        {
            List<string> result = new List<string>();

            using (DirectoryEntry entry = GetEntry(distinguishedName, scopeMgmt))
            using (DirectorySearcher searcher = new DirectorySearcher(entry, "(|(objectClass=organizationalUnit)(objectClass=container))", new string[] { "distinguishedName" }, SearchScope.OneLevel))
            using (SearchResultCollection results = searcher.FindAll())
            {
                foreach (SearchResult item in results)
                    result.Add(LDAPUtil.GetPropertyValue(item, "distinguishedName"));
            }

            return result;
        }

        private static DirectoryEntry GetEntry(string distinguishedName, ScopeManagement scopeMgmt)
        {
            string server = string.IsNullOrEmpty(scopeMgmt.ConnectedDC) && scopeMgmt.DomainControllers.Count > 0 ? scopeMgmt.DomainControllers[0] : scopeMgmt.ConnectedDC;
            return new DirectoryEntry(string.Format("LDAP://{0}/{1}", server, distinguishedName), scopeMgmt.Username, scopeMgmt.Password);
        }

        private static string EscapeFilterValue(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29");
        }
    }
}
