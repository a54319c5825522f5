/*
 * Filters help desk report tables down to the rows a caller's role setup allows, and builds random
 * passwords. GetHelpDeskReport fetches requests, process reports or notifications for a scope,
 * then keeps only rows whose requested-for user shares at least one occurrence entry with the
 * targets of the help desk roles the caller holds. The three FilterRowsBy methods prune a table
 * the caller supplies in the same way, matching against self-service roles, all help desk roles,
 * or role users plus domain admins. Each filter reads scope configuration on every call, and the
 * class holds no fields. GenerateRandomPassword draws its length and characters from NextRandom,
 * which wraps a cryptographic generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using GeneralLib;
using SelfServiceComman;
using DBVariables = SelfServiceComman.DBVariables;
using SSConstants = SelfServiceComman.SSCommanVariables;
using System.DirectoryServices;
using SydaVan;
using ADLibrary;
using StorageUtil;
using ISSManager.HelpdeskLib;

namespace HelpDeskReports
{
    static class HelpDeskReportFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetHelpDeskReport(string userName, ScopeManagement scope, SSActions action, HDReqData requestData, SSStatus status, Nullable<System.DateTime> from, Nullable<System.DateTime> to, out string error)
        {
            ADCommonMethods.GetUserDn(userName, ADCommonMethods.GetDirectoryEntry(scope, out error), out error);
            AccountManagement accountConfig = AccountManagement.Load(scope.Scope);
            error = string.Empty;
            DataTable table = new DataTable(ResourceStrings.StringResources.GetString(7326));
            switch (requestData)
            {
                case HDReqData.Requests:
                    // The conditional passes the nullable bounds through unchanged, so a missing
                    // bound reaches the query as null.
                    table = AuditManagement.GetHelpDeskRequests(action, (from.HasValue ? from.Value : (Nullable<System.DateTime>)null), (to.HasValue ? to.Value : (Nullable<System.DateTime>)null), scope.Scope);
                    break;
                case HDReqData.ProcessReports:
                    table = AuditManagement.GetHelpDeskProcessReprts(action, status, (from.HasValue ? from.Value : (Nullable<System.DateTime>)null), (to.HasValue ? to.Value : (Nullable<System.DateTime>)null), scope.Scope);
                    break;
                case HDReqData.Notification:
                    // For Notification, from must have a value, since from.Value throws
                    // InvalidOperationException when it is null; an unmatched requestData leaves
                    // the empty, named table created above.
                    table = AuditManagement.GetHelpDeskNotification(from.Value, scope.Scope);
                    break;
                default:
                    break;
            }

            // Gathers the caller's occurrences, then for each help desk role whose ';'-separated
            // key overlaps them under ExtendedStringComparer, adds that role's ';'-separated value
            // entries; Union drops duplicates. Example: key "a;b" with caller occurrences {"b"}
            // and value "x;y" contributes {x, y}.
            List<string> possibleHelpdeskOccurances = AuthorizationManager.GetPossibleHelpDeskOccurances(userName, scope, accountConfig.hdMgrObj.allowDirectMembersToAccessHD);
            List<string> possbleOccurances = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in AuthorizationManager.GetDnDicFromGuidDic(accountConfig.hdMgrObj.helpdeskRolesDic, scope))
            {
                if (item.Key.Split(';').Intersect(possibleHelpdeskOccurances, new ExtendedStringComparer(false)).Count() > 0)
                {
                    possbleOccurances = possbleOccurances.Union(item.Value.Split(';')).ToList();
                }
            }

            // Walking from the last row down lets RemoveAt delete a row without shifting any row
            // still to be visited.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = table.Rows[i];
                string requestedForUser = dr[ResourceStrings.StringResources.GetString(7342)].ToString();
                // Lowercasing both lists makes the default-comparer Intersect below match
                // regardless of case; repeating it for each row changes nothing after the first
                // pass.
                possbleOccurances = possbleOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                // The first flag is inverted: when allowAllChildToHDRequest is true, false is
                // passed for the requested-for user's lookup.
                List<string> allowedOccurances = AuthorizationManager.GetPossibleUserOccurances(requestedForUser, scope, (!accountConfig.hdMgrObj.allowAllChildToHDRequest), accountConfig.hdMgrObj.allowDirectMembersToHDRequest).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                // One shared entry is enough, e.g. {"ou=a,dc=x"} against {"ou=a,dc=x",
                // "ou=b,dc=x"} keeps the row; an empty occurrence list removes it.
                bool allowed = allowedOccurances.Intersect(possbleOccurances).Count() > 0;
                if (!allowed)
                {
                    table.Rows.RemoveAt(i);
                }
            }

            return table;
        }

        /// <summary>
        /// Keeps rows whose requestor column is non-empty and whose occurrences, looked up with
        /// fixed flags false and true, overlap the DNs of every self-service role; the table passed
        /// in is modified and returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByRole(ScopeManagement scope, DataTable dataTable, out string error)
        {
            AccountManagement accountConfig = AccountManagement.Load(scope.Scope);
            error = string.Empty;
            List<string> possibleRoleOccurances = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in ADCommonMethods.GetDNFromObjectGuid(accountConfig.ssSelfService.ListSelfService, scope.Scope))
            {
                possibleRoleOccurances = possibleRoleOccurances.Union(item.Value.Split(';')).ToList();
            }

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dataTable.Rows[i];
                string requestor = dr[ResourceStrings.StringResources.GetString(7362)].ToString();
                bool allowed = false;
                if (!string.IsNullOrEmpty(requestor))
                {
                    possibleRoleOccurances = possibleRoleOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    List<string> possibleUserOccurances = AuthorizationManager.GetPossibleUserOccurances(requestor, scope, false, true).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    allowed = possibleUserOccurances.Intersect(possibleRoleOccurances).Count() > 0;
                }

                if (!allowed)
                {
                    // A failing row is still kept when the table has an Action column and the
                    // row's action equals HelpDeskRequest; a table without that column loses every
                    // failing row.
                    if (!dataTable.Columns.Contains(DBVariables.Action) || dr[DBVariables.Action].ToString() != SSActions.HelpDeskRequest.ToString())
                    {
                        dataTable.Rows.RemoveAt(i);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Same pruning as FilterRowsByRole, but the pool is the union of every help desk role's
        /// value entries, not only roles a given user holds, and occurrences use the account's help
        /// desk request flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByHelpDeskRoles(ScopeManagement scope, DataTable dataTable, out string error)
        {
            AccountManagement accountConfig = AccountManagement.Load(scope.Scope);
            error = string.Empty;
            List<string> possibleHelpdeskOccurances = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in AuthorizationManager.GetDnDicFromGuidDic(accountConfig.hdMgrObj.helpdeskRolesDic, scope))
            {
                possibleHelpdeskOccurances = possibleHelpdeskOccurances.Union(item.Value.Split(';')).ToList();
            }

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dataTable.Rows[i];
                string requestor = dr[ResourceStrings.StringResources.GetString(7382)].ToString();
                bool allowed = false;
                if (!string.IsNullOrEmpty(requestor))
                {
                    possibleHelpdeskOccurances = possibleHelpdeskOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    List<string> allowedHelpdeskUserOccurances = AuthorizationManager.GetPossibleUserOccurances(requestor, scope, (!accountConfig.hdMgrObj.allowAllChildToHDRequest), accountConfig.hdMgrObj.allowDirectMembersToHDRequest).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    allowed = allowedHelpdeskUserOccurances.Intersect(possibleHelpdeskOccurances).Count() > 0;
                }

                if (!allowed)
                {
                    if (!dataTable.Columns.Contains(DBVariables.Action) || dr[DBVariables.Action].ToString() != SSActions.HelpDeskRequest.ToString())
                    {
                        dataTable.Rows.RemoveAt(i);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Takes object parameters and casts them, so other argument types raise
        /// InvalidCastException. A row stays when its requestor resolves to a DN found among the
        /// role's users or the domain admins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByDomainAdmins(object scope, object table, out string error)
        {
            DataTable dataTable = (DataTable)table;
            ScopeManagement scopeMgmt = (ScopeManagement)scope;
            AccountManagement.Load(scopeMgmt.Scope);
            error = string.Empty;
            // Role settings are read from a path under the scope directory and parsed, and the
            // role's Users GUIDs are then turned into DNs.
            string roleXml = SSCommonMethods.LoadSettings(Path.Combine(scopeMgmt.Scope, ResourceStrings.StringResources.GetString(7402)));
            SelfServiceComman.RoleManagement role = RoleManagement.GetInstanceFromXmlString(roleXml);
            List<string> possibleReviewerOccurances = ADCommonMethods.GetDNFromObjectGuid(role.Users, scopeMgmt.Scope).Values.ToList();
            possibleReviewerOccurances = possibleReviewerOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
            // A domain admin key is added in its original case when its lowercased form is absent;
            // the per-row lowercasing below brings those entries into line. error carries any
            // GetDomainAdmins message until a row lookup overwrites it.
            foreach (System.Collections.Generic.KeyValuePair<string, string> admin in AuthorizationManager.GetDomainAdmins(scopeMgmt, out error))
            {
                if (!possibleReviewerOccurances.Contains(admin.Key.ToLower()))
                {
                    possibleReviewerOccurances.Add(admin.Key);
                }
            }

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dataTable.Rows[i];
                string requestor = dr[ResourceStrings.StringResources.GetString(7438)].ToString();
                bool allowed = false;
                if (!string.IsNullOrEmpty(requestor))
                {
                    // Each requestor is resolved to a DN through a directory entry for the scope,
                    // one lookup per row; unlike the other filters, the test is an exact
                    // lowercased DN match rather than an overlap of occurrence lists.
                    string reviewerUserDn = ADCommonMethods.GetUserDn(requestor, ADCommonMethods.GetDirectoryEntry(CalneVan.ServiceHelperUtil.GetScopeMgmtInstance(scopeMgmt.Scope), out error), out error);
                    possibleReviewerOccurances = possibleReviewerOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    allowed = possibleReviewerOccurances.Contains(reviewerUserDn.ToLower());
                }

                if (!allowed)
                {
                    if (!dataTable.Columns.Contains(DBVariables.Action) || dr[DBVariables.Action].ToString() != SSActions.HelpDeskRequest.ToString())
                    {
                        dataTable.Rows.RemoveAt(i);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Builds a password of minLength to minLength + 2 characters, cycling through four
        /// resource character sets in the order 0, 1, 2, 3, 0; with a length of 10, sets 0 to 3
        /// each give two characters and sets 0 and 1 a third.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateRandomPassword(int minLength)
        {
            string password = "";
            string firstSet = ResourceStrings.StringResources.GetString(7458);
            string secondSet = ResourceStrings.StringResources.GetString(7514);
            string thirdSet = ResourceStrings.StringResources.GetString(7570);
            string fourthSet = ResourceStrings.StringResources.GetString(7594);
            string[] charSets = new string[4];
            charSets[0] = firstSet;
            charSets[1] = secondSet;
            charSets[2] = thirdSet;
            charSets[3] = fourthSet;
            using (RandomNumberGenerator random = new RNGCryptoServiceProvider())
            {
                // maxValue is exclusive in NextRandom, so this gives minLength, minLength + 1 or
                // minLength + 2.
                int length = NextRandom(random, minLength, minLength + 3);
                int setIndex = 0;
                for (int i = 1; i <= length; i++)
                {
                    // Wrapping the index after set 3 keeps the four sets in rotation for any
                    // length.
                    if (setIndex > 3)
                    {
                        setIndex = 0;
                    }

                    // The character index is drawn from 1 up to the set's length minus 1.
                    password = string.Concat(password, charSets[setIndex][NextRandom(random, 1, charSets[setIndex].Length)]);
                    setIndex++;
                }
            }

            return password;
        }

        /// <summary>
        /// Returns a value from minValue up to maxValue - 1 by taking four random bytes as an
        /// unsigned int modulo the range; e.g. min 8, max 11, bytes reading 10 gives 10 % 3 = 1, so
        /// 9. An empty or inverted range returns minValue without drawing bytes.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator random, int minValue, int maxValue)
        {
            if (maxValue <= minValue)
            {
                return minValue;
            }

            byte[] buffer = new byte[4];
            random.GetBytes(buffer);
            uint range = (uint)(maxValue - minValue);
            return minValue + (int)(BitConverter.ToUInt32(buffer, 0) % range);
        }
    }
}
