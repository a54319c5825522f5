// Stand-in for the LDAP provider of Windows ADSI (adsldp.dll), under the System.DirectoryServices
// stand-in: one connection to a domain controller, bound with an entry's credentials, over
// Mono's Novell.Directory.Ldap. It resolves account names to DNs as AD's bind does, gives values
// in ADSI's types (from the server's schema), speaks AD's filter vocabulary to the server, and
// sets passwords as salted hashes in userPassword (the server's ACL decides who may).
// A path without a server uses the domain controller named by GARDALIN_AD_SERVER.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    internal sealed class LdapSession : IDisposable
    {
        /// <summary>Environment variable: the domain controller(s), "host:port[,host:port...]", used
        /// for paths without a server and as the current domain's controllers.</summary>
        internal const string ServerVariable = "GARDALIN_AD_SERVER";

        static readonly Dictionary<string, string> namingContexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, ServerSchema> schemas = new Dictionary<string, ServerSchema>(StringComparer.OrdinalIgnoreCase);
        static readonly Regex rdnType = new Regex(@"(^|(?<!\\),)\s*([A-Za-z][A-Za-z0-9-]*)\s*=");
        static readonly Regex filterItem = new Regex(@"\(\s*([A-Za-z][A-Za-z0-9;.-]*)(:[^=()]*)?(~=|>=|<=|=)([^()]*)\)");

        internal readonly string Server;
        internal readonly LdapConnection Connection = new LdapConnection();

        LdapSession(string server)
        {
            Server = server;
            // a session its entry never disposed ends here, not in LdapConnection's finalizer, whose
            // Disconnect aborts the reader thread (Thread.Abort crashes Mono's runtime)
            GC.SuppressFinalize(Connection);
        }

        ~LdapSession()
        {
            Dispose();
        }

        internal static string DefaultServer()
        {
            string servers = Environment.GetEnvironmentVariable(ServerVariable);
            if (string.IsNullOrWhiteSpace(servers))
                throw new DirectoryServicesCOMException("The specified domain either does not exist or could not be contacted. (" + ServerVariable + " is not set)", unchecked((int)0x8007054B), 0, string.Empty);
            return servers.Split(',')[0].Trim();
        }

        /// <summary>Connects to server (none: the setting's) and binds as user, anonymously without one.
        /// user is a DN, DOMAIN\name, a user principal name or a sAMAccountName.</summary>
        internal static LdapSession Open(string server, string user, string password)
        {
            var session = new LdapSession(string.IsNullOrEmpty(server) ? DefaultServer() : server);
            try
            {
                int colon = session.Server.LastIndexOf(':');
                if (colon < 0)
                    session.Connection.Connect(session.Server, LdapConnection.DEFAULT_PORT);
                else
                    session.Connection.Connect(session.Server.Substring(0, colon), int.Parse(session.Server.Substring(colon + 1)));
                if (!string.IsNullOrEmpty(user))
                {
                    string dn = session.AccountDn(user);
                    if (dn == null)
                        throw new LdapException(LdapException.resultCodeToString(LdapException.INVALID_CREDENTIALS), LdapException.INVALID_CREDENTIALS, string.Empty);
                    session.Connection.Bind(LdapConnection.Ldap_V3, dn, password ?? string.Empty);
                }
                return session;
            }
            catch (LdapException e)
            {
                session.Dispose();
                throw DirectoryServicesCOMException.From(e);
            }
        }

        internal static T Run<T>(Func<T> operation)
        {
            try
            {
                return operation();
            }
            catch (LdapException e)
            {
                throw DirectoryServicesCOMException.From(e);
            }
        }

        internal static void Run(Action operation)
        {
            Run(() => { operation(); return 0; });
        }

        string AccountDn(string user)
        {
            if (user.Contains("="))
                return user;
            string name = Escape(user.Substring(user.IndexOf('\\') + 1));
            return Entries(Search(NamingContext, LdapConnection.SCOPE_SUB, "(|(sAMAccountName=" + name + ")(userPrincipalName=" + name + "))", new[] { LdapConnection.NO_ATTRS }))
                .Select(e => e.DN).FirstOrDefault();
        }

        /// <summary>The DN of the domain this server holds (its first naming context).</summary>
        internal string NamingContext
        {
            get
            {
                lock (namingContexts)
                {
                    string namingContext;
                    if (!namingContexts.TryGetValue(Server, out namingContext))
                        namingContexts[Server] = namingContext = AdDn(Connection.Read(string.Empty, new[] { "namingContexts" }).getAttribute("namingContexts").StringValue);
                    return namingContext;
                }
            }
        }

        internal ServerSchema Schema
        {
            get
            {
                lock (schemas)
                {
                    ServerSchema schema;
                    if (!schemas.TryGetValue(Server, out schema))
                        schemas[Server] = schema = new ServerSchema(Connection.Read(Connection.GetSchemaDN(), new[] { "attributeTypes", "objectClasses" }));
                    return schema;
                }
            }
        }

        /// <summary>The server's DN of a path's object: "" is the domain, &lt;GUID=...&gt; is found by
        /// objectGUID; fails as AD does when there is no such object.</summary>
        internal string FindDn(string dn)
        {
            if (dn.Length == 0)
                return NamingContext;
            string searchBase = dn, filter = "(objectClass=*)";
            int scope = LdapConnection.SCOPE_BASE;
            Guid guid;
            if (dn.StartsWith("<GUID=", StringComparison.OrdinalIgnoreCase) && Guid.TryParse(dn.Substring(6).TrimEnd('>'), out guid))
            {
                searchBase = NamingContext;
                filter = "(objectGUID=" + EscapeBytes(guid.ToByteArray()) + ")";
                scope = LdapConnection.SCOPE_SUB;
            }
            LdapEntry found = Entries(Search(searchBase, scope, filter, new[] { LdapConnection.NO_ATTRS })).FirstOrDefault();
            if (found == null)
                throw new LdapException(LdapException.resultCodeToString(LdapException.NO_SUCH_OBJECT), LdapException.NO_SUCH_OBJECT, dn);
            return AdDn(found.DN);
        }

        internal LdapSearchResults Search(string searchBase, int scope, string filter, string[] attributes, bool typesOnly = false, int sizeLimit = 0)
        {
            return Connection.Search(searchBase, scope, filter, attributes, typesOnly, new LdapSearchConstraints { MaxResults = sizeLimit });
        }

        /// <summary>The results, up to the size limit (ADSI returns what came before the limit).</summary>
        internal static IEnumerable<LdapEntry> Entries(LdapSearchResults results)
        {
            while (results.hasMore())
            {
                LdapEntry entry;
                try
                {
                    entry = results.next();
                }
                catch (LdapException e) when (e.ResultCode == LdapException.SIZE_LIMIT_EXCEEDED)
                {
                    yield break;
                }
                yield return entry;
            }
        }

        /// <summary>An entry's attributes as ADSI gives them; distinguishedName and name (the RDN's
        /// value) from its DN where the server keeps none.</summary>
        internal Dictionary<string, object[]> Values(LdapEntry entry)
        {
            var values = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);
            foreach (LdapAttribute attribute in entry.getAttributeSet())
                values[attribute.Name] = FromLdap(attribute);
            string dn = AdDn(entry.DN);
            if (!values.ContainsKey("distinguishedName"))
                values["distinguishedName"] = new object[] { dn };
            if (!values.ContainsKey("name"))
                values["name"] = new object[] { Regex.Replace(Rdn(dn).Substring(Rdn(dn).IndexOf('=') + 1), @"\\(.)", "$1") };
            return values;
        }

        object[] FromLdap(LdapAttribute attribute)
        {
            ValueKind kind = Schema.KindOf(attribute.Name);
            if (kind == ValueKind.Binary)
                return attribute.ByteValueArray.Select(v => (object)Unsigned(v)).ToArray();
            return attribute.StringValueArray.Select(v => FromString(kind, v)).ToArray();
        }

        static object FromString(ValueKind kind, string value)
        {
            int number;
            DateTime time;
            switch (kind)
            {
                case ValueKind.Integer: return int.TryParse(value, out number) ? (object)number : long.Parse(value, CultureInfo.InvariantCulture);
                case ValueKind.LargeInteger: return long.Parse(value, CultureInfo.InvariantCulture);
                case ValueKind.Boolean: return value == "TRUE";
                case ValueKind.Dn: return AdDn(value);
                case ValueKind.Time:
                    return DateTime.TryParseExact(value, new[] { "yyyyMMddHHmmss'Z'", "yyyyMMddHHmmss.FFFFFFF'Z'" }, CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time) ? (object)time : value;
                default: return value;
            }
        }

        /// <summary>An attribute with values in the server's form (ADSI's types written back).</summary>
        internal static LdapAttribute ToLdap(string name, IEnumerable<object> values)
        {
            var attribute = new LdapAttribute(name);
            foreach (object value in values)
            {
                if (value is byte[])
                    attribute.addValue(Signed((byte[])value));
                else if (value is bool)
                    attribute.addValue((bool)value ? "TRUE" : "FALSE");
                else if (value is DateTime)
                    attribute.addValue(((DateTime)value).ToUniversalTime().ToString("yyyyMMddHHmmss'.0Z'", CultureInfo.InvariantCulture));
                else
                    attribute.addValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return attribute;
        }

        /// <summary>A filter in AD's vocabulary put in the server's: distinguishedName is entryDN,
        /// objectCategory=name is the category's DN, objectSid=S-1-... is the SID's bytes.</summary>
        internal string Filter(string filter)
        {
            return filterItem.Replace(filter, m =>
            {
                string attribute = m.Groups[1].Value, rule = m.Groups[2].Value, op = m.Groups[3].Value, value = m.Groups[4].Value;
                if (attribute.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase))
                    attribute = "entryDN";
                else if (attribute.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) && rule.Length == 0 && op == "=" && value.IndexOfAny(new[] { '=', '*' }) < 0)
                    value = "CN=" + Category(value) + ",CN=Schema,CN=Configuration," + NamingContext;
                else if (attribute.Equals("objectSid", StringComparison.OrdinalIgnoreCase) && value.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
                    value = EscapeBytes(SidBytes(value));
                return "(" + attribute + rule + op + value + ")";
            });
        }

        /// <summary>The common name of a class's default object category, as AD resolves a short name.</summary>
        static string Category(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "user":
                case "person": return "Person";
                case "organizationalunit": return "Organizational-Unit";
                case "domaindns": return "Domain-DNS";
                case "msds-passwordsettings": return "ms-DS-Password-Settings";
                default: return char.ToUpperInvariant(name[0]) + name.Substring(1);
            }
        }

        static byte[] SidBytes(string sid)
        {
            string[] parts = sid.Split('-');
            var bytes = new List<byte> { byte.Parse(parts[1]), (byte)(parts.Length - 3) };
            long authority = long.Parse(parts[2]);
            for (int shift = 40; shift >= 0; shift -= 8)
                bytes.Add((byte)(authority >> shift));
            for (int i = 3; i < parts.Length; i++)
                bytes.AddRange(BitConverter.GetBytes(uint.Parse(parts[i])));
            return bytes.ToArray();
        }

        /// <summary>The SIDs of the groups dn belongs to, directly or through other groups
        /// (AD's constructed tokenGroups).</summary>
        internal object[] TokenGroups(string dn)
        {
            var sids = new List<object>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var pending = new Queue<string>();
            pending.Enqueue(dn);
            while (pending.Count > 0)
            {
                string filter = "(&(objectClass=group)(member=" + Escape(pending.Dequeue()) + "))";
                foreach (LdapEntry group in Entries(Search(NamingContext, LdapConnection.SCOPE_SUB, filter, new[] { "objectSid" })).ToList())
                {
                    if (!seen.Add(group.DN))
                        continue;
                    pending.Enqueue(group.DN);
                    LdapAttribute sid = group.getAttribute("objectSid");
                    if (sid != null)
                        sids.Add(Unsigned(sid.ByteValue));
                }
            }
            return sids.ToArray();
        }

        /// <summary>IADsUser.SetPassword: the administrator's reset (the entry's credentials).</summary>
        internal void SetPassword(string dn, string password)
        {
            Connection.Modify(dn, new LdapModification(LdapModification.REPLACE, new LdapAttribute("userPassword", Ssha(password))));
        }

        /// <summary>IADsUser.ChangePassword: the account's own change, refused unless oldPassword is its password.</summary>
        internal void ChangePassword(string dn, string oldPassword, string newPassword)
        {
            LdapSession own;
            try
            {
                own = Open(Server, dn, oldPassword);
            }
            catch (DirectoryServicesCOMException e) when (e.ExtendedError == LdapException.INVALID_CREDENTIALS)
            {
                throw new DirectoryServicesCOMException("The specified network password is not correct. (" + e.ExtendedErrorMessage + ")", unchecked((int)0x80070056), e.ExtendedError, e.ExtendedErrorMessage);
            }
            using (own)
                own.SetPassword(dn, newPassword);
        }

        /// <summary>The password as slapd stores it ({SSHA}: salted SHA-1), so the server never keeps it in clear.</summary>
        static string Ssha(string password)
        {
            byte[] salt = new byte[8];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            byte[] digest;
            using (var sha = SHA1.Create())
                digest = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty).Concat(salt).ToArray());
            return "{SSHA}" + Convert.ToBase64String(digest.Concat(salt).ToArray());
        }

        /// <summary>Deletes dn and everything under it, deepest first.</summary>
        internal void DeleteTree(string dn)
        {
            foreach (string entry in Entries(Search(dn, LdapConnection.SCOPE_SUB, "(objectClass=*)", new[] { LdapConnection.NO_ATTRS }))
                .Select(e => e.DN).ToList().OrderByDescending(Depth))
                Connection.Delete(entry);
        }

        /// <summary>A DN as AD writes it: attribute types of its RDNs in capitals.</summary>
        internal static string AdDn(string dn)
        {
            return dn == null ? null : rdnType.Replace(dn, m => m.Groups[1].Value + m.Groups[2].Value.ToUpperInvariant() + "=");
        }

        static int RdnEnd(string dn)
        {
            for (int i = 0; i < dn.Length; i++)
            {
                if (dn[i] == '\\')
                    i++;
                else if (dn[i] == ',')
                    return i;
            }
            return dn.Length;
        }

        static int Depth(string dn)
        {
            int depth = 0;
            for (string rest = dn; rest.Length > 0; rest = Parent(rest))
                depth++;
            return depth;
        }

        internal static string Rdn(string dn)
        {
            return dn.Substring(0, RdnEnd(dn));
        }

        internal static string Parent(string dn)
        {
            int end = RdnEnd(dn);
            return end < dn.Length ? dn.Substring(end + 1).TrimStart() : string.Empty;
        }

        internal static string Escape(string value)
        {
            var escaped = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0')
                    escaped.Append('\\').Append(((int)c).ToString("x2"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        static string EscapeBytes(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => "\\" + b.ToString("x2")));
        }

        static byte[] Unsigned(sbyte[] value)
        {
            var bytes = new byte[value.Length];
            Buffer.BlockCopy(value, 0, bytes, 0, value.Length);
            return bytes;
        }

        static sbyte[] Signed(byte[] value)
        {
            var bytes = new sbyte[value.Length];
            Buffer.BlockCopy(value, 0, bytes, 0, value.Length);
            return bytes;
        }

        public void Dispose()
        {
            try
            {
                if (Connection.Connected)
                {
                    StopReader();
                    Connection.Disconnect();
                }
            }
            catch (Exception e) when (e is LdapException || e is Net.Sockets.SocketException || e is ObjectDisposedException)
            {
            }
        }

        /// <summary>Mono's Novell.Directory.Ldap lets the connection's reader thread read on after Disconnect
        /// closed the stream, and the ObjectDisposedException it then throws ends the process; at the end of
        /// its input the reader stops cleanly (closing the connection itself).</summary>
        void StopReader()
        {
            const System.Reflection.BindingFlags inner = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            object connection = typeof(LdapConnection).GetField("conn", inner).GetValue(Connection);
            var reader = connection.GetType().GetField("reader", inner).GetValue(connection) as System.Threading.Thread;
            var client = connection.GetType().GetField("socket", inner).GetValue(connection) as System.Net.Sockets.TcpClient;
            if (reader != null && client != null && reader != System.Threading.Thread.CurrentThread)
            {
                client.Client.Shutdown(System.Net.Sockets.SocketShutdown.Receive);
                reader.Join(5000);
            }
        }
    }
}
