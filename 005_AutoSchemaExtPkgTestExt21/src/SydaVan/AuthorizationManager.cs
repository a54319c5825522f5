using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using ADLibrary;
using GeneralLib.ADUtil;
using GeneralLib;
using System.Security.Principal;
using System.Text.RegularExpressions;


namespace SydaVan
{
    /// <summary>
    /// Class containing functionality for authentication and authorization
    /// </summary>
    public class AuthorizationManager
    {
        /// <summary>
        /// configuration object containing application
        /// level settings
        /// </summary>
        public static SelfServiceComman.AccountManagement accountManagement = new SelfServiceComman.AccountManagement();

        /// <summary>
        /// check wheter teh provide user name exists in Directory.
        /// </summary>
        /// <param name="userName">user name to check</param>
        /// <param name="scopeManagement">ldap scope of Directory</param>
        /// <param name="message">exception message if any</param>
        /// <returns>True if the user name exists in scope of Directory.</returns>
        public static bool IsValidUser(string userName, ScopeManagement scopeManagement, out string message)
        {
            //variable
            bool valid = false;
            // retrieve the connected dc
            message = string.Empty;
            string dc = ADCommonMethods.GetConnectedDC(scopeManagement, out message);

            // find the user in the provided scope
            string ldapPath = string.Format(@"LDAP://{0}{1}", (string.IsNullOrEmpty(dc) ? string.Empty : (dc + @"/")), scopeManagement.Scope);
            try
            {
                using (DirectoryEntry dirEntry = new DirectoryEntry(ldapPath, scopeManagement.Username, scopeManagement.Password))
                {
                    DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);

                    dirSearcher.Filter = string.Format("(|(mail={0})(mailNickname={0})(userPrincipalName={0})(sAMAccountName={0})(proxyAddresses=smtp:{0})(proxyAddresses={0})(objectGuid={0})(scopedSAMAccountName={0}))", EscapeLdapFilterValue(userName));
                    SearchResult result = dirSearcher.FindOne();
                    if (result != null)
                    {
                        Guid objectGuid = new Guid(result.Properties["objectguid"][0] as byte[]);
                        objectGuid.ToString();
                        valid = true;
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return valid;
        }

        /// <summary>
        /// Check whether the provided userName belongs to HelpDesk roles or groups
        /// </summary>
        /// <param name="userName">user name to check</param>
        /// <param name="scopeManagement">ldap scope of Directoty</param>
        /// <param name="message">information about the result</param>
        /// <returns>true if valid</returns>
        public static bool IsValidHelpDesk(string userName, ScopeManagement scopeManagement, out string message)
        {
            //declaration
            SelfServiceComman.AccountManagement accountManagement;
            List<string> listPossibleOccurances;
            List<string> listUserDns;
            //initialize
            message = string.Empty;
            bool valid = false;

            if (!IsValidUser(userName, scopeManagement, out message))
            {
                message = "User not found in directory.";
                return valid;
            }
            // load AccountManagement object for current scope
            accountManagement = SelfServiceComman.AccountManagement.Load(scopeManagement.Scope);

            //get list of possible occurances of help desk members
            listPossibleOccurances = GetPossibleUserOccurances(userName, scopeManagement, false, accountManagement.hdMgrObj.allowDirectMembersToAccessHD);

            //convert list of user DNs
            listUserDns = new List<string>();
            foreach (string helpdeskRole in accountManagement.hdMgrObj.helpdeskRolesDic.Keys.ToList())
            {
                listUserDns.AddRange(helpdeskRole.Split(';'));
            }
            listUserDns = ADCommonMethods.GetDNFromObjectGuid(listUserDns, scopeManagement.Scope).Values.ToList();

            // domain administrators are help desk members too
            listUserDns.AddRange(GetDomainAdmins(scopeManagement, out message).Keys.ToList());

            valid = listPossibleOccurances.Intersect(listUserDns, new ExtendedStringComparer(false)).Count() > 0;
            if (!valid)
                message = "HelpDesk user is invalid";

            return valid;
        }

        /// <summary>
        /// Get the group and all groups it belongs to through its token groups
        /// </summary>
        /// <param name="groupName">common name of the group</param>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="addGroupDn">add the dn of the group itself</param>
        /// <param name="message">exception information</param>
        /// <returns>dns of the found groups</returns>
        private static List<string> GetTokenGroupsOfGroup(string groupName, ScopeManagement scopeManagement, bool addGroupDn, out string message)
        {
            List<string> groupDns = new List<string>();
            string dc = ADCommonMethods.GetConnectedDC(scopeManagement, out message);
            string ldapPath = string.Format(@"LDAP://{0}{1}", (string.IsNullOrEmpty(dc) ? string.Empty : (dc + @"/")), scopeManagement.Scope);
            try
            {
                DirectoryEntry rootEntry = new DirectoryEntry(ldapPath, scopeManagement.Username, scopeManagement.Password);
                DirectorySearcher groupSearcher = new DirectorySearcher(rootEntry, "(&(objectClass=group)(cn=" + EscapeLdapFilterValue(groupName) + "))", new string[] { "distinguishedName" });
                SearchResult groupResult = groupSearcher.FindOne();
                if (groupResult != null)
                {
                    if (addGroupDn)
                    {
                        groupDns.Add(LDAPUtil.GetPropertyValue(groupResult, "distinguishedName").ToString());
                    }
                    DirectoryEntry groupEntry = groupResult.GetDirectoryEntry();
                    groupEntry.RefreshCache(new string[] { "tokenGroups" });
                    foreach (byte[] sidBytes in groupEntry.Properties["tokenGroups"])
                    {
                        SecurityIdentifier sid = new SecurityIdentifier(sidBytes, 0);
                        DirectorySearcher sidSearcher = new DirectorySearcher(rootEntry, "(objectSid=" + sid.Value + ")", new string[] { "distinguishedName" });
                        SearchResult sidResult = sidSearcher.FindOne();
                        if (sidResult != null)
                        {
                            groupDns.Add((string)sidResult.Properties["distinguishedName"][0]);
                        }
                    }
                }
                else
                {
                    message = "No group found.";
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return groupDns;
        }

        /// <summary>
        /// Get the group and its direct members
        /// </summary>
        /// <param name="groupName">common name of the group</param>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="addGroupDn">add the dn of the group itself</param>
        /// <param name="message">exception information</param>
        /// <returns>dns of the group and its members</returns>
        private static List<string> GetDirectMembersOfGroup(string groupName, ScopeManagement scopeManagement, bool addGroupDn, out string message)
        {
            List<string> groupDns = new List<string>();

            string dc = ADCommonMethods.GetConnectedDC(scopeManagement, out message);
            string ldapPath = string.Format(@"LDAP://{0}{1}", (string.IsNullOrEmpty(dc) ? string.Empty : (dc + @"/")), scopeManagement.Scope);

            try
            {
                DirectoryEntry rootEntry = new DirectoryEntry(ldapPath, scopeManagement.Username, scopeManagement.Password);
                DirectorySearcher groupSearcher = new DirectorySearcher(rootEntry, "(&(objectClass=group)(cn=" + EscapeLdapFilterValue(groupName) + "))", new string[] { "distinguishedName", "member" });
                SearchResult groupResult = groupSearcher.FindOne();
                if (groupResult != null)
                {
                    if (addGroupDn)
                    {
                        groupDns.Add(LDAPUtil.GetPropertyValue(groupResult, "distinguishedName").ToString());
                    }
                    groupDns.AddRange(LDAPUtil.GetPropertyValue(groupResult, "member").ToString().Split(';'));
                }
                else
                {
                    message = "No group found.";
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return groupDns;
        }

        /// <summary>
        /// escapes the characters that change the structure of an ldap filter
        /// </summary>
        /// <param name="value">value to put into a filter</param>
        /// <returns>escaped value</returns>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace("\\", @"\5c").Replace("*", @"\2a").Replace("(", @"\28").Replace(")", @"\29").Replace("\0", @"\00");
        }

        /// <summary>
        /// Get request members those who belongs to module request members group
        /// </summary>
        /// <param name="helpdesk">Helpdesk Domain Name</param>
        /// <param name="requestMembers">Domain Names of username search accounts for request account</param>
        /// <param name="scopeManagement">Scope to search</param>
        /// <param name="message">exception info</param>
        /// <returns>valid request members</returns>
        public static List<string> ValidRequestMembers(string helpdesk, List<string> requestMembers, ScopeManagement scopeManagement,
            out string message)
        {
            List<string> validRequestMembers = new List<string>();
            // initialize
            message = string.Empty;
            string requestGroup = string.Empty;
            foreach (string groupDns in accountManagement.hdMgrObj.helpdeskRolesDic.Keys)
            {
                if (groupDns.Split(';').ToList().Contains(helpdesk))
                    requestGroup = groupDns;
                if (!string.IsNullOrEmpty(requestGroup))
                {
                    string requestGroupMembers = accountManagement.hdMgrObj.helpdeskRolesDic[requestGroup];
                    // for each user in request group
                    foreach (string groupName in requestGroupMembers.Split(';'))
                    {
                        //for each request member to check
                        foreach (string userDn in requestMembers)
                        {
                            if (groupName.Equals(userDn, StringComparison.InvariantCultureIgnoreCase))
                            {
                                validRequestMembers.Add(userDn);
                            }
                            else if (GetNestedGroups(groupName, scopeManagement, out message).Contains(userDn, StringComparer.InvariantCultureIgnoreCase))
                            {
                                validRequestMembers.Add(userDn);
                            }
                        }
                    }
                }
            }
            return validRequestMembers;
        }

        private static List<string> GetNestedGroups(string parentGroupName, ScopeManagement scopeManagement, out string message)
        {
            List<string> nestedGrps = new List<string>();
            using (DirectoryEntry de = ADCommonMethods.GetDirectoryEntry(scopeManagement, out message))
            {
                if (de != null)
                {
                    DirectorySearcher searcher = new DirectorySearcher(de);
                    string filter = string.Format("(&(objectcategory=group)(memberof:1.2.840.113556.1.4.1941:={0}))", EscapeLdapFilterValue(parentGroupName));
                    searcher.Filter = filter;
                    searcher.PropertiesToLoad.Add("distinguishedname");
                    searcher.PropertiesToLoad.Add("Member");
                    try
                    {
                        using (SearchResultCollection results = searcher.FindAll())
                        {
                            foreach (SearchResult result in results)
                            {
                                foreach (string member in result.Properties["member"])
                                {
                                    if (member.Contains(parentGroupName) && !nestedGrps.Contains(result.Properties["distinguishedName"][0].ToString()))
                                    {
                                        nestedGrps.Add(result.Properties["distinguishedName"][0].ToString());
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                }
            }

            return nestedGrps;
        }

        /// <summary>
        /// check whether user has self service rights
        /// </summary>
        /// <param name="username">user name to check</param>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="message">exception information</param>
        /// <returns>true if has self service right</returns>
        public static bool HasSelfService(string username, ScopeManagement scopeManagement, out string message)
        {
            //variable
            bool valid;
            SelfServiceComman.AccountManagement accountManagement;
            //initialize
            List<string> userAllOccurances = new List<string>();
            List<string> selfServiceMembersDns = new List<string>();
            try
            {
                message = string.Empty;
                //load accountManagement for current scope
                accountManagement = SelfServiceComman.AccountManagement.Load(scopeManagement.Scope);
                //get user all occurances
                List<string> userAllOccurancesOriginal = GetPossibleUserOccurances(username, scopeManagement, false, true);
                userAllOccurances = userAllOccurancesOriginal.ConvertAll(p => p.ToLower());
                selfServiceMembersDns = ADCommonMethods.GetobjectClassAndDNFromObjectGuid(accountManagement.ssSelfService.ListSelfService, scopeManagement.Scope).Keys.ToList().ConvertAll(p => p.ToLower());
                valid = userAllOccurances.Intersect(selfServiceMembersDns).Count() > 0;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
            return valid;
        }

        /// <summary>
        /// check whether user has self help desk rights
        /// </summary>
        /// <param name="username">user name to check</param>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="message">exception information</param>
        /// <returns>True if the user has help desk rights; otherwise; false</returns>
        public static bool HasHelpDesk(string username, ScopeManagement scopeManagement, out string message)
        {
            //variable
            bool valid = false;
            SelfServiceComman.AccountManagement accountManagement;
            //for catch the exception
            message = string.Empty;
            //load accountManagement for current scope
            accountManagement = SelfServiceComman.AccountManagement.Load(scopeManagement.Scope);
            //load all possible occurances
            List<string> userAllOccurancesOriginal = GetPossibleUserOccurances(username, scopeManagement, !accountManagement.hdMgrObj.allowAllChildToHDRequest, accountManagement.hdMgrObj.allowDirectMembersToHDRequest);
            List<string> userAllOccurances = userAllOccurancesOriginal.ConvertAll(p => p.ToLower());
            //convert Guids to DNs of HelpDesk Roles
            Dictionary<string, string> hdRoleDn = GetDnDicFromGuidDic(accountManagement.hdMgrObj.helpdeskRolesDic, scopeManagement);
            foreach (var hd in hdRoleDn)
            {
                List<string> helpDeskMembersOriginal = hd.Value.Split(';').ToList();
                List<string> helpDeskMembers = helpDeskMembersOriginal.ConvertAll(p => p.ToLower());
                if (helpDeskMembers.Intersect(userAllOccurances).Count() > 0)
                {
                    valid = true;
                    break;
                }
            }
            return valid;
        }

        /// <summary>
        /// Judage whether userName and password is login to validate
        /// </summary>
        /// <param name="userName">"sAMAccountName": login name to search desk</param>
        /// <param name="password">login password</param>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="message">exception information</param>
        /// <returns>true if user credentials is valid; othersie false</returns>
        public static bool IsLogin(string userName, string password, ScopeManagement scopeManagement, out string message)
        {
            //variable
            bool login = false;
            // get the connected domain controller
            message = string.Empty;
            string dc = ADCommonMethods.GetConnectedDC(scopeManagement, out message);

            // construct the ldap path to search all properties of the user object
            string ldapPath = string.Format(@"LDAP://{0}{1}", (string.IsNullOrEmpty(dc) ? string.Empty : (dc + @"/")), scopeManagement.Scope);
            SearchResult sr = null;

            try
            {
                // get the ldap connection
                using (DirectoryEntry dirEntry = new DirectoryEntry(ldapPath, userName, password))
                {
                    DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);

                    //search in connected scope
                    dirSearcher.Filter = string.Format("(&(objectCategory=person)(objectClass=user)(sAMAccountName={0}))", EscapeLdapFilterValue(userName));
                    sr = dirSearcher.FindOne();
                    if (sr != null)
                    {
                        Guid objectGuid = new Guid(sr.Properties["objectguid"][0] as byte[]);
                        objectGuid.ToString();
                        login = true;
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }

            return login;
        }

        /// <summary>
        /// To check if the user desk have permission to operation inputted by user and return true; othersie return false.
        /// </summary>
        /// <param name="helpdeskName">laber of HelpDesk</param>
        /// <param name="userName">To search desk of user</param>
        /// <param name="scopeMgmt">Searching scope</param>
        /// <param name="message">exception information</param>
        /// <returns>true if userName has helpdesk</returns>
        public static bool HavePermission(string helpdeskName, string userName, ScopeManagement scopeMgmt, out string message)
        {
            //variable
            bool valid = false;
            SelfServiceComman.AccountManagement accountManagement;
            //initialize
            message = string.Empty;
            //load accountManagement for current scope
            accountManagement = SelfServiceComman.AccountManagement.Load(scopeMgmt.Scope);
            //convert the guids of the helpdesk roles into dns
            Dictionary<string, string> dicHelpdeskMembersRole = GetDnDicFromGuidDic(accountManagement.hdMgrObj.helpdeskRolesDic, scopeMgmt);
            List<string> userAllOccurances = GetPossibleUserOccurances(userName, scopeMgmt, !accountManagement.hdMgrObj.allowAllChildToHDRequest, accountManagement.hdMgrObj.allowDirectMembersToHDRequest);
            List<string> userHelpDeskRole = GetPossibleHelpDeskOccurances(helpdeskName, scopeMgmt, accountManagement.hdMgrObj.allowAllChildToHDRequest);
            foreach (var item in dicHelpdeskMembersRole)
            {

                List<string> listHelpdeskNames = item.Key.Split(';').ToList();
                List<string> lowerHelpdeskNames = listHelpdeskNames.ConvertAll(p => p.ToLower());
                if (lowerHelpdeskNames.Intersect(userHelpDeskRole.ConvertAll(p => p.ToLower())).Count() <= 0)
                    continue;
                List<string> listRequestMembers = item.Value.Split(';').ToList();
                List<string> lowerRequestMembers = listRequestMembers.ConvertAll(p => p.ToLower());
                if (lowerRequestMembers.Intersect(userAllOccurances.ConvertAll(p => p.ToLower())).Count() <= 0)
                    continue;
                valid = true;
                break;
            }
            return valid;
        }

        /// <summary>
        /// change guids dictionary to dns dictionary
        /// </summary>
        /// <param name="dicGuids">dictionary of guids separated by ';'</param>
        /// <param name="scopeMgmt">scope to search in</param>
        /// <returns>dictionary of dns separated by ';'</returns>
        public static Dictionary<string, string> GetDnDicFromGuidDic(Dictionary<string, string> dicGuids, ScopeManagement scopeMgmt)
        {
            List<string> guids = new List<string>();
            foreach (KeyValuePair<string, string> guidsPair in dicGuids)
            {
                guids = guids.Union(guidsPair.Key.Split(';')).ToList();
                guids = guids.Union(guidsPair.Value.Split(';')).ToList();
            }
            Dictionary<string, string> dnsDic = ADCommonMethods.GetDNFromObjectGuid(guids, scopeMgmt.Scope);
            Dictionary<string, string> dicDns = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> guidsPair in dicGuids)
            {
                List<string> keys = new List<string>();
                foreach (string key in guidsPair.Key.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(key))
                        keys.Add(dnsDic[key]);
                }
                List<string> values = new List<string>();
                foreach (string value in guidsPair.Value.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(value))
                        values.Add(dnsDic[value]);
                }
                dicDns[string.Join(";", keys.ToArray())] = string.Join(";", values.ToArray());
            }
            return dicDns;
        }

        /// <summary>
        /// get the names of possible help desk groups of user
        /// </summary>
        /// <param name="helpDeskName">helpDeskName</param>
        /// <param name="scopeMgmt">scope to search in</param>
        /// <param name="dirGroups">load the direct members only</param>
        /// <returns>dns of the help desk groups</returns>
        public static List<string> GetPossibleHelpDeskOccurances(string helpDeskName, ScopeManagement scopeMgmt, bool dirGroups)
        {
            string message = string.Empty;
            return dirGroups ? GetDirectMembersOfGroup(helpDeskName, scopeMgmt, true, out message) : GetTokenGroupsOfGroup(helpDeskName, scopeMgmt, true, out message);
        }

        /// <summary>
        /// get the name of all help desk occurances of given user ie nested group names
        /// </summary>
        /// <param name="userName">user name to search</param>
        /// <param name="scopeMgmt">scope to search in</param>
        /// <param name="dirParentOnly">load the direct parent container only</param>
        /// <param name="dirGroups">load the direct groups only</param>
        /// <returns>dns of the user, its groups and parent containers</returns>
        public static List<string> GetPossibleUserOccurances(string userName, ScopeManagement scopeMgmt, bool dirParentOnly, bool dirGroups)
        {
            List<string> userMemberOf = new List<string>();
            SearchResult userResult = ADCommonMethods.GetUserSearchResult(userName, scopeMgmt, new string[] { "memberof", "distinguishedname" });
            //get members groups only
            string dirParent = LDAPUtil.GetPropertyValue(userResult, "distinguishedname").ToString();
            userMemberOf = LDAPUtil.GetPropertyValue(userResult, "memberof").ToString().Split(';').ToList();
            //and the groups these belong to, unless direct groups only
            if (!dirGroups && userResult != null)
            {
                string message;
                using (DirectoryEntry rootEntry = ADCommonMethods.GetDirectoryEntry(scopeMgmt, out message))
                using (DirectoryEntry userEntry = userResult.GetDirectoryEntry())
                {
                    userEntry.RefreshCache(new string[] { "tokenGroups" });
                    foreach (byte[] sidBytes in userEntry.Properties["tokenGroups"])
                    {
                        SearchResult sidResult = new DirectorySearcher(rootEntry, "(objectSid=" + new SecurityIdentifier(sidBytes, 0).Value + ")", new string[] { "distinguishedName" }).FindOne();
                        if (sidResult != null)
                            userMemberOf.Add((string)sidResult.Properties["distinguishedName"][0]);
                    }
                }
            }
            //add the user itself
            if (!userMemberOf.Contains(dirParent, StringComparer.InvariantCultureIgnoreCase))
                userMemberOf.Add(dirParent);

            //add the parent containers
            userMemberOf = userMemberOf.Union(GetParentContainers(dirParent, dirParentOnly)).ToList();
            userMemberOf.RemoveAll(p => string.IsNullOrWhiteSpace(p));
            return userMemberOf;
        }

        /// <summary>
        /// get the parent containers of the given object dn
        /// </summary>
        /// <param name="objDn">dn of the object</param>
        /// <param name="loadDirParent">load the direct parent only</param>
        /// <returns>dns of the parent containers</returns>
        public static List<string> GetParentContainers(string objDn, bool loadDirParent)
        {
            List<string> container = new List<string>();
            int indexFound = objDn.ToLower().IndexOf("ou=");
            int lastIndexOf = objDn.ToLower().LastIndexOf("ou=");
            if (indexFound <= 0)
            {
                container.Add(objDn);
                return container;
            }
            string usercn = objDn.ToLower().Substring(0, lastIndexOf);
            string accountsDc = objDn.ToLower().Substring(lastIndexOf, objDn.Length - lastIndexOf);
            List<string> parts = Regex.Split(usercn, @"(?<!\\),").Where(p => p.Length > 0).ToList();
            if (parts.Count <= 0)
                return container;
            parts.Add(accountsDc);
            int count = loadDirParent ? 1 : parts.Count;
            for (int i = 0; i < count; i++)
            {
                parts.RemoveAt(0);
                if (parts.Count > 0)
                    container.Add(string.Join(",", parts.ToArray()));
            }
            return container;
        }

        /// <summary>
        /// Get the domain administrators with their nicknames
        /// </summary>
        /// <param name="scopeManagement">scope to search in</param>
        /// <param name="message">exception information</param>
        /// <returns>administrator members and their nicknames</returns>
        public static Dictionary<string, string> GetDomainAdmins(ScopeManagement scopeManagement, out string message)
        {
            Dictionary<string, string> domainAdmins = new Dictionary<string, string>();
            try
            {
                string dc = ADCommonMethods.GetConnectedDC(scopeManagement, out message);
                using (DirectoryEntry directoryEntry = new DirectoryEntry(string.Format(@"LDAP://{0}/{1}", dc, scopeManagement.Scope), scopeManagement.Username, scopeManagement.Password))
                {
                    // the directory searcher
                    string administratorDnDC = GetAdminDn(directoryEntry, out message);

                    string administratordnFilter = string.Format("(&(name=Domain Adm*)(objectClass=group))", administratorDnDC);
                    using (DirectorySearcher directorySearcher = new DirectorySearcher(directoryEntry, administratordnFilter))
                    using (SearchResultCollection results = directorySearcher.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                        for (int index = 0; result.Properties["member"].Count > index; index++)
                            domainAdmins[result.Properties["member"][index].ToString()] = result.Properties["member"][index].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return domainAdmins;
        }

        /// <summary>
        /// Get administrator DC = name property of "organizational Unit"
        /// </summary>
        /// <param name="entry">DirectoryEntry</param>
        /// <param name="message">exception information</param>
        /// <returns>DC</returns>
        public static string GetAdminDn(DirectoryEntry entry, out string message)
        {
            string administratorDn = string.Empty;
            try
            {
                message = string.Empty;
                // get the directory search
                DirectorySearcher directorySearcherAdminDn = new DirectorySearcher(entry, "(objectClass=organizationalUnit)");
                administratorDn = (string)directorySearcherAdminDn.FindOne().Properties["distinguishedName"][0];
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return string.Empty;
            }
            return administratorDn;
        }
    }
}
