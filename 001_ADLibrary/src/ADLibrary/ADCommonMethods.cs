/*
 * Reads and changes directory objects over LDAP for scopes that each carry a scope DN, credentials
 * and a list of domain controllers. Nearly every operation first calls GetConnectedDC, which binds
 * to the first reachable controller and caches its name in ScopesWithConnectedDC under the
 * lowercased scope DN; CheckScopeStatus fills the same cache. Later calls for that scope reuse the
 * cached controller without probing again. Lookups go through GetUserDn (sAMAccountName to DN) and
 * EscapeLdapFilterValue before filters are built. The write operations (password set and change,
 * unlock, enable and disable) bind straight to an object DN on that controller. Object counts are
 * kept in a second static cache, and the static constructor creates both caches before any method
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Collections;
using System.Data;
using GeneralLib;
using GeneralLib.DesktopControls;
using SelfServiceComman;

namespace ADLibrary
{
    public class ADCommonMethods
    {
        /// <summary>
        /// Maps a lowercased scope DN to the controller host that last bound successfully for it.
        /// It is created in the static constructor and shared by every caller in the process. Keys
        /// are lowercased on both read and write, so DNs that differ only in case share one entry.
        /// </summary>
        public static Dictionary<string, string> ScopesWithConnectedDC;
        #region Public Methods

        public static List<string> LoadSchemaAttributes(string scope, ObjectType type, out string message)
        {
            message = string.Empty;
            List<string> attributes = new List<string>();
            try
            {
                ScopeManagement scopeMgmt = SelfServiceComman.SSCommonMethods.GetScopeMgmt(scope);
                if (scopeMgmt == null)
                    scopeMgmt = GetLocalScopeManagement();
                string connectedServer = GetConnectedDC(scopeMgmt, out message);
                ActiveDirectorySchema adSchema = ActiveDirectorySchema.GetSchema(new DirectoryContext(DirectoryContextType.DirectoryServer, connectedServer, scopeMgmt.DomainName + "\\" + scopeMgmt.Username, scopeMgmt.Password));
                ActiveDirectorySchemaClass classType = adSchema.FindClass(type.ToString().ToLower());
                foreach (object attrib in classType.MandatoryProperties)
                    attributes.Add(attrib.ToString().ToLower());
                foreach (object attrib in classType.OptionalProperties)
                    if (!attributes.Contains(attrib.ToString().ToLower()))
                        attributes.Add(attrib.ToString().ToLower());
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return attributes;
        }


        /// <summary>
        /// Returns the cached controller for the scope if there is one; otherwise it tries each
        /// listed controller in order until one binds. Empty entries are skipped, and a failing
        /// controller leaves its exception text in message. If none binds, the result is an empty
        /// string and nothing is cached. The scope must not be null, since its Scope property is
        /// read first.
        /// </summary>
        public static string GetConnectedDC(ScopeManagement scope, out string message)
        {
            string domainController = string.Empty;
            message = string.Empty;

            if (ScopesWithConnectedDC.ContainsKey(scope.Scope.ToLower()))
            {
                domainController = ScopesWithConnectedDC[scope.Scope.ToLower()];
            }
            else
            {
                foreach (string dC in scope.DomainControllers)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(dC))
                        {
                            string path = string.Format("LDAP://{0}/{1}", dC, scope.Scope);
                            using (DirectoryEntry entry = new DirectoryEntry(path, scope.Username, scope.Password))
                            {
                                // Reading NativeObject forces the actual bind; creating the
                                // DirectoryEntry alone does not contact the server, so this line
                                // is what proves the controller is reachable with these
                                // credentials.
                                object nativeObject = entry.NativeObject;
                                domainController = dC;
                                // Only a successful bind is cached, so a scope whose controllers
                                // all failed is probed again on the next call.
                                ScopesWithConnectedDC[scope.Scope.ToLower()] = dC;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                }
            }
            return domainController;
        }

        /// <summary>
        /// Probes controllers the same way as GetConnectedDC but never reads the cache, so it
        /// always checks live status. Each step is reported through the optional progress callback.
        /// A success also updates ScopesWithConnectedDC, which lets later GetConnectedDC calls skip
        /// probing. It returns false with a message when the list is empty or every controller
        /// fails.
        /// </summary>
        public static bool CheckScopeStatus(ScopeManagement scope, ProgressDelegate progress, out string message)
        {
            bool isConnected = false;
            string connectedDC = string.Empty;
            message = string.Empty;

            if (progress != null)
                progress("Checking scope status : " + scope.Scope);
            if (scope.DomainControllers.Count > 0)
            {
                foreach (string domainCtrl in scope.DomainControllers)
                {
                    try
                    {
                        if (progress != null)
                            progress("Checking status for domain controller " + domainCtrl + " in scope : " + scope.Scope);
                        if (!string.IsNullOrEmpty(domainCtrl))
                        {
                            string path = "LDAP://" + domainCtrl + "/" + scope.Scope;
                            using (DirectoryEntry entry = new DirectoryEntry(path, scope.Username, scope.Password))
                            {
                                object nativeObject = entry.NativeObject;
                                connectedDC = domainCtrl;
                                ScopesWithConnectedDC[scope.Scope.ToLower()] = domainCtrl;
                                isConnected = true;
                                message = string.Format("Successfully connected to domain controller {0}.", domainCtrl);
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                }
            }
            else
            {
                message = "Domain controller IPs are not found in the scope.";
            }
            // Reported in every case; connectedDC stays empty when no controller bound.
            if (progress != null)
                progress(string.Format("Connected domain controller : {0}", connectedDC));
            return isConnected;
        }

        /// <summary>
        /// True only when the current domain can be reached and its distinguishedName read. Any
        /// exception, such as when no domain is reachable, yields false.
        /// </summary>
        public static bool CheckIsCurrentDomain()
        {
            bool isCurrentDomain = false;
            try
            {
                string dN = Domain.GetCurrentDomain().GetDirectoryEntry().Properties["distinguishedName"][0].ToString();
                isCurrentDomain = true;
            }
            catch
            {
                isCurrentDomain = false;
            }
            return isCurrentDomain;
        }

        /// <summary>
        /// Describes the domain the process runs in: the name doubles as scope name, the DN comes
        /// from the domain root, and every controller the domain reports is added. The user name
        /// comes from the environment and no password is set. Because the object is created before
        /// any directory call, an exception during filling is swallowed and a partly filled object
        /// is returned rather than null.
        /// </summary>
        public static ScopeManagement GetLocalScopeManagement()
        {
            ScopeManagement scopeMgmt = null;
            try
            {
                scopeMgmt = new ScopeManagement();
                scopeMgmt.DomainName = Domain.GetCurrentDomain().Name;
                scopeMgmt.ScopeName = scopeMgmt.DomainName;
                scopeMgmt.Username = Environment.UserName;
                scopeMgmt.Scope = Domain.GetCurrentDomain().GetDirectoryEntry().Properties["distinguishedName"][0].ToString();
                DomainControllerCollection dcs = Domain.GetCurrentDomain().DomainControllers;
                IEnumerator ide = dcs.GetEnumerator();
                while (ide.MoveNext())
                {
                    DomainController dc = (DomainController)ide.Current;
                    scopeMgmt.DomainControllers.Add(dc.Name);
                }
            }
            catch { }
            return scopeMgmt;
        }
        /// <summary>
        /// Binds a root entry for the scope on the connected controller. message first receives
        /// GetConnectedDC's text and is replaced by an exception message if creating the entry
        /// fails, in which case null is returned.
        /// </summary>
        public static DirectoryEntry GetDirectoryEntry(ScopeManagement scopeManagement, out string message)
        {
            DirectoryEntry entry = null;
            message = string.Empty;

            try
            {
                string path = string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeManagement, out message), scopeManagement.Scope);
                entry = new DirectoryEntry(path, scopeManagement.Username, scopeManagement.Password);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return entry;
        }


        #region ADPropertiesTemplate

        /// <summary>
        /// Fills every parameter of every tab in the template with the user's attribute values. The
        /// scope is taken from the configured scopes by lowercased DN, or from the local domain.
        /// The user's DN is resolved from the logon name, then the object is re-read by DN so the
        /// search result carries the attributes that GetAttributeValue converts. Any exception is
        /// swallowed and the template is returned with whatever values were set; Name is set only
        /// when the search completes.
        /// </summary>
        public static GeneralLib.DesktopControls.ADPropertiesTemplate LoadTemplateWithValues(string username, string scopeDn, GeneralLib.DesktopControls.ADPropertiesTemplate temp, out string message)
        {
            ScopeManagement scopeMgmt;
            if (GeneralLib.DomainSettings.ConfiguredScopes.ContainsKey(scopeDn.ToLower()))
                scopeMgmt = GeneralLib.DomainSettings.ConfiguredScopes[scopeDn.ToLower()];
            else
                scopeMgmt = null;
            if (scopeMgmt == null)
                scopeMgmt = GetLocalScopeManagement();
            message = string.Empty;
            if (scopeMgmt == null)
                return temp;
            string connectedDC;
            if (scopeMgmt != null)
                connectedDC = GetConnectedDC(scopeMgmt, out message);
            else
                connectedDC = string.Empty;
            string path;
            // With no connected controller the path omits a server, which leaves server selection
            // to the directory client.
            if (!string.IsNullOrEmpty(connectedDC))
                path = string.Format("LDAP://{0}/{1}", connectedDC, scopeMgmt.Scope);
            else
                path = string.Format("LDAP://{0}", scopeMgmt.Scope);
            try
            {
                DirectoryEntry entry = scopeMgmt != null ? new DirectoryEntry(path, scopeMgmt.Username, scopeMgmt.Password) : new DirectoryEntry(path);
                string userDn = GetUserDn(username, entry, out message);
                DirectorySearcher searcher = new DirectorySearcher(entry, string.Format("(distinguishedName={0})", EscapeLdapFilterValue(userDn)));
                using (searcher)
                {
                    SearchResult sr = searcher.FindOne();
                    if (sr != null)
                    {
                        foreach (GeneralLib.DesktopControls.ADPropertiesTabConfig tabConfig in temp.AdPropertyTabs)
                        {
                            foreach (GeneralLib.DesktopControls.ADPropertyParameters param in tabConfig.AdPropertyParams)
                            {
                                param.Value = GetAttributeValue(sr, param.LdapName);
                            }
                        }
                    }
                }
                temp.Name = username;
            }
            catch { }
            return temp;
        }

        #endregion
        #region GetAttributeValue
        /// <summary>
        /// Reads one attribute of a user named by logon name in the given domain, using the same
        /// scope lookup and path building as LoadTemplateWithValues. It returns null when no scope
        /// can be built or on an exception (message then holds the error). It returns string.Empty
        /// when the attribute is absent.
        /// </summary>
        public static object GetAttributeValue(string username, string domain, string attribute, out string message)
        {
            ScopeManagement scope;
            if (DomainSettings.ConfiguredScopes.ContainsKey(domain.ToLower()))
                scope = DomainSettings.ConfiguredScopes[domain.ToLower()];
            else
                scope = null;
            if (scope == null)
                scope = GetLocalScopeManagement();
            message = string.Empty;
            if (scope == null)
                return null;
            string connectedDC;
            if (scope != null)
                connectedDC = GetConnectedDC(scope, out message);
            else
                connectedDC = string.Empty;
            string path;
            if (!string.IsNullOrEmpty(connectedDC))
                path = string.Format("LDAP://{0}/{1}",connectedDC,scope.Scope);
            else
                path = "LDAP://" + scope.Scope;
            try
            {
                DirectoryEntry entry = scope != null ? new DirectoryEntry(path, scope.Username, scope.Password) : new DirectoryEntry(path);
                DirectorySearcher searcher = new DirectorySearcher(entry, string.Format("(distinguishedName={0})", EscapeLdapFilterValue(GetUserDn(username, entry, out message))));
                using (searcher)
                {
                    SearchResult sr = searcher.FindOne();
                    return GetAttributeValue(sr, attribute);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Turns one attribute of a search result into a displayable value, choosing the conversion
        /// by the lowercased attribute name. A missing attribute, an empty name, a null result or
        /// any conversion error all leave the result as string.Empty.
        /// </summary>
        private static object GetAttributeValue(SearchResult sr, string attribute)
        {
            object result = string.Empty;
            try
            {
                if (sr.Properties.Contains(attribute))
                {
                    ResultPropertyValueCollection collection = sr.Properties[attribute];
                    switch (attribute.ToLower())
                    {
                        case "primarygroupid":
                        case "useraccountcontrol":
                        case "logonhours":
                        case "usercertificate":
                            {
                                // All values are joined with commas, so a single-valued
                                // userAccountControl of 512 becomes "512" and several values
                                // become "a,b,c".
                                int length = collection.Count;
                                var list = new List<string>();
                                for (var j = 0; j < length; j++)
                                    list.Add(collection[j].ToString());
                                result = string.Join(",", list.ToArray());
                                break;
                            }

                        case "":
                            break;

                        case "msexchmailboxguid":
                        case "objectguid":
                        case "msexcharchiveguid":
                        case "mailboxguid":
                            {
                                // The raw 16 bytes are turned into the usual hyphenated GUID text.
                                Guid guid = new Guid(collection[0] as byte[]);
                                result = guid.ToString();
                                break;
                            }

                        case "objectsid":
                            {
                                // The binary SID starting at offset 0 is rendered in its "S-1-..."
                                // string form.
                                result = new SecurityIdentifier((collection[0] as byte[]), 0).ToString();
                                break;
                            }

                        case "jpegphoto":
                        case "msexchmailboxsecuritydescriptor":
                            {
                                // The value is treated as a 64-bit FILETIME. A value that lands on
                                // the FILETIME epoch day, such as zero, is shown as "Never"; any
                                // other value is shown as a local date-time string.
                                long value = (long)collection[0];
                                DateTime time = DateTime.FromFileTime(value);
                                if (time.Date == new DateTime(1601, 1, 1))
                                    result = "Never";
                                else
                                    result = time.ToString();
                                break;
                            }

                        case "securityidentifier":
                        case "securityguid":
                        case "schedule":
                        case "exchangesecuritydescriptor":
                            {
                                // Binary values that have no readable form are returned as Base64
                                // text.
                                byte[] data = (byte[])collection[0];
                                result = Convert.ToBase64String(data);
                                break;
                            }

                        default:
                            {
                                // Any other attribute returns its first value as the raw object,
                                // so later values of a multi-valued attribute are dropped.
                                result = collection[0];
                                break;
                            }
                    }
                }
            }
            catch { }
            return result;
        }
        #endregion
        /// <summary>
        /// Finds a user by logon name on the scope's connected controller and loads only
        /// attrsToLoad. The entry and searcher are disposed after FindOne, which returns null when
        /// there is no match. The scope must not be null.
        /// </summary>
        public static SearchResult GetUserSearchResult(string userName, ScopeManagement scopeMgmt, string[] attrsToLoad)
        {
            string path;
            DirectoryEntry obj;
            path = string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeMgmt, out string _), scopeMgmt.Scope);
            obj = new DirectoryEntry(path, scopeMgmt.Username, scopeMgmt.Password);
            // The user name is escaped before it goes into the filter, so characters such as '*'
            // match literally instead of acting as wildcards.
            DirectorySearcher ds = new DirectorySearcher(obj, "(&(objectClass=user)(sAMAccountName=" + EscapeLdapFilterValue(userName) + @"))", attrsToLoad);
            using (obj)
                using (ds)
                    return ds.FindOne();
        }

        /// <summary>
        /// Returns the DN of the first user whose sAMAccountName matches, searching below
        /// rootEntry. It returns null when no user matches or on an error, and then message holds
        /// the exception text.
        /// </summary>
        public static string GetUserDn(string username, DirectoryEntry rootEntry, out string message)
        {
            try
            {
                message = string.Empty;
                DirectorySearcher ds = new DirectorySearcher(rootEntry, "(&(objectClass=user)(sAMAccountName=" + EscapeLdapFilterValue(username) + "))");
                using (ds)
                {
                    SearchResult sr = ds.FindOne();
                    if (sr != null)
                        using (DirectoryEntry entry = sr.GetDirectoryEntry())
                            return entry.Properties["distinguishedName"].Value as string;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Escapes the characters with special meaning in an LDAP filter as a backslash plus two
        /// hex digits. For example, "a*(b)" becomes "a\2a\28b\29". Null and empty input are
        /// returned unchanged; all other characters pass through.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }


        #endregion
        #region Reset Password
        /// <summary>
        /// Sets a new password for the object at objDn without needing the old one, then optionally
        /// applies one follow-up setting. With no scope it binds serverless under the process's own
        /// credentials. result is set to true right after the password commit, before the option
        /// step, so an error in that step still returns true with the error text appended to
        /// message.
        /// </summary>
        public static bool ResetPassword(string objDn, string password, ScopeManagement scopeMgmt, PasswordChangeOptions changeOptions, out string message)
        {
            bool result = false;
            string userDC;
            string connectedDC;
            DirectoryEntry usrObj;
            int val;

            if (scopeMgmt != null)
                userDC = GetConnectedDC(scopeMgmt, out message);
            else
                userDC = string.Empty;
            if (!string.IsNullOrEmpty(userDC))
                connectedDC = userDC;
            else
                connectedDC = string.Empty;

            usrObj = scopeMgmt != null ? new DirectoryEntry("LDAP://" + connectedDC + "/" + objDn, scopeMgmt.Username, scopeMgmt.Password) : new DirectoryEntry("LDAP://" + objDn);
            message = string.Empty;

            try
            {
                // SetPassword is an ADSI method called through Invoke; it is not a property, so it
                // is not written through Properties.
                usrObj.Invoke("SetPassword", password);
                usrObj.CommitChanges();
                message = "Password is successfully changed.";
                result = true;
                switch (changeOptions)
                {
                    case PasswordChangeOptions.UserMustChangePassword:
                        {
                            // A pwdLastSet of 0 marks the password as expired, which makes the
                            // user choose a new one at next logon.
                            usrObj.Properties["pwdLastSet"].Value = 0;
                            message = message + " User must change the password at next logon.";
                            usrObj.CommitChanges();
                            break;
                        }
                    case PasswordChangeOptions.PasswordNeverExpires:
                        {
                            val = (int)usrObj.Properties["userAccountControl"].Value;
                            // 65536 (0x10000) is the "password never expires" flag; OR-ing keeps
                            // every other flag, so 512 becomes 66048.
                            usrObj.Properties["userAccountControl"].Value = val | 65536;
                            message = message + " Password never expires.";
                            usrObj.CommitChanges();
                            break;
                        }
                }
                usrObj.Dispose();
            }
            catch (Exception excp)
            {
                message += excp.Message;
            }
            return result;
        }

        #endregion
        #region Unlock

        /// <summary>
        /// Unlocks the account at objDn by writing 0 to lockoutTime on the connected controller, or
        /// on a serverless binding when no scope is given. message holds the success text or the
        /// exception text.
        /// </summary>
        public static bool Unlock(string objDn, ScopeManagement scopeMgmt, out string message)
        {
            string userDC;
            string connectedDC;
            bool result = false;
            DirectoryEntry usrObj;

            if (scopeMgmt != null)
                userDC = GetConnectedDC(scopeMgmt, out message);
            else
                userDC = string.Empty;
            if (!string.IsNullOrEmpty(userDC))
                connectedDC = userDC;
            else
                connectedDC = string.Empty;

            usrObj = scopeMgmt != null ? new DirectoryEntry("LDAP://" + connectedDC + "/" + objDn, scopeMgmt.Username, scopeMgmt.Password) : new DirectoryEntry("LDAP://" + objDn);
            message = string.Empty;
            try
            {
                usrObj.Properties["lockoutTime"].Value = 0;
                usrObj.CommitChanges();
                message = "User account is unlocked.";
                result = true;
                usrObj.Dispose();
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return result;
        }

        #endregion
        #region Change Password

        /// <summary>
        /// Changes a user's password using the current one, so the directory's own password rules
        /// and history are applied. The user's DN is first resolved from the logon name through a
        /// scope root entry, then the user object is bound on the connected controller. Only a
        /// TargetInvocationException is caught; any other exception propagates to the caller.
        /// </summary>
        public static bool ChangePassword(string username, ScopeManagement scopeMgmt, string currentPassword, string newPassword, out string message)
        {
            bool result = false;
            string userDC;
            string connectedDC;
            string userDn;
            DirectoryEntry usrObj;
            if (scopeMgmt != null)
                userDC = GetConnectedDC(scopeMgmt, out message);
            else
                userDC = string.Empty;
            if (!string.IsNullOrEmpty(userDC))
                connectedDC = userDC;
            else
                connectedDC = string.Empty;

            userDn = GetUserDn(username, GetDirectoryEntry(scopeMgmt, out message), out message);

            usrObj = scopeMgmt != null ? new DirectoryEntry("LDAP://" + connectedDC + "/" + userDn, scopeMgmt.Username, scopeMgmt.Password) : new DirectoryEntry("LDAP://" + userDn);
            message = string.Empty;
            try
            {
                // Invoke wraps failures of the ADSI method in a TargetInvocationException, which
                // is why that type is caught and its inner exception text is used as the message.
                usrObj.Invoke("ChangePassword", currentPassword, newPassword);
                usrObj.CommitChanges();
                message = "Password has been changed successfully";
                result = true;
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                message = ex.InnerException.ToString();
                try
                {
                    string error = message.Substring(message.IndexOf("error code :") + 2, 8);
                    int errorCodeInt = int.Parse(error, System.Globalization.NumberStyles.HexNumber);
                }
                catch { }
            }

            usrObj.Dispose();
            return result;
        }
        #endregion
        #region GetObjectGuidFromDn

        /// <summary>
        /// Maps each given DN to its objectGUID text, searching from one root entry that is bound
        /// once for the whole list. The domain must be a configured scope. A DN that is not found
        /// or fails is left out of the result, and a repeated DN only overwrites its own key.
        /// </summary>
        public static Dictionary<string, string> GetObjectGuidFromDn(List<string> userdnlist, string domain)
        {
            Dictionary<string, string> obj_guid_dn = new Dictionary<string, string>();
            ScopeManagement scopeMgmt = !DomainSettings.ConfiguredScopes.ContainsKey(domain.ToLower()) ? null : DomainSettings.ConfiguredScopes[domain.ToLower()];
            string message = string.Empty;
            string path = string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeMgmt, out message), scopeMgmt.Scope);
            DirectoryEntry rootEntry = new DirectoryEntry(path, scopeMgmt.Username, scopeMgmt.Password);
            foreach (string userName in userdnlist)
            {
                try
                {
                    message = string.Empty;
                    DirectorySearcher ds = new DirectorySearcher(rootEntry, string.Format("(&(objectClass=*)(distinguishedName={0}))", EscapeLdapFilterValue(userName)));
                    using (ds)
                    {
                        SearchResult sr = ds.FindOne();
                        if (sr != null)
                        {
                            DirectoryEntry entry = sr.GetDirectoryEntry();
                            using (entry)
                            {
                                Byte[] dataArray = (byte[])entry.Properties["objectGUID"].Value;
                                Guid guid = new Guid(dataArray);
                                obj_guid_dn[userName] = guid.ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
            }
            return obj_guid_dn;
        }

        #endregion
        #region GetDNFromObjectGuid

        /// <summary>
        /// Maps each GUID string to the DN of the object it names, binding through the
        /// "&lt;GUID=...&gt;" path form on the scope's connected controller. Reading
        /// distinguishedName is what triggers the bind, so a GUID that matches nothing throws there
        /// and is left out of the result. The scope must be configured.
        /// </summary>
        public static Dictionary<string, string> GetDNFromObjectGuid(List<string> objGuidlist, string scope)
        {
            ScopeManagement scopeMgmt = !DomainSettings.ConfiguredScopes.ContainsKey(scope.ToLower()) ? null : DomainSettings.ConfiguredScopes[scope.ToLower()];
            Dictionary<string, string> objDN = new Dictionary<string, string>();
            string message = string.Empty;
            string path;
            string serverIP = GetConnectedDC(scopeMgmt, out message);
            foreach (string item in objGuidlist)
            {
                try
                {
                    path = string.Format("LDAP://{0}/<GUID={1}>", serverIP, item);
                    DirectoryEntry entry = new DirectoryEntry(path, scopeMgmt.Username, scopeMgmt.Password);
                    message = string.Empty;
                    objDN[item] = entry.Properties["distinguishedName"].Value as string;
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
            }
            return objDN;
        }

        #endregion
        #region GetobjectClassAndDNFromObjectGuid
        /// <summary>
        /// Like GetDNFromObjectGuid, but the result is keyed by the object's DN and holds its
        /// schema class name, for example "user" or "group". Two GUIDs that resolve to the same DN
        /// leave one entry, and unresolved GUIDs are skipped.
        /// </summary>
        public static Dictionary<string, string> GetobjectClassAndDNFromObjectGuid(List<string> objGuidlist, string scopeDn)
        {
            Dictionary<string, string> objDNObjClass = new Dictionary<string, string>();
            ScopeManagement scopeMgmt = !DomainSettings.ConfiguredScopes.ContainsKey(scopeDn.ToLower()) ? null : DomainSettings.ConfiguredScopes[scopeDn.ToLower()];
            string message = string.Empty;
            string path;
            string serverIP = GetConnectedDC(scopeMgmt, out message);
            foreach (string item in objGuidlist)
            {
                try
                {
                    path = string.Format("LDAP://{0}/<GUID={1}>", serverIP, item);
                    DirectoryEntry entry = new DirectoryEntry(path, scopeMgmt.Username, scopeMgmt.Password);
                    message = string.Empty;
                    string itemDn = entry.Properties["distinguishedName"].Value as string;
                    objDNObjClass[itemDn] = entry.SchemaClassName;
                }
                catch (Exception ex)
                {
                    message += ex.Message;
                }
            }
            return objDNObjClass;
        }
        #endregion

        #region GetComputers

        /// <summary>
        /// Lists every computer under the given scope DN in a table with one text column per
        /// requested attribute, named as the attribute. Any error is swallowed and the table is
        /// returned with the rows read so far. If the error comes before the search starts, the
        /// table has no columns.
        /// </summary>
        public static DataTable GetAllComputers(ScopeManagement scopeMgmt, string scope)
        {
            string[] attributesReq;
            attributesReq = new string[5];
            attributesReq[0] = "name";
            attributesReq[1] = "objectSid";
            attributesReq[2] = "sAMAccountName";
            attributesReq[3] = "distinguishedName";
            attributesReq[4] = "objectGUID";
            DataTable result = new DataTable("computers");
            try
            {
                string message;
                string bindingPath = string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeMgmt, out message), scope);
                DirectoryEntry obj = new DirectoryEntry(bindingPath, scopeMgmt.Username, scopeMgmt.Password);
                using (obj)
                {
                    DirectorySearcher searcher = new DirectorySearcher(obj, "(&(objectClass=Computer))", attributesReq);
                    using (searcher)
                    {
                        // Setting a page size makes the search page through results, so the result
                        // count is not capped at the server's per-query limit.
                        searcher.PageSize = 1000;
                        foreach (string value in attributesReq)
                            result.Columns.Add(value);
                        using (SearchResultCollection src = searcher.FindAll())
                        {
                            foreach (SearchResult item in src)
                            {
                                List<string> rowValues = new List<string>();
                                foreach (string attribute in attributesReq)
                                    rowValues.Add(GeneralLib.ADUtil.LDAPUtil.GetPropertyValue(item, attribute).ToString());
                                result.Rows.Add(rowValues.ToArray());
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;

        }

        #endregion

        #region GetADObjProperties

        /// <summary>
        /// Gets the objects of a type under scope: only the property columns when keyword is null, all objects when empty, else the objects whose name starts with keyword
        /// </summary>
        public static DataTable GetADObjProperties(string scope, ObjectType objectType, string keyword, ScopeManagement scopeMgmt)
        {
            // Each row holds these three properties; a property missing from a result leaves its
            // cell as DBNull.
            string[] properties = new string[] { "name", "distinguishedName", "objectGUID" };
            DataTable result = new DataTable(objectType.ToString());
            foreach (string property in properties)
                result.Columns.Add(property);
            if (keyword == null)
                return result;
            string message;
            string typeQuery = GeneralLib.ADUtil.ReportUtil.GetObjectTypeQuery(objectType);
            // When ReportUtil gives no filter for the type, it falls back to objectCategory with
            // the enum name, for example "(objectCategory=User)".
            if (string.IsNullOrEmpty(typeQuery))
                typeQuery = string.Format("(objectCategory={0})", objectType);
            DirectoryEntry entry = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeMgmt, out message), scope), scopeMgmt.Username, scopeMgmt.Password);
            using (entry)
            using (DirectorySearcher searcher = new DirectorySearcher(entry, string.Format("(&{0}(name={1}*))", typeQuery, EscapeLdapFilterValue(keyword)), properties))
            {
                searcher.PageSize = 1000;
                using (SearchResultCollection src = searcher.FindAll())
                {
                    foreach (SearchResult sr in src)
                    {
                        DataRow row = result.NewRow();
                        foreach (string property in properties)
                            if (sr.Properties.Contains(property))
                                row[property] = sr.Properties[property][0] is byte[] ? new Guid((byte[])sr.Properties[property][0]).ToString() : sr.Properties[property][0].ToString();
                        result.Rows.Add(row);
                    }
                }
            }
            return result;
        }

        #endregion

        #region Global Catalog
        /// <summary>
        /// Counts objects of the given category by enumerating a paged search that loads only
        /// attribute names. The count is stored in ObjectsCountCache under the domain's name
        /// attribute, and later calls for that domain return the stored value without searching.
        /// Any exception, including a null scope, is swallowed and 0 is returned.
        /// </summary>
        public static int GetObjectsCount(ObjectType objectType, ScopeManagement scopeManagement)
        {
            int count = 0;
            try
            {
                string message = string.Empty;
                string server;
                DirectoryEntry rootEntry;
                server = GetConnectedDC(scopeManagement, out message);

                rootEntry = scopeManagement == null ? Domain.GetCurrentDomain().GetDirectoryEntry() : new DirectoryEntry(string.Format("LDAP://{0}/{1}", server, scopeManagement.Scope), scopeManagement.Username, scopeManagement.Password);
                using(rootEntry)
                {
                    string domainName = rootEntry.Properties["name"][0].ToString();
                    if (ObjectsCountCache.ContainsKey(domainName))
                        count = ObjectsCountCache[domainName];
                    else
                    {
                        DirectorySearcher rootSearcher = new DirectorySearcher(rootEntry, string.Format("(objectCategory={0})", objectType), new[] { "name" });
                        using (rootSearcher)
                        {
                            rootSearcher.PageSize = 1000;
                            // CacheResults false and PropertyNamesOnly true keep the client from
                            // holding every result and its values, since only the number of
                            // results is used.
                            rootSearcher.CacheResults = false;
                            rootSearcher.PropertyNamesOnly = true;
                            using (SearchResultCollection objCols = rootSearcher.FindAll())
                            {
                                foreach (SearchResult found in objCols)
                                    count++;
                            }
                        }
                        ObjectsCountCache[domainName] = count;
                    }
                }
            }
            catch
            { }
            return count;
        }

        #endregion
        #region EnableDisableAcc

        /// <summary>
        /// Sets or clears the disable bit of userAccountControl on the object at objDn and commits
        /// it. With a scope given, it stores the connected controller in that scope's ConnectedDC,
        /// changing the caller's object. It returns true only after a successful commit.
        /// </summary>
        public static bool EnableDisableAcc(string objDn, bool enable, ScopeManagement scopeMgmt, out string message)
        {
            bool result = false;
            if (scopeMgmt != null)
                scopeMgmt.ConnectedDC = GetConnectedDC(scopeMgmt, out message);

            DirectoryEntry usrObj = scopeMgmt != null ? new DirectoryEntry("LDAP://" + scopeMgmt.ConnectedDC + "/" + objDn, scopeMgmt.Username, scopeMgmt.Password) : new DirectoryEntry("LDAP://" + objDn);
            using (usrObj)
            {
                try
                {
                    int accountControl = (int)usrObj.Properties["userAccountControl"].Value;
                    if (enable)
                    {
                        // 0x0002 is the account-disabled flag. Clearing it turns 514 into 512 and
                        // setting it turns 512 into 514; all other flags are kept.
                        usrObj.Properties["userAccountControl"].Value = accountControl & ~0x0002;
                        message = "Account is enabled.";
                    }
                    else
                    {
                        usrObj.Properties["userAccountControl"].Value = accountControl | 0x0002;
                        message = "Account is disabled.";
                    }
                    usrObj.CommitChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                }
            }
            return result;
        }
        #endregion
        #region PasswordPolicy

        /// <summary>
        /// Reads every fine-grained password settings object under the scope and maps each returned
        /// attribute onto a PasswordPolicyInfo by its lowercased name. Attributes not listed in the
        /// switch are ignored. If converting one attribute throws, the loop over that object's
        /// attributes stops, and the object is still added with only the fields set before the
        /// error.
        /// </summary>
        public static List<PasswordPolicyInfo> GetPolicies(ScopeManagement scopeManagement)
        {
            string message = string.Empty;
            List<PasswordPolicyInfo> ppis = new List<PasswordPolicyInfo>();
            TimeSpan ts;

            DirectoryEntry adSearchRoot = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeManagement, out message), scopeManagement.Scope),
                scopeManagement.Username, scopeManagement.Password);

            string ldapFilter = "(objectclass=msDS-PasswordSettings)";
            using (DirectorySearcher adSearch = new DirectorySearcher(adSearchRoot, ldapFilter))
            {
                adSearch.PageSize = 10000;
                SearchResultCollection results = adSearch.FindAll();
                PasswordPolicyInfo ppi;
                IDictionaryEnumerator propEnumerator;
                foreach (SearchResult pso in results)
                {
                    ppi = new PasswordPolicyInfo();
                    propEnumerator = pso.Properties.GetEnumerator();
                    while (propEnumerator.MoveNext())
                    {
                        try
                        {
                            ppi.ADSPath = pso.Path;
                            switch (propEnumerator.Key.ToString().ToLower())
                            {
                                case "msds-psoappliesto":
                                    {
                                        int numUsers = pso.Properties["msDS-PSOAppliesTo"].Count;
                                        for (int n = 0; n < numUsers; ++n)
                                            ppi.AppliedObjs.Add(pso.Properties["msDS-PSOAppliesTo"][n].ToString());
                                        break;
                                    }

                                case "msds-maximumpasswordage":
                                    {
                                        // Stored intervals are negative tick counts. For example,
                                        // -36288000000000 ticks is -42 days, which is stored as
                                        // 42.
                                        ts = TimeSpan.FromTicks(Convert.ToInt64((propEnumerator.Value as ResultPropertyValueCollection)[0]));
                                        if (ts.Days < 0)
                                            ppi.MaxPasswordAge = -ts.Days;
                                        else
                                            ppi.MaxPasswordAge = ts.Days;
                                        break;
                                    }

                                case "msds-lockoutduration":
                                    {
                                        // Lockout intervals are kept in whole minutes;
                                        // -18000000000 ticks is -30 minutes, which becomes 30.
                                        ts = TimeSpan.FromTicks(Convert.ToInt64((propEnumerator.Value as ResultPropertyValueCollection)[0]));
                                        if (ts.TotalMinutes < 0)
                                            ppi.LockoutDuration = -(int)ts.TotalMinutes;
                                        else
                                            ppi.LockoutDuration = (int)ts.TotalMinutes;
                                        break;
                                    }

                                case "msds-lockoutobservationwindow":
                                    {
                                        ts = TimeSpan.FromTicks(Convert.ToInt64((propEnumerator.Value as ResultPropertyValueCollection)[0]));
                                        if (ts.TotalMinutes < 0)
                                            ppi.LockoutObservation = -(int)ts.TotalMinutes;
                                        else
                                            ppi.LockoutObservation = (int)ts.TotalMinutes;
                                        break;
                                    }

                                case "msds-minimumpasswordage":
                                    {
                                        ts = TimeSpan.FromTicks(Convert.ToInt64((propEnumerator.Value as ResultPropertyValueCollection)[0]));
                                        if (ts.Days < 0)
                                            ppi.MinPasswordAge = -ts.Days;
                                        else
                                            ppi.MinPasswordAge = ts.Days;
                                        break;
                                    }

                                case "name":
                                    {
                                        ppi.PolicyName = (propEnumerator.Value as ResultPropertyValueCollection)[0].ToString();
                                        break;
                                    }

                                case "msds-passwordcomplexityenabled":
                                    {
                                        ppi.PasswordComplexity = Convert.ToBoolean((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "msds-passwordhistorylength":
                                    {
                                        ppi.PasswordHistoryLength = Convert.ToInt32((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "msds-passwordreversibleencryptionenabled":
                                    {
                                        ppi.ReversibleEncryption = Convert.ToBoolean((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "msds-passwordsettingsprecedence":
                                    {
                                        ppi.Precedence = Convert.ToInt32((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "msds-minimumpasswordlength":
                                    {
                                        ppi.MinPasswordLength = Convert.ToInt32((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "msds-lockoutthreshold":
                                    {
                                        ppi.LockoutThreshold = Convert.ToInt32((propEnumerator.Value as ResultPropertyValueCollection)[0]);
                                        break;
                                    }

                                case "description":
                                    {
                                        ppi.Description = (propEnumerator.Value as ResultPropertyValueCollection)[0].ToString();
                                        break;
                                    }
                            }
                        }
                        catch
                        {
                            break;
                        }
                    }
                    ppis.Add(ppi);
                }
            }
            return ppis;
        }

        /// <summary>
        /// Reads the domain-wide password and lockout settings from the attributes of the scope's
        /// root object on the connected controller. Large intervals are unpacked by LargeInteger
        /// and made positive with Math.Abs, as days for password ages and minutes for lockout
        /// times. Count values are parsed from text. The scope must not be null.
        /// </summary>
        public static PasswordPolicyInfo GetLocalPasswordPolicy(ScopeManagement scopeManagement)
        {
            PasswordPolicyInfo ppi = new PasswordPolicyInfo();
            string message = string.Empty;
            DirectoryEntry rootEntry = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeManagement, out message), scopeManagement.Scope), scopeManagement.Username, scopeManagement.Password);

            using (rootEntry)
            {
                int val = 0;
                ppi.LockoutDuration = (int)Math.Abs(TimeSpan.FromTicks(LargeInteger(rootEntry.Properties["lockoutduration"].Value)).TotalMinutes);
                ppi.LockoutObservation = (int)Math.Abs(TimeSpan.FromTicks(LargeInteger(rootEntry.Properties["lockoutobservationwindow"].Value)).TotalMinutes);
                if (int.TryParse(rootEntry.Properties["lockoutthreshold"].Value.ToString(), out val))
                    ppi.LockoutThreshold = val;
                // maxPwdAge of -36288000000000 ticks is -42 days, which is stored as 42.
                ppi.MaxPasswordAge = (int)Math.Abs(TimeSpan.FromTicks(LargeInteger(rootEntry.Properties["maxpwdage"].Value)).TotalDays);
                ppi.MinPasswordAge = (int)Math.Abs(TimeSpan.FromTicks(LargeInteger(rootEntry.Properties["minpwdage"].Value)).TotalDays);
                if (int.TryParse(rootEntry.Properties["minpwdlength"].Value.ToString(), out val))
                    ppi.MinPasswordLength = val;
                if (int.TryParse(rootEntry.Properties["pwdhistorylength"].Value.ToString(), out val))
                    ppi.PasswordHistoryLength = val;
                ppi.PasswordHistoryLength = (int)rootEntry.Properties["pwdhistorylength"].Value;
            }
            return ppi;
        }

        /// <summary>A large integer as ADSI gives it: an IADsLargeInteger COM object from an entry's properties, a long from a search.</summary>
        private static long LargeInteger(object value)
        {
            if (value is long)
                return (long)value;
            // The COM object exposes the two 32-bit halves through late-bound properties, so they
            // are read by reflection.
            int high = (int)value.GetType().InvokeMember("HighPart", System.Reflection.BindingFlags.GetProperty, null, value, null);
            int low = (int)value.GetType().InvokeMember("LowPart", System.Reflection.BindingFlags.GetProperty, null, value, null);
            // The low half is widened as unsigned so its top bit does not sign-extend: high 0 with
            // low -1 gives 4294967295, and high -1 with low 0 gives -4294967296.
            return ((long)high << 32) + (uint)low;
        }

        /// <summary>
        /// Returns the DN of the password settings object that applies to objDn, or an empty string
        /// when none applies. Binding or refresh errors are not caught and reach the caller.
        /// </summary>
        public static string GetResolvedPolicy(string objDn, ScopeManagement scopeManagement)
        {
            string resolvedPolicyDn = string.Empty;
            string message = string.Empty;
            DirectoryEntry entry = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeManagement, out message), objDn), scopeManagement.Username, scopeManagement.Password);
            // msDS-ResultantPSO is computed on request rather than stored, so it has to be asked
            // for by name with RefreshCache before Properties can hold it.
            entry.RefreshCache(new string[] { "msDS-ResultantPSO" });

            try
            {
                resolvedPolicyDn = entry.Properties["msDS-ResultantPSO"][0].ToString();
            }
            catch { }

            return resolvedPolicyDn;
        }
        #endregion
        #region LogOnName

        /// <summary>
        /// Returns the sAMAccountName of every object under the scope whose ldapAttr equals
        /// attrValue. Only the value is escaped; the attribute name goes into the filter as given.
        /// On an error the list gathered so far is returned and message holds the exception text.
        /// </summary>
        public static List<string> LogOnName(ScopeManagement scopeManagement, string ldapAttr, string attrValue, out string message)
        {
            List<string> objs = new List<string>();
            try
            {
                DirectoryEntry entry = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeManagement, out message), scopeManagement.Scope),
                    scopeManagement.Username, scopeManagement.Password);
                DirectorySearcher ds = new DirectorySearcher(entry, string.Format("({0}={1})", ldapAttr, EscapeLdapFilterValue(attrValue)));
                foreach (SearchResult obj in ds.FindAll())
                    objs.Add(obj.Properties["sAMAccountName"][0].ToString());
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return objs;
        }

        #endregion

        #region GetDNFromCN

        /// <summary>
        /// Returns the adspath of the object whose distinguishedName equals userDn under the scope.
        /// When nothing matches, FindOne returns null and the property access throws, so the result
        /// stays empty and message holds the error.
        /// </summary>
        public static string GetDNFromCN(string userDn, ScopeManagement scopeMgmt, out string message)
        {
            string adsPath = string.Empty;
            try
            {
                DirectoryEntry entry = new DirectoryEntry(string.Format("LDAP://{0}/{1}", GetConnectedDC(scopeMgmt, out message), scopeMgmt.Scope),
                scopeMgmt.Username, scopeMgmt.Password);
                DirectorySearcher searcher = new DirectorySearcher(entry, string.Format("(distinguishedName={0})", EscapeLdapFilterValue(userDn)));
                using (searcher)
                    adsPath = searcher.FindOne().Properties["adspath"][0].ToString();
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return adsPath;
        }
        #endregion

        /// <summary>
        /// Runs before any static member is used, so both caches exist before GetConnectedDC or
        /// GetObjectsCount read them.
        /// </summary>
        static ADCommonMethods()
        {
            ScopesWithConnectedDC = new Dictionary<string, string>();
            ObjectsCountCache = new Dictionary<string, int>();
        }

        /// <summary>
        /// Maps a domain's name attribute to the object count found for it by GetObjectsCount.
        /// Entries live for the rest of the process.
        /// </summary>
        private static Dictionary<string, int> ObjectsCountCache;
    }
}
