// Stand-in for System.DirectoryServices.DirectorySearcher (Windows ADSI): runs the code's LDAP
// filter on the server under SearchRoot (bound with its credentials; none: the domain of the
// GARDALIN_AD_SERVER controller). PropertiesToLoad empty loads all properties. PageSize needs no
// paging here (slapd.conf has no size limit); SizeLimit limits the results.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public class DirectorySearcher : IDisposable
    {
        /// <summary>Properties the stand-in gives itself (from the DN), never asked of the server.</summary>
        static readonly string[] fromDn = { "distinguishedName", "name", "adspath" };
        string filter = "(objectClass=*)";

        public DirectorySearcher(DirectoryEntry searchRoot)
            : this(searchRoot, null, null)
        {
        }

        public DirectorySearcher(DirectoryEntry searchRoot, string filter)
            : this(searchRoot, filter, null)
        {
        }

        public DirectorySearcher(DirectoryEntry searchRoot, string filter, string[] propertiesToLoad)
        {
            SearchRoot = searchRoot;
            Filter = filter;
            if (propertiesToLoad != null)
                PropertiesToLoad.AddRange(propertiesToLoad);
        }

        public DirectorySearcher(DirectoryEntry searchRoot, string filter, string[] propertiesToLoad, SearchScope scope)
            : this(searchRoot, filter, propertiesToLoad)
        {
            SearchScope = scope;
        }

        public DirectoryEntry SearchRoot { get; set; }

        public string Filter
        {
            get { return filter; }
            set { filter = string.IsNullOrEmpty(value) ? "(objectClass=*)" : value; }
        }

        public StringCollection PropertiesToLoad { get; } = new StringCollection();

        public SearchScope SearchScope { get; set; } = SearchScope.Subtree;

        public int PageSize { get; set; }

        public int SizeLimit { get; set; }

        public bool CacheResults { get; set; } = true;

        public bool PropertyNamesOnly { get; set; }

        public SearchResult FindOne()
        {
            return Find(1).Cast<SearchResult>().FirstOrDefault();
        }

        public SearchResultCollection FindAll()
        {
            return Find(SizeLimit);
        }

        SearchResultCollection Find(int sizeLimit)
        {
            DirectoryEntry root = SearchRoot ?? new DirectoryEntry();
            LdapSession bound = root.Session;
            string[] wanted = PropertiesToLoad.Cast<string>().ToArray();
            string[] asked = wanted.Length == 0 ? new[] { "*", "memberOf" } : wanted.Where(n => !fromDn.Contains(n, StringComparer.OrdinalIgnoreCase)).DefaultIfEmpty(LdapConnection.NO_ATTRS).ToArray();
            List<LdapEntry> entries = LdapSession.Run(() => LdapSession.Entries(bound.Search(root.Dn, (int)SearchScope, bound.Filter(Filter), asked, PropertyNamesOnly, sizeLimit)).ToList());
            var results = new List<SearchResult>();
            foreach (LdapEntry entry in entries)
            {
                Dictionary<string, object[]> values = LdapSession.Run(() => bound.Values(entry));
                string path = root.PathOf(LdapSession.AdDn(entry.DN));
                values["adspath"] = new object[] { path };
                var properties = new ResultPropertyCollection();
                foreach (KeyValuePair<string, object[]> value in values)
                    if (wanted.Length == 0 || wanted.Contains(value.Key, StringComparer.OrdinalIgnoreCase) || value.Key == "adspath")
                        properties.Add(value.Key, value.Value);
                results.Add(new SearchResult(root, path, properties));
            }
            return new SearchResultCollection(results);
        }

        public void Dispose()
        {
        }
    }
}
