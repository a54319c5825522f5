// Stand-in for System.DirectoryServices.DirectoryEntry (Windows ADSI): an object of the directory
// at an ADsPath "LDAP://[host[:port]/]DN" (DN may be <GUID=...>; without a host the domain
// controller named by GARDALIN_AD_SERVER), bound on first use with the entry's credentials
// (a DN, DOMAIN\user, user@upn or sAMAccountName). Only the LDAP provider exists here; other
// providers (IIS://, WinNT:) fail at bind as on a Windows machine without them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        string path;
        string server;
        string dn;
        string newClass;
        LdapSession session;
        PropertyCollection properties;

        public DirectoryEntry()
            : this(null, null, null, AuthenticationTypes.Secure)
        {
        }

        public DirectoryEntry(string path)
            : this(path, null, null, AuthenticationTypes.Secure)
        {
        }

        public DirectoryEntry(string path, string username, string password)
            : this(path, username, password, AuthenticationTypes.Secure)
        {
        }

        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
        {
            this.path = path ?? string.Empty;
            Username = username;
            Password = password;
            AuthenticationType = authenticationType;
        }

        public string Path
        {
            get { return path; }
            set { Close(); path = value ?? string.Empty; properties = null; }
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public AuthenticationTypes AuthenticationType { get; set; }

        /// <summary>Binds (as ADSI's bind: credentials checked, the object must exist) and gives the connection.</summary>
        public object NativeObject
        {
            get { return Session.Connection; }
        }

        /// <summary>The relative name, e.g. "CN=Alice Able".</summary>
        public string Name
        {
            get { return LdapSession.Rdn(Dn); }
        }

        public Guid Guid
        {
            get { return new Guid((byte[])Properties["objectGUID"].Value); }
        }

        /// <summary>The object's structural class (the last non-auxiliary objectClass value).</summary>
        public string SchemaClassName
        {
            get
            {
                if (newClass != null)
                    return newClass;
                ServerSchema schema = Session.Schema;
                return Properties["objectClass"].Cast<string>()
                    .LastOrDefault(c => schema.Class(c) == null || schema.Class(c).Type != LdapObjectClassSchema.AUXILIARY);
            }
        }

        public PropertyCollection Properties
        {
            get
            {
                if (properties == null)
                {
                    var loaded = new PropertyCollection();
                    if (newClass == null)
                        loaded.Load(Read(null));
                    properties = loaded;
                }
                return properties;
            }
        }

        public DirectoryEntries Children
        {
            get { return new DirectoryEntries(this); }
        }

        public DirectoryEntry Parent
        {
            get { return new DirectoryEntry(PathOf(LdapSession.Parent(Dn)), Username, Password, AuthenticationType); }
        }

        internal LdapSession Session
        {
            get
            {
                if (session == null)
                {
                    string target;
                    ParsePath(out server, out target);
                    LdapSession opened = LdapSession.Open(server, Username, Password);
                    try
                    {
                        dn = newClass != null ? target : LdapSession.Run(() => opened.FindDn(target));
                    }
                    catch
                    {
                        opened.Dispose();
                        throw;
                    }
                    session = opened;
                }
                return session;
            }
        }

        internal string Dn
        {
            get { return Session == null ? null : dn; }
        }

        void ParsePath(out string host, out string target)
        {
            if (!path.StartsWith("LDAP:", StringComparison.OrdinalIgnoreCase) && !path.StartsWith("GC:", StringComparison.OrdinalIgnoreCase) && path.Length > 0)
                throw new COMException("Unknown error (0x80005000)", unchecked((int)0x80005000));
            string rest = path.Length == 0 ? string.Empty : path.Substring(path.IndexOf(':') + 1).TrimStart('/');
            int slash = rest.IndexOf('/');
            string first = slash < 0 ? rest : rest.Substring(0, slash);
            if (first.Length == 0 || first.Contains("=") || first.StartsWith("<"))
            {
                host = null;
                target = rest;
            }
            else
            {
                host = first;
                target = slash < 0 ? string.Empty : rest.Substring(slash + 1);
            }
            target = target.Replace("\\/", "/");
        }

        /// <summary>The ADsPath of dn on this entry's server, written as this entry's path is.</summary>
        internal string PathOf(string objectDn)
        {
            return "LDAP://" + (server == null ? string.Empty : server + "/") + objectDn.Replace("/", "\\/");
        }

        internal Dictionary<string, object[]> Read(string[] names)
        {
            LdapSession bound = Session;
            return LdapSession.Run(() =>
            {
                string[] wanted = names ?? new[] { "*", "memberOf" };
                LdapEntry entry = LdapSession.Entries(bound.Search(dn, LdapConnection.SCOPE_BASE, "(objectClass=*)", wanted)).First();
                return bound.Values(entry);
            });
        }

        internal void MarkNew(string schemaClassName)
        {
            newClass = schemaClassName;
        }

        /// <summary>Calls an IADsUser method: SetPassword(password) or ChangePassword(old, new).
        /// A refusal comes wrapped in a TargetInvocationException, as through ADSI's IDispatch.</summary>
        public object Invoke(string methodName, params object[] args)
        {
            LdapSession bound = Session;
            Action call;
            if (string.Equals(methodName, "SetPassword", StringComparison.OrdinalIgnoreCase))
                call = () => bound.SetPassword(dn, (string)args[0]);
            else if (string.Equals(methodName, "ChangePassword", StringComparison.OrdinalIgnoreCase))
                call = () => bound.ChangePassword(dn, (string)args[0], (string)args[1]);
            else
                throw new COMException("Unknown name. (Exception from HRESULT: 0x80020006 (DISP_E_UNKNOWNNAME))", unchecked((int)0x80020006));
            try
            {
                LdapSession.Run(call);
            }
            catch (Exception e)
            {
                throw new TargetInvocationException(e);
            }
            return null;
        }

        /// <summary>Writes the changed properties (or creates the entry added through Children).</summary>
        public void CommitChanges()
        {
            if (properties == null && newClass == null)
                return;
            LdapSession bound = Session;
            PropertyCollection changed = Properties;
            LdapSession.Run(() =>
            {
                if (newClass != null)
                {
                    var attributes = new LdapAttributeSet();
                    attributes.Add(new LdapAttribute("objectClass", newClass));
                    foreach (string name in changed.Changed.Where(n => changed[n].Count > 0))
                        attributes.Add(LdapSession.ToLdap(name, changed[name].Cast<object>()));
                    bound.Connection.Add(new LdapEntry(dn, attributes));
                    newClass = null;
                }
                else
                {
                    LdapModification[] modifications = changed.Changed.SelectMany(n => Modifications(bound.Schema, changed[n])).ToArray();
                    if (modifications.Length > 0)
                        bound.Connection.Modify(dn, modifications);
                }
            });
            foreach (string name in changed.Changed)
                changed[name].Written();
            changed.Changed.Clear();
        }

        /// <summary>A single value is replaced; values of a multi-valued property are deleted and added
        /// one by one, as ADSI does (slapd's memberof overlay follows those, not a replace).</summary>
        static IEnumerable<LdapModification> Modifications(ServerSchema schema, PropertyValueCollection property)
        {
            if (schema.SingleValued(property.PropertyName) || property.StoredCount == 0)
            {
                yield return new LdapModification(LdapModification.REPLACE, LdapSession.ToLdap(property.PropertyName, property.Cast<object>()));
                yield break;
            }
            if (property.Removed.Any())
                yield return new LdapModification(LdapModification.DELETE, LdapSession.ToLdap(property.PropertyName, property.Removed));
            if (property.Added.Any())
                yield return new LdapModification(LdapModification.ADD, LdapSession.ToLdap(property.PropertyName, property.Added));
        }

        public void RefreshCache()
        {
            properties = null;
            properties = Properties;
        }

        /// <summary>Reloads the named properties; tokenGroups is computed as AD constructs it.</summary>
        public void RefreshCache(string[] propertyNames)
        {
            PropertyCollection cache = Properties;
            var stored = propertyNames.Where(n => !n.Equals("tokenGroups", StringComparison.OrdinalIgnoreCase)).ToArray();
            if (stored.Length > 0)
                cache.Load(Read(stored), stored);
            if (stored.Length < propertyNames.Length)
                cache.Load(new Dictionary<string, object[]> { { "tokenGroups", LdapSession.Run(() => Session.TokenGroups(dn)) } }, new[] { "tokenGroups" });
        }

        public void DeleteTree()
        {
            LdapSession bound = Session;
            LdapSession.Run(() => bound.DeleteTree(dn));
        }

        void Close()
        {
            if (session != null)
                session.Dispose();
            session = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
