// Stand-in for System.DirectoryServices.DirectoryEntries (Windows ADSI): the children of an entry,
// one level below it on the same server with the same credentials; SchemaFilter keeps those of
// the listed classes. Add prepares a child that DirectoryEntry.CommitChanges creates.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public class DirectoryEntries : IEnumerable
    {
        readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            this.parent = parent;
        }

        public List<string> SchemaFilter { get; } = new List<string>();

        public IEnumerator GetEnumerator()
        {
            LdapSession bound = parent.Session;
            string filter = SchemaFilter.Count == 0 ? "(objectClass=*)" : "(|" + string.Concat(SchemaFilter.Select(c => "(objectClass=" + LdapSession.Escape(c) + ")")) + ")";
            return LdapSession.Run(() => LdapSession.Entries(bound.Search(parent.Dn, LdapConnection.SCOPE_ONE, filter, new[] { LdapConnection.NO_ATTRS })).ToList())
                .Select(e => Child(LdapSession.AdDn(e.DN))).GetEnumerator();
        }

        /// <summary>The child named name (an RDN such as "CN=x"); fails when there is none of that class.</summary>
        public DirectoryEntry Find(string name, string schemaClassName)
        {
            DirectoryEntry child = Child(name + "," + parent.Dn);
            object bound = child.NativeObject;
            if (schemaClassName != null && !string.Equals(child.SchemaClassName, schemaClassName, StringComparison.OrdinalIgnoreCase))
                throw new DirectoryServicesCOMException("There is no such object on the server.", unchecked((int)0x80072030), LdapException.NO_SUCH_OBJECT, name);
            return child;
        }

        public DirectoryEntry Add(string name, string schemaClassName)
        {
            DirectoryEntry child = Child(name + "," + parent.Dn);
            child.MarkNew(schemaClassName);
            return child;
        }

        DirectoryEntry Child(string dn)
        {
            return new DirectoryEntry(parent.PathOf(dn), parent.Username, parent.Password, parent.AuthenticationType);
        }
    }
}
