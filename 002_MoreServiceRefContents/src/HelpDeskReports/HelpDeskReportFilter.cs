/*
 * Filters report tables of audit and help desk rows down to those the scope's role settings allow,
 * and builds random passwords. GetHelpDeskReport fetches one of three row sets from
 * AuditManagement. It keeps a row only when the occurrences of the user the row was requested for
 * overlap the occurrences covered by help desk roles that apply to the viewing user. Each
 * FilterRowsBy method takes a loaded table and builds a set of allowed directory strings, from
 * self-service settings, from help desk roles, or from a reviewer role plus domain admins. It
 * removes rows whose requestor falls outside that set, except rows marked as help desk requests,
 * and returns the same table instance it was given. GenerateRandomPassword draws its length and
 * characters through NextRandom from a cryptographic generator.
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
        /// <summary>
        /// userName and scope are cast to string and ScopeManagement, so other types throw
        /// InvalidCastException. requestData picks which audit query runs. An unmatched value
        /// returns the empty named table, which passes through the filter loop with nothing to
        /// remove.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetHelpDeskReport(object userName, object scope, SSActions action, HDReqData requestData, SSStatus status, Nullable<System.DateTime> from, Nullable<System.DateTime> to, out string error)
        {
            ADCommonMethods.GetUserDn((string)userName, ADCommonMethods.GetDirectoryEntry((ScopeManagement)scope, out error), out error);
            AccountManagement accountConfig = AccountManagement.Load(((ScopeManagement)scope).Scope);
            error = string.Empty;
            // This is the result for request kinds the switch does not handle; each case replaces
            // it with the table AuditManagement returns.
            DataTable tabel = new DataTable(ResourceStrings.StringResources.GetString(7326));
            switch (requestData)
            {
                case HDReqData.Requests:
                    tabel = AuditManagement.GetHelpDeskRequests(action, (from.HasValue ? from.Value : (Nullable<System.DateTime>)null), (to.HasValue ? to.Value : (Nullable<System.DateTime>)null), ((ScopeManagement)scope).Scope);
                    break;
                case HDReqData.ProcessReports:
                    tabel = AuditManagement.GetHelpDeskProcessReprts(action, status, (from.HasValue ? from.Value : (Nullable<System.DateTime>)null), (to.HasValue ? to.Value : (Nullable<System.DateTime>)null), ((ScopeManagement)scope).Scope);
                    break;
                case HDReqData.Notification:
                    // This case reads from.Value with no HasValue check, so callers must supply
                    // from; a null from throws InvalidOperationException here. The to value is not
                    // used for this kind.
                    tabel = AuditManagement.GetHelpDeskNotification(from.Value, ((ScopeManagement)scope).Scope);
                    break;
                default:
                    break;
            }

            // These are the viewing user's occurrences, which decide which help desk role entries
            // apply below.
            List<string> possibleHelpdeskOccurances = AuthorizationManager.GetPossibleHelpDeskOccurances((string)userName, (ScopeManagement)scope, accountConfig.hdMgrObj.allowDirectMembersToAccessHD);
            List<string> possbleOccurances = new List<string>();
            // Each role entry maps a semicolon-separated key to a semicolon-separated value. When
            // any key part matches a viewer occurrence under ExtendedStringComparer, every value
            // part is merged in, and Union drops duplicates. Example: key "a;b", viewer
            // occurrences ["b"] and value "x;y" add x and y.
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in AuthorizationManager.GetDnDicFromGuidDic(accountConfig.hdMgrObj.helpdeskRolesDic, (ScopeManagement)scope))
            {
                if (item.Key.Split(';').Intersect(possibleHelpdeskOccurances, new ExtendedStringComparer(false)).Count() > 0)
                {
                    possbleOccurances = possbleOccurances.Union(item.Value.Split(';')).ToList();
                }
            }

            // Rows are walked from last to first, so RemoveAt(i) only shifts rows that were
            // already checked.
            for (int i = tabel.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = tabel.Rows[i];
                string requestedForUser = dr[ResourceStrings.StringResources.GetString(7342)].ToString();
                // Lowercasing this list and the user's occurrences makes the Intersect below
                // case-insensitive; repeating it on each pass leaves the list unchanged after the
                // first.
                possbleOccurances = possbleOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                // The requested-for user's occurrences use the inverse of allowAllChildToHDRequest
                // and the value of allowDirectMembersToHDRequest. A single shared lowercase entry
                // keeps the row.
                List<string> allowedOccurances = AuthorizationManager.GetPossibleUserOccurances(requestedForUser, (ScopeManagement)scope, (!accountConfig.hdMgrObj.allowAllChildToHDRequest), accountConfig.hdMgrObj.allowDirectMembersToHDRequest).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                bool flag = allowedOccurances.Intersect(possbleOccurances).Count() > 0;
                if (!flag)
                {
                    tabel.Rows.RemoveAt(i);
                }
            }

            return tabel;
        }

        /// <summary>
        /// Keeps rows whose requestor reaches an entry of the self-service list. error is always
        /// returned empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByRole(object scope, object table, out string error)
        {
            DataTable dataTable = (DataTable)table;
            AccountManagement accountConfig = AccountManagement.Load(((ScopeManagement)scope).Scope);
            error = string.Empty;
            List<string> possibleRoleOccurances = new List<string>();
            // Collects every value part of the self-service list lookup, with no check on who is
            // viewing.
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in ADCommonMethods.GetDNFromObjectGuid(accountConfig.ssSelfService.ListSelfService, ((ScopeManagement)scope).Scope))
            {
                possibleRoleOccurances = possibleRoleOccurances.Union(item.Value.Split(';')).ToList();
            }

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dataTable.Rows[i];
                string requestor = dr[ResourceStrings.StringResources.GetString(7362)].ToString();
                bool flag = false;
                // A row with an empty requestor keeps flag false and falls through to the action
                // test below.
                if (!string.IsNullOrEmpty(requestor))
                {
                    possibleRoleOccurances = possibleRoleOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    // Requestor occurrences here use the fixed flags false and true rather than
                    // account settings.
                    List<string> possibleUserOccurances = AuthorizationManager.GetPossibleUserOccurances(requestor, (ScopeManagement)scope, false, true).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    flag = possibleUserOccurances.Intersect(possibleRoleOccurances).Count() > 0;
                }

                if (!flag)
                {
                    // A row that fails the check is still kept when the table has an Action column
                    // and the row's action text equals HelpDeskRequest. A table without that
                    // column loses every failing row.
                    if (!dataTable.Columns.Contains(DBVariables.Action) || dr[DBVariables.Action].ToString() != SSActions.HelpDeskRequest.ToString())
                    {
                        dataTable.Rows.RemoveAt(i);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Follows the same pattern as FilterRowsByRole. The allowed set is every value in the help
        /// desk roles dictionary, and requestor occurrences use the account's help desk request
        /// flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByHelpDeskRoles(object scope, object table, out string error)
        {
            DataTable dataTable = (DataTable)table;
            AccountManagement accountConfig = AccountManagement.Load(((ScopeManagement)scope).Scope);
            error = string.Empty;
            List<string> possibleHelpdeskOccurances = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in AuthorizationManager.GetDnDicFromGuidDic(accountConfig.hdMgrObj.helpdeskRolesDic, (ScopeManagement)scope))
            {
                possibleHelpdeskOccurances = possibleHelpdeskOccurances.Union(item.Value.Split(';')).ToList();
            }

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dataTable.Rows[i];
                string requestor = dr[ResourceStrings.StringResources.GetString(7382)].ToString();
                bool flag = false;
                if (!string.IsNullOrEmpty(requestor))
                {
                    possibleHelpdeskOccurances = possibleHelpdeskOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    List<string> allowedHelpdeskUserOccurances = AuthorizationManager.GetPossibleUserOccurances(requestor, (ScopeManagement)scope, (!accountConfig.hdMgrObj.allowAllChildToHDRequest), accountConfig.hdMgrObj.allowDirectMembersToHDRequest).ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    flag = allowedHelpdeskUserOccurances.Intersect(possibleHelpdeskOccurances).Count() > 0;
                }

                if (!flag)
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
        /// Allows requestors whose resolved directory string belongs to a reviewer-role user or a
        /// domain admin. Unlike the other filters, error keeps whatever the last domain-admin or
        /// directory lookup wrote into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable FilterRowsByDomainAdmins(object scope, object table, out string error)
        {
            DataTable dataTable = (DataTable)table;
            ScopeManagement scopeMgmt = (ScopeManagement)scope;
            AccountManagement.Load(scopeMgmt.Scope);
            error = string.Empty;
            // Role settings are read as an XML string from a path under the scope and parsed into
            // RoleManagement. Its Users are then resolved through GetDNFromObjectGuid.
            string roleXml = (string)SSCommonMethods.LoadSettings(Path.Combine(scopeMgmt.Scope, ResourceStrings.StringResources.GetString(7402)));
            SelfServiceComman.RoleManagement role = (RoleManagement)RoleManagement.GetInstanceFromXmlString(roleXml);
            List<string> possibleReviewerOccurances = ADCommonMethods.GetDNFromObjectGuid(role.Users, scopeMgmt.Scope).Values.ToList();
            possibleReviewerOccurances = possibleReviewerOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
            // A domain admin key is added when its lowercase form is not already present. It is
            // stored in its original case and lowercased at the per-row step before any
            // comparison.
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
                bool flag = false;
                if (!string.IsNullOrEmpty(requestor))
                {
                    // Each non-empty requestor is resolved with GetUserDn against the scope's
                    // directory entry, one lookup per row. Both calls write error, and GetUserDn's
                    // value is kept because it runs last.
                    string reviewerUserDn = ADCommonMethods.GetUserDn(requestor, ADCommonMethods.GetDirectoryEntry((ScopeManagement)CalneVan.ServiceHelperUtil.GetScopeMgmtInstance(scopeMgmt.Scope), out error), out error);
                    possibleReviewerOccurances = possibleReviewerOccurances.ConvertAll(new Converter<string, string>(delegate(string s) { return s.ToLower(); }));
                    // This is an exact match after lowercasing both sides, not an occurrence
                    // intersection as in the other filters.
                    flag = possibleReviewerOccurances.Contains(reviewerUserDn.ToLower());
                }

                if (!flag)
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
        /// Builds the password by cycling through four character sets loaded from resources, taking
        /// one character per position.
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
                // NextRandom's upper bound is exclusive, so a minLength of 8 gives a length of 8,
                // 9 or 10.
                int length = NextRandom(random, minLength, minLength + 3);
                int setIndex = 0;
                for (int i = 1; i <= length; i++)
                {
                    // setIndex cycles 0, 1, 2, 3, 0 and so on; a length of 10 draws from sets 0,
                    // 1, 2, 3, 0, 1, 2, 3, 0, 1.
                    if (setIndex > 3)
                    {
                        setIndex = 0;
                    }

                    // The character index comes from NextRandom(1, Length), which spans 1 to
                    // Length-1; a 10-character set gives indexes 1 through 9.
                    password = string.Concat(password, charSets[setIndex][NextRandom(random, 1, charSets[setIndex].Length)]);
                    setIndex++;
                }
            }

            return password;
        }

        /// <summary>
        /// Returns minValue plus four random bytes read as a uint, taken modulo the range, so the
        /// result lies from minValue up to maxValue-1. When maxValue is not above minValue it
        /// returns minValue and reads no random bytes. Example: min 8 and max 11 give a range of 3,
        /// and a drawn 100 yields 8 + 1 = 9.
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
